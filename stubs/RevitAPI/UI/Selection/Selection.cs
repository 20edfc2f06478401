// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// The elements selected in the host's window, and the picks the user makes. The host queues the user's
    /// answers before the command runs: points (<see cref="QueuePoint"/>) and groups of element ids
    /// (<see cref="QueueElements"/>). <see cref="PickPoint"/> takes the next point; PickObject(s) take the next
    /// group and return the elements in it that the filter accepts. An empty queue means the user pressed Esc:
    /// <see cref="OperationCanceledException"/>.
    /// </summary>
    public class Selection
    {
        private readonly Queue<XYZ> points = new Queue<XYZ>();
        private readonly Queue<KeyValuePair<ElementId[], XYZ>> groups = new Queue<KeyValuePair<ElementId[], XYZ>>();
        private List<ElementId> ids = new List<ElementId>();

        internal Selection(UIDocument uiDocument)
        {
            UIDocument = uiDocument;
        }

        private UIDocument UIDocument { get; }

        /// <summary>The selected elements still in the document (deleting an element drops it from the selection).</summary>
        public ICollection<ElementId> GetElementIds()
        {
            ids.RemoveAll(id => UIDocument.Document.Lookup(id) == null);
            return new List<ElementId>(ids);
        }

        /// <summary>Replaces the selection with the given elements.</summary>
        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            ids = new List<ElementId>(elementIds ?? throw new ArgumentNullException(nameof(elementIds)));
        }

        public Reference PickObject(ObjectType objectType)
        {
            return PickObject(objectType, null, null);
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            return PickObject(objectType, selectionFilter, null);
        }

        /// <summary>The first element of the next queued group that the filter accepts; Esc when it accepts none.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            return Pick(objectType, selectionFilter, statusPrompt).FirstOrDefault()
                ?? throw new OperationCanceledException("The pick was cancelled: no element of the pick was accepted.");
        }

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            return PickObjects(objectType, selectionFilter, null);
        }

        /// <summary>The elements of the next queued group that the filter accepts (possibly none).</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            return Pick(objectType, selectionFilter, statusPrompt);
        }

        /// <summary>A pick that starts with the given references selected; the user adds the next queued group.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt,
            IList<Reference> pPreSelected)
        {
            var picked = new List<Reference>(pPreSelected ?? new List<Reference>());
            picked.AddRange(Pick(objectType, selectionFilter, statusPrompt).Where(r => picked.All(p => p.ElementId != r.ElementId)));
            return picked;
        }

        /// <summary>The next queued point.</summary>
        public XYZ PickPoint()
        {
            if (points.Count == 0)
            {
                throw new OperationCanceledException("The pick was cancelled: no point is queued.");
            }
            return points.Dequeue();
        }

        /// <summary>The host's part: queues a point the user will pick.</summary>
        internal void QueuePoint(XYZ point)
        {
            points.Enqueue(point ?? throw new ArgumentNullException(nameof(point)));
        }

        /// <summary>The host's part: queues the elements the user will pick in one go (and the point picked on them).</summary>
        internal void QueueElements(IEnumerable<ElementId> elementIds, XYZ pointOnElement = null)
        {
            groups.Enqueue(new KeyValuePair<ElementId[], XYZ>(elementIds.ToArray(), pointOnElement));
        }

        /// <summary>
        /// The references to the elements of the next queued group that exist and that the filter accepts: its
        /// AllowElement, and for a point on an element also its AllowReference.
        /// </summary>
        private List<Reference> Pick(ObjectType objectType, ISelectionFilter filter, string statusPrompt)
        {
            if (groups.Count == 0)
            {
                throw new OperationCanceledException("The pick was cancelled: no element is queued" +
                    (string.IsNullOrEmpty(statusPrompt) ? "." : " (" + statusPrompt + ")."));
            }
            KeyValuePair<ElementId[], XYZ> group = groups.Dequeue();
            var picked = new List<Reference>();
            foreach (ElementId id in group.Key.Distinct())
            {
                Element element = UIDocument.Document.GetElement(id);
                if (element == null || (filter != null && !filter.AllowElement(element)))
                {
                    continue;
                }
                XYZ point = objectType == ObjectType.PointOnElement ? group.Value : null;
                var reference = new Reference(element.Id, point);
                if (objectType == ObjectType.PointOnElement && filter != null && !filter.AllowReference(reference, point))
                {
                    continue;
                }
                picked.Add(reference);
            }
            return picked;
        }
    }
}
