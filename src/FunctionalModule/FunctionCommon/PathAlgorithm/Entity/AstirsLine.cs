using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 路线的一段直线，由 Start 到 End；Length、Midpoint、Direction 随 Start、End 而变
    /// </summary>
    public class AstirsLine
    {
        public AstirsLine(XYZ start, XYZ end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// 起点
        /// </summary>
        public XYZ Start { get; set; }

        /// <summary>
        /// 终点
        /// </summary>
        public XYZ End { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public double Length
        {
            get
            {
                return Start.DistanceTo(End);
            }
        }

        /// <summary>
        /// 中点
        /// </summary>
        public XYZ Midpoint
        {
            get
            {
                return new XYZ((Start.X + End.X) / 2, (Start.Y + End.Y) / 2, (Start.Z + End.Z) / 2);
            }
        }

        /// <summary>
        /// 单位方向（起点指向终点）
        /// </summary>
        public XYZ Direction
        {
            get
            {
                return (End - Start).Normalize();
            }
        }
    }
}
