/*
 * Data records hold project-layout values for bound views. DFTubePartitionInfo describes one
 * section spanning a start level and an end level, with their ids, names and elevations, plus the
 * ids of the levels inside, a section name, a total length, a pressure and two heights.
 * DFWarmHotRoomInfo links a room to an entry wall, a related pump room and a device, each by id
 * and name. Both implement INotifyPropertyChanged, yet only SectionName raises the event; every
 * other property is a plain store.
 */
using System;
using System.Collections.Generic; 

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{

    #region 项目架构关联
    /// <summary>
    /// 干管新布置
    /// </summary>
    [Serializable]
    public class DFTubePartitionInfo : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// 项目名
        /// </summary>
        private string proName;
        /// <summary>
        /// 项目名
        /// </summary>
        public string ProName
        {
            get { return proName; }
            set { proName = value; }
        }
        /// <summary>
        /// 起始层ID
        /// </summary>
        private int sLevelId;
        /// <summary>
        /// 起始层ID
        /// </summary>
        public int SLevelId
        {
            // The start and end ids are set independently of LevelIds and of each other; nothing
            // here checks that they match, are ordered, or refer to existing levels.
            get { return sLevelId; }
            set { sLevelId = value; }
        }
        /// <summary>
        /// 终止层ID
        /// </summary>
        private int eLevelId;
        /// <summary>
        /// 终止层ID
        /// </summary>
        public int ELevelId
        {
            get { return eLevelId; }
            set { eLevelId = value; }
        }
        /// <summary>
        /// 区域内包含的楼层ID
        /// </summary>
        private List<int> levelIds;
        /// <summary>
        /// 区域内包含的楼层ID
        /// </summary>
        public List<int> LevelIds
        {
            // The getter hands out the stored list itself, so callers adding or removing ids
            // change this object's contents; it is null until a list is assigned.
            get { return levelIds; }
            set { levelIds = value; }
        }
        /// <summary>
        /// 管束名
        /// </summary>
        private string sectionName;
        /// <summary>
        /// 管束名
        /// </summary>
        public string SectionName
        {
            get { return sectionName; }
            set
            {
                // Strings compare by value here, so reassigning an equal name raises no event and
                // bound views are not refreshed needlessly; null to null also counts as unchanged.
                if (sectionName != value)
                {
                    sectionName = value;
                    // The notification follows the field update, so handlers that read SectionName
                    // already see the new value.
                    this.NotifyPropertyChanged("SectionName");
                }
            }
        }
        /// <summary>
        /// 总延米数
        /// </summary>
        private double sumMeter;
        /// <summary>
        /// 总延米数
        /// </summary>
        public double SumMeter
        {
            // Like most members of this class, SumMeter stores its value without raising
            // PropertyChanged.
            get { return sumMeter; }
            set { sumMeter = value; }
        }
        /// <summary>
        /// 部分编号
        /// </summary>
        private int layerNumber;
        /// <summary>
        /// 部分编号
        /// </summary>
        public int LayerNumber
        {
            get { return layerNumber; }
            set { layerNumber = value; }
        }
        /// <summary>
        /// 起始层名
        /// </summary>
        private string sLevelName;
        /// <summary>
        /// 起始层名
        /// </summary>
        public string SLevelName
        {
            get { return sLevelName; }
            set { sLevelName = value; }
        }
        /// <summary>
        /// 终止层名
        /// </summary>
        private string eLevelName;
        /// <summary>
        /// 终止层名
        /// </summary>
        public string ELevelName
        {
            get { return eLevelName; }
            set { eLevelName = value; }
        }
        /// <summary>
        /// 起始层标高
        /// </summary>
        private double sElevation;
        /// <summary>
        /// 起始层标高
        /// </summary>
        public double SElevation
        {
            get { return sElevation; }
            set { sElevation = value; }
        }
        /// <summary>
        /// 终止层标高
        /// </summary>
        private double eElevation;
        /// <summary>
        /// 终止层标高
        /// </summary>
        public double EElevation
        {
            get { return eElevation; }
            set { eElevation = value; }
        }
        /// <summary>
        /// 压力
        /// </summary>
        private double pressure;
        /// <summary>
        /// 压力
        /// </summary>
        public double Pressure
        {
            get { return pressure; }
            set { pressure = value; }
        }

        /// <summary>
        /// 区域高度
        /// </summary>
        private double regionHight;
        /// <summary>
        /// 区域高度
        /// </summary>
        public double RegionHight
        {
            get { return regionHight; }
            set { regionHight = value; }
        }
        /// <summary>
        /// 总高
        /// </summary>
        private double totalHight;
        /// <summary>
        /// 总高
        /// </summary>
        public double TotalHight
        {
            get { return totalHight; }
            set { totalHight = value; }
        }
        /// <summary>
        ///记录绑定属性发生变化的事件
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 属性发生改变时通知WPF窗口
        /// </summary>
        /// <param name="propertyName"></param>
        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null; invoking it then would throw
            // NullReferenceException, so the call is skipped.
            if (PropertyChanged != null)
            {
                // The sender is this instance and the name is passed through unchecked, for
                // example "SectionName" from the setter above.
                this.PropertyChanged(this, new
                    System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    #endregion
    #region 暖气道改热力、单独采暖
    /// <summary>
    /// Every property is auto-implemented and none raises the declared PropertyChanged event;
    /// unlike DFTubePartitionInfo, this class carries no Serializable attribute.
    /// </summary>
    public class DFWarmHotRoomInfo : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Each id is paired with a name property, but nothing keeps a pair consistent; an unset id
        /// stays 0 and an unset name stays null.
        /// </summary>
        public int  hotRoomId { get; set; }//换热间Id
        public string  hotRoomName { get; set; }//换热间名称
        public int  enterWallId { get; set; }//热力入口墙Id
        public string enterWallName { get; set; }//热力入口墙名称
        public int  waterRoomId { get; set; }//关联水泵间Id
        public string  waterRoomName { get; set; }//关联水泵间名称
        public string  thermalDevice { get; set; }//热力设备
        //记录绑定属性发生变化的事件
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
    #endregion
}
