/*
 * Pairs one Revit boundary curve with the room it bounds and the element forming that boundary.
 * The parameterless constructor leaves all three properties null until they are assigned.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    public class RevitBoundarySegment
    {
        public RevitBoundarySegment()
        {
        }

        public RevitBoundarySegment(ElementId roomId, Curve boundCurve, ElementId elementId)
        {
            RoomId = roomId;
            BoundCurve = boundCurve;
            BoundElementId = elementId;
        }

        /// <summary>
        /// 房间ID
        /// </summary>
        public ElementId RoomId { get; set; }

        /// <summary>
        /// 边界曲线
        /// </summary>
        public Curve BoundCurve { get; set; }

        /// <summary>
        /// 边界元素ID
        /// </summary>
        public ElementId BoundElementId{ get; set; }
    }
}
