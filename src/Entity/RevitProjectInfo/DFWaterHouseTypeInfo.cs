namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 给水配水表实例参数实体类
    /// </summary>
    public class DFWaterHouseTypeInfo
    {
        /// <summary>
        /// 入口
        /// </summary>
        public string entrance { get; set; }

        /// <summary>
        /// 户型名称
        /// </summary>
        public string houseType { get; set; }

        /// <summary>
        /// 独立水室ID
        /// </summary>
        public int waterRoomId { get; set; }
        /// <summary>
        /// 独立水室名称
        /// </summary>
        public string waterRoomName { get; set; }

        /// <summary>
        /// 采用分水器
        /// </summary>
        public string waterSeparator { get; set; }
        /// <summary>
        /// 采用户内调节阀
        /// </summary>
        public string indoorValve { get; set; }
        /// <summary>
        /// 安装房间名称
        /// </summary>
        public string installRoomName { get; set; }

    }
}
