// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The points where two curves meet.</summary>
    public class IntersectionResultArray : APIObject, IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();

        public int Size => items.Count;

        public IntersectionResult get_Item(int index) => items[index];

        [System.Runtime.CompilerServices.IndexerName("Indexer")]
        public IntersectionResult this[int index] => items[index];

        internal void Append(IntersectionResult item) => items.Add(item);

        public IEnumerator<IntersectionResult> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
