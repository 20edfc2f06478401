// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A plane through Origin spanned by the unit vectors XVec and YVec, with Normal = XVec × YVec.</summary>
    public class Plane : APIObject
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = xVec.CrossProduct(yVec);
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            if (n.IsZeroLength())
            {
                throw new ArgumentException("The normal is the zero vector.", nameof(normal));
            }
            if (Math.Abs(n.Z) < 0.9)
            {
                // A steep plane: Y is the up direction within it, X horizontal.
                XYZ up = XYZ.BasisZ.Subtract(n.Multiply(n.Z)).Normalize();
                return new Plane(origin, up.CrossProduct(n).Normalize(), up);
            }
            // A flat plane: X is the global X within it.
            XYZ x = XYZ.BasisX.Subtract(n.Multiply(n.X)).Normalize();
            return new Plane(origin, x, n.CrossProduct(x).Normalize());
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize(), y = basisY.Normalize();
            if (x.IsZeroLength() || y.IsZeroLength() || Math.Abs(x.DotProduct(y)) > 1.0e-9)
            {
                throw new ArgumentException("The basis vectors must be non-zero and perpendicular.");
            }
            return new Plane(origin, x, y);
        }
    }
}
