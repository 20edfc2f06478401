/*
 * Collects, for each boundary loop of an area, the ids of the elements forming its segments, using
 * default boundary options; one inner list is added per loop, in Revit's loop order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtArea
    {
        /// <summary>
        ///  获取面的边线的elementId
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public static List<List<ElementId>> GetBoundsId(this Area area)
        {
            List<List<ElementId>> ids = new List<List<ElementId>>();
            IList<IList<BoundarySegment>> bounds
                = area.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (IList<BoundarySegment> arrayBounds in bounds)
            {
                List<ElementId> idList = new List<ElementId>();
                foreach (BoundarySegment bound in arrayBounds)
                {
                    // An id value of -1 marks a segment with no element behind it and is skipped;
                    // a loop made only of such segments still adds an empty list.
                    if (bound.ElementId.IntegerValue.Equals(-1))
                    {
                        continue;
                    }
                    idList.Add(bound.ElementId);
                }
                ids.Add(idList);
            }
            return ids;
        }

    }
}
