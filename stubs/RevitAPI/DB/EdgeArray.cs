// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A list of edges (a loop of a face, or all edges of a solid).</summary>
    public class EdgeArray : APIObject, IEnumerable<Edge>
    {
        private readonly List<Edge> items = new List<Edge>();

        public int Size => items.Count;

        public Edge get_Item(int index) => items[index];

        internal void Append(Edge edge) => items.Add(edge);

        public IEnumerator<Edge> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
