// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Walks the pairs of a binding map: <see cref="Key"/> the definition, <see cref="Current"/> its binding.</summary>
    public class DefinitionBindingMapIterator : APIObject
    {
        private readonly List<KeyValuePair<Definition, Binding>> pairs;
        private int index = -1;

        internal DefinitionBindingMapIterator(IEnumerable<KeyValuePair<Definition, Binding>> pairs)
        {
            this.pairs = new List<KeyValuePair<Definition, Binding>>(pairs);
        }

        public Definition Key => pairs[index].Key;

        public object Current => pairs[index].Value;

        public bool MoveNext()
        {
            if (index < pairs.Count)
            {
                index++;
            }
            return index < pairs.Count;
        }
    }
}
