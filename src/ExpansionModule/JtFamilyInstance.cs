using System.Collections.Generic;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 族实例扩展
    /// </summary>
    public static class JtFamilyInstance
    {
        /// <summary>
        /// 门窗洞口线：沿宿主墙、过插入点、长度为洞口宽度（两端为门窗边）
        /// </summary>
        public static Line GetWinDoorLine(this FamilyInstance fi)
        {
            return WaterFamilyInstance.GetDoorLine(fi);
        }

        /// <summary>
        /// 族实例包围盒的平面外框线（四条，顺序首尾相接），高度为包围盒的最低点
        /// </summary>
        /// <param name="fi">族实例</param>
        /// <param name="doc">实例所在文档</param>
        /// <returns>四条外框线</returns>
        public static List<Line> GetBoxLines(FamilyInstance fi, Document doc)
        {
            BoundingBoxXYZ box = fi.get_BoundingBox(doc.ActiveView);
            return box.GetBoxBounds(box.Min.Z);
        }
    }
}
