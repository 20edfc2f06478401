// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.DB
{
    /// <summary>A straight line: raw parameter t is the point at distance t from the line's origin along its direction.</summary>
    public class Line : Curve
    {
        /// <summary>The point at raw parameter 0.</summary>
        private readonly XYZ origin;

        /// <summary>Unit direction.</summary>
        private readonly XYZ direction;

        private Line(XYZ origin, XYZ direction, double startParameter, double endParameter, bool isBound)
            : base(startParameter, endParameter, isBound)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null || endpoint2 == null)
            {
                throw new ArgumentNullException(endpoint1 == null ? nameof(endpoint1) : nameof(endpoint2));
            }
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
            {
                throw new ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            }
            return new Line(endpoint1, endpoint2.Subtract(endpoint1).Divide(length), 0, length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength())
            {
                throw new ArgumentException("The direction is the zero vector.", nameof(direction));
            }
            return new Line(origin, direction.Normalize(), 0, 0, false);
        }

        /// <summary>The start point of a bound line; the defining point of an unbound one.</summary>
        public XYZ Origin => IsBound ? GetEndPoint(0) : origin;

        /// <summary>The unit direction.</summary>
        public XYZ Direction => direction;

        public override double Length => IsBound ? EndParameter - StartParameter : double.PositiveInfinity;

        public override Curve CreateReversed()
        {
            if (!IsBound)
            {
                return new Line(origin, direction.Negate(), 0, 0, false);
            }
            return CreateBound(GetEndPoint(1), GetEndPoint(0));
        }

        public override Curve CreateTransformed(Transform transform)
        {
            if (IsBound)
            {
                return CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
            }
            return CreateUnbound(transform.OfPoint(origin), transform.OfVector(direction));
        }

        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ side = direction.CrossProduct(referenceVector);
            if (side.GetLength() < 1.0e-9)
            {
                throw new ArgumentException("The reference vector is parallel to the line.", nameof(referenceVector));
            }
            XYZ shift = side.Normalize().Multiply(offsetDist);
            return new Line(origin.Add(shift), direction, StartParameter, EndParameter, IsBound);
        }

        public override IList<XYZ> Tessellate()
        {
            if (!IsBound)
            {
                throw new InvalidOperationException("An unbound line cannot be tessellated.");
            }
            return new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };
        }

        internal override XYZ EvaluateRaw(double parameter) => origin.Add(direction.Multiply(parameter));

        internal override XYZ TangentAt(double parameter) => direction;

        /// <summary>The raw parameter of the foot of the perpendicular from the point (not clamped).</summary>
        internal double ParameterOf(XYZ point) => point.Subtract(origin).DotProduct(direction);

        internal override double NearestParameter(XYZ point)
        {
            double t = ParameterOf(point);
            if (IsBound)
            {
                t = Math.Max(StartParameter, Math.Min(EndParameter, t));
            }
            return t;
        }

        internal override Curve CopyWithBounds() => new Line(origin, direction, StartParameter, EndParameter, IsBound);

        internal override double ParameterTolerance => IntersectTolerance;
    }
}
