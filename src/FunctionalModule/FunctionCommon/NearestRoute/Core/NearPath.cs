/*
 * Revit command and static helpers that find a route between two rooms through a chosen set of
 * rooms, by way of doors and corner points, then draw it and list the rooms it passes. Each public
 * search resets the shared static fields, gathers the doors of the range, and groups the range
 * into same-space groups, each holding its corner doors and walls. It then grows a tree of
 * CornerDoor nodes from the start point, linking each node to the points it can reach directly and
 * crossing doors into neighbouring groups. NearUtil picks one node from that tree and a chain of
 * nodes back from it, and the chain becomes bound lines. GetOrderRooms then orders the rooms by
 * where those lines cross room boundaries.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.Command;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Entity.Util;
using ObnoRex.RevitCommon.LogHelper;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Core
{
    /// <summary>
    /// 最近的
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class NearPath : YjBaseCommand
    {
        /// <summary>
        /// Static members keep their values between command runs and between calls of the public
        /// methods; each search clears the doors and links it gathers before it starts.
        /// </summary>
        private static DebugLog DebugLog = new DebugLog("NearPath", SoftWareType.ResidentialArchMonomer);
        /// <summary>
        /// DoWork logs ErrorMessage and shows UserMessage at its end, each only when it holds text.
        /// </summary>
        private static StringBuilder ErrorMessage = new StringBuilder();
        private static StringBuilder UserMessage = new StringBuilder();
        /// <summary>
        /// One entry per same-space group of the current search range. GetRoomCornerDoor reads it
        /// during tree building, so GetRoomCornerDoors must refill it before each search.
        /// </summary>
        private static List<RoomCornerDoor> RoomCornerDoors = new List<RoomCornerDoor>();

        /// <summary>
        /// 空间范围
        /// </summary>
        public static List<Room> AllRoom = new List<Autodesk.Revit.DB.Architecture.Room>();

        /// <summary>
        /// 全部门
        /// </summary>
        public static List<FamilyInstance> AllDoors = new List<FamilyInstance>();

        /// <summary>
        /// 终点坐标空间
        /// </summary>
        public static Room EndBaseRoom;

        /// <summary>
        /// 终点坐标
        /// </summary>
        public static XYZ EndBasePoint;

        /// <summary>
        /// 紧靠的关系
        /// </summary>
        public static List<RelationShip> CloseRelationShips = new List<RelationShip>();

        /// <summary>
        /// Asks for the start room, the end room and the search range, in that order, and only then
        /// checks for a plan view. It draws the lines of the first search and fails when
        /// GetNearPathOfNearPath finds no route.
        /// </summary>
        public override Result DoWork(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
                               // NearUtil gets both documents through static fields, set here
                               // before any search below calls into it.
                               NearUtil.DebugDoc = Doc;
            NearUtil.DebugUIDoc = UIDoc;
            // The pick filter limits picks to rooms, and the "as Room" cast turns any other
            // element into null.
            Room startRoom = Doc.GetElement(UIDoc.Selection.PickObject(ObjectType.Element, 
                    JtFilter.GetSelectFilter(FilterType.RoomFilter), 
                    "请选择开始房间")) as Room;
            Room endRoom = Doc.GetElement(UIDoc.Selection.PickObject(ObjectType.Element,
                    JtFilter.GetSelectFilter(FilterType.RoomFilter),
                    "请选择终点房间")) as Room;

            // Same-space groups are built only from these rooms, so the start and end rooms take
            // part in the search only when this range covers them.
            List<Room> rooms = UIDoc.Selection
                .PickObjects(ObjectType.Element, 
                JtFilter.GetSelectFilter(FilterType.RoomFilter), 
                "搜索范围的房间")
                .Select(x => Doc.GetElement(x) as Room).ToList();


            ViewPlan viewPlan = Doc.ActiveView as ViewPlan;
            // The door lookup of every search is scoped to this view's id, so a non-plan active
            // view stops the command before any search runs.
            if (viewPlan == null)
            {
                JtTaskDialog.Show(TaskDialog, "请在平面视图中运行！");
                return Result.Cancelled;
            }
            // Each of the three calls below reruns the whole search and resets the shared statics.
            // GetNearPathOfRooms runs one more search of its own inside.
            List<Line> pathLines = GetNearPathOfLines(Doc, viewPlan, startRoom, endRoom, rooms);
            List<Room> pathRooms = GetNearPathOfRooms(Doc, viewPlan, startRoom, endRoom, rooms);

            // 先得到数据,在判断错误
            bool isTrue = GetNearPathOfNearPath(Doc, viewPlan, startRoom, endRoom, rooms,out var nearPathLines,out var nearPathRooms);
            // False comes only from an empty node chain, which means NearUtil reached no node it
            // accepts.
            if (!isTrue)
            {
                JtTaskDialog.Show(TaskDialog, "未找到路径！");
                return Result.Failed;
            }
           


            StringBuilder messages = new StringBuilder();
          
            // N path lines come from N+1 chain points. An empty list draws nothing and still ends
            // in Succeeded.
            foreach (Line line in pathLines)
            {
                // Revit only lets a detail curve be created inside an open transaction, so each
                // line is committed in its own transaction.
                using (Transaction transaction = new Transaction(Doc, "绘制线"))
                {
                    transaction.Start();
                    // The new detail curve is drawn in the active view and styled by JtDetailCurve
                    // under the name "line".
                    JtDetailCurve.SetLineColor(Doc.Create.NewDetailCurve(Doc.ActiveView, line), Doc, "line", null);
                    transaction.Commit();
                }

                TaskDialog.Show("示例提示", messages.ToString());
            }

            // ErrorMessage goes to the debug log, and the user only sees a short notice.
            if (ErrorMessage.Length > 0)
            {
                DebugLog.Error(ErrorMessage.ToString());
                JtTaskDialog.Show(TaskDialog, "输出异常信息！");
            }

            if (UserMessage.Length > 0)
            {
                JtTaskDialog.Show(TaskDialog, UserMessage.ToString());
            }

            // Succeeded is returned whenever a route was found, even when error or user messages
            // were shown first.
            return Result.Succeeded;
        }

        /// <summary>
        /// 拿到最近的线
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">平面视图</param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="endRoom">终点房间</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <returns></returns>
        public static List<Line> GetNearPathOfLines(Document Doc, ViewPlan viewPlan,Room startRoom,Room endRoom, List<Room> searchRoms) {
            List<Line> pathLines = new List<Line>();
            // The route runs between the points that the GetPoint extension gives for the two
            // rooms. For custom points, callers use the overload that takes explicit points.
            pathLines = GetNearPathOfLines(Doc,viewPlan, startRoom,endRoom, startRoom.GetPoint(), endRoom.GetPoint(), searchRoms);


            return pathLines;

        }

        /// <summary>
        /// 获取避免穿墙的路线
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">平面视图</param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="endRoom">终点房间</param>
        /// <param name="startPoint">避免起点</param>
        /// <param name="endPoint">避让终点</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <returns></returns>
        public static List<Line> GetNearPathOfLines(Document Doc, ViewPlan viewPlan, Room startRoom, Room endRoom, XYZ startPoint, XYZ endPoint, List<Room> searchRoms)
        {
            // Unlike GetNearPathOfNearPath, this overload returns an empty list when there is no
            // route, so callers cannot tell "no route" apart from a route with a single point.
            List<Line> pathLines = new List<Line>();
            // endRoom and endPoint are used nowhere else in this method. They reach the rest of
            // the search only through these static fields.
            EndBaseRoom = endRoom;      // 终点坐标空间
            EndBasePoint = endPoint;
            // AllRoom takes the caller's list itself, not a copy, so later changes to searchRoms
            // are seen through AllRoom.
            AllRoom = searchRoms;       // 空间范围
            AllDoors.Clear();           // a search starts without the doors and links of the one before
            CloseRelationShips.Clear();

            // Door family instances are collected with the plan view's id, so the door set depends
            // on the view passed in.
            List<FamilyInstance> doors = Doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors,viewPlan.Id);
            foreach (Room room in AllRoom)
            {
                List<FamilyInstance> eachDoors = room.GetDoors(doors);
                foreach (FamilyInstance door in eachDoors)
                {
                    // A door can come back from GetDoors for more than one room of the range, and
                    // IsContains keeps a single copy.
                    if (AllDoors.IsContains(door)) continue;
                    AllDoors.Add(door);
                }
            }

            // 先获取每个房间的角门
            RoomCornerDoors = GetRoomCornerDoors(Doc, AllRoom);

            // The root node starts with zero distance covered. GetSubData hands each node's
            // UserDistance on to its children.
            double currentDistance = 0;
            // The start point is treated as lying in every room that shares the start room's
            // space. GetSubCornerDoors looks up the group through the first room of this list.
            List<Room> rooms = startRoom.GetInTheSameSpaceRoom(Doc, AllRoom);
            rooms.Add(startRoom);
            CornerDoor cornerDoor = GetSubCornerDoors(Doc, rooms, startPoint, currentDistance);
            // Collapses the whole tree into one chain of nodes. The node NearUtil picks comes
            // first, so the list is reversed to make it the last point.
            List<CornerDoor> nearPath = GetNearPath(cornerDoor);
            nearPath.Reverse();
            // Consecutive nodes become segments. For example, points P0, P1 and P2 give the lines
            // P0-P1 and P1-P2; the last index is skipped because it has no successor, and a single
            // point gives no line.
            for (int i = 0; i < nearPath.Count; i++)
            {
                if (i == nearPath.Count - 1)
                {
                    continue;
                }
                else
                {
                    // Line.CreateBound throws when two consecutive points are closer than Revit's
                    // short-curve tolerance.
                    Line pathLine = Line.CreateBound(nearPath[i].Point, nearPath[i + 1].Point);
                    pathLines.Add(pathLine);
                }

            }
            return pathLines;
        }

        /// <summary>
        /// 获取最近的邻居
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">平面视图</param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="endRoom">终点房间</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <returns></returns>
        public static List<Room> GetNearPathOfRooms(Document Doc, ViewPlan viewPlan, Room startRoom, Room endRoom, List<Room> searchRoms) 
        {
            List<Room> pathRooms = new List<Room>();

            // Runs a full search of its own, so it overwrites the static state left by any earlier
            // call.
            List<Line> pathLines = GetNearPathOfLines(Doc, viewPlan, startRoom, endRoom, searchRoms);

            // The overload with startRoom is used, so the start room always heads the returned
            // list, even when there are no path lines.
            pathRooms = GetOrderRooms(Doc, startRoom, pathLines, searchRoms);
            
            return pathRooms;
        }

        /// <summary>
        /// 获取最近的邻居
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">平面视图</param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="endRoom">终点房间</param>
        /// <param name="startPoint">起点</param>
        /// <param name="endPoint">终点</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <returns></returns>
        public static List<Room> GetNearPathOfRooms(Document Doc, ViewPlan viewPlan, Room startRoom, Room endRoom, XYZ startPoint, XYZ endPoint, List<Room> searchRoms)
        {
            List<Room> pathRooms = new List<Room>();

            // Same as the overload above, but from explicit points, which need not be the rooms'
            // GetPoint locations.
            List<Line> pathLines = GetNearPathOfLines(Doc, viewPlan, startRoom, endRoom, startPoint, endPoint, searchRoms);

            pathRooms = GetOrderRooms(Doc, startRoom, pathLines, searchRoms);

            return pathRooms;
        }

        /// <summary>
        /// 得到最终线程与房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">视图</param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="endRoom">终点房间</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <param name="pathLines">输出线</param>
        /// <param name="pathRooms">输出房间</param>
        /// <returns></returns>
        public static bool GetNearPathOfNearPath(Document Doc, ViewPlan viewPlan, Room startRoom, Room endRoom, List<Room> searchRoms, out List<Line> pathLines, out List<Room> pathRooms) {
            
            pathLines = new List<Line>();
            pathRooms = new List<Room>();

            // The out lists created above are replaced by the ones the inner overload assigns.
            bool result = GetNearPathOfNearPath(Doc, viewPlan, startRoom, endRoom, startRoom.GetPoint(), endRoom.GetPoint(), searchRoms, out pathLines, out pathRooms);

            return result;
        }

        /// <summary>
        /// 得到最终线程与房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">视图</param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="endRoom">终点房间</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="endPoint">终点点</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <param name="pathLines">输出线</param>
        /// <param name="pathRooms">输出房间</param>
        /// <returns></returns>
        public static bool GetNearPathOfNearPath(Document Doc, ViewPlan viewPlan, Room startRoom, Room endRoom, XYZ startPoint, XYZ endPoint, List<Room> searchRoms, out List<Line> pathLines, out List<Room> pathRooms) 
        {
            // Both out lists start empty, so a false result always leaves them empty and never
            // null.
            pathLines = new List<Line>();
            pathRooms = new List<Room>();

            // The reset and the door and group gathering match GetNearPathOfLines. A caller can
            // use this method alone and get lines, rooms and success in one search.
            EndBaseRoom = endRoom;      // 终点坐标空间
            EndBasePoint = endPoint;
            AllRoom = searchRoms;       // 空间范围
            AllDoors.Clear();           // a search starts without the doors and links of the one before
            CloseRelationShips.Clear();

            // 选择全部门
            List<FamilyInstance> doors = Doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors, viewPlan.Id);
            foreach (Room room in AllRoom)
            {
                List<FamilyInstance> eachDoors = room.GetDoors(doors);
                foreach (FamilyInstance door in eachDoors)
                {
                    if (AllDoors.IsContains(door)) continue;
                    AllDoors.Add(door);
                }
            }
            // 先获取每个房间的角门
            RoomCornerDoors = GetRoomCornerDoors(Doc, AllRoom);

            // The root starts at the given point with zero distance covered, in the start room
            // plus every room sharing its space.
            double currentDistance = 0;
            List<Room> rooms = startRoom.GetInTheSameSpaceRoom(Doc, AllRoom);
            rooms.Add(startRoom);
            CornerDoor cornerDoor = GetSubCornerDoors(Doc, rooms, startPoint, currentDistance);
            List<CornerDoor> nearPath = GetNearPath(cornerDoor);
            
            if (nearPath.Count == 0) return false;  // 满足条件，不可选
            // After the reverse, the chain starts at the root side and ends at the node NearUtil
            // picked.
            nearPath.Reverse();
            for (int i = 0; i < nearPath.Count; i++)
            {
                if (i == nearPath.Count - 1)
                {
                    continue;
                }
                else
                {
                    // A chain of one node passes the emptiness test but adds no line. The result
                    // is then true, with no lines and only the start room in pathRooms.
                    Line pathLine = Line.CreateBound(nearPath[i].Point, nearPath[i + 1].Point);
                    pathLines.Add(pathLine);
                }

            }

            // The rooms are ordered from the same lines that are returned, so the two out lists
            // always describe one route.
            pathRooms = GetOrderRooms(Doc, startRoom, pathLines, searchRoms);

            return true;
        }


        /// <summary>
        /// 获取房间角落
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        private static RoomCornerDoor GetRoomCornerDoor(Room room) {

            // A linear search of the groups from the last GetRoomCornerDoors call. The first group
            // whose room list holds the room wins.
            foreach (RoomCornerDoor entity in RoomCornerDoors)
            {
                if (entity.Rooms.IsContains(room))
                {
                    // With duplicate membership, the group built earliest is returned.
                    return entity;
                }
            }
            // 理论上不会到这里来。
            return null;
        }

        /// <summary>
        /// 获取每个房间的角门关系
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="allRooms"></param>
        /// <returns></returns>
        private static List<RoomCornerDoor> GetRoomCornerDoors(Document Doc, List<Room> allRooms)
        {
            // Rooms are grouped by shared space, and each group gets its corner doors and the
            // union of its walls. For example, with range A, B and C where A and B share a space,
            // A gives the group {B, A}, B is skipped, and C gives its own group: two entries.
            List<RoomCornerDoor> roomCornerDoors = new List<RoomCornerDoor>();
           
            List<Room> anyRooms = new List<Room>();

            // The same-space lookup reads the static AllRoom, not allRooms. The two are the same
            // list in every call from this class, since AllRoom is set first.
            for (int i = 0; i < allRooms.Count; i++)
            {
                Room room = allRooms[i];

                if (anyRooms.IsContains(room)) continue;    // 房间重复跳过
                // 拿一样平面下的空间（无间隔墙等影响）
                List<Room> rooms = room.GetInTheSameSpaceRoom(Doc, AllRoom);
                // 包含自己
                rooms.Add(room);
                // Every room of the new group is marked as handled, so its members do not start
                // groups of their own later in the loop.
                anyRooms.AddRange(rooms);

                // 得到有限角门
                List<CornerDoor> nearestCornerDoor = NearUtil.GetCornerDoors(Doc, rooms);

                // 墙集
                List<Wall> rangeWallCollection = new List<Wall>();
                // Walls bounding more than one room of the group are kept once, through the
                // IsContains check.
                foreach (Room eachRoom in rooms)
                {
                    // 得到每个房间的墙
                    List<Wall> walls = eachRoom
                        .GetBoundsIsWall(Doc)
                        .MergeCollection()
                        .ToList();
                    foreach (Wall wall in walls)
                    {
                        if (rangeWallCollection.IsContains(wall)) continue;
                        rangeWallCollection.Add(wall);

                    }
                    walls.Clear();
                }

                // 添加
                RoomCornerDoor roomCornerDoor = new RoomCornerDoor(rooms, nearestCornerDoor, rangeWallCollection);
                // The group keeps the rooms list, the corner doors and the walls gathered above.
                roomCornerDoors.Add(roomCornerDoor);
                roomCornerDoor.Dispose();


            }

            // The order of the groups follows the order of the first room of each group in
            // allRooms.
            return roomCornerDoors;
        }

        /// <summary>
        /// 获取启示子数据
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="rooms">起点空间</param>
        /// <param name="point">起点坐标</param>
        /// <param name="currentDistance">累计距离</param>
        /// <returns></returns>
        private static CornerDoor GetSubCornerDoors(Document Doc,List<Room> rooms, XYZ point, double currentDistance) {

            // The root is not a door (IsInstance false), has no instance and no parent, and starts
            // with null children.
            CornerDoor startCornerDoor = new CornerDoor(point, rooms, false, null, currentDistance, null, null);

            // 拿到起点空间关系的 墙 ，关系
            RoomCornerDoor roomCornerDoor = GetRoomCornerDoor(rooms.First());
            // The root is returned with null children, so GetNearPath has only the root to pick
            // from.
            if (roomCornerDoor == null) return startCornerDoor;   // 起点不在搜索范围，无路径
            // The walls and corner doors of the start group are both passed to NearUtil, which
            // decides which corner doors the point reaches directly.
            List<Wall> walls = roomCornerDoor.Walls;
            List<CornerDoor> cornerDoors = roomCornerDoor.CornerDoors;


            // 获取子关系
            List<CornerDoor> directCornerDoor = NearUtil.GetDirectCornerDoor(startCornerDoor, cornerDoors, point, currentDistance, walls);
            List<CornerDoor> subCornerDoors = new List<CornerDoor>();
            if (directCornerDoor.Count > 0)
            {
                // Each directly reached node is expanded recursively. Its candidates are this
                // group's corner doors until a door leads into another group.
                subCornerDoors = GetDirectSubCornerDoor(Doc, cornerDoors, directCornerDoor);
            }
            // The root only gets a child list when a group was found. Without direct links the
            // list is empty, not null.
            startCornerDoor.SubCornerDoors = subCornerDoors;
            startCornerDoor.Dispose();
            return startCornerDoor;
        }


        /// <summary>
        /// 获取角门的子级数据
        /// </summary>
        /// <param name="openCornerDoors"></param>
        /// <param name="cornerDoors">当前角门</param>
        /// <returns></returns>
        private static List<CornerDoor> GetDirectSubCornerDoor(Document Doc, List<CornerDoor> openCornerDoors, List<CornerDoor> cornerDoors)
        {
            // One expanded node per input node, in the same order. GetSubData builds new nodes
            // rather than changing the ones passed in.
            List<CornerDoor> cornerDoorsResult = new List<CornerDoor>();
            foreach (CornerDoor cornerDoor in cornerDoors)
            {
                CornerDoor subCornerDoor = GetSubData(Doc, cornerDoor, openCornerDoors);
                cornerDoorsResult.Add(subCornerDoor);
            }

            return cornerDoorsResult;
        }


        /// <summary>
        /// 获取子级数据
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="cornerDoor">角门数据</param>
        /// <param name="openCornerDoors">角门集合</param>
        /// <returns></returns>
        private static CornerDoor GetSubData(Document Doc, CornerDoor cornerDoor, List<CornerDoor> openCornerDoors)
        {
            // The node's point, rooms and covered distance become the origin for finding its
            // children.
            XYZ point = cornerDoor.Point; 
            List<Room> rooms = cornerDoor.Rooms;
            double currentDistance = cornerDoor.UserDistance;

            // 拿到起点空间关系的 墙 ，关系
            RoomCornerDoor roomCornerDoor = GetRoomCornerDoor(rooms.First());
            

            List<CornerDoor> children = new List<CornerDoor>();


            // 获取子关系
         
            if (cornerDoor.IsInstance)
            {
              
                FamilyInstance instance = cornerDoor.Instance;
                foreach (Room nRoom in rooms)
                {
                    Room doorRoom = HydrantUtil.GetDoorRoom(instance, nRoom);
                    RoomCornerDoor newCornerDoor = GetRoomCornerDoor(doorRoom);
                    // A door leading to a room outside every group is not followed.
                    if (newCornerDoor == null) continue;

                    List<Wall> newWall = newCornerDoor.Walls;
                    List<CornerDoor> newCornerDoors = newCornerDoor.CornerDoors;
                    
                    
                    // The door point is linked to the corner doors of the group it opens into,
                    // using the distance covered so far.
                    List<CornerDoor> directCornerDoor = NearUtil.GetDirectCornerDoor(cornerDoor, newCornerDoors, point, currentDistance, newWall);

                    if (directCornerDoor.Count > 0)
                    {
                        for (int i = 0; i < directCornerDoor.Count; i++)
                        {
                            // Children found through a door expand within the new group's corner
                            // doors, so the candidate set follows the group the path is in.
                            CornerDoor nCornerDoor = GetSubData(Doc, directCornerDoor[i], newCornerDoors);
                            directCornerDoor[i] = nCornerDoor;
                            nCornerDoor.Dispose();
                        }
                        children.AddRange(directCornerDoor);
                    }
                    directCornerDoor.Clear();
                }

               
            }
            else
            {
                // A corner node only links to candidates of its own group, checked against that
                // group's walls.
                List<Wall> newWall = roomCornerDoor.Walls;
                List<CornerDoor> directCornerDoor = NearUtil.GetDirectCornerDoor(cornerDoor, openCornerDoors, point, currentDistance, newWall);

                if (directCornerDoor.Count > 0)
                {
                    for (int i = 0; i < directCornerDoor.Count; i++)
                    {
                        // Each child is replaced in place by its expanded copy, so the child lists
                        // carry whole subtrees.
                        directCornerDoor[i] = GetSubData(Doc, directCornerDoor[i], openCornerDoors);
                    }
                    children.AddRange(directCornerDoor);
                }
                directCornerDoor.Clear();
            }

            // A fresh node copies the input's point, rooms, door data, distance and parent, with
            // the children found here. The caller swaps it in for the original.
            CornerDoor newCornerDoorC = new CornerDoor(point, rooms, cornerDoor.IsInstance, cornerDoor.Instance, currentDistance, cornerDoor.ParentCornerDoor, children);
            return newCornerDoorC;
        }

        /// <summary>
        /// 获取最近角门
        /// </summary>
        /// <param name="cornerDoor"></param>
        /// <returns></returns>
        private static List<CornerDoor> GetNearPath(CornerDoor cornerDoor) 
        {
            List<CornerDoor> result = new List<CornerDoor>();

            List<CornerDoor> cornerDoors = new List<CornerDoor>();

            // Every node of the tree is written into one flat list before NearUtil chooses among
            // them.
            NearUtil.WriteCornerDoors(cornerDoor, ref cornerDoors);

            CornerDoor nearestCornerDoor = NearUtil.ReadCornerDoors(cornerDoors);
            if (nearestCornerDoor == null) return result;   // 未到达终点，无路径

            result.Add(nearestCornerDoor);
            // After the chosen node, NearUtil adds the further nodes of the chain, starting from
            // that node.
            NearUtil.ReadCornerDoors(nearestCornerDoor, ref result);

            return result;
        }


        /// <summary>
        /// 排序经过的房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="startRoom">起点房间</param>
        /// <param name="pathLines">经过的线</param>
        /// <param name="searchRoms">搜索房间范围</param>
        /// <returns></returns>
        private static List<Room> GetOrderRooms(Document Doc, Room startRoom, List<Line> pathLines, List<Room> searchRoms) {
            // Orders the range rooms by where the path lines cross their boundaries, with the
            // start room first. For example, a line from (0,0) to (10,0) that crosses the A/B
            // boundary at x=3 and the C boundary at x=7 adds A and B, then C.
            List<Room> rooms = new List<Room>();
            Dictionary<Room, List<Curve>> roomLines = new Dictionary<Room, List<Curve>>();
            // A room listed twice in searchRoms makes Dictionary.Add throw, because rooms are the
            // keys.
            foreach (Room room in searchRoms)
            {
                // 获取墙交线
                List<Curve> ws = room.GetBoundsIsWall(Doc)
                    .MergeCollection()
                    .Select(x => x.GetCurve())
                    .ToList();
                // 获取线交线
                List<Curve> ms = room.GetModelCurve(Doc)
                    .MergeCollection()
                    .Select(x => x.GetCurve())
                    .ToList();

                List<Curve> mss = new List<Curve>();
                mss.AddRange(ws);
                mss.AddRange(ms);
                // 获取边线
                mss = room.GetCurve().MergeCollection();

                roomLines.Add(room, mss);
            }


            // The start room is placed first whether or not any line touches its boundary.
            rooms.Add(startRoom);

            foreach (Line pathLine in pathLines)
            {
                // Crossings of each line are ranked by distance from the line's first end point,
                // which is the end nearer the route's start.
                XYZ basePoint = pathLine.GetEndPoint(0);

                Dictionary<XYZ, Room> interPoint = new Dictionary<XYZ, Room>();
                foreach (var item in roomLines)
                {
                    Room eaRoom = item.Key;
                    foreach (Curve eaLine in item.Value)
                    {
                        XYZ Point = null;
                        if (eaLine is Line)
                        {
                            // Straight boundaries are tested through the GetInterPoint extension.
                            // Other curves use Revit's Curve.Intersect, where Overlap means they
                            // cross and only the first crossing point is kept.
                            Point = pathLine.GetInterPoint((Line)eaLine, false);
                        }
                        else if (pathLine.Intersect(eaLine, out IntersectionResultArray crossings) == SetComparisonResult.Overlap)
                        {
                            Point = crossings.get_Item(0).XYZPoint;
                        }
                        if (Point != null)
                        {
                            interPoint.Add(Point, item.Key);
                        }
                    }
                }
               
                // 获取同线集合
                Dictionary<XYZ, List<Room>> interRoomPoint = new Dictionary<XYZ, List<Room>>();
                // Points within 0.001 internal units (feet in Revit) of each other count as one
                // crossing. Each distinct crossing collects every room whose boundary meets it
                // there, so a shared wall yields both rooms.
                foreach (KeyValuePair<XYZ, Room> item in interPoint)
                {
                    XYZ point = item.Key;
                    Room room = item.Value;
                    bool isTrue = false;
                    // A point already covered by a key within the tolerance is skipped, so the
                    // first point seen stands for the whole cluster.
                    foreach (XYZ xyz in interRoomPoint.Keys)
                    {
                        if (xyz.IsEqual(point, 0.001))
                        {
                            isTrue = true;
                        }
                    }
                    if (isTrue) continue;
                    List<Room> eachRooms = new List<Room>();
                    foreach (var item1 in interPoint)
                    {
                        XYZ point1 = item1.Key;
                        Room eaRoom = item1.Value;
                        // Each room is listed once per crossing, even if several of its curves
                        // pass through the same point.
                        if (eachRooms.IsContains(eaRoom)) continue;
                        if (point.IsEqual( point1, 0.001))
                        {
                            eachRooms.Add(eaRoom);
                        }
                    }
                    interRoomPoint.Add(point, eachRooms);

                }
                // 排序集合
                interRoomPoint = interRoomPoint.OrderBy(enity => { return enity.Key.DistanceTo(basePoint); }).ToDictionary(x => x.Key, x => x.Value);

                // Rooms are appended in crossing order along each line, line by line. A room
                // reached again later keeps its first position.
                foreach (List<Room> eaRoom in interRoomPoint.Values)
                {
                    foreach (Room eaRoo in eaRoom)
                    {
                        if (rooms.IsContains(eaRoo)) continue;
                        rooms.Add(eaRoo);
                    }
                }
            }

            // The result always holds at least the start room.
            return rooms;
        }

        /// <summary>
        /// 排序经过的房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="pathLines">经过的线</param>
        /// <param name="searchRoms">搜索范围的房间</param>
        /// <returns></returns>
        private static List<Room> GetOrderRooms(Document Doc, List<Line> pathLines, List<Room> searchRoms)
        {
            // Orders rooms from path lines without a start room. This overload is private and is
            // not called from this class.
            List<Room> rooms = new List<Room>();
            // Here each room's curves are its wall boundaries plus its model-line boundaries, both
            // merged.
            Dictionary<Room, List<Curve>> roomLines = new Dictionary<Room, List<Curve>>();
            foreach (Room room in searchRoms)
            {
                // 获取墙交线
                List<Curve> ws = room.GetBoundsIsWall(Doc)
                    .MergeCollection()
                    .Select(x => x.GetCurve())
                    .ToList();
                // 获取线交线
                List<Curve> ms = room.GetModelCurve(Doc)
                    .MergeCollection()
                    .Select(x => x.GetCurve())
                    .ToList();

                List<Curve> mss = new List<Curve>();
                mss.AddRange(ws);
                mss.AddRange(ms);
                roomLines.Add(room, mss);
            }


          

            foreach (Line pathLine in pathLines)
            {
                // The line's first end point is the reference both for ranking crossings and for
                // the IsPointInRoom test below.
                XYZ basePoint = pathLine.GetEndPoint(0);
                List<Room> inRooms = new List<Room>();

                Dictionary<XYZ, Room> interPoint = new Dictionary<XYZ, Room>();
                foreach (var item in roomLines)
                {
                    Room eaRoom = item.Key;
                    foreach (Line eaLine in item.Value)
                    {
                        XYZ Point = pathLine.GetInterPoint(eaLine, false);
                        if (Point != null)
                        {
                            interPoint.Add(Point, item.Key);
                        }
                    }
                    if (eaRoom.IsPointInRoom(basePoint))
                    {
                        inRooms.Add(eaRoom);
                    }
                }

                // 获取同线集合
                Dictionary<XYZ, List<Room>> interRoomPoint = new Dictionary<XYZ, List<Room>>();
                // The crossings are clustered with the same 0.001 tolerance as in the overload
                // above.
                foreach (KeyValuePair<XYZ, Room> item in interPoint)
                {
                    XYZ point = item.Key;
                    Room room = item.Value;
                    bool isTrue = false;
                    foreach (XYZ xyz in interRoomPoint.Keys)
                    {
                        if (xyz.IsEqual(point, 0.001))
                        {
                            isTrue = true;
                        }
                    }
                    if (isTrue) continue;
                    List<Room> eachRooms = new List<Room>();
                    foreach (var item1 in interPoint)
                    {
                        XYZ point1 = item1.Key;
                        Room eaRoom = item1.Value;
                        if (eachRooms.IsContains(eaRoom)) continue;
                        if (point.IsEqual( point1, 0.001))
                        {
                            eachRooms.Add(eaRoom);
                        }
                    }
                    interRoomPoint.Add(point, eachRooms);
                }
                // 排序集合
                interRoomPoint = interRoomPoint.OrderBy(enity => { return enity.Key.DistanceTo(basePoint); }).ToDictionary(x => x.Key, x => x.Value);
            }

            return rooms;
        }

    }
}
