namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 经济指标实体类
    /// </summary>
    public class DFEconomicIndexInfo
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public DFEconomicIndexInfo()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="constructionArea">总建筑面积</param>
        /// <param name="volumeRate">容积率</param>
        /// <param name="buildingDensity">建筑密度</param>
        /// <param name="greenAreaRatio">绿地面积占比</param>
        public DFEconomicIndexInfo(string constructionArea, string volumeRate, string buildingDensity,
            string greenAreaRatio)
        {
            // All four indices are kept as strings, so any formatting or unit choice is made by
            // whoever builds this record.
            ConstructionArea = constructionArea;
            VolumeRate = volumeRate;
            BuildingDensity = buildingDensity;
            GreenAreaRatio = greenAreaRatio;
        }
        /// <summary>
        /// 总建筑面积
        /// </summary>
        public string ConstructionArea { get; set; }
        /// <summary>
        /// 容积率
        /// </summary>
        public string VolumeRate { get; set; }
        /// <summary>
        /// 建筑密度
        /// </summary>
        public string BuildingDensity { get; set; }
        /// <summary>
        /// 绿地面积占比
        /// </summary>
        public string GreenAreaRatio { get; set; }
    }
}
