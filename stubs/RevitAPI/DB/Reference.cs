// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A reference to an element (and, for a pick or a ray hit, the point on it; for a face, the face).</summary>
    public class Reference : APIObject
    {
        /// <summary>A reference to the element as a whole.</summary>
        public Reference(Element element)
            : this((element ?? throw new ArgumentNullException(nameof(element))).Id, (XYZ)null)
        {
        }

        internal Reference(ElementId elementId, XYZ globalPoint)
        {
            ElementId = elementId;
            GlobalPoint = globalPoint;
        }

        /// <summary>A reference to a face (or other piece) of the element's geometry.</summary>
        internal Reference(ElementId elementId, GeometryObject geometryObject)
            : this(elementId, (XYZ)null)
        {
            GeometryObject = geometryObject;
        }

        public ElementId ElementId { get; }

        /// <summary>The face (or other piece of geometry) referred to; null for a reference to the element as a whole.</summary>
        internal GeometryObject GeometryObject { get; }

        /// <summary>The point picked or hit; null for a reference to an element as a whole.</summary>
        public XYZ GlobalPoint { get; }
    }
}
