// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A map from parameter definitions to their bindings, in the order inserted.</summary>
    public class DefinitionBindingMap : APIObject
    {
        private readonly List<KeyValuePair<Definition, Binding>> pairs = new List<KeyValuePair<Definition, Binding>>();

        internal DefinitionBindingMap()
        {
        }

        /// <summary>The binding of the definition, or null.</summary>
        public Binding this[Definition key]
        {
            get
            {
                int index = IndexOf(key);
                return index < 0 ? null : pairs[index].Value;
            }
        }

        public DefinitionBindingMapIterator ForwardIterator()
        {
            return new DefinitionBindingMapIterator(pairs);
        }

        /// <summary>Adds the pair; false when the definition is bound already.</summary>
        internal bool Add(Definition key, Binding item)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (IndexOf(key) >= 0)
            {
                return false;
            }
            pairs.Add(new KeyValuePair<Definition, Binding>(key, item));
            return true;
        }

        /// <summary>Binds the definition anew, replacing its binding or adding it.</summary>
        internal bool Replace(Definition key, Binding item)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            int index = IndexOf(key);
            if (index < 0)
            {
                pairs.Add(new KeyValuePair<Definition, Binding>(key, item));
            }
            else
            {
                pairs[index] = new KeyValuePair<Definition, Binding>(key, item);
            }
            return true;
        }

        private int IndexOf(Definition key)
        {
            return pairs.FindIndex(p => ReferenceEquals(p.Key, key)
                || (p.Key is ExternalDefinition a && key is ExternalDefinition b && a.GUID == b.GUID));
        }
    }
}
