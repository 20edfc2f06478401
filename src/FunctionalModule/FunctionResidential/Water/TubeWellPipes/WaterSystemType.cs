namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.TubeWellPipes
{
    /// <summary>
    /// Water is 0, so a default-initialised WaterSystemType means Water.
    /// </summary>
    public enum WaterSystemType
    {
        /// <summary>
        /// 给排水系统类型
        /// </summary>
        Water = 0,

        /// <summary>
        /// 洒水灭火系统类型
        /// </summary>
        SprinklerSystem = 1,

        /// <summary>
        /// 消火栓灭火系统类型
        /// </summary>
        FireFightingSystem = 2
    }
}
