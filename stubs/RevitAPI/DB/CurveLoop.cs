// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A chain of curves, each starting where the previous one ends; closed when the last ends at the first.</summary>
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        public CurveLoop()
        {
        }

        /// <summary>A closed loop of copies of the curves, which must follow one another end to start.</summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            if (curves == null || curves.Count == 0)
            {
                throw new ArgumentException("The curves do not form a closed loop.", nameof(curves));
            }
            var loop = new CurveLoop();
            foreach (Curve curve in curves)
            {
                loop.Append(curve);
            }
            if (loop.IsOpen())
            {
                throw new ArgumentException("The curves do not form a closed loop.", nameof(curves));
            }
            return loop;
        }

        /// <summary>Adds a copy of a bound curve that starts where the loop ends.</summary>
        public void Append(Curve curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }
            if (!curve.IsBound)
            {
                throw new ArgumentException("The curve is unbound.", nameof(curve));
            }
            if (curves.Count > 0)
            {
                XYZ end = curves[curves.Count - 1].GetEndPoint(1);
                if (end.DistanceTo(curve.GetEndPoint(0)) > Curve.VertexTolerance)
                {
                    throw new ArgumentException("The curve does not start where the loop ends: the loop would not be contiguous.", nameof(curve));
                }
                if (curves.Count > 1 && !IsOpen())
                {
                    throw new ArgumentException("The loop is already closed.", nameof(curve));
                }
            }
            curves.Add(curve.Clone());
        }

        public int NumberOfCurves() => curves.Count;

        public bool IsOpen()
        {
            if (curves.Count == 0)
            {
                return true;
            }
            return curves[curves.Count - 1].GetEndPoint(1).DistanceTo(curves[0].GetEndPoint(0)) > Curve.VertexTolerance;
        }

        /// <summary>True when the closed loop turns counter-clockwise seen from the tip of <paramref name="normal"/>.</summary>
        public bool IsCounterclockwise(XYZ normal)
        {
            if (IsOpen())
            {
                throw new InvalidOperationException("The curve loop is not closed.");
            }
            return SignedArea(normal) > 0;
        }

        /// <summary>
        /// The loop offset by <paramref name="offsetDist"/> in its plane, each curve towards tangent × normal (so a
        /// positive distance grows a loop that is counter-clockwise about the normal); neighbours are re-joined
        /// where their offsets meet.
        /// </summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal)
        {
            if (original == null || original.curves.Count == 0)
            {
                throw new ArgumentException("The curve loop is empty.", nameof(original));
            }
            XYZ n = normal.Normalize();
            if (n.IsZeroLength())
            {
                throw new ArgumentException("The normal is the zero vector.", nameof(normal));
            }
            List<Curve> source = original.curves;
            int count = source.Count;
            bool closed = !original.IsOpen();
            var offsets = new List<Curve>(count);
            foreach (Curve curve in source)
            {
                offsets.Add(OffsetCurve(curve, offsetDist, n));
            }
            // joints[i] is the new start of curve i; ends[i] its new end.
            var starts = new XYZ[count];
            var ends = new XYZ[count];
            for (int i = 0; i < count; i++)
            {
                starts[i] = offsets[i].GetEndPoint(0);
                ends[i] = offsets[i].GetEndPoint(1);
            }
            int joints = closed ? count : count - 1;
            for (int i = 0; i < joints; i++)
            {
                int next = (i + 1) % count;
                XYZ joint = Join(offsets[i], offsets[next], source[i].GetEndPoint(1));
                ends[i] = joint;
                starts[next] = joint;
            }
            var result = new CurveLoop();
            for (int i = 0; i < count; i++)
            {
                result.curves.Add(Rebuild(source[i], offsets[i], starts[i], ends[i]));
            }
            return result;
        }

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => curves.GetEnumerator();

        /// <summary>The area enclosed, signed positive when the loop is counter-clockwise about the normal.</summary>
        internal double SignedArea(XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ origin = curves[0].GetEndPoint(0);
            double area = 0;
            foreach (Curve curve in curves)
            {
                XYZ p = curve.GetEndPoint(0).Subtract(origin);
                XYZ q = curve.GetEndPoint(1).Subtract(origin);
                area += p.CrossProduct(q).DotProduct(n) / 2;
                if (curve is Arc arc)
                {
                    // The circular segment between the chord and the arc, on the side the arc turns to.
                    double sweep = arc.Sweep;
                    double segment = arc.Radius * arc.Radius * (sweep - Math.Sin(sweep)) / 2;
                    area += Math.Sign(arc.Normal.DotProduct(n)) * segment;
                }
            }
            return area;
        }

        /// <summary>True when the point lies inside the loop in plan (even-odd test on its tessellation).</summary>
        internal bool Encloses(XYZ point)
        {
            List<XYZ> corners = curves.SelectMany(c => c.Tessellate().Skip(1)).ToList();
            bool inside = false;
            for (int i = 0, j = corners.Count - 1; i < corners.Count; j = i++)
            {
                if ((corners[i].Y > point.Y) != (corners[j].Y > point.Y)
                    && point.X < (corners[j].X - corners[i].X) * (point.Y - corners[i].Y) / (corners[j].Y - corners[i].Y) + corners[i].X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static Curve OffsetCurve(Curve curve, double offsetDist, XYZ normal)
        {
            if (curve is Arc arc)
            {
                // tangent × normal is the outward radius when the arc turns counter-clockwise about the normal.
                double side = Math.Sign(arc.Normal.DotProduct(normal));
                return curve.CreateOffset(side * offsetDist, arc.Normal);
            }
            return curve.CreateOffset(offsetDist, normal);
        }

        /// <summary>Where two consecutive offset curves meet: their shared end, or the meeting of their extensions nearest the old corner.</summary>
        private static XYZ Join(Curve first, Curve second, XYZ corner)
        {
            XYZ end = first.GetEndPoint(1);
            XYZ start = second.GetEndPoint(0);
            if (end.DistanceTo(start) <= Curve.VertexTolerance)
            {
                return end;
            }
            Curve a = first.Clone();
            Curve b = second.Clone();
            a.MakeUnbound();
            b.MakeUnbound();
            a.Intersect(b, out IntersectionResultArray meetings);
            if (meetings == null || meetings.Size == 0)
            {
                throw new InvalidOperationException("The offset curves do not meet: the loop cannot be offset.");
            }
            XYZ best = null;
            foreach (IntersectionResult meeting in meetings)
            {
                if (best == null || meeting.XYZPoint.DistanceTo(corner) < best.DistanceTo(corner))
                {
                    best = meeting.XYZPoint;
                }
            }
            return best;
        }

        /// <summary>The offset curve trimmed or extended to its new end points, running the same way as the original.</summary>
        private static Curve Rebuild(Curve original, Curve offset, XYZ start, XYZ end)
        {
            if (offset is Line line)
            {
                Line rebuilt = Line.CreateBound(start, end);
                if (rebuilt.Direction.DotProduct(line.Direction) < 0)
                {
                    throw new InvalidOperationException("The offset makes the loop intersect itself.");
                }
                return rebuilt;
            }
            var arc = (Arc)offset;
            if (original.GetEndPoint(0).DistanceTo(original.GetEndPoint(1)) <= Curve.VertexTolerance)
            {
                // A closed circle stays whole.
                return offset;
            }
            double startAngle = arc.AngleOf(start);
            double endAngle = startAngle + ((arc.AngleOf(end) - startAngle) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            if (endAngle - startAngle <= 0)
            {
                throw new InvalidOperationException("The offset makes the loop intersect itself.");
            }
            return Arc.Create(arc.Center, arc.Radius, startAngle, endAngle, arc.XDirection, arc.YDirection);
        }
    }
}
