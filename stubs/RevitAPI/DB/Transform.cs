// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>An affine map: p ↦ Origin + p.X·BasisX + p.Y·BasisY + p.Z·BasisZ.</summary>
    public class Transform : APIObject
    {
        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        /// <summary>The basis vector 0 (X), 1 (Y) or 2 (Z).</summary>
        public XYZ get_Basis(int index)
        {
            switch (index)
            {
                case 0: return BasisX;
                case 1: return BasisY;
                case 2: return BasisZ;
                default: throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        public static Transform CreateTranslation(XYZ vector) =>
            new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>A rotation by <paramref name="angle"/> radians about an axis through the origin (right-hand rule).</summary>
        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        /// <summary>A rotation by <paramref name="angle"/> radians about an axis through <paramref name="origin"/>.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            if (k.IsZeroLength())
            {
                throw new ArgumentException("The axis is the zero vector.", nameof(axis));
            }
            XYZ Rotate(XYZ v) =>
                v.Multiply(Math.Cos(angle)) + k.CrossProduct(v).Multiply(Math.Sin(angle))
                + k.Multiply(k.DotProduct(v) * (1 - Math.Cos(angle)));
            XYZ bx = Rotate(XYZ.BasisX), by = Rotate(XYZ.BasisY), bz = Rotate(XYZ.BasisZ);
            // The fixed point: origin = o - R·o.
            XYZ ro = bx.Multiply(origin.X) + by.Multiply(origin.Y) + bz.Multiply(origin.Z);
            return new Transform(origin - ro, bx, by, bz);
        }

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        public XYZ OfVector(XYZ vec) => BasisX.Multiply(vec.X) + BasisY.Multiply(vec.Y) + BasisZ.Multiply(vec.Z);

        /// <summary>The composition this·right (right is applied first).</summary>
        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        internal double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < 1.0e-15)
                {
                    throw new InvalidOperationException("The transform is not invertible.");
                }
                // Rows of the inverse matrix are the cross products of the columns over the determinant.
                XYZ r0 = BasisY.CrossProduct(BasisZ).Divide(det);
                XYZ r1 = BasisZ.CrossProduct(BasisX).Divide(det);
                XYZ r2 = BasisX.CrossProduct(BasisY).Divide(det);
                XYZ bx = new XYZ(r0.X, r1.X, r2.X);
                XYZ by = new XYZ(r0.Y, r1.Y, r2.Y);
                XYZ bz = new XYZ(r0.Z, r1.Z, r2.Z);
                XYZ o = new XYZ(-r0.DotProduct(Origin), -r1.DotProduct(Origin), -r2.DotProduct(Origin));
                return new Transform(o, bx, by, bz);
            }
        }
    }
}
