using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// Wall with its end points, type and layer breakdown.
    /// </summary>
    public class RevitWall
    {
        public RevitWall()
        {
        }

        /// <summary>
        /// 墙
        /// </summary>
        /// <param name="id">墙ID</param>
        /// <param name="endPoints">墙端点</param>
        /// <param name="wall">墙实体</param>
        /// <param name="wallType">墙类型</param>
        /// <param name="structureLayer">墙层结构</param>
        public RevitWall(int id, List<XYZ> endPoints, Wall wall, WallType wallType,
            List<RevitStructureLayer> structureLayer)
        {
            // The lists and Revit objects are stored by reference.
            Id = id;
            EndPoints = endPoints;
            Wall = wall;
            WallType = wallType;
            StructureLayer = structureLayer;
        }

        /// <summary>
        /// 墙ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 墙端点
        /// </summary>
        public List<XYZ> EndPoints { get; set; }

        /// <summary>
        /// 墙实体
        /// </summary>
        public Wall Wall { get; set; }

        /// <summary>
        /// 墙类型
        /// </summary>
        public WallType WallType { get; set; }

        /// <summary>
        /// 墙层结构
        /// </summary>
        public List<RevitStructureLayer> StructureLayer { get; set; }
    }
}
