// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A room or area: a region of a level bounded by walls and separation lines.</summary>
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

        /// <summary>The area in square feet; 0 when not enclosed or not placed.</summary>
        public double Area
        {
            get { throw new NotImplementedException("SpatialElement.Area"); }
        }

        /// <summary>
        /// The boundary loops (outer loop first, then the holes), each a list of segments with the
        /// element that bounds it. The inner lists are <see cref="List{BoundarySegment}"/>.
        /// </summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            throw new NotImplementedException("SpatialElement.GetBoundarySegments");
        }
    }
}
