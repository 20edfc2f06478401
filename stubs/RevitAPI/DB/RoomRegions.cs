// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The regions of a level's plan that rooms (and areas) occupy, worked out from the current model whenever
    /// they are read (a plan is kept only while its inputs stay the same, so changes and rollbacks show at once).
    /// For rooms the bounding elements are the walls that stand on the level's elevation (their footprint: the
    /// location line ± half the width, corners of walls that meet end to end filled as joined walls are) and the
    /// room separation lines of the level (model curves in the &lt;房间分隔&gt; line style); for areas the area
    /// boundary lines. With <see cref="SpatialElementBoundaryLocation.CoreCenter"/> walls bound by their location
    /// lines. The plan is the arrangement of those curves (lines and arcs) cut at every crossing: its edges are
    /// the wall faces that have wall on one side only and the separation lines in the open; dangling edges are
    /// dropped. Each bounded face outside the walls is a region: an outer loop, counter-clockwise, and the
    /// outlines of what stands inside it as holes, clockwise; each edge keeps the id of its element.
    /// A room holds the region round its location point; when several rooms stand in one region, the first
    /// (lowest id) holds it and the others are redundant (no boundary, no area).
    /// </summary>
    internal static class RoomRegions
    {
        /// <summary>Distance within which points coincide (ft).</summary>
        internal const double Tolerance = 1.0e-6;

        /// <summary>The line style (subcategory of Lines) of room separation lines.</summary>
        internal const string SeparationStyle = "<房间分隔>";

        /// <summary>How far beside an edge its sides are probed.</summary>
        private const double ProbeOffset = 1.0e-4;

        /// <summary>Margin by which a probe must lie inside a wall to count as inside.</summary>
        private const double InsideMargin = 1.0e-7;

        /// <summary>Ends of walls closer than this are joined.</summary>
        private const double JoinTolerance = 1.0e-4;

        private static readonly ConditionalWeakTable<Document, Dictionary<string, Plan>> Cache =
            new ConditionalWeakTable<Document, Dictionary<string, Plan>>();

        /// <summary>The plan of the level for rooms (or areas) with the boundary location given.</summary>
        internal static Plan PlanOf(Document document, Level level, SpatialElementBoundaryLocation location, bool areas)
        {
            List<Source> sources = Sources(document, level, location, areas);
            var key = new StringBuilder();
            key.Append(areas ? 'A' : 'R').Append(location).Append('|').Append(level.Id).Append('|');
            foreach (Source source in sources)
            {
                source.AppendKey(key);
            }
            string full = key.ToString();
            string slot = (areas ? "A" : "R") + location + "|" + level.Id.IntegerValue;
            Dictionary<string, Plan> plans = Cache.GetOrCreateValue(document);
            lock (plans)
            {
                if (plans.TryGetValue(slot, out Plan cached) && cached.Key == full)
                {
                    return cached;
                }
            }
            var plan = new Plan(full, sources);
            lock (plans)
            {
                plans[slot] = plan;
            }
            return plan;
        }

        /// <summary>
        /// The region the room or area holds (with the boundary location given): the one round its location point
        /// on its level, unless an element of the same kind with a lower id stands in it; null when it is not
        /// placed, not enclosed or redundant.
        /// </summary>
        internal static Region RegionOf(SpatialElement element, SpatialElementBoundaryLocation location)
        {
            Document document = element.Document;
            Level level = document?.Lookup(element.LevelId) as Level;
            XYZ point = (element.Location as LocationPoint)?.Point;
            if (document == null || level == null || point == null)
            {
                return null;
            }
            bool areas = element is Area;
            Plan plan = PlanOf(document, level, SpatialElementBoundaryLocation.Finish, areas);
            Region region = plan.Locate(point.X, point.Y);
            if (region == null)
            {
                return null;
            }
            foreach (SpatialElement other in Placed(document, level, areas))
            {
                if (other.Id.IntegerValue < element.Id.IntegerValue && !ReferenceEquals(other, element.Self))
                {
                    XYZ p = ((LocationPoint)other.Location).Point;
                    if (plan.Locate(p.X, p.Y) == region)
                    {
                        return null;
                    }
                }
            }
            if (location == SpatialElementBoundaryLocation.Finish)
            {
                return region;
            }
            return PlanOf(document, level, location, areas).Locate(point.X, point.Y);
        }

        /// <summary>The room that holds the region round the point of the level's plan; null when none does.</summary>
        internal static Room RoomAt(Document document, Level level, double x, double y)
        {
            Plan plan = PlanOf(document, level, SpatialElementBoundaryLocation.Finish, false);
            Region region = plan.Locate(x, y);
            return region == null ? null : HolderOf(document, level, plan, region, false) as Room;
        }

        /// <summary>The room or area (of the kind) that holds the region: the lowest id standing in it; null when none.</summary>
        internal static SpatialElement HolderOf(Document document, Level level, Plan plan, Region region, bool areas)
        {
            SpatialElement holder = null;
            foreach (SpatialElement element in Placed(document, level, areas))
            {
                XYZ p = ((LocationPoint)element.Location).Point;
                if ((holder == null || element.Id.IntegerValue < holder.Id.IntegerValue) && plan.Locate(p.X, p.Y) == region)
                {
                    holder = element;
                }
            }
            return holder;
        }

        /// <summary>The rooms (or areas) of the level that have a location point.</summary>
        internal static IEnumerable<SpatialElement> Placed(Document document, Level level, bool areas)
        {
            return document.Elements.OfType<SpatialElement>()
                .Where(e => (e is Area) == areas && e.LevelId == level.Id && e.Location is LocationPoint);
        }

        /// <summary>True for a room separation line (a model curve in the separation line style).</summary>
        internal static bool IsSeparationLine(Element element)
        {
            return element is ModelCurve && element.Category != null && element.Category.Parent != null
                && element.Category.Name == SeparationStyle;
        }

        /// <summary>The bounding curves of the level: walls and separation lines for rooms, area boundary lines for areas.</summary>
        private static List<Source> Sources(Document document, Level level, SpatialElementBoundaryLocation location, bool areas)
        {
            var sources = new List<Source>();
            double z = level.Elevation;
            foreach (Element element in document.Elements)
            {
                if (!(element.Location is LocationCurve locationCurve) || locationCurve.Curve == null)
                {
                    continue;
                }
                if (!areas && element is Wall wall)
                {
                    double baseElevation = wall.BaseElevation;
                    if (baseElevation > z + Tolerance || baseElevation + wall.Height <= z + Tolerance)
                    {
                        continue;
                    }
                    double half = location == SpatialElementBoundaryLocation.Finish
                        ? (wall.WallType?.GetCompoundStructure()?.GetWidth() ?? 0) / 2
                        : 0;
                    AddSources(sources, wall.Id, locationCurve.Curve, half);
                }
                else if (element.LevelId == level.Id && (areas
                    ? element is ModelCurve && element.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_AreaSchemeLines
                    : IsSeparationLine(element)))
                {
                    AddSources(sources, element.Id, locationCurve.Curve, 0);
                }
            }
            return sources;
        }

        /// <summary>The plan curve(s) of the element's curve (lines and horizontal arcs; others by their tessellation).</summary>
        private static void AddSources(List<Source> sources, ElementId id, Curve curve, double half)
        {
            if (curve is Arc arc && Math.Abs(Math.Abs(arc.Normal.Z) - 1) < 1.0e-9)
            {
                double sign = Math.Sign(arc.Normal.Z);
                XYZ start = arc.IsBound ? arc.GetEndPoint(0) : arc.Center + arc.XDirection * arc.Radius;
                double a0 = Math.Atan2(start.Y - arc.Center.Y, start.X - arc.Center.X);
                double sweep = arc.IsBound ? (arc.GetEndParameter(1) - arc.GetEndParameter(0)) : 2 * Math.PI;
                sources.Add(new Source(id, Edge.ArcOf(arc.Center.X, arc.Center.Y, arc.Radius, a0, sign * sweep), half));
                return;
            }
            if (!curve.IsBound)
            {
                return;
            }
            IList<XYZ> points = curve is Line ? new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) } : curve.Tessellate();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                if (Math.Abs(points[i].X - points[i + 1].X) + Math.Abs(points[i].Y - points[i + 1].Y) > Tolerance)
                {
                    sources.Add(new Source(id, Edge.LineOf(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y), half));
                }
            }
        }

        /// <summary>A bounding curve in plan with its element and its half width (0 for a line).</summary>
        internal sealed class Source
        {
            internal Source(ElementId id, Edge curve, double half)
            {
                Id = id;
                Curve = curve;
                Half = half;
            }

            internal ElementId Id { get; }

            internal Edge Curve { get; }

            internal double Half { get; }

            internal void AppendKey(StringBuilder key)
            {
                key.Append(Id.IntegerValue).Append(':').Append(Curve.IsArc ? 'a' : 'l');
                foreach (double value in Curve.IsArc
                    ? new[] { Curve.Cx, Curve.Cy, Curve.R, Curve.A0, Curve.S, Half }
                    : new[] { Curve.X0, Curve.Y0, Curve.X1, Curve.Y1, Half })
                {
                    key.Append(',').Append(value.ToString("R", CultureInfo.InvariantCulture));
                }
                key.Append(';');
            }
        }

        /// <summary>
        /// A line or circular arc in plan. An arc runs from the angle <see cref="A0"/> through the signed sweep
        /// <see cref="S"/> (positive: counter-clockwise). The parameter t runs 0..1 from start to end.
        /// </summary>
        internal sealed class Edge
        {
            private Edge()
            {
            }

            internal bool IsArc { get; private set; }

            internal double X0 { get; private set; }

            internal double Y0 { get; private set; }

            internal double X1 { get; private set; }

            internal double Y1 { get; private set; }

            internal double Cx { get; private set; }

            internal double Cy { get; private set; }

            internal double R { get; private set; }

            internal double A0 { get; private set; }

            internal double S { get; private set; }

            /// <summary>The element the edge comes from.</summary>
            internal ElementId Owner { get; set; } = ElementId.InvalidElementId;

            /// <summary>True for a wall's face (kept where wall lies on one side only); false for a line in the open.</summary>
            internal bool IsFace { get; set; }

            internal double Length => IsArc ? R * Math.Abs(S) : Math.Sqrt(Sq(X1 - X0) + Sq(Y1 - Y0));

            /// <summary>Signed curvature along the direction of travel (left turns positive).</summary>
            internal double Curvature => IsArc ? Math.Sign(S) / R : 0;

            internal static Edge LineOf(double x0, double y0, double x1, double y1)
            {
                return new Edge { X0 = x0, Y0 = y0, X1 = x1, Y1 = y1 };
            }

            internal static Edge ArcOf(double cx, double cy, double r, double a0, double s)
            {
                var edge = new Edge { IsArc = true, Cx = cx, Cy = cy, R = r, A0 = a0, S = s };
                edge.X0 = cx + r * Math.Cos(a0);
                edge.Y0 = cy + r * Math.Sin(a0);
                edge.X1 = cx + r * Math.Cos(a0 + s);
                edge.Y1 = cy + r * Math.Sin(a0 + s);
                return edge;
            }

            internal Edge With(ElementId owner, bool isFace)
            {
                Edge copy = (Edge)MemberwiseClone();
                copy.Owner = owner;
                copy.IsFace = isFace;
                return copy;
            }

            internal void At(double t, out double x, out double y)
            {
                if (IsArc)
                {
                    double a = A0 + S * t;
                    x = Cx + R * Math.Cos(a);
                    y = Cy + R * Math.Sin(a);
                }
                else
                {
                    x = X0 + (X1 - X0) * t;
                    y = Y0 + (Y1 - Y0) * t;
                }
            }

            /// <summary>The unit direction of travel at t.</summary>
            internal void Tangent(double t, out double x, out double y)
            {
                if (IsArc)
                {
                    double a = A0 + S * t;
                    double sign = Math.Sign(S);
                    x = -Math.Sin(a) * sign;
                    y = Math.Cos(a) * sign;
                }
                else
                {
                    double length = Length;
                    x = (X1 - X0) / length;
                    y = (Y1 - Y0) / length;
                }
            }

            /// <summary>The part between two parameters (the given points become its ends).</summary>
            internal Edge Part(double t0, double t1, double x0, double y0, double x1, double y1)
            {
                Edge part = IsArc ? ArcOf(Cx, Cy, R, A0 + S * t0, S * (t1 - t0)) : LineOf(x0, y0, x1, y1);
                part.X0 = x0;
                part.Y0 = y0;
                part.X1 = x1;
                part.Y1 = y1;
                part.Owner = Owner;
                part.IsFace = IsFace;
                return part;
            }

            internal Edge Reversed()
            {
                Edge reversed = IsArc ? ArcOf(Cx, Cy, R, A0 + S, -S) : LineOf(X1, Y1, X0, Y0);
                reversed.X0 = X1;
                reversed.Y0 = Y1;
                reversed.X1 = X0;
                reversed.Y1 = Y0;
                reversed.Owner = Owner;
                reversed.IsFace = IsFace;
                return reversed;
            }

            /// <summary>
            /// The parameter of the point's nearest place on the underlying line or circle: for an arc the angle
            /// from the start along the sweep, points in the gap going to the nearer end (below 0 or above 1).
            /// </summary>
            internal double Param(double x, double y)
            {
                if (IsArc)
                {
                    double sweep = Math.Abs(S);
                    double relative = (Math.Atan2(y - Cy, x - Cx) - A0) * Math.Sign(S);
                    relative %= 2 * Math.PI;
                    if (relative < 0)
                    {
                        relative += 2 * Math.PI;
                    }
                    if (relative > sweep + (2 * Math.PI - sweep) / 2)
                    {
                        relative -= 2 * Math.PI;
                    }
                    return relative / sweep;
                }
                double dx = X1 - X0;
                double dy = Y1 - Y0;
                return ((x - X0) * dx + (y - Y0) * dy) / (dx * dx + dy * dy);
            }

            internal double Distance(double x, double y)
            {
                double t = Param(x, y);
                if (t >= 0 && t <= 1)
                {
                    if (IsArc)
                    {
                        return Math.Abs(Math.Sqrt(Sq(x - Cx) + Sq(y - Cy)) - R);
                    }
                    At(t, out double px, out double py);
                    return Math.Sqrt(Sq(x - px) + Sq(y - py));
                }
                return Math.Sqrt(Math.Min(Sq(x - X0) + Sq(y - Y0), Sq(x - X1) + Sq(y - Y1)));
            }

            /// <summary>The edge's share of a loop's signed area (½∮ x dy − y dx).</summary>
            internal double AreaTerm()
            {
                if (!IsArc)
                {
                    return (X0 * Y1 - X1 * Y0) / 2;
                }
                double a1 = A0 + S;
                return (R * R * S + R * Cx * (Math.Sin(a1) - Math.Sin(A0)) - R * Cy * (Math.Cos(a1) - Math.Cos(A0))) / 2;
            }

            /// <summary>The change of the winding number about the point that the arc adds to its chord's.</summary>
            internal int ArcWinding(double x, double y)
            {
                if (!IsArc || Sq(x - Cx) + Sq(y - Cy) >= R * R)
                {
                    return 0;
                }
                At(0.5, out double mx, out double my);
                double side = Cross(X1 - X0, Y1 - Y0, x - X0, y - Y0);
                double arcSide = Cross(X1 - X0, Y1 - Y0, mx - X0, my - Y0);
                return side * arcSide > 0 ? Math.Sign(S) : 0;
            }

            /// <summary>True when the point lies on the chord of the arc, within its circle.</summary>
            internal bool IsOnChord(double x, double y)
            {
                return IsArc && Sq(x - Cx) + Sq(y - Cy) < R * R && Cross(X1 - X0, Y1 - Y0, x - X0, y - Y0) == 0;
            }

            internal void Bounds(out double minX, out double minY, out double maxX, out double maxY)
            {
                if (IsArc)
                {
                    minX = Cx - R;
                    minY = Cy - R;
                    maxX = Cx + R;
                    maxY = Cy + R;
                }
                else
                {
                    minX = Math.Min(X0, X1);
                    minY = Math.Min(Y0, Y1);
                    maxX = Math.Max(X0, X1);
                    maxY = Math.Max(Y0, Y1);
                }
            }

            /// <summary>Points along the edge, its start first and its end last.</summary>
            internal IEnumerable<double[]> Points()
            {
                int count = IsArc ? Math.Max(2, (int)Math.Ceiling(Math.Abs(S) / (Math.PI / 64))) : 1;
                for (int i = 0; i <= count; i++)
                {
                    At((double)i / count, out double x, out double y);
                    yield return new[] { x, y };
                }
            }

            /// <summary>The edge as a curve of the model at the elevation.</summary>
            internal Curve ToCurve(double z)
            {
                if (!IsArc)
                {
                    return Line.CreateBound(new XYZ(X0, Y0, z), new XYZ(X1, Y1, z));
                }
                var center = new XYZ(Cx, Cy, z);
                return S > 0
                    ? Arc.Create(center, R, A0, A0 + S, XYZ.BasisX, XYZ.BasisY)
                    : Arc.Create(center, R, -A0, -A0 - S, XYZ.BasisX, XYZ.BasisY.Negate());
            }

            /// <summary>True when the next edge continues this one on the same line or circle, the same way.</summary>
            internal bool Continues(Edge next)
            {
                if (IsArc != next.IsArc || Owner != next.Owner)
                {
                    return false;
                }
                if (IsArc)
                {
                    return Math.Abs(Cx - next.Cx) < Tolerance && Math.Abs(Cy - next.Cy) < Tolerance
                        && Math.Abs(R - next.R) < Tolerance && Math.Sign(S) == Math.Sign(next.S);
                }
                Tangent(0, out double ax, out double ay);
                next.Tangent(0, out double bx, out double by);
                return Math.Abs(Cross(ax, ay, bx, by)) < 1.0e-9 && ax * bx + ay * by > 0;
            }

            /// <summary>This edge followed by the next one that <see cref="Continues"/> it.</summary>
            internal Edge Join(Edge next)
            {
                Edge joined = IsArc ? ArcOf(Cx, Cy, R, A0, S + next.S) : LineOf(X0, Y0, next.X1, next.Y1);
                joined.X0 = X0;
                joined.Y0 = Y0;
                joined.X1 = next.X1;
                joined.Y1 = next.Y1;
                joined.Owner = Owner;
                joined.IsFace = IsFace;
                return joined;
            }
        }

        /// <summary>A closed chain of edges, each in its direction of travel.</summary>
        internal sealed class Loop
        {
            internal Loop(List<Edge> edges)
            {
                Edges = edges;
                SignedArea = edges.Sum(e => e.AreaTerm());
            }

            internal List<Edge> Edges { get; }

            /// <summary>Positive for a counter-clockwise loop.</summary>
            internal double SignedArea { get; }

            internal int Winding(double x, double y)
            {
                // A point on an arc edge's chord, within its circle, lies on the arc's side: it is taken a hair
                // (well within the tolerance) towards the arc's middle.
                Edge chord = Edges.FirstOrDefault(e => e.IsOnChord(x, y));
                if (chord != null)
                {
                    chord.At(0.5, out double mx, out double my);
                    double length = Math.Sqrt(Sq(mx - x) + Sq(my - y));
                    x += (mx - x) / length * Tolerance / 10;
                    y += (my - y) / length * Tolerance / 10;
                }
                int winding = 0;
                foreach (Edge edge in Edges)
                {
                    if (edge.Y0 <= y)
                    {
                        if (edge.Y1 > y && Cross(edge.X1 - edge.X0, edge.Y1 - edge.Y0, x - edge.X0, y - edge.Y0) > 0)
                        {
                            winding++;
                        }
                    }
                    else if (edge.Y1 <= y && Cross(edge.X1 - edge.X0, edge.Y1 - edge.Y0, x - edge.X0, y - edge.Y0) < 0)
                    {
                        winding--;
                    }
                    winding += edge.ArcWinding(x, y);
                }
                return winding;
            }

            internal double Distance(double x, double y) => Edges.Min(e => e.Distance(x, y));

            /// <summary>
            /// The loop as the host gives it: consecutive pieces of one element on one line or circle made one
            /// segment, starting at the lowest (then leftmost) start point.
            /// </summary>
            internal List<Edge> Segments()
            {
                var edges = new List<Edge>(Edges);
                int first = edges.FindIndex(e => !edges[(edges.IndexOf(e) + edges.Count - 1) % edges.Count].Continues(e));
                if (first < 0)
                {
                    first = 0;
                }
                var merged = new List<Edge>();
                for (int i = 0; i < edges.Count; i++)
                {
                    Edge edge = edges[(first + i) % edges.Count];
                    if (merged.Count > 0 && merged[merged.Count - 1].Continues(edge))
                    {
                        merged[merged.Count - 1] = merged[merged.Count - 1].Join(edge);
                    }
                    else
                    {
                        merged.Add(edge);
                    }
                }
                // Pieces too short for a curve of the host are dropped; the neighbours close the gap.
                for (int i = 0; i < merged.Count && merged.Count > 2; i++)
                {
                    if (merged[i].Length < Curve.ShortCurveTolerance)
                    {
                        Edge previous = merged[(i + merged.Count - 1) % merged.Count];
                        if (!previous.IsArc)
                        {
                            Edge longer = previous.Part(0, 1, previous.X0, previous.Y0, merged[i].X1, merged[i].Y1);
                            merged[(i + merged.Count - 1) % merged.Count] = longer;
                            merged.RemoveAt(i);
                            i--;
                        }
                    }
                }
                int start = 0;
                for (int i = 1; i < merged.Count; i++)
                {
                    if (merged[i].Y0 < merged[start].Y0 - Tolerance
                        || (Math.Abs(merged[i].Y0 - merged[start].Y0) <= Tolerance && merged[i].X0 < merged[start].X0))
                    {
                        start = i;
                    }
                }
                return merged.Skip(start).Concat(merged.Take(start)).ToList();
            }
        }

        /// <summary>A bounded face of the plan outside the walls: its outer loop and its holes.</summary>
        internal sealed class Region
        {
            internal Region(Loop outer)
            {
                Outer = outer;
            }

            internal Loop Outer { get; }

            internal List<Loop> Holes { get; } = new List<Loop>();

            /// <summary>The area in square feet.</summary>
            internal double Area => Math.Abs(Outer.SignedArea) - Holes.Sum(h => Math.Abs(h.SignedArea));

            /// <summary>True when the point lies inside the region, farther than the tolerance from its boundary.</summary>
            internal bool Contains(double x, double y, double tolerance)
            {
                if (Outer.Winding(x, y) == 0 || Holes.Any(h => h.Winding(x, y) != 0))
                {
                    return false;
                }
                return Outer.Distance(x, y) > tolerance && Holes.All(h => h.Distance(x, y) > tolerance);
            }

            /// <summary>The loops as the host gives them (outer first, counter-clockwise; holes clockwise).</summary>
            internal IEnumerable<List<Edge>> Loops()
            {
                yield return Outer.Segments();
                foreach (Loop hole in Holes)
                {
                    yield return hole.Segments();
                }
            }

            /// <summary>A point well inside the region (the middle of its widest span across, near mid-height).</summary>
            internal XYZ InteriorPoint(double z)
            {
                List<double[]> outline = Outer.Edges.SelectMany(e => e.Points()).ToList();
                double minY = outline.Min(p => p[1]);
                double maxY = outline.Max(p => p[1]);
                var polygons = new[] { Outer }.Concat(Holes)
                    .Select(l => l.Edges.SelectMany(e => e.Points()).ToList()).ToList();
                XYZ best = null;
                double bestWidth = 0;
                foreach (double fraction in new[] { 0.5, 0.25, 0.75, 0.125, 0.375, 0.625, 0.875, 0.0625, 0.9375 })
                {
                    double y = minY + (maxY - minY) * fraction;
                    var crossings = new List<double>();
                    foreach (List<double[]> polygon in polygons)
                    {
                        for (int i = 0; i + 1 < polygon.Count; i++)
                        {
                            double[] a = polygon[i];
                            double[] b = polygon[i + 1];
                            if ((a[1] <= y) != (b[1] <= y))
                            {
                                crossings.Add(a[0] + (y - a[1]) * (b[0] - a[0]) / (b[1] - a[1]));
                            }
                        }
                    }
                    crossings.Sort();
                    for (int i = 0; i + 1 < crossings.Count; i += 2)
                    {
                        double width = crossings[i + 1] - crossings[i];
                        double x = (crossings[i] + crossings[i + 1]) / 2;
                        if (width > bestWidth && Contains(x, y, Tolerance))
                        {
                            bestWidth = width;
                            best = new XYZ(x, y, z);
                        }
                    }
                    if (best != null && fraction == 0.5)
                    {
                        break;
                    }
                }
                return best;
            }
        }

        /// <summary>The arrangement of a level's bounding curves and its regions.</summary>
        internal sealed class Plan
        {
            private readonly List<Footprint> footprints = new List<Footprint>();
            private readonly List<Region> regions = new List<Region>();

            internal Plan(string key, List<Source> sources)
            {
                Key = key;
                var edges = new List<Edge>();
                var walls = new List<WallEnd>();
                foreach (Source source in sources)
                {
                    if (source.Half > Tolerance)
                    {
                        AddFootprint(source, edges, walls);
                    }
                    else
                    {
                        edges.Add(source.Curve.With(source.Id, false));
                    }
                }
                AddJoins(walls, edges);
                Build(edges);
            }

            /// <summary>What the plan was computed from.</summary>
            internal string Key { get; }

            /// <summary>The regions (bounded faces outside the walls), in a fixed order.</summary>
            internal IReadOnlyList<Region> Regions => regions;

            /// <summary>The region round the point (not on its boundary, not in a wall); null when the point is in none.</summary>
            internal Region Locate(double x, double y)
            {
                if (InsideWalls(x, y))
                {
                    return null;
                }
                Region found = null;
                foreach (Region region in regions)
                {
                    if ((found == null || Math.Abs(region.Outer.SignedArea) < Math.Abs(found.Outer.SignedArea))
                        && region.Outer.Winding(x, y) != 0)
                    {
                        found = region;
                    }
                }
                return found != null && found.Contains(x, y, Tolerance) ? found : null;
            }

            private bool InsideWalls(double x, double y) => footprints.Any(f => f.Contains(x, y));

            private void AddFootprint(Source source, List<Edge> edges, List<WallEnd> ends)
            {
                Edge curve = source.Curve;
                double h = source.Half;
                if (curve.IsArc)
                {
                    double inner = Math.Max(curve.R - h, 0);
                    double outer = curve.R + h;
                    footprints.Add(new ArcFootprint(curve, inner, outer));
                    edges.Add(Edge.ArcOf(curve.Cx, curve.Cy, outer, curve.A0, curve.S).With(source.Id, true));
                    if (inner > Tolerance)
                    {
                        edges.Add(Edge.ArcOf(curve.Cx, curve.Cy, inner, curve.A0, curve.S).With(source.Id, true));
                    }
                    foreach (double angle in new[] { curve.A0, curve.A0 + curve.S })
                    {
                        double c = Math.Cos(angle);
                        double s = Math.Sin(angle);
                        edges.Add(Edge.LineOf(curve.Cx + inner * c, curve.Cy + inner * s, curve.Cx + outer * c, curve.Cy + outer * s)
                            .With(source.Id, true));
                    }
                }
                else
                {
                    curve.Tangent(0, out double dx, out double dy);
                    double nx = -dy * h;
                    double ny = dx * h;
                    var corners = new[]
                    {
                        new[] { curve.X0 - nx, curve.Y0 - ny }, new[] { curve.X1 - nx, curve.Y1 - ny },
                        new[] { curve.X1 + nx, curve.Y1 + ny }, new[] { curve.X0 + nx, curve.Y0 + ny },
                    };
                    footprints.Add(new PolygonFootprint(corners));
                    for (int i = 0; i < 4; i++)
                    {
                        double[] a = corners[i];
                        double[] b = corners[(i + 1) % 4];
                        edges.Add(Edge.LineOf(a[0], a[1], b[0], b[1]).With(source.Id, true));
                    }
                }
                foreach (int end in new[] { 0, 1 })
                {
                    curve.Tangent(end, out double tx, out double ty);
                    double sign = end == 0 ? -1 : 1;
                    ends.Add(new WallEnd
                    {
                        Id = source.Id,
                        X = end == 0 ? curve.X0 : curve.X1,
                        Y = end == 0 ? curve.Y0 : curve.Y1,
                        Dx = tx * sign,
                        Dy = ty * sign,
                        Half = h,
                    });
                }
            }

            /// <summary>
            /// Fills the corner where two walls meet end to end at an angle: the convex hull of the crossings of
            /// their face lines and of their end corners, as a joined corner of the host covers it.
            /// </summary>
            private void AddJoins(List<WallEnd> ends, List<Edge> edges)
            {
                for (int i = 0; i < ends.Count; i++)
                {
                    for (int j = i + 1; j < ends.Count; j++)
                    {
                        WallEnd a = ends[i];
                        WallEnd b = ends[j];
                        if (a.Id == b.Id || Sq(a.X - b.X) + Sq(a.Y - b.Y) > JoinTolerance * JoinTolerance
                            || Math.Abs(Cross(a.Dx, a.Dy, b.Dx, b.Dy)) < 0.05)
                        {
                            continue;
                        }
                        var points = new List<double[]>();
                        foreach (double sa in new[] { -1.0, 1.0 })
                        {
                            points.Add(new[] { a.X - a.Dy * a.Half * sa, a.Y + a.Dx * a.Half * sa });
                            points.Add(new[] { b.X - b.Dy * b.Half * sa, b.Y + b.Dx * b.Half * sa });
                            foreach (double sb in new[] { -1.0, 1.0 })
                            {
                                // Face line of a: P + s·d, P = end + sa·h·n; of b likewise; n = (-dy, dx).
                                double px = a.X - a.Dy * a.Half * sa;
                                double py = a.Y + a.Dx * a.Half * sa;
                                double qx = b.X - b.Dy * b.Half * sb;
                                double qy = b.Y + b.Dx * b.Half * sb;
                                double denominator = Cross(a.Dx, a.Dy, b.Dx, b.Dy);
                                double s = Cross(qx - px, qy - py, b.Dx, b.Dy) / denominator;
                                points.Add(new[] { px + a.Dx * s, py + a.Dy * s });
                            }
                        }
                        List<double[]> hull = ConvexHull(points);
                        if (hull.Count < 3)
                        {
                            continue;
                        }
                        footprints.Add(new PolygonFootprint(hull.ToArray()));
                        for (int k = 0; k < hull.Count; k++)
                        {
                            double[] p = hull[k];
                            double[] q = hull[(k + 1) % hull.Count];
                            ElementId owner = OnFace(b, p, q) && !OnFace(a, p, q) ? b.Id : a.Id;
                            edges.Add(Edge.LineOf(p[0], p[1], q[0], q[1]).With(owner, true));
                        }
                    }
                }
            }

            /// <summary>True when both points lie on one face line of the wall (its end's tangent offset by the half width).</summary>
            private static bool OnFace(WallEnd end, double[] p, double[] q)
            {
                double offsetP = Cross(end.Dx, end.Dy, p[0] - end.X, p[1] - end.Y);
                double offsetQ = Cross(end.Dx, end.Dy, q[0] - end.X, q[1] - end.Y);
                return Math.Abs(offsetP - offsetQ) < 1.0e-7 && Math.Abs(Math.Abs(offsetP) - end.Half) < 1.0e-7;
            }

            /// <summary>Cuts the edges at their crossings, keeps the boundary pieces and traces the faces.</summary>
            private void Build(List<Edge> edges)
            {
                List<Edge> pieces = Split(edges);
                var kept = new List<Edge>();
                foreach (Edge piece in pieces)
                {
                    if (piece.Length < Tolerance)
                    {
                        continue;
                    }
                    piece.At(0.5, out double mx, out double my);
                    piece.Tangent(0.5, out double tx, out double ty);
                    bool left = InsideWalls(mx - ty * ProbeOffset, my + tx * ProbeOffset);
                    bool right = InsideWalls(mx + ty * ProbeOffset, my - tx * ProbeOffset);
                    if (piece.IsFace ? left != right : !left && !right)
                    {
                        kept.Add(piece);
                    }
                }
                var graph = new Graph(kept);
                List<Loop> cycles = graph.Cycles(out List<int> components);
                var outers = new List<int>();
                for (int i = 0; i < cycles.Count; i++)
                {
                    if (cycles[i].SignedArea > Tolerance * Tolerance)
                    {
                        outers.Add(i);
                    }
                }
                var regionOf = new Dictionary<int, Region>();
                foreach (int i in outers)
                {
                    Edge longest = cycles[i].Edges.OrderByDescending(e => e.Length).First();
                    longest.At(0.5, out double mx, out double my);
                    longest.Tangent(0.5, out double tx, out double ty);
                    if (!InsideWalls(mx - ty * ProbeOffset, my + tx * ProbeOffset))
                    {
                        var region = new Region(cycles[i]);
                        regionOf[i] = region;
                        regions.Add(region);
                    }
                }
                for (int i = 0; i < cycles.Count; i++)
                {
                    if (cycles[i].SignedArea >= -Tolerance * Tolerance)
                    {
                        continue;
                    }
                    Edge first = cycles[i].Edges[0];
                    int parent = -1;
                    foreach (int o in outers)
                    {
                        if (components[o] != components[i] && cycles[o].Winding(first.X0, first.Y0) != 0
                            && (parent < 0 || cycles[o].SignedArea < cycles[parent].SignedArea))
                        {
                            parent = o;
                        }
                    }
                    if (parent >= 0 && regionOf.TryGetValue(parent, out Region holder))
                    {
                        holder.Holes.Add(cycles[i]);
                    }
                }
            }

            /// <summary>The edges cut at every point where they cross, touch or overlap another.</summary>
            private static List<Edge> Split(List<Edge> edges)
            {
                var cuts = edges.Select(e => new List<double[]>
                {
                    new[] { 0, e.X0, e.Y0 }, new[] { 1, e.X1, e.Y1 },
                }).ToList();
                var bounds = edges.Select(e =>
                {
                    e.Bounds(out double minX, out double minY, out double maxX, out double maxY);
                    return new[] { minX - Tolerance, minY - Tolerance, maxX + Tolerance, maxY + Tolerance };
                }).ToList();
                for (int i = 0; i < edges.Count; i++)
                {
                    if (edges[i].IsArc && Math.Abs(edges[i].S) > 2 * Math.PI - 1.0e-9)
                    {
                        edges[i].At(0.5, out double hx, out double hy);
                        cuts[i].Add(new[] { 0.5, hx, hy });
                    }
                    for (int j = i + 1; j < edges.Count; j++)
                    {
                        double[] a = bounds[i];
                        double[] b = bounds[j];
                        if (a[0] > b[2] || b[0] > a[2] || a[1] > b[3] || b[1] > a[3])
                        {
                            continue;
                        }
                        foreach (double[] hit in Intersections(edges[i], edges[j]))
                        {
                            cuts[i].Add(new[] { hit[0], hit[2], hit[3] });
                            cuts[j].Add(new[] { hit[1], hit[2], hit[3] });
                        }
                    }
                }
                var pieces = new List<Edge>();
                for (int i = 0; i < edges.Count; i++)
                {
                    Edge edge = edges[i];
                    double step = Tolerance / Math.Max(edge.Length, Tolerance);
                    List<double[]> sorted = cuts[i].OrderBy(c => c[0]).ToList();
                    double[] previous = sorted[0];
                    foreach (double[] cut in sorted.Skip(1))
                    {
                        if (cut[0] - previous[0] <= step)
                        {
                            continue;
                        }
                        double[] end = cut[0] >= 1 ? sorted[sorted.Count - 1] : cut;
                        pieces.Add(edge.Part(previous[0], end[0], previous[1], previous[2], end[1], end[2]));
                        previous = end;
                        if (end[0] >= 1)
                        {
                            break;
                        }
                    }
                }
                return pieces;
            }
        }

        /// <summary>
        /// The places where two edges meet: [t on a, t on b, x, y] for each crossing or touch, and the ends of the
        /// shared part where they overlap.
        /// </summary>
        private static IEnumerable<double[]> Intersections(Edge a, Edge b)
        {
            var hits = new List<double[]>();
            double la = a.Length;
            double lb = b.Length;
            if (!a.IsArc && !b.IsArc)
            {
                double dx1 = a.X1 - a.X0;
                double dy1 = a.Y1 - a.Y0;
                double dx2 = b.X1 - b.X0;
                double dy2 = b.Y1 - b.Y0;
                double denominator = Cross(dx1, dy1, dx2, dy2);
                if (Math.Abs(denominator) <= 1.0e-10 * la * lb)
                {
                    if (Math.Abs(Cross(dx1, dy1, b.X0 - a.X0, b.Y0 - a.Y0)) / la > Tolerance)
                    {
                        return hits;
                    }
                    Overlap(a, b, hits, false);
                    Overlap(b, a, hits, true);
                    return hits;
                }
                double t = Cross(b.X0 - a.X0, b.Y0 - a.Y0, dx2, dy2) / denominator;
                double u = Cross(b.X0 - a.X0, b.Y0 - a.Y0, dx1, dy1) / denominator;
                AddHit(a, b, t, u, hits);
                return hits;
            }
            if (a.IsArc && b.IsArc)
            {
                double d = Math.Sqrt(Sq(b.Cx - a.Cx) + Sq(b.Cy - a.Cy));
                if (d < Tolerance)
                {
                    if (Math.Abs(a.R - b.R) < Tolerance)
                    {
                        Overlap(a, b, hits, false);
                        Overlap(b, a, hits, true);
                    }
                    return hits;
                }
                if (d > a.R + b.R + Tolerance || d < Math.Abs(a.R - b.R) - Tolerance)
                {
                    return hits;
                }
                double along = (a.R * a.R - b.R * b.R + d * d) / (2 * d);
                double h = Math.Sqrt(Math.Max(a.R * a.R - along * along, 0));
                double ux = (b.Cx - a.Cx) / d;
                double uy = (b.Cy - a.Cy) / d;
                double bx = a.Cx + ux * along;
                double by = a.Cy + uy * along;
                foreach (double sign in h < Tolerance ? new[] { 0.0 } : new[] { -1.0, 1.0 })
                {
                    double x = bx - uy * h * sign;
                    double y = by + ux * h * sign;
                    AddHit(a, b, a.Param(x, y), b.Param(x, y), hits);
                }
                return hits;
            }
            bool swapped = a.IsArc;
            Edge line = swapped ? b : a;
            Edge arc = swapped ? a : b;
            double dx = line.X1 - line.X0;
            double dy = line.Y1 - line.Y0;
            double fx = line.X0 - arc.Cx;
            double fy = line.Y0 - arc.Cy;
            double length = line.Length;
            double distance = Math.Abs(Cross(dx, dy, -fx, -fy)) / length;
            if (distance > arc.R + Tolerance)
            {
                return hits;
            }
            double qa = dx * dx + dy * dy;
            double qb = 2 * (fx * dx + fy * dy);
            double qc = fx * fx + fy * fy - arc.R * arc.R;
            var roots = new List<double>();
            if (distance >= arc.R - Tolerance)
            {
                roots.Add(-qb / (2 * qa));
            }
            else
            {
                double root = Math.Sqrt(Math.Max(qb * qb - 4 * qa * qc, 0));
                roots.Add((-qb - root) / (2 * qa));
                roots.Add((-qb + root) / (2 * qa));
            }
            foreach (double t in roots)
            {
                double x = line.X0 + dx * t;
                double y = line.Y0 + dy * t;
                double u = arc.Param(x, y);
                if (swapped)
                {
                    AddHit(arc, line, u, t, hits);
                }
                else
                {
                    AddHit(line, arc, t, u, hits);
                }
            }
            return hits;
        }

        /// <summary>Adds the hit when both parameters lie on their edges (ends snapped within the tolerance).</summary>
        private static void AddHit(Edge a, Edge b, double t, double u, List<double[]> hits)
        {
            double ta = Tolerance / a.Length;
            double tb = Tolerance / b.Length;
            if (t < -ta || t > 1 + ta || u < -tb || u > 1 + tb)
            {
                return;
            }
            t = Snap(t, ta);
            u = Snap(u, tb);
            double x;
            double y;
            if (t == 0 || t == 1)
            {
                x = t == 0 ? a.X0 : a.X1;
                y = t == 0 ? a.Y0 : a.Y1;
            }
            else if (u == 0 || u == 1)
            {
                x = u == 0 ? b.X0 : b.X1;
                y = u == 0 ? b.Y0 : b.Y1;
            }
            else
            {
                a.At(t, out x, out y);
            }
            hits.Add(new[] { t, u, x, y });
        }

        /// <summary>Where edges on one line or circle overlap: the ends of <paramref name="other"/> that lie on <paramref name="edge"/>.</summary>
        private static void Overlap(Edge edge, Edge other, List<double[]> hits, bool swapped)
        {
            double step = Tolerance / edge.Length;
            foreach (int end in new[] { 0, 1 })
            {
                double x = end == 0 ? other.X0 : other.X1;
                double y = end == 0 ? other.Y0 : other.Y1;
                double t = edge.Param(x, y);
                if (t >= -step && t <= 1 + step && edge.Distance(x, y) < Tolerance)
                {
                    t = Snap(t, step);
                    hits.Add(swapped ? new[] { (double)end, t, x, y } : new[] { t, end, x, y });
                }
            }
        }

        private static double Snap(double t, double step)
        {
            return t <= step ? 0 : t >= 1 - step ? 1 : t;
        }

        /// <summary>The convex hull of the points, counter-clockwise (monotone chain).</summary>
        private static List<double[]> ConvexHull(List<double[]> points)
        {
            List<double[]> sorted = points.OrderBy(p => p[0]).ThenBy(p => p[1]).ToList();
            var hull = new List<double[]>();
            foreach (int pass in new[] { 0, 1 })
            {
                int start = hull.Count;
                foreach (double[] p in pass == 0 ? sorted : Enumerable.Reverse(sorted))
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 1][0] - hull[hull.Count - 2][0],
                        hull[hull.Count - 1][1] - hull[hull.Count - 2][1], p[0] - hull[hull.Count - 2][0], p[1] - hull[hull.Count - 2][1]) <= 1.0e-12)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            // Drop points closer than the tolerance to the previous one.
            var result = new List<double[]>();
            foreach (double[] p in hull)
            {
                if (result.Count == 0 || Sq(p[0] - result[result.Count - 1][0]) + Sq(p[1] - result[result.Count - 1][1]) > Tolerance * Tolerance)
                {
                    result.Add(p);
                }
            }
            if (result.Count > 1 && Sq(result[0][0] - result[result.Count - 1][0]) + Sq(result[0][1] - result[result.Count - 1][1]) <= Tolerance * Tolerance)
            {
                result.RemoveAt(result.Count - 1);
            }
            return result;
        }

        private static double Cross(double ax, double ay, double bx, double by) => ax * by - ay * bx;

        private static double Sq(double value) => value * value;

        /// <summary>The end of a wall: its point on the location line, the direction out of the wall, its half width.</summary>
        private sealed class WallEnd
        {
            internal ElementId Id;
            internal double X;
            internal double Y;
            internal double Dx;
            internal double Dy;
            internal double Half;
        }

        /// <summary>The space a wall takes in plan.</summary>
        private abstract class Footprint
        {
            /// <summary>True when the point lies inside by more than the margin.</summary>
            internal abstract bool Contains(double x, double y);
        }

        /// <summary>A convex polygon, counter-clockwise: a straight wall or a joined corner.</summary>
        private sealed class PolygonFootprint : Footprint
        {
            private readonly double[][] corners;

            internal PolygonFootprint(double[][] corners)
            {
                this.corners = corners;
            }

            internal override bool Contains(double x, double y)
            {
                for (int i = 0; i < corners.Length; i++)
                {
                    double[] a = corners[i];
                    double[] b = corners[(i + 1) % corners.Length];
                    double length = Math.Sqrt(Sq(b[0] - a[0]) + Sq(b[1] - a[1]));
                    if (Cross(b[0] - a[0], b[1] - a[1], x - a[0], y - a[1]) <= InsideMargin * length)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>A curved wall: the ring between two radii over the wall's sweep.</summary>
        private sealed class ArcFootprint : Footprint
        {
            private readonly Edge curve;
            private readonly double inner;
            private readonly double outer;

            internal ArcFootprint(Edge curve, double inner, double outer)
            {
                this.curve = curve;
                this.inner = inner;
                this.outer = outer;
            }

            internal override bool Contains(double x, double y)
            {
                double radius = Math.Sqrt(Sq(x - curve.Cx) + Sq(y - curve.Cy));
                if (radius <= inner + InsideMargin || radius >= outer - InsideMargin)
                {
                    return false;
                }
                double t = curve.Param(x, y);
                double margin = InsideMargin / Math.Max(radius * Math.Abs(curve.S), InsideMargin);
                return t > margin && t < 1 - margin;
            }
        }

        /// <summary>The kept pieces as a planar graph: shared end points as vertices, dangling pieces pruned.</summary>
        private sealed class Graph
        {
            private readonly List<Edge> pieces = new List<Edge>();
            private readonly List<int> from = new List<int>();
            private readonly List<int> to = new List<int>();
            private readonly List<double[]> vertices = new List<double[]>();
            private readonly Dictionary<long, List<int>> grid = new Dictionary<long, List<int>>();

            internal Graph(List<Edge> kept)
            {
                var byEnds = new Dictionary<long, List<int>>();
                foreach (Edge piece in kept)
                {
                    int a = Vertex(piece.X0, piece.Y0);
                    int b = Vertex(piece.X1, piece.Y1);
                    if (a == b)
                    {
                        continue;
                    }
                    // Pieces on the same place (a wall face and a line along it, two overlapping walls) count once.
                    long ends = (long)Math.Min(a, b) << 32 | (uint)Math.Max(a, b);
                    piece.At(0.5, out double mx, out double my);
                    if (!byEnds.TryGetValue(ends, out List<int> same))
                    {
                        byEnds[ends] = same = new List<int>();
                    }
                    if (same.Any(i =>
                    {
                        pieces[i].At(0.5, out double ox, out double oy);
                        return Sq(ox - mx) + Sq(oy - my) < 1.0e-10;
                    }))
                    {
                        continue;
                    }
                    same.Add(pieces.Count);
                    pieces.Add(piece.Part(0, 1, vertices[a][0], vertices[a][1], vertices[b][0], vertices[b][1]));
                    from.Add(a);
                    to.Add(b);
                }
                Prune();
            }

            /// <summary>
            /// Traces every face boundary, the face on the left of travel: bounded faces come out counter-clockwise,
            /// the outline of each connected part clockwise. Gives the connected part of each cycle.
            /// </summary>
            internal List<Loop> Cycles(out List<int> components)
            {
                while (true)
                {
                    List<Loop> loops = Trace(out components, out List<int> bridges);
                    if (bridges.Count == 0)
                    {
                        return loops;
                    }
                    // A piece with the same face on both sides (a line from an island to the walls round it)
                    // bounds nothing: it is dropped, and what hangs from it with it.
                    foreach (int i in bridges.OrderByDescending(i => i))
                    {
                        pieces.RemoveAt(i);
                        from.RemoveAt(i);
                        to.RemoveAt(i);
                    }
                    Prune();
                }
            }

            private List<Loop> Trace(out List<int> components, out List<int> bridges)
            {
                int count = pieces.Count;
                var outgoing = new Dictionary<int, List<int>>();
                var angle = new double[2 * count];
                var bend = new double[2 * count];
                for (int h = 0; h < 2 * count; h++)
                {
                    Edge edge = HalfEdge(h);
                    edge.Tangent(0, out double tx, out double ty);
                    angle[h] = Math.Atan2(ty, tx);
                    bend[h] = edge.Curvature;
                    int origin = h % 2 == 0 ? from[h / 2] : to[h / 2];
                    if (!outgoing.TryGetValue(origin, out List<int> list))
                    {
                        outgoing[origin] = list = new List<int>();
                    }
                    list.Add(h);
                }
                foreach (List<int> list in outgoing.Values)
                {
                    list.Sort((p, q) => Math.Abs(angle[p] - angle[q]) > 1.0e-9 ? angle[p].CompareTo(angle[q]) : bend[p].CompareTo(bend[q]));
                }
                var parent = Enumerable.Range(0, vertices.Count).ToArray();
                for (int i = 0; i < count; i++)
                {
                    parent[Find(parent, from[i])] = Find(parent, to[i]);
                }
                var loops = new List<Loop>();
                components = new List<int>();
                var cycleOf = new int[2 * count];
                var used = new bool[2 * count];
                for (int h = 0; h < 2 * count; h++)
                {
                    if (used[h])
                    {
                        continue;
                    }
                    var edges = new List<Edge>();
                    int current = h;
                    while (!used[current])
                    {
                        used[current] = true;
                        cycleOf[current] = loops.Count;
                        edges.Add(HalfEdge(current));
                        int end = current % 2 == 0 ? to[current / 2] : from[current / 2];
                        List<int> list = outgoing[end];
                        int back = current ^ 1;
                        int index = list.IndexOf(back);
                        current = list[(index - 1 + list.Count) % list.Count];
                    }
                    loops.Add(new Loop(edges));
                    components.Add(Find(parent, from[h / 2]));
                }
                bridges = Enumerable.Range(0, count).Where(i => cycleOf[2 * i] == cycleOf[2 * i + 1]).ToList();
                return loops;
            }

            private Edge HalfEdge(int h) => h % 2 == 0 ? pieces[h / 2] : pieces[h / 2].Reversed();

            private static int Find(int[] parent, int v)
            {
                while (parent[v] != v)
                {
                    parent[v] = parent[parent[v]];
                    v = parent[v];
                }
                return v;
            }

            /// <summary>Removes the pieces with an end that no other piece shares, until none is left.</summary>
            private void Prune()
            {
                bool removed = true;
                while (removed)
                {
                    removed = false;
                    var degree = new Dictionary<int, int>();
                    foreach (int v in from.Concat(to))
                    {
                        degree[v] = degree.TryGetValue(v, out int d) ? d + 1 : 1;
                    }
                    for (int i = pieces.Count - 1; i >= 0; i--)
                    {
                        if (degree[from[i]] == 1 || degree[to[i]] == 1)
                        {
                            pieces.RemoveAt(i);
                            from.RemoveAt(i);
                            to.RemoveAt(i);
                            removed = true;
                        }
                    }
                }
            }

            /// <summary>The vertex at the point (an existing one within the tolerance, or a new one).</summary>
            private int Vertex(double x, double y)
            {
                const double cell = 1.0e-4;
                long cx = (long)Math.Floor(x / cell);
                long cy = (long)Math.Floor(y / cell);
                for (long i = cx - 1; i <= cx + 1; i++)
                {
                    for (long j = cy - 1; j <= cy + 1; j++)
                    {
                        if (grid.TryGetValue(Cell(i, j), out List<int> list))
                        {
                            foreach (int v in list)
                            {
                                if (Sq(vertices[v][0] - x) + Sq(vertices[v][1] - y) <= 4 * Tolerance * Tolerance)
                                {
                                    return v;
                                }
                            }
                        }
                    }
                }
                vertices.Add(new[] { x, y });
                long key = Cell(cx, cy);
                if (!grid.TryGetValue(key, out List<int> cellList))
                {
                    grid[key] = cellList = new List<int>();
                }
                cellList.Add(vertices.Count - 1);
                return vertices.Count - 1;
            }

            private static long Cell(long i, long j) => i * 73856093L ^ j * 19349663L;
        }
    }
}
