// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The geometry of an element: solids, curves and instances of symbol geometry.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            this.objects = new List<GeometryObject>(objects);
        }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();

        internal override GeometryObject CreateTransformedObject(Transform transform)
        {
            var mapped = new List<GeometryObject>();
            foreach (GeometryObject geometryObject in objects)
            {
                mapped.Add(geometryObject.CreateTransformedObject(transform));
            }
            return new GeometryElement(mapped);
        }
    }
}
