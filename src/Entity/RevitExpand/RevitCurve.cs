/*
 * Stores a Revit curve together with geometry values for it. The two constructors fill different
 * properties. The first keeps the Curve object and its end points. The second keeps only
 * precomputed values (an int identifier, length, end points, midpoint and direction) and leaves
 * Curve null, so readers must know which set was filled. Nothing here computes or checks any of
 * the values.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    public class RevitCurve
    {
        public RevitCurve()
        {
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="curve">曲线（直线、多段线、圆、椭圆等）</param>
        /// <param name="startPoint">曲线开始点</param>
        /// <param name="endPoint">曲线结束点</param>
        public RevitCurve(Curve curve, XYZ startPoint, XYZ endPoint)
        {
            // With this constructor, HashCodeId and Length stay 0, and MidPoint and Direction stay
            // null.
            Curve = curve;
            StartPoint = startPoint;
            EndPoint = endPoint;
        }
        public RevitCurve( int hashCodeId, double length, XYZ startPoint, XYZ endPoint, XYZ midPoint, XYZ direction)
        {
            this.HashCodeId = hashCodeId;
            this.Length = length;
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this.MidPoint = midPoint;
            this.Direction = direction;
        }

        /// <summary>
        /// 曲线（直线、多段线、圆、椭圆等）
        /// </summary>
        public Curve Curve { get; set; }

        /// <summary>
        /// 曲线唯一识别码
        /// </summary>
        public int HashCodeId { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 起点坐标
        /// </summary>
        public XYZ StartPoint { get; set; }

        /// <summary>
        /// 终点坐标
        /// </summary>
        public XYZ EndPoint { get; set; }

        /// <summary>
        /// 中点坐标
        /// </summary>
        public XYZ MidPoint { get; set; }

        /// <summary>
        /// 向量
        /// </summary>
        public XYZ Direction { get; set; }
    }
}
