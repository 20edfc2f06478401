using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 网格搜索的地图：Row × Column 个格子、不可行走的格子及所有格子（含其真实中心）
    /// </summary>
    public class MapDataInfo
    {
        public MapDataInfo()
        {
            AstairUVs = new List<AstairUV>();
            PointGroups = new List<PointGroup>();
        }

        /// <summary>
        /// 行数（Y 方向格子数）
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// 列数（X 方向格子数）
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// 不可行走的格子
        /// </summary>
        public List<AstairUV> AstairUVs { get; set; }

        /// <summary>
        /// 所有格子，按行排列（V 从小到大，每行内 U 从小到大）
        /// </summary>
        public List<PointGroup> PointGroups { get; set; }
    }
}
