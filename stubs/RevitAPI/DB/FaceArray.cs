// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The faces of a solid.</summary>
    public class FaceArray : APIObject, IEnumerable<Face>
    {
        private readonly List<Face> items = new List<Face>();

        public int Size => items.Count;

        public Face get_Item(int index) => items[index];

        internal void Append(Face face) => items.Add(face);

        public IEnumerator<Face> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
