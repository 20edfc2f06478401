// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Casts rays through the elements a 3D view shows and reports what they hit: for each element whose solids
    /// the ray meets at or after its origin, one reference to the element at the nearest point where the ray meets
    /// a face (the origin itself when it lies on a face), with its distance from the origin.
    /// </summary>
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

        /// <summary>Every element hit by the ray from the origin along the direction, nearest first.</summary>
        public IList<ReferenceWithContext> Find(XYZ origin, XYZ direction)
        {
            if (origin == null || direction == null)
            {
                throw new ArgumentNullException(origin == null ? nameof(origin) : nameof(direction));
            }
            if (direction.IsZeroLength())
            {
                throw new ArgumentException("The direction is the zero vector.", nameof(direction));
            }
            XYZ unit = direction.Normalize();
            var hits = new List<ReferenceWithContext>();
            foreach (Element element in view3d.Document.Elements)
            {
                if (!view3d.Shows(element) || (filter != null && !filter.Passes(element))
                    || (targetElementIds != null && !targetElementIds.Contains(element.Id)))
                {
                    continue;
                }
                KeyValuePair<double, XYZ>? nearest = null;
                foreach (Solid solid in Solid.Of(element))
                {
                    KeyValuePair<double, XYZ>? hit = solid.FirstHit(origin, unit);
                    if (hit != null && (nearest == null || hit.Value.Key < nearest.Value.Key))
                    {
                        nearest = hit;
                    }
                }
                if (nearest != null)
                {
                    hits.Add(new ReferenceWithContext(new Reference(element.Id, nearest.Value.Value), nearest.Value.Key));
                }
            }
            return hits.OrderBy(h => h.Proximity).ToList();
        }

        /// <summary>The nearest hit of the ray, or null.</summary>
        public ReferenceWithContext FindNearest(XYZ origin, XYZ direction)
        {
            return Find(origin, direction).FirstOrDefault();
        }
    }
}
