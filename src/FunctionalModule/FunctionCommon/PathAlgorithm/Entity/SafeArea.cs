using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// The area a route may use: the safe rooms (every room of the plan when none are given), the
    /// walls that bound them, their doors, and their outline as curves. Room separation lines
    /// between two safe rooms are left out, and the outline is opened where a door joins two safe
    /// rooms, so that a route can pass from one to the other.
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
                    foreach (BoundarySegment seg in loop)
                    {
                        segments.Add(new KeyValuePair<Curve, ElementId>(seg.GetCurve(), seg.ElementId));
                    }
                }
            }

            BoundWalls = new List<Element>();
            HashSet<ElementId> wallIds = new HashSet<ElementId>();
            foreach (var seg in segments)
            {
                if (doc.GetElement(seg.Value) is Wall wall && wallIds.Add(wall.Id))
                {
                    BoundWalls.Add(wall);
                }
            }

            // Openings of doors with a safe room on both sides.
            List<FamilyInstance> innerDoors = Doors.Where(x => x.ToRoom != null && x.FromRoom != null &&
                roomIds.Contains(x.ToRoom.Id) && roomIds.Contains(x.FromRoom.Id)).ToList();

            BoundCurves = new List<Curve>();
            foreach (var seg in segments)
            {
                // A room separation line reported by two safe rooms lies inside the area.
                if (doc.GetElement(seg.Value) is ModelCurve &&
                    segments.Count(x => x.Value.Equals(seg.Value)) > 1)
                { continue; }
                if (!(seg.Key is Line line))
                {
                    BoundCurves.Add(seg.Key);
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
        /// The parts of the line outside the openings that MergeRouteTools.GetDoorLines finds in it.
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
