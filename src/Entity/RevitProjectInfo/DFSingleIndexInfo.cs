namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 楼块单体信息
    /// </summary>
    public class DFSingleIndexInfo
    {
        /// <summary>
        /// 单体信息
        /// </summary>
        public DFSingleIndexInfo()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="natureOfUse">使用性质</param>
        /// <param name="numberOfUnderground">地下层数</param>
        /// <param name="numberOfOnTheGround">地上层数</param>
        /// <param name="areaOfUnderground">地下面积</param>
        /// <param name="areaOfOnTheGround">地上面积</param>
        public DFSingleIndexInfo(string name, string natureOfUse, int numberOfUnderground, int numberOfOnTheGround,
            double areaOfUnderground, double areaOfOnTheGround)
        {
            // Same fields as DFBuildingBlockInfo without geometry or doors; values are stored
            // without checks.
            Name = name;
            NatureOfUse = natureOfUse;
            NumberOfUnderground = numberOfUnderground;
            NumberOfOnTheGround = numberOfOnTheGround;
            AreaOfUnderground = areaOfUnderground;
            AreaOfOnTheGround = areaOfOnTheGround;
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 使用性质
        /// </summary>
        public string NatureOfUse { get; set; }
        /// <summary>
        /// 地下层数
        /// </summary>
        public int NumberOfUnderground { get; set; }
        /// <summary>
        /// 地上层数
        /// </summary>
        public int NumberOfOnTheGround { get; set; }
        /// <summary>
        /// 地下面积
        /// </summary>
        public double AreaOfUnderground { get; set; }
        /// <summary>
        /// 地上面积
        /// </summary>
        public double AreaOfOnTheGround { get; set; }
    }
}
