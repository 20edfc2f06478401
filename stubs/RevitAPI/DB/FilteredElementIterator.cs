// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Walks the elements a collector found.</summary>
    public class FilteredElementIterator : IEnumerator<Element>
    {
        private readonly List<Element> elements;
        private int index = -1;

        internal FilteredElementIterator(IEnumerable<Element> elements)
        {
            this.elements = new List<Element>(elements);
        }

        public Element Current => index >= 0 && index < elements.Count ? elements[index] : null;

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (index < elements.Count)
            {
                index++;
            }
            return index < elements.Count;
        }

        public void Reset()
        {
            index = -1;
        }

        public void Dispose()
        {
        }
    }
}
