using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 障碍数据：只有与其 ObstacleType 对应的一项有值，其余为 null
    /// </summary>
    public class Obstacle
    {
        public Obstacle(InTheDoorData inTheDoorDatas, List<CorridorData> corridorDatas, LineE lineEs, AwayTheWall awayTheWalls)
        {
            InTheDoorDatas = inTheDoorDatas;
            CorridorDatas = corridorDatas;
            LineEs = lineEs;
            AwayTheWalls = awayTheWalls;
        }

        /// <summary>
        /// 门内
        /// </summary>
        public InTheDoorData InTheDoorDatas { get; set; }

        /// <summary>
        /// 走廊（两侧边界）
        /// </summary>
        public List<CorridorData> CorridorDatas { get; set; }

        /// <summary>
        /// 无障碍（原线不变）
        /// </summary>
        public LineE LineEs { get; set; }

        /// <summary>
        /// 离墙
        /// </summary>
        public AwayTheWall AwayTheWalls { get; set; }
    }
}
