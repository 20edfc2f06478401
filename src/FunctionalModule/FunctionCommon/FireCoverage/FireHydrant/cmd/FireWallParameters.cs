/*
 * Carries wall geometry for fire coverage work in two separate shapes: per-wall data (id, endpoint
 * and inflection point lists, optional two end points) or an intersection record (point, circle
 * point, surrounding wall ids, optional last circle point). Each constructor fills only its own
 * group, so properties of the other group stay null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.cmd
{
    public class FireWallParameters
    {
        public FireWallParameters()
        {
        }

        /// <summary>
        /// Use this overload when the two end points are already known; the shorter one leaves
        /// EndPoint1 and EndPoint2 null.
        /// </summary>
        public FireWallParameters(ElementId wallId, List<XYZ> endpoint, List<XYZ> inflectionPoint, XYZ endPoint1, XYZ endPoint2)
        {
            WallId = wallId;
            Endpoint = endpoint;
            InflectionPoint = inflectionPoint;
            EndPoint1 = endPoint1;
            EndPoint2 = endPoint2;
        }

        public FireWallParameters(ElementId wallId, List<XYZ> endpoint, List<XYZ> inflectionPoint)
        {
            WallId = wallId;
            Endpoint = endpoint;
            InflectionPoint = inflectionPoint;
        }

        /// <summary>
        /// Intersection-shaped record; WallId, Endpoint and InflectionPoint stay null.
        /// </summary>
        public FireWallParameters(XYZ point, XYZ intersectingCircle, List<ElementId> wallIds)
        {
            IntersectingCircle = intersectingCircle;
            Point = point;
            WallIds = wallIds;
        }

        /// <summary>
        /// Same as above but also records LastIntersectingCircle, which the shorter overload leaves
        /// null.
        /// </summary>
        public FireWallParameters(XYZ point, XYZ intersectingCircle, List<ElementId> wallIds, XYZ lastIntersectingCircle)
        {
            IntersectingCircle = intersectingCircle;
            Point = point;
            WallIds = wallIds;
            LastIntersectingCircle = lastIntersectingCircle;
        }

        public ElementId WallId { get; set; }
        /// <summary>
        /// The list is stored as passed, not copied, so later changes by the caller show here.
        /// </summary>
        public List<XYZ> Endpoint { get; set; }
        public List<XYZ> InflectionPoint { get; set; }
        public XYZ EndPoint1 { get; set; }
        public XYZ EndPoint2 { get; set; }
        public XYZ IntersectingCircle { get; set; }
        public XYZ Point { get; set; }//墙交点
        public List<ElementId> WallIds { get; set; }//墙交点与圆弧的端点外的墙
        public XYZ LastIntersectingCircle { get; set; }//最后一个端点
    }
}
