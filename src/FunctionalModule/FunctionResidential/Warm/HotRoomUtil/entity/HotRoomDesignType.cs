namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.HotRoomUtil.entity
{
    /// <summary>
    /// 暖通总平图布置 - 取暖设计类型
    /// </summary>
    public enum HotRoomDesignType
    {
        /// <summary>
        /// 手动躺寻
        /// </summary>
        Manual = 1,
        /// <summary>
        /// 自动调楼
        /// </summary>
        Auto = 2
    }
}
