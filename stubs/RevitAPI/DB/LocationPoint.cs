// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The location of a point-placed element (family instance, room, ...).</summary>
    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point, double rotation)
        {
            Point = point;
            Rotation = rotation;
        }

        /// <summary>The insertion point.</summary>
        public XYZ Point { get; internal set; }

        /// <summary>The rotation about the vertical axis through the point, in radians.</summary>
        public double Rotation { get; internal set; }

        /// <summary>Moves the point; a turn about a vertical axis adds to the rotation.</summary>
        internal override void Transform(Transform transform)
        {
            Point = transform.OfPoint(Point);
            if (transform.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 1.0e-9))
            {
                double turn = Math.Atan2(transform.BasisX.Y, transform.BasisX.X);
                Rotation = ((Rotation + turn) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            }
        }
    }
}
