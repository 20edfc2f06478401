// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A region of a view filled with a pattern (category Detail Items), bounded by closed loops: outer loops and
    /// the holes inside them. Its area (HOST_AREA_COMPUTED) is that of the loops: a loop inside an odd number of
    /// others is a hole.
    /// </summary>
    public class FilledRegion : Element
    {
        internal FilledRegion()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.HOST_AREA_COMPUTED, e => ((FilledRegion)e).ComputeArea(), null);
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, string.Empty);
        }

        /// <summary>The boundary loops, as set when the region is made.</summary>
        internal List<CurveLoop> Boundaries { get; } = new List<CurveLoop>();

        /// <summary>A new filled region of the type in the view, bounded by the loops (closed, parallel to the view).</summary>
        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (!(document.Lookup(typeId ?? throw new ArgumentNullException(nameof(typeId))) is FilledRegionType))
            {
                throw new ArgumentException("The id " + typeId + " is not a filled region type of the document.", nameof(typeId));
            }
            var view = document.Lookup(viewId ?? throw new ArgumentNullException(nameof(viewId))) as View
                ?? throw new ArgumentException("The id " + viewId + " is not a view of the document.", nameof(viewId));
            if (boundaries == null || boundaries.Count == 0 || boundaries.Any(loop => loop == null || loop.IsOpen()))
            {
                throw new ArgumentException("The boundaries must be closed loops.", nameof(boundaries));
            }
            if (boundaries.SelectMany(loop => loop).Any(curve => !Creation.Document.IsParallelToView(curve, view)))
            {
                throw new ArgumentException("The boundaries are not in a plane parallel to the view.", nameof(boundaries));
            }
            var region = new FilledRegion
            {
                OwnerViewId = viewId,
                TypeId = typeId,
                Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_DetailComponents),
            };
            region.Boundaries.AddRange(boundaries.Select(loop => CopyLoop(loop, Transform.Identity)));
            return document.AddElement(region);
        }

        /// <summary>The boundary loops of the region.</summary>
        public IList<CurveLoop> GetBoundaries()
        {
            return Boundaries.Select(loop => CopyLoop(loop, Transform.Identity)).ToList();
        }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            List<CurveLoop> moved = Boundaries.Select(loop => CopyLoop(loop, transform)).ToList();
            Boundaries.Clear();
            Boundaries.AddRange(moved);
        }

        internal override IEnumerable<XYZ> BoxPoints()
        {
            return Boundaries.SelectMany(loop => loop).SelectMany(curve => curve.Tessellate());
        }

        private double ComputeArea()
        {
            double area = 0;
            foreach (CurveLoop loop in Boundaries)
            {
                XYZ corner = loop.First().GetEndPoint(0);
                int around = Boundaries.Count(other => other != loop && other.Encloses(corner));
                area += (around % 2 == 0 ? 1 : -1) * Math.Abs(loop.SignedArea(XYZ.BasisZ));
            }
            return area;
        }

        private static CurveLoop CopyLoop(CurveLoop loop, Transform transform)
        {
            var copy = new CurveLoop();
            foreach (Curve curve in loop)
            {
                copy.Append(curve.CreateTransformed(transform));
            }
            return copy;
        }
    }
}
