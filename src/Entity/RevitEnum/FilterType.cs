namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    /// <summary>
    /// 图元筛选类型
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// None is -1 and no member is 0, so an uninitialised FilterType is an unnamed 0. The
        /// Description texts are fixed identifiers, for example "Windows" for WindowsFilter and
        /// "DoorWindows" for DoorWindowsFilter. Any lookup by Description must use exactly these
        /// strings.
        /// </summary>
        [System.ComponentModel.Description("null")]
        None = -1,
        /// <summary>
        /// 墙
        /// </summary>
        [System.ComponentModel.Description("Wall")]
        WallFilter = 1,
        /// <summary>
        /// 门
        /// </summary>
        [System.ComponentModel.Description("Door")]
        DoorFilter = 2,
        /// <summary>
        /// 窗
        /// </summary>
        [System.ComponentModel.Description("Windows")]
        WindowsFilter = 3,
        /// <summary>
        /// 门和窗
        /// </summary>
        [System.ComponentModel.Description("DoorWindows")]
        DoorWindowsFilter = 4,
        /// <summary>
        /// 楼板
        /// </summary>
        [System.ComponentModel.Description("Floor")]
        FloorFilter = 5,
        /// <summary>
        /// 房间
        /// </summary>
        [System.ComponentModel.Description("Room")]
        RoomFilter = 6,
        /// <summary>
        /// 族文件
        /// </summary>
        [System.ComponentModel.Description("FamilyInstance")]
        FamilyInstanceFilter = 7,
        /// <summary>
        /// 线
        /// </summary>
        [System.ComponentModel.Description("DetailCurve")]
        DetailCurveFilter = 8,
        /// <summary>
        /// 剖面
        /// </summary>
        [System.ComponentModel.Description("Section")]
        SectionFilter = 9,
        /// <summary>
        /// 参照平面
        /// </summary>
        [System.ComponentModel.Description("ReferencePlane")]
        ReferencePlaneFilter = 10,
        /// <summary>
        /// 1主体是cad
        /// </summary>
        [System.ComponentModel.Description("ImportInstance")]
        ImportInstanceFilter = 11,
        /// <summary>
        /// 象限筛选
        /// </summary>
        [System.ComponentModel.Description("LevelSelectionFilter")]
        LevelSelectionFilter = 12

    }
}
