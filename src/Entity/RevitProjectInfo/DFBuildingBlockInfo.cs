using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 楼块信息实体类
    /// </summary>
    public class DFBuildingBlockInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DFBuildingBlockInfo()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="buildingName">楼块名称</param>
        /// <param name="buildingHeight">楼块高度</param>
        /// <param name="buildingElevation">楼块标高</param>
        /// <param name="buildingCenterPoint">楼块中心点</param>
        /// <param name="entranceDoors">楼块门</param>
        /// <param name="natureOfUse">使用性质</param>
        /// <param name="numberOfUnderground">地下层数</param>
        /// <param name="numberOfOnTheGround">地上层数</param>
        /// <param name="areaOfUnderground">地下面积</param>
        /// <param name="areaOfOnTheGround">地上面积</param>
        public DFBuildingBlockInfo(string buildingName, double buildingHeight, double buildingElevation, XYZ buildingCenterPoint
            , List<DFLoadDoorInfo> entranceDoors, string natureOfUse, int numberOfUnderground, int numberOfOnTheGround,
            double areaOfUnderground, double areaOfOnTheGround)
        {
            // Each argument is stored as given; the door list and center point are kept by
            // reference, not copied, so later edits to them show here.
            BuildingName = buildingName;
            BuildingHeight = buildingHeight;
            BuildingElevation = buildingElevation;
            BuildingCenterPoint = buildingCenterPoint;
            EntranceDoors = entranceDoors;
            NatureOfUse = natureOfUse;
            NumberOfUnderground = numberOfUnderground;
            NumberOfOnTheGround = numberOfOnTheGround;
            AreaOfUnderground = areaOfUnderground;
            AreaOfOnTheGround = areaOfOnTheGround;
        }
        /// <summary>
        /// 楼块名称
        /// </summary>
        public string BuildingName { get; set; }
        /// <summary>
        /// 楼块高度
        /// </summary>
        public double BuildingHeight { get; set; }
        /// <summary>
        /// 楼块标高
        /// </summary>
        public double BuildingElevation { get; set; }
        /// <summary>
        /// 楼块中心点
        /// </summary>
        public XYZ BuildingCenterPoint { get; set; }
        /// <summary>
        /// 楼块门
        /// </summary>
        public List<DFLoadDoorInfo> EntranceDoors { get; set; }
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
