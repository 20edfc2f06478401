using System;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 楼块门的实体类
    /// </summary>
    public class DFLoadDoorInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DFLoadDoorInfo()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="toRoom">门朝向一侧的房间名称</param>
        /// <param name="fromRoom">门背向一侧的房间名称</param>
        /// <param name="point">门位置</param>
        /// <param name="facingOrientation">门朝向</param>
        /// <param name="handOrientation">门把手方向</param>
        /// <param name="insId">构件ID</param>
        /// <param name="angle">门旋转角度</param>
        public DFLoadDoorInfo(string insId, string toRoom, string fromRoom, XYZ point, XYZ facingOrientation, XYZ handOrientation, string angle)
        {
            // The XYZ values are kept by reference; the rotation angle is kept as text.
            InsId = insId;
            ToRoom = toRoom;
            FromRoom = fromRoom;
            Point = point;
            FacingOrientation = facingOrientation;
            HandOrientation = handOrientation;
            Angle = angle;
        }
        /// <summary>
        /// 构件ID
        /// </summary>
        public string InsId { get; set; }
        /// <summary>
        /// 门朝向一侧的房间名称
        /// </summary>
        public String ToRoom { get; set; }
        /// <summary>
        /// 门背向一侧的房间名称
        /// </summary>
        public String FromRoom { get; set; }
        /// <summary>
        /// 门位置
        /// </summary>
        public XYZ Point { get; set; }
        /// <summary>
        /// 门朝向
        /// </summary>
        public XYZ FacingOrientation { get; set; }
        /// <summary>
        /// 门把手方向
        /// </summary>
        public XYZ HandOrientation { get; set; }
        /// <summary>
        /// 门旋转角度
        /// </summary>
        public string Angle { get; set; }
    }
}
