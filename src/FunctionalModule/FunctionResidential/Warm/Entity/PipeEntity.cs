namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity
{
    /// <summary>
    /// 管道属性
    /// A value of 0 leaves that attribute of the pipe unchanged.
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
