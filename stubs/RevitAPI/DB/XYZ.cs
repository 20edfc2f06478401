// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or vector in feet. Equality is by reference, as in the host.</summary>
    public class XYZ
    {
        /// <summary>Tolerance of the comparisons that take none.</summary>
        internal const double DefaultTolerance = 1.0e-9;

        public XYZ()
        {
        }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);

        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);

        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);

        public XYZ Divide(double value)
        {
            if (Math.Abs(value) < double.Epsilon)
            {
                throw new ArgumentException("The value is zero.", nameof(value));
            }
            return new XYZ(X / value, Y / value, Z / value);
        }

        public XYZ Negate() => new XYZ(-X, -Y, -Z);

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        internal double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>The unit vector of the same direction; the zero vector stays zero.</summary>
        public XYZ Normalize()
        {
            double length = GetLength();
            return length < 1.0e-15 ? new XYZ(0, 0, 0) : new XYZ(X / length, Y / length, Z / length);
        }

        public double DistanceTo(XYZ source)
        {
            double dx = X - source.X, dy = Y - source.Y, dz = Z - source.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public bool IsZeroLength() => GetLength() <= DefaultTolerance;

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, DefaultTolerance);

        public bool IsAlmostEqualTo(XYZ source, double tolerance) => DistanceTo(source) <= tolerance;

        /// <summary>The angle between the two vectors, 0..π.</summary>
        public double AngleTo(XYZ source)
        {
            double lengths = GetLength() * source.GetLength();
            if (lengths < 1.0e-30)
            {
                return 0;
            }
            double cos = Math.Max(-1.0, Math.Min(1.0, DotProduct(source) / lengths));
            double sin = CrossProduct(source).GetLength() / lengths;
            return Math.Atan2(sin, cos);
        }

        /// <summary>
        /// The angle from this vector to <paramref name="right"/>, both projected onto the plane of
        /// <paramref name="normal"/>, counter-clockwise about the normal, 0..2π.
        /// </summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            if (angle < 0)
            {
                angle += 2 * Math.PI;
            }
            return angle >= 2 * Math.PI ? 0 : angle;
        }

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);

        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);

        public static XYZ operator -(XYZ source) => source.Negate();

        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);

        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);

        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        /// <summary>"(x, y, z)" with nine decimals, as the host prints points.</summary>
        public override string ToString()
        {
            return "(" + X.ToString("F9", CultureInfo.InvariantCulture) + ", "
                + Y.ToString("F9", CultureInfo.InvariantCulture) + ", "
                + Z.ToString("F9", CultureInfo.InvariantCulture) + ")";
        }
    }
}
