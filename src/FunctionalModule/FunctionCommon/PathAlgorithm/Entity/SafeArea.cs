using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 路线可用的安全区域：安全房间（未给出时取平面中所有房间）、其边界墙、门及边界线。
    /// 两个安全房间之间的房间分隔线不计入边界线，连通两个安全房间的门处边界线断开，路线可由此通过。
    /// </summary>
    public class SafeArea
    {
        public SafeArea(Document doc, ViewPlan plan, List<Room> safeRooms)
        {
            List<Room> rooms = safeRooms ?? new FilteredElementCollector(doc, plan.Id)
                .OfClass(typeof(SpatialElement)).OfType<Room>().Where(x => x.Area > 0).ToList();
            HashSet<ElementId> roomIds = new HashSet<ElementId>(rooms.Select(x => x.Id));

            Doors = new FilteredElementCollector(doc, plan.Id)
                .OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Doors)
                .Cast<FamilyInstance>()
                .Where(x => (x.ToRoom != null && roomIds.Contains(x.ToRoom.Id)) ||
                            (x.FromRoom != null && roomIds.Contains(x.FromRoom.Id)))
                .ToList();

            // Boundary segments of every room, with the element that makes each one.
            List<KeyValuePair<Curve, ElementId>> segments = new List<KeyValuePair<Curve, ElementId>>();
            foreach (Room room in rooms)
            {
                foreach (IList<BoundarySegment> loop in room.GetBoundarySegments(new SpatialElementBoundaryOptions()))
                {
                    foreach (BoundarySegment segment in loop)
                    {
                        segments.Add(new KeyValuePair<Curve, ElementId>(segment.GetCurve(), segment.ElementId));
                    }
                }
            }

            BoundWalls = new List<Element>();
            HashSet<ElementId> wallIds = new HashSet<ElementId>();
            foreach (var segment in segments)
            {
                if (doc.GetElement(segment.Value) is Wall wall && wallIds.Add(wall.Id))
                {
                    BoundWalls.Add(wall);
                }
            }

            // Openings of doors with a safe room on both sides.
            List<FamilyInstance> innerDoors = Doors.Where(x => x.ToRoom != null && x.FromRoom != null &&
                roomIds.Contains(x.ToRoom.Id) && roomIds.Contains(x.FromRoom.Id)).ToList();

            BoundCurves = new List<Curve>();
            foreach (var segment in segments)
            {
                // A room separation line reported by two safe rooms lies inside the area.
                if (doc.GetElement(segment.Value) is ModelCurve &&
                    segments.Count(x => x.Value.Equals(segment.Value)) > 1)
                {
                    continue;
                }
                if (!(segment.Key is Line line))
                {
                    BoundCurves.Add(segment.Key);
                    continue;
                }
                BoundCurves.AddRange(CutDoors(line, rooms, innerDoors));
            }
        }

        /// <summary>
        /// 安全区域内房间的门
        /// </summary>
        public List<FamilyInstance> Doors { get; set; }

        /// <summary>
        /// 边界墙
        /// </summary>
        public List<Element> BoundWalls { get; set; }

        /// <summary>
        /// 边界线
        /// </summary>
        public List<Curve> BoundCurves { get; set; }

        /// <summary>
        /// 边界线在门洞（MergeRouteTools.GetDoorLines 所得）以外的部分
        /// </summary>
        private static List<Curve> CutDoors(Line line, List<Room> rooms, List<FamilyInstance> doors)
        {
            List<Line> doorLines = MergeRoute.MergeRouteTools.GetDoorLines(rooms, doors, new List<Curve> { line });
            if (doorLines.Count == 0)
            {
                return new List<Curve> { line };
            }
            List<double[]> parts = new List<double[]> { new[] { 0.0, line.Length } };
            foreach (Line doorLine in doorLines)
            {
                parts = MergeRoute.MergeRouteTools.Subtract(parts, line.Project(doorLine.GetEndPoint(0)).Parameter, line.Project(doorLine.GetEndPoint(1)).Parameter);
            }
            // Pieces below Revit's short-curve tolerance are dropped.
            return parts.Where(x => x[1] - x[0] > 0.003)
                .Select(x => (Curve)Line.CreateBound(line.Evaluate(x[0], false), line.Evaluate(x[1], false))).ToList();
        }
    }
}
