namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    public enum ObstacleType
    {
        /// <summary>
        /// Null is 0, so a default-initialised ObstacleType is Null.
        /// </summary>
        Null = 0,
        /// <summary>
        /// 走廊
        /// </summary>
        Corridor = 1,
        /// <summary>
        /// 离墙
        /// </summary>
        AwayFromTheWall = 2,
        /// <summary>
        /// 门内
        /// </summary>
        InTheDoor = 3
    }
}
