// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A reference to an element (and, for a pick or a ray hit, the point on it).</summary>
    public class Reference : APIObject
    {
        /// <summary>A reference to the element as a whole.</summary>
        public Reference(Element element)
            : this((element ?? throw new ArgumentNullException(nameof(element))).Id, null)
        {
        }

        internal Reference(ElementId elementId, XYZ globalPoint)
        {
            ElementId = elementId;
            GlobalPoint = globalPoint;
        }

        public ElementId ElementId { get; }

        /// <summary>The point picked or hit; null for a reference to an element as a whole.</summary>
        public XYZ GlobalPoint { get; }
    }
}
