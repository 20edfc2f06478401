// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The state of a document at one moment: every object reachable from it (see <see cref="ModelGraph"/>) with
    /// its field values or items, copied shallowly. <see cref="Restore"/> writes them back into the same objects,
    /// so elements deleted since come back as the same objects with the same ids, changed ones get their old
    /// state, and those created since drop out. <see cref="Compare"/> tells which elements differ.
    /// </summary>
    internal sealed class ModelSnapshot
    {
        private readonly Dictionary<object, object[]> states = new Dictionary<object, object[]>(ReferenceComparer.Instance);

        /// <summary>For each object, the element it was reached through (null for the document's own objects).</summary>
        private readonly Dictionary<object, Element> owners = new Dictionary<object, Element>(ReferenceComparer.Instance);

        private readonly HashSet<ElementId> elementIds;

        private ModelSnapshot(Document document)
        {
            // Breadth first, so each object is credited to the nearest element.
            var queue = new Queue<object>();
            var found = new List<object>();
            states[document] = null;
            owners[document] = null;
            queue.Enqueue(document);
            while (queue.Count > 0)
            {
                object current = queue.Dequeue();
                object[] state = ModelGraph.Save(current);
                states[current] = state;
                Element owner = current as Element ?? owners[current];
                found.Clear();
                foreach (object value in state)
                {
                    ModelGraph.AddWalked(value, found);
                }
                foreach (object next in found)
                {
                    if (!states.ContainsKey(next))
                    {
                        states[next] = null;
                        owners[next] = next as Element ?? owner;
                        queue.Enqueue(next);
                    }
                }
            }
            elementIds = new HashSet<ElementId>(document.Elements.Select(e => e.Id));
        }

        /// <summary>The ids of the elements the document held.</summary>
        internal ICollection<ElementId> ElementIds => elementIds;

        internal static ModelSnapshot Capture(Document document) => new ModelSnapshot(document);

        /// <summary>Puts every object back as it was.</summary>
        internal void Restore()
        {
            foreach (KeyValuePair<object, object[]> pair in states)
            {
                ModelGraph.Load(pair.Key, pair.Value);
            }
        }

        /// <summary>The ids of the elements that the document holds now and held then, whose state differs.</summary>
        internal ICollection<ElementId> Compare(Document document)
        {
            var changed = new HashSet<ElementId>();
            foreach (KeyValuePair<object, object[]> pair in states)
            {
                Element owner = owners[pair.Key];
                if (owner == null || changed.Contains(owner.Id) || !elementIds.Contains(owner.Id)
                    || document.Lookup(owner.Id) != owner)
                {
                    continue;
                }
                object[] now = ModelGraph.Save(pair.Key);
                if (now.Length != pair.Value.Length || now.Where((v, i) => !ModelGraph.SameValue(v, pair.Value[i])).Any())
                {
                    changed.Add(owner.Id);
                }
            }
            return changed;
        }
    }
}
