namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 路径段遇到的障碍：障碍类型及其数据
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
