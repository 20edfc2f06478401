namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity
{
    /// <summary>
    /// 格子类型枚举
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// 可用的
        /// </summary>
        Available = 1,
        /// <summary>
        /// 靠着墙的
        /// </summary>
        AlongWall = 2,
        /// <summary>
        /// 障碍相关
        /// 起到阻碍布置的效果
        /// </summary>
        Obstacle = 3,
        /// <summary>
        /// 立管
        /// ---> 表示占用中的格子
        /// </summary>
        GoingPipe = 4,
        /// <summary>
        /// 外扩范围
        /// </summary>
        ScopeOuter = 5
    }
}
