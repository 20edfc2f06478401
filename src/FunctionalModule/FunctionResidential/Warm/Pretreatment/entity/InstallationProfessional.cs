namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Pretreatment.entity
{
    /// <summary>
    /// 安装的专业类型
    /// </summary>
    public enum InstallationProfessional
    {
        /// <summary>
        /// 给排水
        /// </summary>
        WATER = 1,

        /// <summary>
        /// 暖通
        /// </summary>
        HVAC = 2,

        /// <summary>
        /// 电气
        /// </summary>
        ELECTRICITY = 3
    }
}
