namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity.duct
{
    /// <summary>
    /// 风管外观
    /// （矩形、圆形）
    /// </summary>
    public enum DuctAppearance
    {
        /// <summary>
        /// 矩形
        /// </summary>
        Rectangle = 0,
        /// <summary>
        /// 圆形
        /// </summary>
        Circular = 1
    }
}
