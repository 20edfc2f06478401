using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 墙端点
    /// </summary>
    public class RevitWallPoint
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RevitWallPoint()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="count">次数</param>
        /// <param name="point">墙坐标</param>
        /// <param name="walls">墙集合</param>
        public RevitWallPoint(int count, XYZ point, List<Wall> walls)
        {
            // Count is taken as given and is not derived from Walls.Count.
            Count = count;
            Point = point;
            Walls = walls;
        }
        /// <summary>
        /// 交叉次数
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 墙端点坐标
        /// </summary>
        public XYZ Point { get; set; }
        /// <summary>
        /// 墙集合
        /// </summary>
        public List<Wall> Walls { get; set; }
    }
}
