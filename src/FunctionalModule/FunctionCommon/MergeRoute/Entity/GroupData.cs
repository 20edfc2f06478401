using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute.Entity
{
    /// <summary>
    /// 相对边界线之间的通道：两线正中的中心线与净宽
    /// </summary>
    public class GroupData
    {
        public GroupData(Line centerLine, double width)
        {
            CenterLine = centerLine;
            Width = width;
        }

        /// <summary>
        /// 中心线
        /// </summary>
        public Line CenterLine { get; set; }

        /// <summary>
        /// 净宽
        /// </summary>
        public double Width { get; set; }
    }
}
