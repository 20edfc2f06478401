/*
 * Explores outward from a base point in a room, collecting the doors and turning points reachable
 * by segments that HydrantUtil.IsDirect accepts against the room walls. It builds the result as a
 * tree of RoomCoverData. MainPointTurning is the entry: it splits the room's doors, picks the
 * turning points, and hands both to GetDoorTurnings and GetPointTurnings. Those two call each
 * other and themselves, using GetExportDoorCovers and GetExportTurningPointCovers to choose the
 * next steps. The running path length travels in UserDistance and is compared with
 * FireHydrantLayout.RANGVALUUE.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Core;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.Util;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.util
{
    public class RoomCoverUtil
    {

        /// <summary>
        /// Takes the Value of each entry that SplitRectangle.GetDegreeLines returns for the room,
        /// keeping their order; every other method here treats these as the room's turning points.
        /// </summary>
        public static List<XYZ> GetTurningPoints(Autodesk.Revit.DB.Architecture.Room room)
        {
           var degreeLines= SplitRectangle.SplitRectangle.GetDegreeLines(room);
           List<XYZ> points = degreeLines.Select(x => x.Value).ToList();
           return points;
        }
        /// <summary>
        /// 获取指定房间的下一个房间的门集合
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="baseRoom">基础房间</param>
        ///  /// <param name="baseDoor">基础门</param>
        public static List<OpenDoorData> GetNextRoomDoors(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.DB.Architecture.Room baseRoom, FamilyInstance baseDoor)
        {
            // Keeps the doors of baseRoom other than baseDoor (compared by Id) that are neither
            // IsOutDoor nor IsContainsRoom. The result is an empty list, not null, when the room
            // has no doors, and baseDoor is only read when at least one door exists.
            List<OpenDoorData> OpenDoors = new List<OpenDoorData>();
            var doors = JtRoom.GetDoors(baseRoom, Doc);
            if (doors.Count > 0)
            {
                doors = doors.Where(x => !x.Id.IsEquals(baseDoor.Id)&&!x.IsOutDoor()&& !x.IsContainsRoom()).ToList();
                foreach (var item in doors)
                {

                    OpenDoors.Add(new OpenDoorData(item));
                }
            }
            return OpenDoors;
        }
        /// <summary>
        /// 获取指定房间的下一个房间的门集合
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="baseRoom">基础房间</param>
        ///  /// <param name="baseDoor">基础门</param>
        public static List<DoorTurnData> GetRoomNextDoors(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.DB.Architecture.Room baseRoom, FamilyInstance baseDoor)
        {
            // Same filter as GetNextRoomDoors, but each door is wrapped in DoorTurnData through
            // the one-argument constructor, so every UserDistance is zero.
            List<DoorTurnData> OpenDoors = new List<DoorTurnData>();
            var doors = JtRoom.GetDoors(baseRoom, Doc);
            if (doors.Count > 0)
            {
                doors = doors.Where(x => !x.Id.IsEquals(baseDoor.Id) && !x.IsOutDoor() && !x.IsContainsRoom()).ToList();
                foreach (var item in doors)
                {

                    OpenDoors.Add(new DoorTurnData(item));
                }
            }
            return OpenDoors;
        }


        /// <summary>
        /// 获取主点的转点
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="room">主房间</param>
        /// <param name="basePoint">主点 转角</param>
        public static List<RoomCoverData> MainPointTurning(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.DB.Architecture.Room room, XYZ basePoint,UIDocument UIDoc)
        {
            // Builds the top level from basePoint with a running distance of zero, putting door
            // results before turning point results. Each call overwrites the static
            // HydrantUtil.debugUIDoc and debugDoc.
            List<RoomCoverData> result = new List<RoomCoverData>();
            HydrantUtil.debugUIDoc = UIDoc;
            HydrantUtil.debugDoc = Doc;
            double userDistance = 0;
            List<Autodesk.Revit.DB.Wall> roomWalls = room.GetBoundsIsWall(Doc).MergeCollection();
            //处理门
            var doors = JtRoom.GetDoors(room, Doc);
            DoorCoverData doorCoverData = new DoorCoverData();
            if (doors.Count > 0)
            {
                // No door is excluded by Id here, because the search starts inside the room rather
                // than at a door.
                doors = doors.Where(x => !x.IsContainsRoom() && !x.IsOutDoor()).ToList();
                List<OpenDoorData> openDoors = new List<OpenDoorData>();
                List<CloseDoorData> closeDoors = new List<CloseDoorData>();
                foreach (var item in doors)
                {
                    XYZ itemPoint = item.GetPoint();
                    // Doors here are not compared with FireHydrantLayout.RANGVALUUE. A door that
                    // passes IsDirect becomes close only when IsContainsInvalidRound holds for the
                    // room GetDoorRoom returns; every other door stays open.
                    double distance = itemPoint.DistanceTo(basePoint);
                    var isDirect = HydrantUtil.IsDirect(itemPoint, basePoint, roomWalls);
                    if (isDirect)
                    {
                        var nextroom = HydrantUtil.GetDoorRoom(item, room);
                       if(HydrantUtil.IsContainsInvalidRound(nextroom, item.GetPoint(), distance))
                        {
                            closeDoors.Add(new CloseDoorData(item, distance));
                        }
                       else
                        {
                            openDoors.Add(new OpenDoorData(item));
                        }


                    }
                    else
                    {
                        openDoors.Add(new OpenDoorData(item));
                    }
                }
                // When the room has no doors this block is skipped and both lists stay null, which
                // is why the point step falls back to an empty open-door list.
                doorCoverData.OpenDoors = openDoors;
                doorCoverData.CloseDoors = closeDoors;
                //门进行【上下文】查询
                var doorResults = GetDoorTurnings(Doc, room, roomWalls, doorCoverData);
                result.AddRange(doorResults);
            }

            //处理点
            List<XYZ> allPoints = GetTurningPoints(room);
            if (allPoints.Count > 0)
            {
                // Uses a starting distance of zero. A turning point equal to basePoint is skipped,
                // so a search starting at a corner does not return that corner.
                var closePoints = GetExportTurningPointCovers(allPoints, room, roomWalls, basePoint, userDistance);

                //处理点
                var turningPointResults = GetPointTurnings(Doc, roomWalls, allPoints, closePoints, doorCoverData.OpenDoors ?? new List<OpenDoorData>());
                result.AddRange(turningPointResults);
            }
            return result;
        }

        /// <summary>
        /// 计算房间的门转点
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="baseRoom"></param>
        /// <param name="roomWalls">当前房间的墙 用于排除方向计算</param>
        /// <param name="doorCoverData"></param>
        public static List<RoomCoverData> GetDoorTurnings(Autodesk.Revit.DB.Document Doc, Autodesk.Revit.DB.Architecture.Room baseRoom, List<Autodesk.Revit.DB.Wall> roomWalls, DoorCoverData doorCoverData)
        {
            // For each close door, the search moves to the room GetDoorRoom returns and repeats
            // from the door's position, carrying the door's UserDistance. It recurses only through
            // entries whose total stays below FireHydrantLayout.RANGVALUUE, which ends each
            // branch. A room can still be revisited through another door while the total stays
            // below the limit.
            List<RoomCoverData> result = new List<RoomCoverData>();
            List<CloseDoorData> closeDors = doorCoverData.CloseDoors;
            foreach (var item in closeDors)
            {
                var BaseDoor = item.Door;
                var curDoorPoint = BaseDoor.GetPoint();
                //获取下一个房间
                var nextroom = HydrantUtil.GetDoorRoom(BaseDoor, baseRoom);
                // Walls of the next room, used for every IsDirect check made inside it.
                var nextrooms = nextroom.GetBoundsIsWall(Doc).MergeCollection();
                // Excluding BaseDoor keeps the search from stepping straight back through the door
                // it arrived by.
                List<OpenDoorData> openDoors = GetNextRoomDoors(Doc, nextroom, BaseDoor);
                DoorCoverData exportDoorCovers = GetExportDoorCovers(openDoors, nextrooms, curDoorPoint, item.UserDistance);
                List<RoomCoverData> closeDoorTunrings = new List<RoomCoverData>();
                // Recurses only when some door of the next room is reachable. For example, with
                // item.UserDistance 10 and a door 5 away, the total of 15 must be below the range
                // and pass IsDirect.
                if (exportDoorCovers.CloseDoors.Count > 0)
                {
                    closeDoorTunrings = GetDoorTurnings(Doc, nextroom, nextrooms, exportDoorCovers);
                }
                //处理点
                List<XYZ> nextpoints = GetTurningPoints(nextroom);
                var exportTurningPointCovers = GetExportTurningPointCovers(nextpoints, nextroom, nextrooms, curDoorPoint, item.UserDistance);
                List<RoomCoverData> turningPointResults = new List<RoomCoverData>();
                if (exportTurningPointCovers.Count > 0)
                {
                    turningPointResults = GetPointTurnings(Doc, nextrooms, nextpoints, exportTurningPointCovers, exportDoorCovers.OpenDoors);
                }
                // DoorCover receives the doorCoverData passed into this call, so every node added
                // by this loop shares it.
                result.Add(new RoomCoverData(nextroom, false, exportTurningPointCovers, doorCoverData, turningPointResults, closeDoorTunrings));
            }
            return result;
        }
        /// <summary>
        /// 计算房间的点转点
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="roomWalls">当前房间的墙 用于排除方向计算</param>
        /// <param name="allPoints"></param>
        /// <param name="closePoints"></param>
        /// <param name="openDoors"></param>
        /// <returns></returns>
        public static List<RoomCoverData> GetPointTurnings(Autodesk.Revit.DB.Document Doc, List<Autodesk.Revit.DB.Wall> roomWalls, List<XYZ> allPoints, List<TurningPointCoverData> closePoints, List<OpenDoorData> openDoors)
        {
            // For each reached turning point, looks for doors and further points reachable from
            // it. Close doors recurse through GetDoorTurnings and points recurse through this
            // method. The walls, allPoints and openDoors stay fixed at every depth; only the base
            // point and total change, so a path can run A, B, A until the total reaches the range.
            List<RoomCoverData> result = new List<RoomCoverData>();
            //开始进行点的处理
            foreach (var item in closePoints)
            {
                var point = item.Point;
                var nextroom = item.Room;
                var exportDoorCovers = GetExportDoorCovers(openDoors, roomWalls, point, item.UserDistance);
                List<RoomCoverData> closeDoorTunrings = new List<RoomCoverData>();
                if (exportDoorCovers.CloseDoors.Count > 0)
                {
                    closeDoorTunrings = GetDoorTurnings(Doc, nextroom, roomWalls, exportDoorCovers);
                }
                //处理内部的点
                var turningPointCovers = GetExportTurningPointCovers(allPoints, nextroom, roomWalls, point, item.UserDistance);
                List<RoomCoverData> turningPointResults = new List<RoomCoverData>();
                if (turningPointCovers.Count > 0)
                {
                    turningPointResults = GetPointTurnings(Doc, roomWalls, allPoints, turningPointCovers, openDoors);
                }
                // This node keeps the door split computed from this point.
                result.Add(new RoomCoverData(nextroom, false, turningPointCovers, exportDoorCovers, turningPointResults, closeDoorTunrings));
            }
            return result;
        }

        /// <summary>
        /// 通过点位计算门的覆盖范围,并返回新的 DoorCoverData 门转集合
        /// </summary>
        /// <param name="doors"></param>
        /// <param name="roomWalls"></param>
        /// <param name="basePoint"></param>
        /// <param name="userDistance"></param>
        /// <returns></returns>
        public static DoorCoverData GetExportDoorCovers(List<OpenDoorData> doors, List<Autodesk.Revit.DB.Wall> roomWalls, XYZ basePoint, double userDistance)
        {
            // Puts each input door into exactly one list. A door is close when userDistance plus
            // its straight distance from basePoint is below FireHydrantLayout.RANGVALUUE and
            // IsDirect holds; otherwise it is open. IsDirect runs only for doors in range, and
            // close doors record the summed distance. An empty input gives two empty, non-null
            // lists.
            DoorCoverData result = new DoorCoverData();
            List<CloseDoorData> closeDoors = new List<CloseDoorData>();
            List<OpenDoorData> openDoors = new List<OpenDoorData>();
            foreach (var item in doors)
            {
                var door = item.Door;
                XYZ itemPoint = door.GetPoint();
                double distance = userDistance + itemPoint.DistanceTo(basePoint);
                if (distance < FireHydrantLayout.RANGVALUUE)
                {
                    var isDirect = HydrantUtil.IsDirect(itemPoint, basePoint, roomWalls);
                    if (isDirect)
                    {
                        closeDoors.Add(new CloseDoorData(door, distance));
                    }
                    else
                    {
                        openDoors.Add(new OpenDoorData(door));
                    }
                }
                else
                {
                    openDoors.Add(new OpenDoorData(door));
                }
            }
            result.OpenDoors = openDoors;
            result.CloseDoors = closeDoors;
            return result;
        }
        /// <summary>
        /// 通过点位计算门转角的覆盖范围
        /// </summary>
        public static List<TurningPointCoverData> GetExportTurningPointCovers(List<XYZ> points, Autodesk.Revit.DB.Architecture.Room room, List<Autodesk.Revit.DB.Wall> roomWalls, XYZ basePoint, double userDistance)
        {
            // Keeps only points in range that pass IsDirect, each tagged with room and the summed
            // distance. Unlike GetExportDoorCovers, points that fail are dropped rather than
            // returned in a second list.
            List<TurningPointCoverData> result = new List<TurningPointCoverData>();
            foreach (var item in points)
            {
                // Skips basePoint itself within a 0.001 tolerance. Otherwise GetPointTurnings
                // could recurse on the same point with an unchanged total.
                if (item.IsEqual(basePoint, 0.001))
                {
                    continue;
                }
                // For example, userDistance 12 and a point 3 away give 15, which becomes the
                // point's UserDistance for the next step.
                var distanceBasePoint = userDistance + item.DistanceTo(basePoint);
                if (distanceBasePoint < FireHydrantLayout.RANGVALUUE)
                {
                    var isDirect = HydrantUtil.IsDirect(item, basePoint, roomWalls);
                    if (isDirect)
                    {
                        result.Add(new TurningPointCoverData(item, room, distanceBasePoint));
                    }
                    else
                    {
                        continue;
                    }

                }
                else
                {
                    continue;
                }
            }
            return result;
        }
    }
}
