/*
 * One node of the coverage tree that RoomCoverUtil builds: a room, the turning points reached in
 * it, a door split, and two child lists continuing the search from points and from doors. The
 * children are RoomCoverData too, so the tree's depth follows the mutual recursion of
 * GetDoorTurnings and GetPointTurnings. Every node RoomCoverUtil creates has IsAllEffective set to
 * false.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
   /// <summary>
   /// 房间转角结构
   /// </summary>
   public class RoomCoverData
    {
        public RoomCoverData()
        {

        }
        public RoomCoverData(Room room,bool isAllEffective,List<TurningPointCoverData> turningPoints,DoorCoverData doorCover, List<RoomCoverData> turningPointRoomCovers,List<RoomCoverData> doorRoomCovers)
        {
            this.Room = room;
            this.IsAllEffective = isAllEffective;
            this.TurningPoints = turningPoints;
            this.DoorCover = doorCover;
            this.TurningPointRoomCovers = turningPointRoomCovers;
            this.DoorRoomCovers = doorRoomCovers;
        }
        /// <summary>
        /// 当前房间
        /// </summary>
        public Room Room { get; set; }
        /// <summary>
        /// 是否问全覆盖
        /// </summary>
        public bool IsAllEffective { get; set; }
        /// <summary>
        /// 房间对应的所有转角集合
        /// </summary>
        public List<TurningPointCoverData> TurningPoints { get; set; }
        /// <summary>
        /// 房间门对应的数据集合
        /// </summary>
        public DoorCoverData DoorCover { get; set; }
        /// <summary>
        /// 房间转角的 数据集合
        /// </summary>
        public List<RoomCoverData> TurningPointRoomCovers { get; set; }
        /// <summary>
        /// 房间门的数据集合
        /// </summary>
        public List<RoomCoverData> DoorRoomCovers { get; set; }
    }

}
