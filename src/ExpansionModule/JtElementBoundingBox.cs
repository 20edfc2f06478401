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
        /// <param name="commandData">命令数据（取当前视图用）</param>
        /// <param name="doc">图元所在文档</param>
        /// <returns>四条边线；图元没有包围盒时为空集合</returns>
        public static List<Line> GetBoundingBoxLines(this Element elem, ExternalCommandData commandData, Document doc)
        {
            List<Line> lines = new List<Line>();
            if (elem == null)
            {
                return lines;
            }
            // The model box comes first; an element that only has extents in a view (annotation)
            // falls back to the active view's box.
            BoundingBoxXYZ box = elem.get_BoundingBox(null);
            if (box == null)
            {
                View view = null;
                if (commandData != null && commandData.Application.ActiveUIDocument != null)
                {
                    view = commandData.Application.ActiveUIDocument.ActiveView;
                }
                else if (doc != null)
                {
                    view = doc.ActiveView;
                }
                if (view != null)
                {
                    box = elem.get_BoundingBox(view);
                }
            }
            if (box == null)
            {
                return lines;
            }
            return box.GetBoxBounds(box.Min.Z);
        }
    }
}
