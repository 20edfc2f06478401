namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// What a route segment runs into: the kind of obstacle and its data.
    /// </summary>
    public class ObData
    {
        /// <summary>
        /// 障碍类型
        /// </summary>
        public ObstacleType ObstacleType { get; set; }

        /// <summary>
        /// 障碍数据
        /// </summary>
        public Obstacle Obstacle { get; set; }
    }
}
