using System.ComponentModel;

namespace ObnoRex.RevitCommon.LogHelper
{
    /// <summary>
    /// Each Description is the Chinese product name for one discipline, and the members are
    /// numbered implicitly from 0 to 3.
    /// </summary>
    public enum SoftWareType
    {
        /// <summary>
        /// 建筑
        /// </summary>
        [Description("青禾住宅单体-建筑")]
        ResidentialArchMonomer,
        /// <summary>
        /// 给排水
        /// </summary>
        [Description("青禾住宅单体-给排水")]
        ResidentialWaterMonomer,
        /// <summary>
        /// 暖通
        /// </summary>
        [Description("青禾住宅单体-暖通")]
        ResidentialWarmMonomer,
        /// <summary>
        /// 电气
        /// </summary>
        [Description("青禾住宅单体-电气")]
        ResidentialElectricalMonomer
    }
}
