using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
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
                BoundCurves.AddRange(CutDoors(line, innerDoors));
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
        /// The parts of the line outside the openings of the doors that sit in it: a door counts
        /// when its opening line is parallel to the line and within half its host wall's width
        /// (plus 0.1 ft) of it.
        /// </summary>
        private static List<Curve> CutDoors(Line line, List<FamilyInstance> doors)
        {
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);
            double length = PlanLength(p0, p1);
            double dx = (p1.X - p0.X) / length, dy = (p1.Y - p0.Y) / length;

            List<double[]> parts = new List<double[]> { new[] { 0.0, length } };
            foreach (FamilyInstance door in doors)
            {
                Line doorLine = door.GetWinDoorLine();
                XYZ d0 = doorLine.GetEndPoint(0);
                XYZ d1 = doorLine.GetEndPoint(1);
                double ddx = d1.X - d0.X, ddy = d1.Y - d0.Y;
                double dl = Math.Sqrt(ddx * ddx + ddy * ddy);
                if (dl < 1e-9 || Math.Abs(dx * ddy - dy * ddx) / dl > 1e-3)
                { continue; }
                double halfWall = door.Host is Wall wall ? wall.Width / 2 : 0.5;
                double offset = Math.Abs((d0.X - p0.X) * dy - (d0.Y - p0.Y) * dx);
                if (offset > halfWall + 0.1)
                { continue; }
                double t0 = (d0.X - p0.X) * dx + (d0.Y - p0.Y) * dy;
                double t1 = (d1.X - p0.X) * dx + (d1.Y - p0.Y) * dy;
                parts = MergeRoute.MergeRouteTools.Subtract(parts, Math.Min(t0, t1), Math.Max(t0, t1));
            }

            List<Curve> curves = new List<Curve>();
            if (parts.Count == 1 && parts[0][0] == 0 && parts[0][1] == length)
            {
                curves.Add(line);
                return curves;
            }
            XYZ dir = (p1 - p0) / length;
            foreach (double[] part in parts)
            {
                // Pieces below Revit's short-curve tolerance are dropped.
                if (part[1] - part[0] > 0.003)
                {
                    curves.Add(Line.CreateBound(p0 + dir * part[0], p0 + dir * part[1]));
                }
            }
            return curves;
        }

        private static double PlanLength(XYZ a, XYZ b)
        {
            return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        }
    }
}
