namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity
{
    /// <summary>
    /// 格子占用 类型
    /// </summary>
    public enum CellUser
    {
        /// <summary>
        /// 空值
        /// </summary>
        NULL = 0,
        /// <summary>
        /// 已占用 - 供水管
        /// </summary>
        A = 1,
        /// <summary>
        /// 已占用 - 回水管
        /// </summary>
        B = 2,
    }
}
