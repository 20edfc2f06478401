using System.Collections.Generic;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 给水分室信息
    /// </summary>
    public class DFWaterRoomPartitionInfo
    {
        /// <summary>
        /// The system level list is created at construction, so it is never null unless reassigned.
        /// </summary>
        public DFWaterRoomPartitionInfo()
        {

        }
        /// <summary>
        /// 独立水室ID
        /// </summary>
        public int waterRoomId { get; set; }
        /// <summary>
        /// 独立水室名称
        /// </summary>
        public string waterRoomName { get; set; }

        /// <summary>
        /// 独立水室指定尺寸
        /// </summary>
        public string waterRoomSize { get; set; }

        /// <summary>
        /// 起始标高
        /// </summary>
        public double startElevation { get; set; }

        /// <summary>
        /// 终止标高
        /// </summary>
        public double endElevation { get; set; }

        /// <summary>
        /// 系统层
        /// </summary>
        public string systemLevel { get; set; }
        /// <summary>
        /// 标高数据
        /// </summary>
        public ModelData _levelIds { get; set; }

        /// <summary>
        /// 系统竖向高度
        /// </summary>
        public double systemHeight { get; set; }

        /// <summary>
        /// 供水方式
        /// </summary>
        public string supplyMode { get; set; }

        /// <summary>
        /// 给水入口墙体图元ID
        /// </summary>
        public int supplyInletWallId { get; set; }

        /// <summary>
        /// 给水入口墙体名称
        /// </summary>
        public string supplyInletWallName { get; set; }

        /// <summary>
        /// A public field, not a property, so it is left out of anything that only reads
        /// properties.
        /// </summary>
        public List<int> systemLevels = new List<int>();
    }
}
