using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 车库信息
    /// </summary>
    public class DFGarageInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DFGarageInfo()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="parkingSpaceNumber">车位数</param>
        public DFGarageInfo(int parkingSpaceNumber)
        {
            // No range check is done here, so zero or negative counts are stored as given.
            ParkingSpaceNumber = parkingSpaceNumber;
        }
        /// <summary>
        /// 车位数
        /// </summary>
        public int ParkingSpaceNumber { get; set; }
    }
}
