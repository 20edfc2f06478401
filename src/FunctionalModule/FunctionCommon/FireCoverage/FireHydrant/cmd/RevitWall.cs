/*
 * RevitWall stores a wall's element id, its start, end and middle points as WallPoint values, and
 * an optional Curve. WallPoint pairs an XYZ with a PointType tag.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.cmd
{
    public class RevitWall
    {
        public RevitWall()
        {
        }

        /// <summary>
        /// Curve is optional, so walls can be built from points alone, leaving Curve null.
        /// </summary>
        public RevitWall(ElementId id, WallPoint startPoint, WallPoint endPoint, WallPoint midPoint, Curve curve = null)
        {
            Id = id;
            StartPoint = startPoint;
            EndPoint = endPoint;
            MidPoint = midPoint;
            Curve = curve;
        }

        public ElementId Id { get; set; }
        public WallPoint StartPoint { get; set; }
        public WallPoint EndPoint { get; set; }
        public WallPoint MidPoint { get; set; }
        public Curve Curve { get; set; }

    }

    public class WallPoint
    {
        public WallPoint()
        {
        }

        /// <summary>
        /// PointType keeps its default value here.
        /// </summary>
        public WallPoint(XYZ point)
        {
            Point = point;
        }

        public WallPoint(XYZ point, PointType pointType)
        {
            Point = point;
            PointType = pointType;
        }

        public XYZ Point { get; set; }
        public PointType PointType { get; set; }
    }
}
