// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A point found by a projection or an intersection.</summary>
    public class IntersectionResult : APIObject
    {
        internal IntersectionResult(XYZ point, double parameter, double distance, UV uvPoint)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
            UVPoint = uvPoint;
        }

        public XYZ XYZPoint { get; }

        /// <summary>The raw parameter of the point on the (first) curve.</summary>
        public double Parameter { get; }

        /// <summary>The distance from the projected point.</summary>
        public double Distance { get; }

        /// <summary>Face parameters of a face projection; the parameters on both curves of a curve intersection.</summary>
        internal UV UVPoint { get; }
    }
}
