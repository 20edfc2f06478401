namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// Default is 0, so an unset SearchType selects Default.
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,
        /// <summary>
        /// 拐点最小
        /// </summary>
        LeastInflection=1,
    }
}
