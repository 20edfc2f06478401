namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 热传导系数
    /// </summary>
    public class DFHeatTransferCoefficient
    {
        /// <summary>
        /// Pairs an envelope member name with its coefficient; the coefficient is text, not a
        /// number.
        /// </summary>
        public DFHeatTransferCoefficient()
        {
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="buildingEnvelope">构件名称</param>
        /// <param name="coefficient">热传导系数</param>
        public DFHeatTransferCoefficient(string buildingEnvelope, string coefficient)
        {
            BuildingEnvelope = buildingEnvelope;
            Coefficient = coefficient;
        }

        /// <summary>
        /// 构件名称
        /// </summary>
        public string BuildingEnvelope { get; set; }

        /// <summary>
        /// 热传导系数
        /// </summary>
        public string Coefficient { get; set; }
    }
}
