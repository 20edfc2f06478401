using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 房间内的族集合模型
    /// </summary>
    public class RevitRoomFurnitrue
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public RevitRoomFurnitrue()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="Room">房间</param>
        /// <param name="Furnitrues">房间里的族集合</param>
        public RevitRoomFurnitrue(Room Room, List<FamilyInstance> Furnitrues)
        {
            // The furniture list is kept by reference and may be null.
            this.Room = Room;
            this.Furnitrues = Furnitrues;
        }
        /// <summary>
        /// 房间
        /// </summary>
        public Room Room { set; get; }

        /// <summary>
        /// 房间里的族集合
        /// </summary>
        public List<FamilyInstance> Furnitrues { set; get; }
    }
}
