// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A list of curves.</summary>
    public class CurveArray : APIObject, IEnumerable<Curve>
    {
        private readonly List<Curve> items = new List<Curve>();

        public int Size => items.Count;

        public Curve get_Item(int index) => items[index];

        public void Append(Curve curve) => items.Add(curve);

        public IEnumerator<Curve> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
