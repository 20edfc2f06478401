// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A bound or unbound curve in feet. A bound curve is the part of its underlying line or circle between two
    /// raw parameters; the normalized parameter runs 0..1 over that range.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        /// <summary>Curves shorter than this are refused, as by the host.</summary>
        internal const double ShortCurveTolerance = 0.00256026455729167;

        /// <summary>Two points closer than this are one vertex (joins of loops).</summary>
        internal const double VertexTolerance = 0.0005233832795;

        /// <summary>Distance within which curves are taken to meet.</summary>
        internal const double IntersectTolerance = 1.0e-6;

        private double startParameter;
        private double endParameter;

        private protected Curve(double startParameter, double endParameter, bool isBound)
        {
            this.startParameter = startParameter;
            this.endParameter = endParameter;
            IsBound = isBound;
        }

        public bool IsBound { get; private set; }

        /// <summary>The length of the bound curve (infinite for an unbound line, the full circle for an unbound arc).</summary>
        public abstract double Length { get; }

        public XYZ GetEndPoint(int index) => EvaluateRaw(GetEndParameter(index));

        public double GetEndParameter(int index)
        {
            if (!IsBound)
            {
                throw new InvalidOperationException("The curve is unbound.");
            }
            switch (index)
            {
                case 0: return startParameter;
                case 1: return endParameter;
                default: throw new ArgumentOutOfRangeException(nameof(index), "The index must be 0 or 1.");
            }
        }

        /// <summary>The point at a raw parameter, or at a normalized one (0 start, 1 end); values out of range extrapolate.</summary>
        public XYZ Evaluate(double parameter, bool normalized)
        {
            return EvaluateRaw(normalized ? ComputeRawParameter(parameter) : parameter);
        }

        public double ComputeNormalizedParameter(double rawParameter)
        {
            if (!IsBound)
            {
                return rawParameter;
            }
            return (rawParameter - startParameter) / (endParameter - startParameter);
        }

        internal double ComputeRawParameter(double normalizedParameter)
        {
            if (!IsBound)
            {
                return normalizedParameter;
            }
            return startParameter + normalizedParameter * (endParameter - startParameter);
        }

        /// <summary>True when the raw parameter lies within the bounds (always for an unbound curve).</summary>
        public bool IsInside(double parameter)
        {
            if (!IsBound)
            {
                return true;
            }
            double tol = ParameterTolerance;
            return parameter >= startParameter - tol && parameter <= endParameter + tol;
        }

        /// <summary>Drops the bounds: the infinite line, or the full circle.</summary>
        public void MakeUnbound()
        {
            IsBound = false;
        }

        /// <summary>An independent copy (same geometry and bounds).</summary>
        public Curve Clone() => CopyWithBounds();

        /// <summary>The same curve run the other way.</summary>
        public abstract Curve CreateReversed();

        public abstract Curve CreateTransformed(Transform transform);

        /// <summary>
        /// The curve moved sideways by <paramref name="offsetDist"/> in the plane normal to
        /// <paramref name="referenceVector"/>, towards tangent × referenceVector.
        /// </summary>
        public abstract Curve CreateOffset(double offsetDist, XYZ referenceVector);

        /// <summary>Points along the curve from start to end, end points included.</summary>
        public abstract IList<XYZ> Tessellate();

        /// <summary>The nearest point of the curve (of its bounds, when bound), its raw parameter and distance.</summary>
        public IntersectionResult Project(XYZ point)
        {
            double parameter = NearestParameter(point);
            XYZ nearest = EvaluateRaw(parameter);
            return new IntersectionResult(nearest, parameter, nearest.DistanceTo(point), null);
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public SetComparisonResult Intersect(Curve curve)
        {
            return Intersect(curve, out IntersectionResultArray _);
        }

        /// <summary>
        /// Compares the two curves as point sets. Disjoint: nothing shared (the array is null). Overlap: they meet
        /// at points (in the array). Subset / Superset: this curve lies within the other / the other within this,
        /// or two curves of one line or circle share just one point. Equal: the same points.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }
            var results = new List<IntersectionResult>();
            SetComparisonResult comparison = Compare(this, curve, results);
            resultArray = null;
            if (results.Count > 0 && comparison != SetComparisonResult.Disjoint)
            {
                resultArray = new IntersectionResultArray();
                foreach (IntersectionResult result in results)
                {
                    resultArray.Append(result);
                }
            }
            return comparison;
        }

        /// <summary>The point at a raw parameter.</summary>
        internal abstract XYZ EvaluateRaw(double parameter);

        /// <summary>The unit tangent at a raw parameter, in the direction of increasing parameter.</summary>
        internal abstract XYZ TangentAt(double parameter);

        /// <summary>The raw parameter of the nearest point, within the bounds when bound.</summary>
        internal abstract double NearestParameter(XYZ point);

        /// <summary>A copy with the same underlying geometry and bounds.</summary>
        internal abstract Curve CopyWithBounds();

        /// <summary>Parameters closer than this are one point.</summary>
        internal abstract double ParameterTolerance { get; }

        internal double StartParameter => startParameter;

        internal double EndParameter => endParameter;

        internal override GeometryObject CreateTransformedObject(Transform transform) => CreateTransformed(transform);

        private static SetComparisonResult Compare(Curve a, Curve b, List<IntersectionResult> results)
        {
            if (a is Line lineA && b is Line lineB)
            {
                return CompareLines(lineA, lineB, results);
            }
            if (a is Line lineC && b is Arc arcD)
            {
                return CompareLineArc(lineC, arcD, results, false);
            }
            if (a is Arc arcE && b is Line lineF)
            {
                return CompareLineArc(lineF, arcE, results, true);
            }
            if (a is Arc arcG && b is Arc arcH)
            {
                return CompareArcs(arcG, arcH, results);
            }
            throw new NotImplementedException("Curve.Intersect(" + a.GetType().Name + ", " + b.GetType().Name + ")");
        }

        private static void AddResult(List<IntersectionResult> results, XYZ point, double parameterA, double parameterB)
        {
            foreach (IntersectionResult existing in results)
            {
                if (existing.XYZPoint.DistanceTo(point) <= IntersectTolerance)
                {
                    return;
                }
            }
            results.Add(new IntersectionResult(point, parameterA, 0, new UV(parameterA, parameterB)));
        }

        /// <summary>Moves a parameter within the tolerance of a bound onto it; NaN when it lies outside.</summary>
        private static double Snap(Curve curve, double parameter)
        {
            if (!curve.IsBound)
            {
                return parameter;
            }
            double tol = curve.ParameterTolerance;
            if (parameter < curve.StartParameter - tol || parameter > curve.EndParameter + tol)
            {
                return double.NaN;
            }
            return Math.Max(curve.StartParameter, Math.Min(curve.EndParameter, parameter));
        }

        private static double DistanceToLine(Line line, XYZ point)
        {
            return line.EvaluateRaw(line.ParameterOf(point)).DistanceTo(point);
        }

        private static SetComparisonResult CompareLines(Line a, Line b, List<IntersectionResult> results)
        {
            double tol = IntersectTolerance;
            XYZ da = a.Direction, db = b.Direction;
            double sin = da.CrossProduct(db).GetLength();
            bool collinear;
            if (!a.IsBound && !b.IsBound)
            {
                collinear = sin <= 1.0e-9 && DistanceToLine(a, b.EvaluateRaw(0)) <= tol;
            }
            else
            {
                collinear = true;
                if (a.IsBound)
                {
                    collinear &= DistanceToLine(b, a.GetEndPoint(0)) <= tol && DistanceToLine(b, a.GetEndPoint(1)) <= tol;
                }
                if (b.IsBound)
                {
                    collinear &= DistanceToLine(a, b.GetEndPoint(0)) <= tol && DistanceToLine(a, b.GetEndPoint(1)) <= tol;
                }
            }
            if (collinear)
            {
                return CompareCollinearLines(a, b, results);
            }
            if (sin <= 1.0e-12)
            {
                return SetComparisonResult.Disjoint;
            }
            // Closest points of the two infinite lines.
            XYZ w = a.EvaluateRaw(0).Subtract(b.EvaluateRaw(0));
            double cos = da.DotProduct(db);
            double d = da.DotProduct(w), e = db.DotProduct(w);
            double denominator = 1 - cos * cos;
            double s = (cos * e - d) / denominator;
            double t = (e - cos * d) / denominator;
            if (a.EvaluateRaw(s).DistanceTo(b.EvaluateRaw(t)) > tol)
            {
                return SetComparisonResult.Disjoint;
            }
            s = Snap(a, s);
            t = Snap(b, t);
            if (double.IsNaN(s) || double.IsNaN(t))
            {
                return SetComparisonResult.Disjoint;
            }
            AddResult(results, a.EvaluateRaw(s), s, t);
            return SetComparisonResult.Overlap;
        }

        private static SetComparisonResult CompareCollinearLines(Line a, Line b, List<IntersectionResult> results)
        {
            double tol = IntersectTolerance;
            double a0 = a.IsBound ? a.StartParameter : double.NegativeInfinity;
            double a1 = a.IsBound ? a.EndParameter : double.PositiveInfinity;
            double b0 = double.NegativeInfinity, b1 = double.PositiveInfinity;
            if (b.IsBound)
            {
                double p = a.ParameterOf(b.GetEndPoint(0)), q = a.ParameterOf(b.GetEndPoint(1));
                b0 = Math.Min(p, q);
                b1 = Math.Max(p, q);
            }
            double low = Math.Max(a0, b0), high = Math.Min(a1, b1);
            if (high < low - tol)
            {
                return SetComparisonResult.Disjoint;
            }
            bool aInB = a0 >= b0 - tol && a1 <= b1 + tol;
            bool bInA = b0 >= a0 - tol && b1 <= a1 + tol;
            if (high - low <= tol)
            {
                double at = (low + high) / 2;
                XYZ point = a.EvaluateRaw(at);
                AddResult(results, point, at, b.ParameterOf(point));
                return SetComparisonResult.Subset;
            }
            if (!aInB && !bInA)
            {
                // They share a stretch, not single points: no intersection points are given.
                return SetComparisonResult.Overlap;
            }
            foreach (double at in new[] { low, high })
            {
                if (!double.IsInfinity(at))
                {
                    XYZ point = a.EvaluateRaw(at);
                    AddResult(results, point, at, b.ParameterOf(point));
                }
            }
            if (aInB && bInA)
            {
                return SetComparisonResult.Equal;
            }
            if (aInB)
            {
                return SetComparisonResult.Subset;
            }
            return SetComparisonResult.Superset;
        }

        /// <summary>Meets a line with an arc; the results' first parameter is on the arc when <paramref name="arcFirst"/>.</summary>
        private static SetComparisonResult CompareLineArc(Line line, Arc arc, List<IntersectionResult> results, bool arcFirst)
        {
            double tol = IntersectTolerance;
            var candidates = new List<double>();
            foreach (double t in LineCircleParameters(line.EvaluateRaw(0), line.Direction, arc))
            {
                candidates.Add(t);
            }
            foreach (double t in candidates)
            {
                double lineParameter = Snap(line, t);
                if (double.IsNaN(lineParameter))
                {
                    continue;
                }
                XYZ point = line.EvaluateRaw(lineParameter);
                if (Math.Abs(point.DistanceTo(arc.Center) - arc.Radius) > tol)
                {
                    continue;
                }
                double angle = arc.AngleOnArc(point);
                if (double.IsNaN(angle))
                {
                    continue;
                }
                if (arcFirst)
                {
                    AddResult(results, point, angle, lineParameter);
                }
                else
                {
                    AddResult(results, point, lineParameter, angle);
                }
            }
            return results.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        /// <summary>Parameters on the infinite line (origin, unit direction) of its meetings with the arc's circle.</summary>
        private static List<double> LineCircleParameters(XYZ origin, XYZ direction, Arc arc)
        {
            double tol = IntersectTolerance;
            var parameters = new List<double>();
            XYZ n = arc.Normal;
            XYZ w = origin.Subtract(arc.Center);
            double dn = direction.DotProduct(n);
            if (Math.Abs(dn) > 1.0e-9)
            {
                // Crosses the plane of the circle once.
                parameters.Add(-w.DotProduct(n) / dn);
                return parameters;
            }
            if (Math.Abs(w.DotProduct(n)) > tol)
            {
                return parameters;
            }
            double foot = -w.DotProduct(direction);
            double h = w.Add(direction.Multiply(foot)).GetLength();
            double r = arc.Radius;
            if (Math.Abs(h - r) <= tol)
            {
                parameters.Add(foot);
            }
            else if (h < r)
            {
                double half = Math.Sqrt(r * r - h * h);
                parameters.Add(foot - half);
                parameters.Add(foot + half);
            }
            return parameters;
        }

        private static SetComparisonResult CompareArcs(Arc a, Arc b, List<IntersectionResult> results)
        {
            double tol = IntersectTolerance;
            XYZ na = a.Normal, nb = b.Normal;
            XYZ axis = na.CrossProduct(nb);
            var points = new List<XYZ>();
            if (axis.GetLength() <= 1.0e-9)
            {
                if (Math.Abs(b.Center.Subtract(a.Center).DotProduct(na)) > tol)
                {
                    return SetComparisonResult.Disjoint;
                }
                if (a.Center.DistanceTo(b.Center) <= tol && Math.Abs(a.Radius - b.Radius) <= tol)
                {
                    return CompareCocircularArcs(a, b, results);
                }
                // Two circles of one plane.
                XYZ between = b.Center.Subtract(a.Center);
                between = between.Subtract(na.Multiply(between.DotProduct(na)));
                double d = between.GetLength();
                double ra = a.Radius, rb = b.Radius;
                if (d <= tol || d > ra + rb + tol || d < Math.Abs(ra - rb) - tol)
                {
                    return SetComparisonResult.Disjoint;
                }
                XYZ u = between.Divide(d);
                XYZ v = na.CrossProduct(u);
                double along = (d * d + ra * ra - rb * rb) / (2 * d);
                double h2 = ra * ra - along * along;
                double h = h2 > 0 ? Math.Sqrt(h2) : 0;
                XYZ foot = a.Center.Add(u.Multiply(along));
                if (h <= tol)
                {
                    points.Add(foot);
                }
                else
                {
                    points.Add(foot.Add(v.Multiply(h)));
                    points.Add(foot.Subtract(v.Multiply(h)));
                }
            }
            else
            {
                // The line where the two planes meet, then its meetings with the first circle.
                XYZ dir = axis.Normalize();
                double ca = na.DotProduct(a.Center), cb = nb.DotProduct(b.Center);
                double nn = na.DotProduct(nb);
                double det = 1 - nn * nn;
                double k1 = (ca - cb * nn) / det, k2 = (cb - ca * nn) / det;
                XYZ origin = na.Multiply(k1).Add(nb.Multiply(k2));
                foreach (double t in LineCircleParameters(origin, dir, a))
                {
                    points.Add(origin.Add(dir.Multiply(t)));
                }
            }
            foreach (XYZ point in points)
            {
                if (Math.Abs(point.DistanceTo(a.Center) - a.Radius) > tol || Math.Abs(point.DistanceTo(b.Center) - b.Radius) > tol)
                {
                    continue;
                }
                double angleA = a.AngleOnArc(point), angleB = b.AngleOnArc(point);
                if (!double.IsNaN(angleA) && !double.IsNaN(angleB))
                {
                    AddResult(results, point, angleA, angleB);
                }
            }
            return results.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        /// <summary>Two arcs of one circle, compared as angular intervals in the first arc's frame.</summary>
        private static SetComparisonResult CompareCocircularArcs(Arc a, Arc b, List<IntersectionResult> results)
        {
            double twoPi = 2 * Math.PI;
            double tol = a.ParameterTolerance;
            bool aFull = !a.IsBound || a.Sweep >= twoPi - tol;
            bool bFull = !b.IsBound || b.Sweep >= twoPi - tol;
            if (aFull && bFull)
            {
                return SetComparisonResult.Equal;
            }
            double a0 = a.IsBound ? a.StartParameter : 0;
            double wa = aFull ? twoPi : a.Sweep;
            double wb = bFull ? twoPi : b.Sweep;
            // Start of b in a's frame: b runs counter-clockwise about its own normal, so about a's normal it
            // starts at its end point when the normals are opposite.
            double beta;
            if (bFull)
            {
                beta = 0;
            }
            else
            {
                XYZ first = a.Normal.DotProduct(b.Normal) > 0 ? b.GetEndPoint(0) : b.GetEndPoint(1);
                beta = a.AngleOf(first) - a0;
            }
            var pieces = new List<double[]>();
            foreach (double shift in new[] { -twoPi, 0.0, twoPi })
            {
                double low = Math.Max(0, beta + shift), high = Math.Min(wa, beta + shift + wb);
                if (high >= low - tol)
                {
                    pieces.Add(new[] { low, Math.Max(low, high) });
                }
            }
            if (pieces.Count == 0)
            {
                return SetComparisonResult.Disjoint;
            }
            bool onlyPoints = true;
            bool aInB = false, bInA = false;
            foreach (double[] piece in pieces)
            {
                double length = piece[1] - piece[0];
                onlyPoints &= length <= tol;
                aInB |= length >= wa - tol;
                bInA |= length >= wb - tol;
                foreach (double at in piece)
                {
                    if (aFull)
                    {
                        continue;
                    }
                    XYZ point = a.EvaluateRaw(a0 + at);
                    AddResult(results, point, a0 + at, b.AngleOf(point));
                }
            }
            if (aFull)
            {
                foreach (int end in new[] { 0, 1 })
                {
                    XYZ point = b.GetEndPoint(end);
                    AddResult(results, point, a.AngleOf(point), b.GetEndParameter(end));
                }
            }
            bInA |= aFull;
            if (onlyPoints)
            {
                return pieces.Count == 1 ? SetComparisonResult.Subset : SetComparisonResult.Overlap;
            }
            if (aInB && bInA)
            {
                return SetComparisonResult.Equal;
            }
            if (aInB)
            {
                return SetComparisonResult.Subset;
            }
            return SetComparisonResult.Superset;
        }
    }
}
