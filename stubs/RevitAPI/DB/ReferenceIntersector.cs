// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Casts rays through the elements a 3D view shows and reports what they hit.</summary>
    public class ReferenceIntersector
    {
        private readonly ICollection<ElementId> targetElementIds;
        private readonly FindReferenceTarget targetType;
        private readonly View3D view3d;
        private ElementFilter filter;

        /// <summary>Hits on the elements that pass the filter.</summary>
        public ReferenceIntersector(ElementFilter filter, FindReferenceTarget targetType, View3D view3d)
        {
            this.filter = filter ?? throw new ArgumentNullException(nameof(filter));
            this.targetType = targetType;
            this.view3d = view3d ?? throw new ArgumentNullException(nameof(view3d));
        }

        /// <summary>Hits on the elements given.</summary>
        public ReferenceIntersector(ICollection<ElementId> targetElementIds, FindReferenceTarget targetType, View3D view3d)
        {
            this.targetElementIds = new List<ElementId>(targetElementIds ?? throw new ArgumentNullException(nameof(targetElementIds)));
            this.targetType = targetType;
            this.view3d = view3d ?? throw new ArgumentNullException(nameof(view3d));
        }

        /// <summary>Only elements that also pass this filter are hit.</summary>
        public void SetFilter(ElementFilter filter)
        {
            this.filter = filter ?? throw new ArgumentNullException(nameof(filter));
        }

        /// <summary>Every hit of the ray from the origin along the direction.</summary>
        public IList<ReferenceWithContext> Find(XYZ origin, XYZ direction)
        {
            throw new NotImplementedException("ReferenceIntersector.Find");
        }

        /// <summary>The nearest hit of the ray, or null.</summary>
        public ReferenceWithContext FindNearest(XYZ origin, XYZ direction)
        {
            throw new NotImplementedException("ReferenceIntersector.FindNearest");
        }
    }
}
