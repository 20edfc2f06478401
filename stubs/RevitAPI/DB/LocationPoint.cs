// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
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
    }
}
