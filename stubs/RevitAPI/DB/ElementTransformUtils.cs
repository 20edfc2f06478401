// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Moves, copies and rotates elements of a document.</summary>
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            throw new NotImplementedException("ElementTransformUtils.MoveElement");
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            throw new NotImplementedException("ElementTransformUtils.MoveElements");
        }

        /// <summary>Copies the element, moved by the vector; gives the ids of the copies (new ids).</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            throw new NotImplementedException("ElementTransformUtils.CopyElement");
        }

        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            throw new NotImplementedException("ElementTransformUtils.CopyElements");
        }

        /// <summary>Copies view-specific elements from one view to another, through the transform.</summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy,
            View destinationView, Transform additionalTransform, CopyPasteOptions options)
        {
            throw new NotImplementedException("ElementTransformUtils.CopyElements");
        }

        /// <summary>Rotates the element about the axis by the angle (radians, counter-clockwise looking down the axis).</summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            throw new NotImplementedException("ElementTransformUtils.RotateElement");
        }

        /// <summary>The transform from the model coordinates of one view to those of another.</summary>
        public static Transform GetTransformFromViewToView(View sourceView, View destinationView)
        {
            throw new NotImplementedException("ElementTransformUtils.GetTransformFromViewToView");
        }
    }
}
