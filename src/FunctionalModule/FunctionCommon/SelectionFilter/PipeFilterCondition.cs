namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    /// <summary>
    /// 管线方向
    /// </summary>
    public enum PipeFilterCondition
    {
        /// <summary>
        /// 全部
        /// </summary>
        ALL = 0,
        /// <summary>
        /// 垂直管
        /// </summary>
        VPIPE = 1,
        /// <summary>
        /// 水平管
        /// </summary>
        HPIPE = 2,
    }
}
