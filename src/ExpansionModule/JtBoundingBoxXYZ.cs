/*
 * Extension helpers that turn a BoundingBoxXYZ, or a pair of min and max points, into a centre
 * point, four corner points or four edge lines in one horizontal plane. They work only on the Min
 * and Max values and do not apply the box's Transform.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtBoundingBoxXYZ
    {
        /// <summary>
        /// 获取包围盒中心点
        /// </summary>
        /// <param name="boundingBoxXYZ"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static XYZ GetCenterPoint(this BoundingBoxXYZ boundingBoxXYZ,double z = 0)
        {
            XYZ max = boundingBoxXYZ.Max;
            XYZ min = boundingBoxXYZ.Min;
            // The point from max.GetEvaluate(min) is passed through UniteZ with z, which defaults
            // to 0.
            XYZ xyz = max.GetEvaluate(min);
            xyz = xyz.UniteZ(z);
            return xyz;
        }

        /// <summary>
        /// 获取boundingbox外表四个点
        /// </summary>
        /// <param name="boundingBoxXYZ"></param>
        /// <returns></returns>
        public static List<XYZ> GetPoints(this BoundingBoxXYZ boundingBoxXYZ)
        {
            List<XYZ> xyzs = new List<XYZ>();
            XYZ min = boundingBoxXYZ.Min;
            // All four corners take the minimum Z. The order min, (minX,maxY), max, (maxX,minY)
            // walks around the rectangle, so neighbours in the list share an edge.
            double z= min.Z;
            XYZ max = boundingBoxXYZ.Max;
            max = new XYZ(max.X,max.Y,z);
            XYZ xyz1 = new XYZ(min.X,max.Y,z);
            XYZ xyz2 = new XYZ(max.X,min.Y,z);
            xyzs.Add(min);
            xyzs.Add(xyz1);
            xyzs.Add(max);
            xyzs.Add(xyz2);
            return xyzs;
        }

        /// <summary>
        /// 获取创建boundingbox的四条线
        /// </summary>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        /// <returns></returns>
        public static List<Line> GetBoxBounds(XYZ minPoint, XYZ maxPoint,double z)
        {
            List<Line> lines = new List<Line>();
            // Only the two derived corners get z; minPoint and maxPoint are used as given, so the
            // lines are planar only when both already lie at height z.
            XYZ xyz1 = new XYZ(minPoint.X, maxPoint.Y,z);
            XYZ xyz2 = new XYZ(maxPoint.X, minPoint.Y,z);
            // Each edge goes to the next corner in the same order as GetPoints. A box with zero
            // width or depth gives coincident points, and Line.CreateBound throws for those.
            Line line1 = Line.CreateBound(minPoint, xyz1);
            Line line2 = Line.CreateBound(xyz1, maxPoint);
            Line line3 = Line.CreateBound(maxPoint, xyz2);
            Line line4 = Line.CreateBound(xyz2, minPoint);
            lines.Add(line1);
            lines.Add(line2);
            lines.Add(line3);
            lines.Add(line4);
            return lines;
        }


        /// <summary>
        /// 获取boundingBox边界线
        /// </summary>
        /// <param name="boxXYZ"></param>
        /// <returns></returns>
        public static List<Line> GetBoxBounds(this BoundingBoxXYZ boxXYZ,double z = 0)
        {
            List<Line> lines = new List<Line>();
            XYZ max = boxXYZ.Max;
            XYZ min = boxXYZ.Min;
            // Unlike the static overload, min and max are first passed through UniteZ with z
            // before the four corners are built.
            max = JtXYZ.UniteZ(max, z);
            min = JtXYZ.UniteZ(min, z);
            XYZ xyz1 = new XYZ(min.X, max.Y,z);
            XYZ xyz2 = new XYZ(max.X, min.Y, z);
            Line line1 = Line.CreateBound(min, xyz1);
            Line line2 = Line.CreateBound(xyz1, max);
            Line line3 = Line.CreateBound(max, xyz2);
            Line line4 = Line.CreateBound(xyz2, min);
            lines.Add(line1);
            lines.Add(line2);
            lines.Add(line3);
            lines.Add(line4);
            return lines;
        }
    }
}
