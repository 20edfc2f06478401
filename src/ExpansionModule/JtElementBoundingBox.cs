using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 图元包围盒扩展
    /// </summary>
    public static class JtElementBoundingBox
    {
        /// <summary>
        /// 图元包围盒的平面边线（四条，位于包围盒底面高度）
        /// </summary>
        /// <param name="elem">图元</param>
        /// <param name="commandData">命令数据</param>
        /// <param name="doc">图元所在文档</param>
        /// <returns>四条边线</returns>
        public static List<Line> GetBoundingBoxLines(this Element elem, ExternalCommandData commandData, Document doc)
        {
            BoundingBoxXYZ box = elem.get_BoundingBox(null);
            return box.GetBoxBounds(box.Min.Z);
        }
    }
}
