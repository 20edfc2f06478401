namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity
{
    /// <summary>
    /// 管道属性（值为0时不修改管道的该属性）
    /// </summary>
    public class PipeEntity
    {
        /// <summary>
        /// 管径（mm）
        /// </summary>
        public double Diameter { get; set; }

        /// <summary>
        /// 偏移量（英尺）
        /// </summary>
        public double Offset { get; set; }
    }
}
