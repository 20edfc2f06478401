// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Moves, copies and rotates elements of a document (in an open transaction). What an element hosts (doors
    /// and windows in a wall) and the members of a group move and are copied with it; copies get new ids, and
    /// references among the copied elements (a door's host, a group's members) point to the copies. An id given
    /// twice counts once.
    /// </summary>
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            MoveElements(document, new[] { elementToMove }, translation);
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            document.TransformElements(ElementsOf(document, elementsToMove), Transform.CreateTranslation(translation));
        }

        /// <summary>Copies the element, moved by the vector; gives the ids of the copies (new ids).</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            return CopyElements(document, new[] { elementToCopy }, translation);
        }

        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            return Copy(document, ElementsOf(document, elementsToCopy), Transform.CreateTranslation(translation), null);
        }

        /// <summary>Copies view-specific elements from one view to another, through the transform.</summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy,
            View destinationView, Transform additionalTransform, CopyPasteOptions options)
        {
            Document document = sourceView.Document;
            Transform transform = GetTransformFromViewToView(sourceView, destinationView);
            if (additionalTransform != null)
            {
                transform = additionalTransform.Multiply(transform);
            }
            return Copy(document, ElementsOf(document, elementsToCopy), transform, destinationView);
        }

        /// <summary>Rotates the element about the axis by the angle (radians, counter-clockwise looking down the axis).</summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            if (axis == null)
            {
                throw new ArgumentNullException(nameof(axis));
            }
            document.TransformElements(ElementsOf(document, new[] { elementToRotate }),
                Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        }

        /// <summary>
        /// The transform from the model coordinates of one view to those of another: between plans, the rise from
        /// one level to the other; otherwise none.
        /// </summary>
        public static Transform GetTransformFromViewToView(View sourceView, View destinationView)
        {
            if (sourceView == null || destinationView == null)
            {
                throw new ArgumentNullException(sourceView == null ? nameof(sourceView) : nameof(destinationView));
            }
            Level from = sourceView.GenLevel;
            Level to = destinationView.GenLevel;
            return from != null && to != null
                ? Transform.CreateTranslation(new XYZ(0, 0, to.Elevation - from.Elevation))
                : Transform.Identity;
        }

        private static List<Element> ElementsOf(Document document, ICollection<ElementId> ids)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (ids == null || ids.Count == 0)
            {
                throw new ArgumentException("No elements are given.", nameof(ids));
            }
            return ids.Distinct().Select(id => document.Lookup(id)
                ?? throw new ArgumentException("The element " + id + " does not exist in the document.", nameof(ids))).ToList();
        }

        /// <summary>Copies the elements and what they host; a destination view becomes the copies' owner view.</summary>
        private static ICollection<ElementId> Copy(Document document, List<Element> originals, Transform transform, View destinationView)
        {
            document.EnsureModifiable();
            var all = new List<Element>(originals);
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] is Group group)
                {
                    all.AddRange(group.Members.Where(m => !all.Contains(m)));
                }
            }
            all.AddRange(document.Elements.OfType<FamilyInstance>().Where(i => !all.Contains(i) && all.Any(e => e.Id == i.HostId)).ToList());
            var idMap = all.ToDictionary(e => e.Id, e => document.NewId());
            var copies = new List<ElementId>();
            foreach (Element original in all)
            {
                Element copy = ModelGraph.CopyElement(original, idMap);
                if (destinationView != null && copy.OwnerViewId != ElementId.InvalidElementId)
                {
                    copy.OwnerViewId = destinationView.Id;
                }
                document.AddElement(copy, idMap[original.Id]);
                copy.TransformBy(transform);
                copies.Add(copy.Id);
            }
            return copies;
        }
    }
}
