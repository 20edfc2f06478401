using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute.Entity
{
    /// <summary>
    /// A passage found between facing boundary lines: the boundary pieces that face each other,
    /// the centre line halfway between them and the clear width.
    /// </summary>
    public class GroupData
    {
        public GroupData(List<Line> lines, Line centerLine, double width)
        {
            Lines = lines;
            CenterLine = centerLine;
            Width = width;
        }

        /// <summary>
        /// 两侧相对的边界线段
        /// </summary>
        public List<Line> Lines { get; set; }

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
