// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A room or area: the region of its level round its location point that the bounding elements enclose
    /// (worked out from the current model when read, see <see cref="RoomRegions"/>). One that is not enclosed,
    /// not placed or redundant (a second one in an occupied region) has no boundary and no area.
    /// </summary>
    public class SpatialElement : Element
    {
        internal SpatialElement()
        {
        }

        /// <summary>The level the room or area is on.</summary>
        public Level Level
        {
            get { return Document?.GetElement(LevelId) as Level; }
        }

        /// <summary>The area in square feet; 0 when not enclosed, not placed or redundant.</summary>
        public double Area
        {
            get { return RoomRegions.RegionOf(this, SpatialElementBoundaryLocation.Finish)?.Area ?? 0; }
        }

        /// <summary>The elevation of the element's base (its level's).</summary>
        internal double BaseElevation => (Document?.Lookup(LevelId) as Level)?.Elevation ?? 0;

        /// <summary>How high the element reaches above its base (feet).</summary>
        internal virtual double Height => 0;

        /// <summary>
        /// The boundary loops (outer loop first, counter-clockwise, then the holes, clockwise), each a list of
        /// segments with the element that bounds it, at the level's elevation; empty when the element has no
        /// region. The inner lists are <see cref="List{BoundarySegment}"/>.
        /// </summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }
            var loops = new List<IList<BoundarySegment>>();
            RoomRegions.Region region = RoomRegions.RegionOf(this, options.SpatialElementBoundaryLocation);
            if (region == null)
            {
                return loops;
            }
            foreach (List<RoomRegions.Edge> loop in region.Loops())
            {
                loops.Add(loop.Select(e => new BoundarySegment(e.Owner, e.ToCurve(BaseElevation))).ToList());
            }
            return loops;
        }

        /// <summary>The outline of the region at the base and at the top; the location point when the element has no region.</summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            RoomRegions.Region region = RoomRegions.RegionOf(this, SpatialElementBoundaryLocation.Finish);
            if (region == null)
            {
                return base.BoxPoints();
            }
            double bottom = BaseElevation;
            double top = bottom + Height;
            return region.Outer.Edges.SelectMany(e => e.Points())
                .SelectMany(p => new[] { new XYZ(p[0], p[1], bottom), new XYZ(p[0], p[1], top) }).ToList();
        }
    }
}
