// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A circular arc, counter-clockwise about its normal: the raw parameter is the angle θ of the point
    /// Center + Radius·(cos θ·XDirection + sin θ·YDirection). An unbound arc is the full circle.
    /// </summary>
    public class Arc : Curve
    {
        /// <summary>Largest angle between two points of a tessellation.</summary>
        private const double TessellationAngle = Math.PI / 36;

        private readonly XYZ center;
        private readonly double radius;
        private readonly XYZ xDirection;
        private readonly XYZ yDirection;

        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double startAngle, double endAngle, bool isBound)
            : base(startAngle, endAngle, isBound)
        {
            this.center = center;
            this.radius = radius;
            this.xDirection = xDirection;
            this.yDirection = yDirection;
        }

        /// <summary>The arc from <paramref name="end0"/> to <paramref name="end1"/> through <paramref name="pointOnArc"/>.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = pointOnArc.Subtract(end0);
            XYZ b = end1.Subtract(pointOnArc);
            XYZ normal = a.CrossProduct(b);
            if (end0.DistanceTo(end1) < ShortCurveTolerance || end0.DistanceTo(pointOnArc) < ShortCurveTolerance
                || end1.DistanceTo(pointOnArc) < ShortCurveTolerance)
            {
                throw new ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            }
            if (normal.GetLength() <= 1.0e-9 * a.GetLength() * b.GetLength())
            {
                throw new ArgumentsInconsistentException("The points are collinear.");
            }
            normal = normal.Normalize();
            XYZ centerPoint = Circumcenter(end0, pointOnArc, end1);
            double r = centerPoint.DistanceTo(end0);
            XYZ x = end0.Subtract(centerPoint).Divide(r);
            XYZ y = normal.CrossProduct(x);
            XYZ e = end1.Subtract(centerPoint);
            double endAngle = Math.Atan2(e.DotProduct(y), e.DotProduct(x));
            if (endAngle <= 0)
            {
                endAngle += 2 * Math.PI;
            }
            return new Arc(centerPoint, r, x, y, 0, endAngle, true);
        }

        /// <summary>
        /// The arc about <paramref name="center"/> from <paramref name="startAngle"/> to <paramref name="endAngle"/>
        /// (radians, measured from <paramref name="xAxis"/> towards <paramref name="yAxis"/>); a sweep of 2π or more
        /// gives the unbound full circle.
        /// </summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 0)
            {
                throw new ArgumentException("The radius must be positive.", nameof(radius));
            }
            if (endAngle <= startAngle)
            {
                throw new ArgumentException("The end angle must be greater than the start angle.", nameof(endAngle));
            }
            if (xAxis.IsZeroLength() || yAxis.IsZeroLength() || Math.Abs(xAxis.Normalize().DotProduct(yAxis.Normalize())) > 1.0e-9)
            {
                throw new ArgumentException("The axes must be non-zero and perpendicular.", nameof(yAxis));
            }
            if (radius * Math.Min(endAngle - startAngle, 2 * Math.PI) < ShortCurveTolerance)
            {
                throw new ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            }
            bool isBound = endAngle - startAngle < 2 * Math.PI;
            return new Arc(center, radius, xAxis.Normalize(), yAxis.Normalize(), isBound ? startAngle : 0, isBound ? endAngle : 2 * Math.PI, isBound);
        }

        public XYZ Center => center;

        public double Radius => radius;

        /// <summary>XDirection × YDirection: the arc runs counter-clockwise about it.</summary>
        public XYZ Normal => xDirection.CrossProduct(yDirection);

        public XYZ XDirection => xDirection;

        public XYZ YDirection => yDirection;

        /// <summary>The period of the parameter: a full turn.</summary>
        public double Period => 2 * Math.PI;

        public override double Length => radius * Sweep;

        /// <summary>The swept angle (2π for the full circle).</summary>
        internal double Sweep => IsBound ? EndParameter - StartParameter : 2 * Math.PI;

        public override Curve CreateReversed()
        {
            // The same points, counter-clockwise about the opposite normal: θ ↦ -θ with Y flipped.
            return new Arc(center, radius, xDirection, yDirection.Negate(), -EndParameter, -StartParameter, IsBound);
        }

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ x = transform.OfVector(xDirection);
            XYZ y = transform.OfVector(yDirection);
            double scale = x.GetLength();
            return new Arc(transform.OfPoint(center), radius * scale, x.Normalize(), y.Normalize(),
                StartParameter, EndParameter, IsBound);
        }

        /// <summary>The concentric arc: tangent × referenceVector points outwards when the reference is along the normal.</summary>
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            double side = referenceVector.DotProduct(Normal);
            if (Math.Abs(side) < 1.0e-9)
            {
                throw new ArgumentException("The reference vector lies in the plane of the arc.", nameof(referenceVector));
            }
            double newRadius = radius + Math.Sign(side) * offsetDist;
            if (newRadius * Sweep < ShortCurveTolerance)
            {
                throw new ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            }
            return new Arc(center, newRadius, xDirection, yDirection, StartParameter, EndParameter, IsBound);
        }

        public override IList<XYZ> Tessellate()
        {
            double start = IsBound ? StartParameter : 0;
            double sweep = Sweep;
            int segments = Math.Max(2, (int)Math.Ceiling(sweep / TessellationAngle - 1.0e-9));
            var points = new List<XYZ>(segments + 1);
            for (int i = 0; i <= segments; i++)
            {
                points.Add(EvaluateRaw(start + sweep * i / segments));
            }
            return points;
        }

        internal override XYZ EvaluateRaw(double parameter)
        {
            return center.Add(xDirection.Multiply(radius * Math.Cos(parameter)))
                .Add(yDirection.Multiply(radius * Math.Sin(parameter)));
        }

        internal override XYZ TangentAt(double parameter)
        {
            return yDirection.Multiply(Math.Cos(parameter)).Subtract(xDirection.Multiply(Math.Sin(parameter)));
        }

        /// <summary>The angle of the point about the centre in the arc's frame, in [StartParameter, StartParameter + 2π).</summary>
        internal double AngleOf(XYZ point)
        {
            XYZ v = point.Subtract(center);
            double angle = Math.Atan2(v.DotProduct(yDirection), v.DotProduct(xDirection));
            double start = IsBound ? StartParameter : 0;
            while (angle < start)
            {
                angle += 2 * Math.PI;
            }
            while (angle >= start + 2 * Math.PI)
            {
                angle -= 2 * Math.PI;
            }
            return angle;
        }

        /// <summary>The angle of the point when it lies on the arc's bounds (within the tolerance), else NaN.</summary>
        internal double AngleOnArc(XYZ point)
        {
            double angle = AngleOf(point);
            if (!IsBound)
            {
                return angle;
            }
            double tol = ParameterTolerance;
            if (angle <= EndParameter + tol)
            {
                return Math.Min(angle, EndParameter);
            }
            if (angle >= StartParameter + 2 * Math.PI - tol)
            {
                return StartParameter;
            }
            return double.NaN;
        }

        internal override double NearestParameter(XYZ point)
        {
            XYZ v = point.Subtract(center);
            XYZ n = Normal;
            XYZ inPlane = v.Subtract(n.Multiply(v.DotProduct(n)));
            double start = IsBound ? StartParameter : 0;
            if (inPlane.GetLength() < 1.0e-12)
            {
                return start;
            }
            double angle = AngleOf(point);
            if (!IsBound || angle <= EndParameter)
            {
                return angle;
            }
            return point.DistanceTo(EvaluateRaw(StartParameter)) <= point.DistanceTo(EvaluateRaw(EndParameter))
                ? StartParameter
                : EndParameter;
        }

        internal override Curve CopyWithBounds()
        {
            return new Arc(center, radius, xDirection, yDirection, StartParameter, EndParameter, IsBound);
        }

        internal override double ParameterTolerance => IntersectTolerance / radius;

        /// <summary>The centre of the circle through three points.</summary>
        private static XYZ Circumcenter(XYZ p0, XYZ p1, XYZ p2)
        {
            XYZ a = p1.Subtract(p0);
            XYZ b = p2.Subtract(p0);
            XYZ axb = a.CrossProduct(b);
            double d = 2 * axb.DotProduct(axb);
            XYZ offset = b.CrossProduct(axb).Multiply(a.DotProduct(a))
                .Add(axb.CrossProduct(a).Multiply(b.DotProduct(b)))
                .Divide(d);
            return p0.Add(offset);
        }
    }
}
