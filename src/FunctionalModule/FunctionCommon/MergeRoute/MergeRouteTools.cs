using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute
{
    /// <summary>
    /// Steps of the evacuation route of MergeRouteUtil: the public rooms (corridors, halls, front
    /// rooms) give their boundary lines; facing boundary lines give passages and their centre lines;
    /// the centre lines are joined to each other and to the doors, the branches that reach neither a
    /// start door nor an exit door are cut off, and collinear pieces are merged. Everything is worked
    /// out in plan at the given elevation, in feet.
    /// </summary>
    public static class MergeRouteTools
    {
        /// <summary>
        /// Distance under which two points are one (feet).
        /// </summary>
        private const double Tolerance = 0.01;
        /// <summary>
        /// Revit refuses lines shorter than about this (feet).
        /// </summary>
        private const double ShortCurve = 0.003;
        private static readonly double MinWidth = 800 / 304.8;
        private static readonly double MaxWidth = 10000 / 304.8;
        private static readonly double MinLength = 300 / 304.8;
        private static readonly double CollinearTolerance = 150 / 304.8;

        /// <summary>
        /// The document of the last run, for debugging.
        /// </summary>
        public static Document DebugDoc { get; set; }

        #region 房间与门

        /// <summary>
        /// The rooms a route may run through: corridors, aisles, lobbies, lift halls and front
        /// rooms that are placed; staircases and shafts are not.
        /// </summary>
        public static List<Room> GetNeedRooms(List<Room> rooms)
        {
            return rooms.Where(x => x.Area > 0 && IsNeedRoom(x.GetName())).ToList();
        }

        private static bool IsNeedRoom(string name)
        {
            return name != null && !name.Contains("井") && !name.IsStaircase() &&
                (name.IsCorridor() || name.IsAisle() || name.IsLobby() || name.IsElevatorHall() || name.Contains("前室"));
        }

        private static bool IsNeedRoom(Room room)
        {
            return room != null && IsNeedRoom(room.GetName());
        }

        private static bool IsStair(Room room)
        {
            string name = room == null ? null : room.GetName();
            return name != null && name.IsStaircase();
        }

        /// <summary>
        /// Boundary lines that are no wall: room separation lines that two of the rooms share.
        /// </summary>
        public static List<Line> GetInvalidLines(ExternalCommandData commandData, Document doc, List<Room> rooms)
        {
            return rooms.SelectMany(x => GetSegments(x).SelectMany(loop => loop))
                .Where(x => doc.GetElement(x.ElementId) is ModelCurve)
                .GroupBy(x => x.ElementId)
                .Where(x => x.Count() > 1)
                .Select(x => x.First().GetCurve() as Line)
                .Where(x => x != null)
                .ToList();
        }

        /// <summary>
        /// Exit doors: doors with a staircase on one side only; on the ground floor (model 0) also
        /// doors from a public room to the outside.
        /// </summary>
        public static List<FamilyInstance> GetEndSafeDoors(ExternalCommandData commandData, List<Room> rooms, List<FamilyInstance> doors, int model)
        {
            return doors.Where(x =>
            {
                Room to = x.ToRoom, from = x.FromRoom;
                if (IsStair(to) != IsStair(from))
                {
                    return true;
                }
                return model == 0 && (to == null) != (from == null) && IsNeedRoom(to ?? from);
            }).ToList();
        }

        /// <summary>
        /// Start doors: doors between a public room and another room of the given rooms that is
        /// neither public nor a staircase (flat entrance doors and the like).
        /// </summary>
        public static List<FamilyInstance> GetStartSafeDoors(ExternalCommandData commandData, List<Room> rooms, List<FamilyInstance> doors, int model)
        {
            HashSet<ElementId> ids = new HashSet<ElementId>(rooms.Select(x => x.Id));
            return doors.Where(x =>
            {
                Room to = x.ToRoom, from = x.FromRoom;
                if (to == null || from == null || IsStair(to) || IsStair(from) || IsNeedRoom(to) == IsNeedRoom(from))
                {
                    return false;
                }
                Room other = IsNeedRoom(to) ? from : to;
                return ids.Contains(other.Id);
            }).ToList();
        }

        /// <summary>
        /// Boundary lines of the rooms at the elevation, arcs as chords. Each room's outer loop runs
        /// counter-clockwise and its inner loops clockwise, so the room lies left of every line. A
        /// room without a closed boundary is reported in error.
        /// </summary>
        public static List<Line> GetBoundLines(Document doc, List<Room> rooms, double elevation, out StringBuilder error)
        {
            error = new StringBuilder();
            List<Line> result = new List<Line>();
            foreach (Room room in rooms)
            {
                List<List<XYZ>> loops = new List<List<XYZ>>();
                foreach (IList<BoundarySegment> loop in GetSegments(room))
                {
                    List<XYZ> points = new List<XYZ>();
                    foreach (BoundarySegment seg in loop)
                    {
                        foreach (XYZ p in seg.GetCurve().Tessellate().Select(x => x.UniteZ(elevation)))
                        {
                            if (points.Count == 0 || points.Last().DistanceTo(p) > ShortCurve)
                            {
                                points.Add(p);
                            }
                        }
                    }
                    if (points.Count > 2)
                    {
                        loops.Add(points);
                    }
                }
                if (room.Area <= 0 || loops.Count == 0)
                {
                    error.AppendLine("房间“" + room.GetName() + "”(" + room.Id + ")未放置或边界不闭合");
                    continue;
                }
                double outer = loops.Max(x => Math.Abs(SignedArea(x)));
                foreach (List<XYZ> points in loops)
                {
                    double area = SignedArea(points);
                    if ((Math.Abs(area) == outer) != (area > 0))
                    {
                        points.Reverse();
                    }
                    for (int i = 0; i < points.Count; i++)
                    {
                        Line line = NewLine(points[i], points[(i + 1) % points.Count]);
                        if (line != null)
                        {
                            result.Add(line);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For each door that opens into one of the rooms, its opening projected onto each room
        /// boundary line it sits in (parallel, within half the host wall plus 0.1 ft).
        /// </summary>
        public static List<Line> GetDoorLines(List<Room> rooms, List<FamilyInstance> doors, List<Curve> roomLines)
        {
            HashSet<ElementId> ids = new HashSet<ElementId>(rooms.Select(x => x.Id));
            List<Line> result = new List<Line>();
            foreach (FamilyInstance door in doors)
            {
                if (!((door.ToRoom != null && ids.Contains(door.ToRoom.Id)) || (door.FromRoom != null && ids.Contains(door.FromRoom.Id))))
                {
                    continue;
                }
                Line opening = door.GetWinDoorLine();
                double halfWall = door.Host is Wall wall ? wall.Width / 2 : 0.5;
                foreach (Line line in roomLines.OfType<Line>())
                {
                    if (!IsParallel(opening, line) || Math.Abs(Offset(line, opening.GetEvaluate())) > halfWall + 0.1)
                    {
                        continue;
                    }
                    double length = line.Length;
                    double t0 = ParameterOf(line, opening.GetEndPoint(0)), t1 = ParameterOf(line, opening.GetEndPoint(1));
                    double a = Math.Max(0, Math.Min(t0, t1)), b = Math.Min(length, Math.Max(t0, t1));
                    if (b - a > Tolerance)
                    {
                        result.Add(Line.CreateBound(line.Evaluate(a, false), line.Evaluate(b, false)));
                    }
                }
            }
            return result;
        }

        #endregion 房间与门

        #region 通道

        /// <summary>
        /// Passages between facing boundary lines: two parallel lines, each with the room on the side
        /// of the other, 0.8 to 10 m apart, over the stretch where they face each other and no other
        /// parallel line lies between. Stretches shorter than 300 mm or than half their width
        /// (crossings) are dropped; collinear passages that touch or are at most one width apart are
        /// merged.
        /// </summary>
        public static List<GroupData> RepairOffectLines(List<Curve> roomLines)
        {
            List<Line> lines = roomLines.OfType<Line>().Where(x => x.Length > Tolerance).ToList();
            List<GroupData> groups = new List<GroupData>();
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = i + 1; j < lines.Count; j++)
                {
                    Line a = lines[i], b = lines[j];
                    if (!IsParallel(a, b))
                    {
                        continue;
                    }
                    // Each line keeps its room on the left; the lines face when each sees the other there.
                    double d = Offset(a, b.GetEvaluate());
                    if (d < MinWidth || d > MaxWidth || Offset(b, a.GetEvaluate()) < MinWidth)
                    {
                        continue;
                    }
                    double b0 = ParameterOf(a, b.GetEndPoint(0)), b1 = ParameterOf(a, b.GetEndPoint(1));
                    List<double[]> parts = Subtract(new List<double[]> { new[] { 0, a.Length } }, double.MinValue, Math.Min(b0, b1));
                    parts = Subtract(parts, Math.Max(b0, b1), double.MaxValue);
                    for (int k = 0; k < lines.Count; k++)
                    {
                        Line c = lines[k];
                        if (k == i || k == j || !IsParallel(a, c))
                        {
                            continue;
                        }
                        double dc = Offset(a, c.GetEvaluate());
                        if (dc > Tolerance && dc < d - Tolerance)
                        {
                            double c0 = ParameterOf(a, c.GetEndPoint(0)), c1 = ParameterOf(a, c.GetEndPoint(1));
                            parts = Subtract(parts, Math.Min(c0, c1), Math.Max(c0, c1));
                        }
                    }
                    // Half the width to the left of a, towards b.
                    XYZ across = a.Direction.GetVertical()[0] * (d / 2);
                    foreach (double[] part in parts)
                    {
                        double length = part[1] - part[0];
                        if (length < MinLength || length < d / 2)
                        {
                            continue;
                        }
                        groups.Add(new GroupData(Line.CreateBound(a.Evaluate(part[0], false) + across, a.Evaluate(part[1], false) + across), d));
                    }
                }
            }

            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < groups.Count && !merged; i++)
                {
                    for (int j = i + 1; j < groups.Count && !merged; j++)
                    {
                        Line ci = groups[i].CenterLine, cj = groups[j].CenterLine;
                        if (!IsParallel(ci, cj) || Math.Abs(Offset(ci, cj.GetEndPoint(0))) > CollinearTolerance ||
                            Math.Abs(Offset(ci, cj.GetEndPoint(1))) > CollinearTolerance)
                        {
                            continue;
                        }
                        double li = ci.Length;
                        double t0 = ParameterOf(ci, cj.GetEndPoint(0)), t1 = ParameterOf(ci, cj.GetEndPoint(1));
                        double gap = Math.Max(Math.Min(t0, t1) - li, -Math.Max(t0, t1));
                        if (gap > Math.Max(groups[i].Width, groups[j].Width) + Tolerance)
                        {
                            continue;
                        }
                        // The longer passage keeps its axis.
                        GroupData keep = li >= cj.Length ? groups[i] : groups[j];
                        GroupData drop = keep == groups[i] ? groups[j] : groups[i];
                        keep.CenterLine = Cover(keep.CenterLine, drop.CenterLine);
                        keep.Width = Math.Max(keep.Width, drop.Width);
                        groups.Remove(drop);
                        merged = true;
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Connects each door line to the passage it opens on: the passage whose axis is nearest,
        /// with the door at most half its width (plus 0.5 ft) beside the axis and at most one width
        /// beyond its ends. A centre line is extended to a door beyond its end. Returns door line →
        /// connector from the door line's midpoint square to the axis (doors on the axis itself get
        /// no connector); a door across the axis that the axis runs through (a corridor's end door)
        /// is entered along the axis: the axis reaches the door line and the connector is null.
        /// </summary>
        public static Dictionary<Line, Line> RepairDoorGroupData(ref List<GroupData> groups, List<Line> doorLines)
        {
            Dictionary<Line, Line> result = new Dictionary<Line, Line>();
            foreach (Line doorLine in doorLines)
            {
                XYZ m = doorLine.GetEvaluate();
                GroupData best = null;
                double bestDistance = double.MaxValue;
                foreach (GroupData group in groups)
                {
                    Line c = group.CenterLine;
                    double t = ParameterOf(c, m), length = c.Length;
                    double beside = Math.Abs(Offset(c, m));
                    double beyond = t < 0 ? -t : t > length ? t - length : 0;
                    if (beside > group.Width / 2 + 0.5 || beyond > group.Width)
                    {
                        continue;
                    }
                    if (beside + beyond < bestDistance)
                    {
                        bestDistance = beside + beyond;
                        best = group;
                    }
                }
                if (best == null)
                {
                    continue;
                }
                Line axis = best.CenterLine;
                XYZ through = Crossing(axis, doorLine, false);
                if (through != null)
                {
                    best.CenterLine = ExtendTo(axis, through, ParameterOf(axis, through));
                    result[doorLine] = null;
                    continue;
                }
                double tm = ParameterOf(axis, m);
                XYZ foot = axis.Evaluate(tm, false);
                best.CenterLine = ExtendTo(axis, foot, tm);
                Line connector = NewLine(m, foot);
                if (connector != null)
                {
                    result[doorLine] = connector;
                }
            }
            return result;
        }

        /// <summary>
        /// The route network: passages that meet (their axes cross within half the other's width of
        /// their ends) are extended to the crossing unless that crosses a boundary line; then the
        /// centre lines, the door connectors and, for a door with a public room on both sides, the
        /// link through the wall between its two door lines (from their midpoints, or from where an
        /// axis runs through them). All at the elevation.
        /// </summary>
        public static List<Line> RepairGroupData(ref List<GroupData> groups, double elevation, List<Line> roomLines, List<Line> doorLines, Dictionary<Line, Line> dicDoor)
        {
            for (int i = 0; i < groups.Count; i++)
            {
                for (int j = i + 1; j < groups.Count; j++)
                {
                    Line ci = groups[i].CenterLine, cj = groups[j].CenterLine;
                    XYZ x = IntersectUnbound(ci, cj);
                    if (x == null)
                    {
                        continue;
                    }
                    double ti = ParameterOf(ci, x), tj = ParameterOf(cj, x);
                    double ri = groups[j].Width / 2 + 0.5, rj = groups[i].Width / 2 + 0.5;
                    if (ti < -ri || ti > ci.Length + ri || tj < -rj || tj > cj.Length + rj)
                    {
                        continue;
                    }
                    Line ei = ExtendTo(ci, x, ti), ej = ExtendTo(cj, x, tj);
                    if (CrossesAny(ci, ei, roomLines) || CrossesAny(cj, ej, roomLines))
                    {
                        continue;
                    }
                    groups[i].CenterLine = ei;
                    groups[j].CenterLine = ej;
                }
            }

            List<Line> route = groups.Select(x => x.CenterLine).ToList();
            route.AddRange(dicDoor.Values);
            for (int i = 0; i < doorLines.Count; i++)
            {
                for (int j = i + 1; j < doorLines.Count; j++)
                {
                    Line a = doorLines[i], b = doorLines[j];
                    if (!dicDoor.ContainsKey(a) || !dicDoor.ContainsKey(b) || !IsParallel(a, b))
                    {
                        continue;
                    }
                    double d = Math.Abs(Offset(a, b.GetEvaluate()));
                    double tb = ParameterOf(a, b.GetEvaluate());
                    if (d > Tolerance && d < 2 && tb > 0 && tb < a.Length)
                    {
                        route.Add(NewLine(DoorPoint(a, dicDoor, groups), DoorPoint(b, dicDoor, groups)));
                    }
                }
            }
            return route.Where(x => x != null).Select(x => x.UniteZ(elevation)).ToList();
        }

        #endregion 通道

        #region 整理

        /// <summary>
        /// Cuts the network to what leads to the doors: lines are split where they meet, branches
        /// that end away from every start and exit door are removed over and over, and when an exit
        /// door is reached at all, parts not connected to an exit door are removed.
        /// </summary>
        public static void RepairResultLins(Document doc, ref List<Line> allRoute, List<FamilyInstance> startDoors, List<FamilyInstance> endDoors,
            List<Line> roomLines, List<Room> rooms, int model, double elevation)
        {
            List<Line> lines = SplitAtJoints(allRoute);
            List<XYZ> nodes = new List<XYZ>();
            List<int[]> edges = lines.Select(x => new[] { NodeIndex(nodes, x.GetEndPoint(0)), NodeIndex(nodes, x.GetEndPoint(1)) }).ToList();

            Func<List<FamilyInstance>, HashSet<int>> near = doors => new HashSet<int>(Enumerable.Range(0, nodes.Count)
                .Where(n => doors.Any(d => IsAtDoor(nodes[n], d))));
            HashSet<int> exits = near(endDoors);
            HashSet<int> terminals = new HashSet<int>(near(startDoors).Concat(exits));

            List<int> alive = Enumerable.Range(0, lines.Count).ToList();
            bool removed = true;
            while (removed)
            {
                int[] degree = new int[nodes.Count];
                foreach (int e in alive)
                {
                    degree[edges[e][0]]++;
                    degree[edges[e][1]]++;
                }
                int before = alive.Count;
                alive = alive.Where(e => edges[e].All(n => degree[n] > 1 || terminals.Contains(n))).ToList();
                removed = alive.Count < before;
            }

            if (exits.Count > 0)
            {
                HashSet<int> reached = new HashSet<int>(exits);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    foreach (int e in alive)
                    {
                        if (reached.Contains(edges[e][0]) != reached.Contains(edges[e][1]))
                        {
                            reached.Add(edges[e][0]);
                            reached.Add(edges[e][1]);
                            grown = true;
                        }
                    }
                }
                alive = alive.Where(e => reached.Contains(edges[e][0])).ToList();
            }
            allRoute = alive.Select(e => lines[e]).ToList();
        }

        /// <summary>
        /// Final clean-up: lines at the elevation, none lying on a boundary line, collinear pieces
        /// that overlap or touch merged into one.
        /// </summary>
        public static void DealWithLines(ref List<Line> allRoute, List<Line> roomLines, double elevation)
        {
            List<Line> lines = allRoute.Select(x => x.UniteZ(elevation))
                .Where(x => !roomLines.Any(r => r != null && IsParallel(r, x) && Math.Abs(Offset(r, x.GetEndPoint(0))) < Tolerance &&
                    Math.Abs(Offset(r, x.GetEndPoint(1))) < Tolerance && Overlap(r, x) > Tolerance))
                .ToList();
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < lines.Count && !merged; i++)
                {
                    for (int j = i + 1; j < lines.Count && !merged; j++)
                    {
                        Line a = lines[i], b = lines[j];
                        if (!IsParallel(a, b) || Math.Abs(Offset(a, b.GetEndPoint(0))) > Tolerance || Math.Abs(Offset(a, b.GetEndPoint(1))) > Tolerance ||
                            Overlap(a, b) < -Tolerance)
                        {
                            continue;
                        }
                        lines[i] = Cover(a, b);
                        lines.RemoveAt(j);
                        merged = true;
                    }
                }
            }
            allRoute = lines;
        }

        #endregion 整理

        #region 平面几何

        private static IList<IList<BoundarySegment>> GetSegments(Room room)
        {
            return room.GetBoundarySegments(new SpatialElementBoundaryOptions()) ?? new List<IList<BoundarySegment>>();
        }

        /// <summary>
        /// Raw parameter of p's foot on the line: its distance along the line from the start.
        /// </summary>
        private static double ParameterOf(Line line, XYZ p)
        {
            return (p - line.GetEndPoint(0)).DotProduct(line.Direction);
        }

        /// <summary>
        /// Signed distance of p from the line, positive on its left.
        /// </summary>
        private static double Offset(Line line, XYZ p)
        {
            return line.Direction.CrossProduct(p - line.GetEndPoint(0)).Z;
        }

        /// <summary>
        /// Parallel either way round, to within 0.001 rad (JtLine.IsParallel allows 0.01).
        /// </summary>
        private static bool IsParallel(Line a, Line b)
        {
            return Math.Abs(a.Direction.CrossProduct(b.Direction).Z) < 1e-3;
        }

        /// <summary>
        /// Length over which b's projection overlaps a (negative: the gap between them).
        /// </summary>
        private static double Overlap(Line a, Line b)
        {
            double t0 = ParameterOf(a, b.GetEndPoint(0)), t1 = ParameterOf(a, b.GetEndPoint(1));
            return Math.Min(a.Length, Math.Max(t0, t1)) - Math.Max(0, Math.Min(t0, t1));
        }

        /// <summary>
        /// The stretch of a's line that covers a and the foot of b on it.
        /// </summary>
        private static Line Cover(Line a, Line b)
        {
            double t0 = ParameterOf(a, b.GetEndPoint(0)), t1 = ParameterOf(a, b.GetEndPoint(1));
            return Line.CreateBound(a.Evaluate(Math.Min(0, Math.Min(t0, t1)), false), a.Evaluate(Math.Max(a.Length, Math.Max(t0, t1)), false));
        }

        private static Line NewLine(XYZ a, XYZ b)
        {
            return a.DistanceTo(b) > ShortCurve ? Line.CreateBound(a, b) : null;
        }

        /// <summary>
        /// Twice the signed area of the closed polygon, positive when counter-clockwise.
        /// </summary>
        private static double SignedArea(List<XYZ> points)
        {
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ p = points[i], q = points[(i + 1) % points.Count];
                area += p.X * q.Y - q.X * p.Y;
            }
            return area;
        }

        /// <summary>
        /// Crossing of the two unbound lines in plan, at the first line's height; null when parallel.
        /// </summary>
        private static XYZ IntersectUnbound(Line a, Line b)
        {
            return IsParallel(a, b) ? null : a.GetIntersectionPoint(b, a.GetEndPoint(0).Z, true);
        }

        /// <summary>
        /// The line stretched so that it reaches p, which lies t along it.
        /// </summary>
        private static Line ExtendTo(Line line, XYZ p, double t)
        {
            if (t < -Tolerance)
            {
                return Line.CreateBound(p, line.GetEndPoint(1));
            }
            if (t > line.Length + Tolerance)
            {
                return Line.CreateBound(line.GetEndPoint(0), p);
            }
            return line;
        }

        /// <summary>
        /// True when the part that extended differs from line passes through a boundary line
        /// (meeting it away from the boundary line's ends).
        /// </summary>
        private static bool CrossesAny(Line line, Line extended, List<Line> walls)
        {
            if (extended == line)
            {
                return false;
            }
            Line piece = extended.GetEndPoint(0).DistanceTo(line.GetEndPoint(0)) > Tolerance
                ? NewLine(extended.GetEndPoint(0), line.GetEndPoint(0))
                : NewLine(line.GetEndPoint(1), extended.GetEndPoint(1));
            if (piece == null)
            {
                return false;
            }
            foreach (Line wall in walls.Where(x => x != null))
            {
                XYZ x = IntersectUnbound(piece, wall);
                if (x == null)
                {
                    continue;
                }
                double tp = ParameterOf(piece, x), tw = ParameterOf(wall, x);
                if (tp > Tolerance && tp < piece.Length - Tolerance && tw > Tolerance && tw < wall.Length - Tolerance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Where the axis, bound or (unbound = true) made endless, crosses the door line between its
        /// ends; null when it runs parallel to the door or passes beside the opening.
        /// </summary>
        private static XYZ Crossing(Line axis, Line doorLine, bool bound)
        {
            XYZ x = IntersectUnbound(doorLine, axis);
            if (x == null)
            {
                return null;
            }
            double td = ParameterOf(doorLine, x), ta = ParameterOf(axis, x);
            if (td <= Tolerance || td >= doorLine.Length - Tolerance)
            {
                return null;
            }
            return bound && (ta < -Tolerance || ta > axis.Length + Tolerance) ? null : x;
        }

        /// <summary>
        /// The point a route enters the door line: where a passage axis runs through it when it has no
        /// connector, else its midpoint.
        /// </summary>
        private static XYZ DoorPoint(Line doorLine, Dictionary<Line, Line> dicDoor, List<GroupData> groups)
        {
            if (dicDoor[doorLine] != null)
            {
                return doorLine.GetEvaluate();
            }
            return groups.Select(g => Crossing(g.CenterLine, doorLine, true)).FirstOrDefault(x => x != null) ?? doorLine.GetEvaluate();
        }

        /// <summary>
        /// The lines cut wherever another line crosses them or ends on them.
        /// </summary>
        private static List<Line> SplitAtJoints(List<Line> lines)
        {
            List<Line> result = new List<Line>();
            foreach (Line line in lines)
            {
                double length = line.Length;
                List<double> cuts = new List<double> { 0, length };
                foreach (Line other in lines)
                {
                    if (other == line)
                    {
                        continue;
                    }
                    List<XYZ> candidates = new List<XYZ> { other.GetEndPoint(0), other.GetEndPoint(1) };
                    XYZ x = IntersectUnbound(line, other);
                    if (x != null && ParameterOf(other, x) > -Tolerance && ParameterOf(other, x) < other.Length + Tolerance)
                    {
                        candidates.Add(x);
                    }
                    foreach (XYZ p in candidates)
                    {
                        double t = ParameterOf(line, p);
                        if (Math.Abs(Offset(line, p)) < Tolerance && t > Tolerance && t < length - Tolerance)
                        {
                            cuts.Add(t);
                        }
                    }
                }
                cuts.Sort();
                for (int i = 0; i + 1 < cuts.Count; i++)
                {
                    if (cuts[i + 1] - cuts[i] > Tolerance)
                    {
                        result.Add(Line.CreateBound(line.Evaluate(cuts[i], false), line.Evaluate(cuts[i + 1], false)));
                    }
                }
            }
            return result;
        }

        private static int NodeIndex(List<XYZ> nodes, XYZ p)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].DistanceTo(p) < Tolerance)
                {
                    return i;
                }
            }
            nodes.Add(p);
            return nodes.Count - 1;
        }

        /// <summary>
        /// True when p lies in front of the door's opening: within half the host wall plus 0.5 ft of
        /// the opening line, between its ends.
        /// </summary>
        private static bool IsAtDoor(XYZ p, FamilyInstance door)
        {
            Line opening = door.GetWinDoorLine();
            double halfWall = door.Host is Wall wall ? wall.Width / 2 : 0.5;
            double t = ParameterOf(opening, p);
            return t > -Tolerance && t < opening.Length + Tolerance && Math.Abs(Offset(opening, p)) < halfWall + 0.5;
        }

        /// <summary>
        /// The intervals with a..b taken out.
        /// </summary>
        internal static List<double[]> Subtract(List<double[]> parts, double a, double b)
        {
            List<double[]> rest = new List<double[]>();
            foreach (double[] part in parts)
            {
                if (b <= part[0] || a >= part[1])
                {
                    rest.Add(part);
                    continue;
                }
                if (a > part[0])
                {
                    rest.Add(new[] { part[0], a });
                }
                if (b < part[1])
                {
                    rest.Add(new[] { b, part[1] });
                }
            }
            return rest;
        }

        #endregion 平面几何
    }
}
