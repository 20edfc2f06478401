/*
 * Plain data holders for path results. OutwardInfo pairs an old and new curve with a direction and
 * can nest further OutwardInfo items. ActualPathInfo records one path piece by wall id, curve,
 * crossing point, direction and a type code.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.cmd
{
    public class OutwardInfo
    {
        public int id { get; set; }
        public Curve oldLine { get; set; }
        public Curve newLine { get; set; }
        public XYZ direction { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public System.Collections.Generic.List<OutwardInfo> ofInfo = new System.Collections.Generic.List<OutwardInfo>();
    }



    //实际路径结构体
    public class ActualPathInfo
    {
        public int wallId { get; set; }
        public Curve curve { get; set; }
        //交点的点
        public XYZ intersection { get; set; }
        public XYZ direction { get; set; }

        /// 1.直墙,2.圆弧,3.交点未能移动到端点*
        public int type { get; set; }

        public ActualPathInfo()
        {

        }

        /// <summary>
        /// type is left at 0, which is none of the listed codes.
        /// </summary>
        public ActualPathInfo(int wallId, Curve curve)
        {
            this.wallId = wallId;
            this.curve = curve;
        }

        public ActualPathInfo(int wallId, Curve curve, int type)
        {
            this.type = type;
            this.curve = curve;
            this.wallId = wallId;
        }

        /// <summary>
        /// Sets the crossing point; type stays 0 and direction null.
        /// </summary>
        public ActualPathInfo(int wallId, Curve curve, XYZ intersection)
        {
            this.wallId = wallId;
            this.curve = curve;
            this.intersection = intersection;
        }


    }

}
