using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// Boundary points of a platform with its element ID.
    /// </summary>
    public class DFPlatInfo
    {
        public DFPlatInfo()
        {
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="points">边界点</param>
        /// <param name="platId">平台ID</param>
        public DFPlatInfo(List<XYZ> points, ElementId platId)
        {
            // The point list is stored by reference, so the caller and this record share the same
            // list.
            Points = points;
            PlatId = platId;
        }

        /// <summary>
        /// 边界点
        /// </summary>
        public List<XYZ> Points { get; set; }

        /// <summary>
        /// 平台ID
        /// </summary>
        public ElementId PlatId { get; set; }
    }
}
