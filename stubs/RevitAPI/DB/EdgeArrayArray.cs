// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The edge loops of a face, the outer loop first.</summary>
    public class EdgeArrayArray : APIObject, IEnumerable<EdgeArray>
    {
        private readonly List<EdgeArray> items = new List<EdgeArray>();

        public int Size => items.Count;

        public EdgeArray get_Item(int index) => items[index];

        internal void Append(EdgeArray edgeArray) => items.Add(edgeArray);

        public IEnumerator<EdgeArray> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
