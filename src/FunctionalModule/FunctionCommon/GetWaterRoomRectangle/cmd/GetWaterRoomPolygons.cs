/*
 * Finds water-shaft rooms (names containing SJ, SNJ, 水井 or 水暖井) on the level of the first
 * heat-meter room (names containing 热表 or 热力) and prepares split polygons or route-generation data
 * for them. The two list-taking methods pair caller-supplied SpecificationInfo entries with those
 * shafts and hand each shaft and its J2 wall to SegmentationUtil. The Document-only overload
 * rebuilds the specifications from stored partition and hot-room records, numbering inlet walls
 * J1, J2… and attaching RG1 hot-room entries. GetRoomsByPoint ties shafts together across levels
 * by finding every room stacked at the same plan position. GetRoomPolygonsPosition creates
 * temporary boundary lines and rooms inside a rolled-back transaction group to cut a room outline
 * in two around a door.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.cmd

{
    public static class GetWaterRoomPolygons
    {
        /// <summary>
        /// 获取热表间矩形区域
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="specificationInfos"></param>
        /// <returns></returns>
        public static List<WaterRoomPolygon> GetWaterRoomPolygonsMethod(Document Doc,
            List<SpecificationInfo> specificationInfos, string viewTypeName,
            out StringBuilder userException, out StringBuilder systemException)
        {
            // Both builders are created before any check, so callers get non-null builders on the
            // early-return paths.
            userException = new StringBuilder();
            systemException = new StringBuilder();
            List<Room> allRooms = JtRoom.GetRooms(Doc);
            List<Room> hotRooms = new List<Room>();
            if (allRooms != null && allRooms.Count > 0)
            {
                // Matching is a case-sensitive substring test on the room name, so any room whose
                // name merely contains 热表 or 热力 counts as a heat-meter room.
                hotRooms = allRooms.Where(x => x.Name.Contains("热表") || x.Name.Contains("热力")).ToList();
            }
            else
            {
                // An empty room list writes both messages and returns null rather than an empty
                // list, so callers must test for null.
                JtString.AddLine(systemException, "该项目没有房间:\nMethod:GetWaterRoomPolygons+\n+Note:allRooms.Count=0");
                JtString.AddLine(userException, "该项目没有房间");
                return null;
            }
            List<Level> hotRoomLevels = new List<Level>();
            if (hotRooms != null && hotRooms.Count > 0)
            {
                // Heat-meter rooms with no level are dropped here, so the level chosen below comes
                // from a room that has one.
                hotRoomLevels = hotRooms.Where(x => !(x.Level == null))
                    .Select(x => x.Level)
                    .ToList();
            }
            else
            {
                JtString.AddLine(systemException, "该项目没有热表间:\nMethod:GetWaterRoomPolygons+\n+Note:hotRooms.Count=0");
                JtString.AddLine(userException, "该项目没有热表间");
                return null;
            }
            // Only one level is used: the level of whichever hot room comes first in the order
            // JtRoom.GetRooms returned, so shafts on other levels are never candidates.
            Level hotRoomLevel = hotRoomLevels.First();
            List<Room> warterRooms = allRooms.Where(x => (x.Name.Contains("SJ")
            || x.Name.Contains("SNJ") || x.Name.Contains("水井") || x.Name.Contains("水暖井")) && x.Level.Id == hotRoomLevel.Id).ToList();

            // Both dictionaries are always filled together with the same shaft, so the lookup by
            // shaft id in the second loop finds its stacked rooms.
            Dictionary<Room, List<SystemWall>> dicRoomWalls = new Dictionary<Room, List<SystemWall>>();
            Dictionary<ElementId, List<Room>> dicRoomAround = new Dictionary<ElementId, List<Room>>();

            // 缓存变量
            foreach (SpecificationInfo specificationInfo in specificationInfos)
            {
                Room _onlineWaterRoom = specificationInfo.room;
                List<SystemWall> systemWalls = specificationInfo.specificationInfos;

                XYZ point = JtElement.GetPoint(_onlineWaterRoom);
                // Collects the rooms stacked at the specification room's plan position, then keeps
                // those whose name contains that room's name. For example, a specification room
                // named SJ1 keeps every room above or below it whose name contains SJ1.
                List<Room> allRoom = GetRoomsByPoint(Doc, point).Where(x => x.Name.Contains(_onlineWaterRoom.get_Parameter(BuiltInParameter.ROOM_NAME).AsString())).ToList();
                // When shafts exist on the hot-room level, the entry is attached to the first
                // shaft found in its stack. When no such shaft exists, the entry is dropped.
                // Dictionary.Add throws on a repeated key, so each shaft may be matched by at most
                // one specification.
                if (warterRooms.Count > 0)
                {
                    bool isCon = false;
                    foreach (Room _warterRoom in warterRooms)
                    {
                        if (JtRoom.IsContains(allRoom, _warterRoom))
                        {
                            dicRoomWalls.Add(_warterRoom, systemWalls);
                            dicRoomAround.Add(_warterRoom.Id, allRoom);
                            isCon = true;
                            break;
                        }
                    }
                    // The continue is the last step of the loop body, so an entry whose stack
                    // holds no shaft is skipped in the same way as one that matched.
                    if (isCon)
                    {
                        continue;
                    }
                }
                else
                {
                    // With no shafts on the hot-room level at all, the specification's own room
                    // becomes the key.
                    dicRoomWalls.Add(_onlineWaterRoom, systemWalls);
                    dicRoomAround.Add(_onlineWaterRoom.Id, allRoom);
                }
            }
            // 缓存变量
            List<WaterRoomPolygon> waterRoomPolygons = new List<WaterRoomPolygon>();
            foreach (KeyValuePair<Room, List<SystemWall>> item in dicRoomWalls)
            {
                WaterRoomPolygon waterRoomPolygon = new WaterRoomPolygon();
                Room waterRoom = item.Key;
                // The plan view is looked up on the shaft's level using the view type name passed
                // in by the caller.
                View view = JtElement.GetViewPlan(waterRoom.Level, Doc, name: viewTypeName);
                List<SystemWall> systemWalls = item.Value;
                Wall j2Wall = null;
                // When several entries are named J2, the last one wins. If none exists, the shaft
                // is skipped.
                foreach (SystemWall systemWall in systemWalls)
                {
                    if (systemWall.systemName == "J2")
                    {
                        j2Wall = systemWall.wall;
                    }
                }
                if (j2Wall == null)
                {
                    continue;
                }
                // The out arguments overwrite userException and systemException on every call, so
                // only the messages from the last split reach the caller. Earlier messages,
                // including those written before this loop, are replaced.
                Dictionary<string, Dictionary<string, List<Curve>>> keyValuePairs =
                    SegmentationUtil.SplitRoomPolygon(waterRoom, Doc, view,
                    j2Wall.Id, viewTypeName, out systemException, out userException);
                List<Room> rooms = dicRoomAround[waterRoom.Id];
                // A shaft is reported only when the split produced at least one entry and its
                // stack is not empty.
                if (keyValuePairs.Count > 0 && rooms.Count > 0)
                {
                    waterRoomPolygon.room = waterRoom;
                    waterRoomPolygon.rooms = rooms;
                    waterRoomPolygon.typePolygon = keyValuePairs;
                    waterRoomPolygons.Add(waterRoomPolygon);
                }
            }
            // Returns an empty list, not null, when shafts were found but none had a J2 wall or a
            // usable split.
            return waterRoomPolygons;
        }

        /// <summary>
        /// Runs the same preparation as GetWaterRoomPolygonsMethod. The difference is the split: it
        /// is made against a stacked room that sits on a ground-level level instead of against the
        /// shaft alone.
        /// </summary>
        public static List<WaterRoomPolygon> GetFirstWaterRoomPolygonsMethod(Document Doc,
        List<SpecificationInfo> specificationInfos, string viewTypeName,
        out StringBuilder userException, out StringBuilder systemException)
        {
            userException = new StringBuilder();
            systemException = new StringBuilder();
            List<Room> allRooms = JtRoom.GetRooms(Doc);
            List<Room> hotRooms = new List<Room>();
            if (allRooms != null && allRooms.Count > 0)
            {
                hotRooms = allRooms.Where(x => x.Name.Contains("热表") || x.Name.Contains("热力")).ToList();
            }
            else
            {
                JtString.AddLine(systemException, "该项目没有房间:\nMethod:GetWaterRoomPolygons+\n+Note:allRooms.Count=0");
                JtString.AddLine(userException, "该项目没有房间");
                return null;
            }
            List<Level> hotRoomLevels = new List<Level>();
            if (hotRooms != null && hotRooms.Count > 0)
            {
                hotRoomLevels = hotRooms.Where(x => !(x.Level == null))
                    .Select(x => x.Level)
                    .ToList();
            }
            else
            {
                JtString.AddLine(systemException, "该项目没有热表间:\nMethod:GetWaterRoomPolygons+\n+Note:hotRooms.Count=0");
                JtString.AddLine(userException, "该项目没有热表间");
                return null;
            }
            Level hotRoomLevel = hotRoomLevels.First();
            List<Room> warterRooms = allRooms.Where(x => (x.Name.Contains("SJ")
            || x.Name.Contains("SNJ") || x.Name.Contains("水井") || x.Name.Contains("水暖井"))
            && x.Level.Id == hotRoomLevel.Id).ToList();

            Dictionary<Room, List<SystemWall>> dicRoomWalls = new Dictionary<Room, List<SystemWall>>();
            Dictionary<ElementId, List<Room>> dicRoomAround = new Dictionary<ElementId, List<Room>>();

            // 缓存变量
            foreach (SpecificationInfo specificationInfo in specificationInfos)
            {
                Room _onlineWaterRoom = specificationInfo.room;
                List<SystemWall> systemWalls = specificationInfo.specificationInfos;

                XYZ point = JtElement.GetPoint(_onlineWaterRoom);
                List<Room> allRoom = GetRoomsByPoint(Doc, point).Where(x => x.Name.Contains(_onlineWaterRoom.get_Parameter(BuiltInParameter.ROOM_NAME).AsString())).ToList();
                if (warterRooms.Count > 0)
                {
                    bool isCon = false;
                    foreach (Room _warterRoom in warterRooms)
                    {
                        if (JtRoom.IsContains(allRoom, _warterRoom))
                        {
                            dicRoomWalls.Add(_warterRoom, systemWalls);
                            dicRoomAround.Add(_warterRoom.Id, allRoom);
                            isCon = true;
                            break;
                        }
                    }
                    if (isCon)
                    {
                        continue;
                    }
                }
                else
                {
                    dicRoomWalls.Add(_onlineWaterRoom, systemWalls);
                    dicRoomAround.Add(_onlineWaterRoom.Id, allRoom);
                }
            }
            // 缓存变量
            List<WaterRoomPolygon> waterRoomPolygons = new List<WaterRoomPolygon>();
            foreach (KeyValuePair<Room, List<SystemWall>> item in dicRoomWalls)
            {
                WaterRoomPolygon waterRoomPolygon = new WaterRoomPolygon();
                Room waterRoom = item.Key;
                // The view is fetched on the shaft's own level, as in the first method.
                View view =JtElement.GetViewPlan(waterRoom.Level, Doc, name: viewTypeName);
                List<SystemWall> systemWalls = item.Value;
                Wall j2Wall = null;
                foreach (SystemWall systemWall in systemWalls)
                {
                    if (systemWall.systemName == "J2")
                    {
                        j2Wall = systemWall.wall;
                    }
                }
                // A shaft without a J2 entry is skipped, and the last J2 entry wins, as in the
                // first method.
                if (j2Wall == null)
                {
                    continue;
                }
                List<Room> rooms = dicRoomAround[waterRoom.Id];
                if (rooms.Count > 0)
                {
                    // Keeps only rooms whose level elevation is exactly 0, using an exact
                    // floating-point comparison; the first such room is the split target.
                    List<Room> _rooms = rooms.Where(x => x.Level.Elevation == 0).ToList();
                    if (_rooms.Count > 0)
                    {
                        Room _targetRoom = _rooms.First();
                        // As in the first method, each call's out arguments replace the builders,
                        // so only the last call's messages survive.
                        Dictionary<string, Dictionary<string, List<Curve>>> keyValuePairs =
                        SegmentationUtil.SplitFirstRoomPolygon(waterRoom, _targetRoom, Doc, view,
                        j2Wall.Id, viewTypeName, out systemException, out userException);
                        if (keyValuePairs.Count > 0)
                        {
                            waterRoomPolygon.room = waterRoom;
                            waterRoomPolygon.rooms = rooms;
                            waterRoomPolygon.typePolygon = keyValuePairs;
                            waterRoomPolygons.Add(waterRoomPolygon);
                        }
                    }
                }
            }
            return waterRoomPolygons;
        }

        /// <summary>
        /// Builds route-generation input from data stored in the document rather than from
        /// caller-supplied specifications. It groups stored shaft partitions by stacked shaft,
        /// turns inlet walls into J entries, attaches RG1 hot rooms, picks the walls to route from,
        /// and lets SegmentationUtil finish the result.
        /// </summary>
        public static List<RouteGenerationInfo> GetWaterRoomPolygonsMethod(Document Doc,
            out StringBuilder userException, out StringBuilder systemException)
        {
            Stopwatch sw = new Stopwatch();

            sw.Start();

            userException = new StringBuilder();
            systemException = new StringBuilder();
            List<WaterRoomPolygon> waterRoomPolygons = new List<WaterRoomPolygon>();
            List<Room> allRooms = JtRoom.GetRooms(Doc);
            List<Room> hotRooms = new List<Room>();
            if (allRooms != null && allRooms.Count > 0)
            {
                hotRooms = allRooms.Where(x => x.Name.Contains("热表") || x.Name.Contains("热力")).ToList();
            }
            else
            {
                JtString.AddLine(systemException, "该项目没有房间:\nMethod:GetWaterRoomPolygons+\n+Note:allRooms.Count=0");
                JtString.AddLine(userException, "该项目没有房间");
                return null;
            }
            List<Level> hotRoomLevels = new List<Level>();
            if (hotRooms != null && hotRooms.Count > 0)
            {
                hotRoomLevels = hotRooms.Where(x => !(x.Level == null))
                    .Select(x => x.Level)
                    .ToList();
            }
            else
            {
                JtString.AddLine(systemException, "该项目没有热表间:\nMethod:GetWaterRoomPolygons+\n+Note:hotRooms.Count=0");
                JtString.AddLine(userException, "该项目没有热表间");
                return null;
            }
            Level hotRoomLevel = hotRoomLevels.First();
            List<Room> warterRooms = allRooms.Where(x => (x.Name.Contains("SJ")
            || x.Name.Contains("SNJ") || x.Name.Contains("水井") || x.Name.Contains("水暖井"))
            && x.Level.Id == hotRoomLevel.Id).ToList();

            Dictionary<Room, List<SystemWall>> dicRoomWalls = new Dictionary<Room, List<SystemWall>>();
            Dictionary<ElementId, List<Room>> dicRoomAround = new Dictionary<ElementId, List<Room>>();

            List<DFWarmHotRoomInfo> warmHotRoomInfos = new List<DFWarmHotRoomInfo>();
            // The lists are passed in empty and read afterwards, so RevitDateGet is relied on to
            // fill them with the stored hot-room and partition records.
            StoreDateInfoRepair.RevitDateGet(Doc, warmHotRoomInfos);
            // 2.获取全部热水间分区信息
            List<DFWaterRoomPartitionInfo> waterRoomPartitionInfos = new List<DFWaterRoomPartitionInfo>();
            StoreDateInfoRepair.RevitDateGet(Doc, waterRoomPartitionInfos);
            // Groups partition records by shaft so that shafts stacked on different levels share
            // one key. For example, records for room 101 and then room 201 at the same plan
            // position: 101 becomes a key, and the stack found at 101's point contains 201, so
            // 201's record joins key 101. Record order decides which id becomes the key.
            Dictionary<int, List<DFWaterRoomPartitionInfo>> keyValuePairs = new Dictionary<int, List<DFWaterRoomPartitionInfo>>();
            foreach (DFWaterRoomPartitionInfo waterRoomPartitionInfo in waterRoomPartitionInfos)
            {
                if (keyValuePairs.ContainsKey(waterRoomPartitionInfo.waterRoomId))
                {
                    keyValuePairs[waterRoomPartitionInfo.waterRoomId].Add(waterRoomPartitionInfo);
                }
                else
                {
                    // -1 marks that no existing key's stack contains this shaft; -1 is Revit's
                    // invalid element id, so it cannot clash with a real room.
                    int targetId = -1;
                    foreach (int waterRoomId in keyValuePairs.Keys)
                    {
                        // The stack is recomputed from each key's room on every record, so the
                        // cost grows with records times keys.
                        Room room = Doc.GetElement(new ElementId(waterRoomId)) as Room;
                        List<Room> rooms= GetRoomsByPoint(Doc, JtElement.GetPoint(room));
                        bool flage = false;
                        foreach(Room item in rooms)
                        {
                            if(item.Id.IntegerValue== waterRoomPartitionInfo.waterRoomId)
                            {
                                flage = true;
                                break;
                            }
                        }
                        if(flage)
                        {
                            targetId = waterRoomId;
                            break;
                        }
                    }
                    // With no stacked match, the record starts a new group under its own shaft id.
                    if(targetId==-1)
                    {
                        keyValuePairs.Add(waterRoomPartitionInfo.waterRoomId, new List<DFWaterRoomPartitionInfo>() { waterRoomPartitionInfo });
                    }
                    else
                    {
                        keyValuePairs[targetId].Add(waterRoomPartitionInfo);
                    }
                }
            }
            #region 循环热水房系统墙
            Dictionary<int, List<SystemWall>> waterRoomSystemWalls = new Dictionary<int, List<SystemWall>>();
            foreach (KeyValuePair<int, List<DFWaterRoomPartitionInfo>> item in keyValuePairs)
            {
                int waterRoomId = item.Key;
                List<DFWaterRoomPartitionInfo> itemWaterRoomPartitionInfos = item.Value;
                List<SystemWall> value = new List<SystemWall>();
                // Sorting by end elevation ascending makes the J numbers follow height from low to
                // high.
                itemWaterRoomPartitionInfos = itemWaterRoomPartitionInfos.OrderBy(x => x.endElevation).ToList();
                // Records with supply mode 市政给水 become J1, and all others are numbered upward from
                // J2 in elevation order. For example, records sorted as municipal, pressurised,
                // pressurised give J1, J2, J3. Non-municipal records at the two lowest elevations
                // with a municipal one on top give J2, J3, J1.
                int num = 2;
                foreach (DFWaterRoomPartitionInfo waterRoomPartitionInfo in itemWaterRoomPartitionInfos)
                {
                    if (waterRoomPartitionInfo.supplyMode.Equals("市政给水"))
                    {
                        // The `as Wall` cast yields a null wall when the stored id does not
                        // resolve to a wall.
                        SystemWall systemWall1 = new SystemWall("J1", Doc.GetElement(new ElementId(waterRoomPartitionInfo.supplyInletWallId)) as Wall);
                        value.Add(systemWall1);
                    }
                    else
                    {
                        SystemWall systemWall2 = new SystemWall("J" + num, Doc.GetElement(new ElementId(waterRoomPartitionInfo.supplyInletWallId)) as Wall);
                        value.Add(systemWall2);
                        num++;
                    }
                }
                waterRoomSystemWalls.Add(waterRoomId, value);
            }

            #endregion
            // Each hot-room record adds an RG1 entry holding its hot room. The entry goes to the
            // group keyed by its shaft id, or else to every group whose stack contains that shaft.
            // The inner break ends only the scan of one stack, and a record that matches no group
            // is dropped.
            foreach (DFWarmHotRoomInfo warmHotRoomInfo in warmHotRoomInfos)
            {
                if (waterRoomSystemWalls.ContainsKey(warmHotRoomInfo.waterRoomId))
                {
                    SystemWall systemWall = new SystemWall("RG1", Doc.GetElement(new ElementId(warmHotRoomInfo.hotRoomId)) as Room);
                    waterRoomSystemWalls[warmHotRoomInfo.waterRoomId].Add(systemWall);
                }
                else
                {
                    foreach (KeyValuePair<int, List<SystemWall>> item in waterRoomSystemWalls)
                    {
                        int _waterRoomId = item.Key;
                        Room room = Doc.GetElement(new ElementId(_waterRoomId)) as Room;
                        List<Room> rooms = GetRoomsByPoint(Doc, JtElement.GetPoint(room));
                        foreach (Room _room in rooms)
                        {
                            if (_room.Id.IntegerValue == warmHotRoomInfo.waterRoomId)
                            {
                                SystemWall systemWall = new SystemWall("RG1",
                                    Doc.GetElement(new ElementId(warmHotRoomInfo.hotRoomId)) as Room);
                                waterRoomSystemWalls[_waterRoomId].Add(systemWall);
                                break;
                            }
                        }
                    }
                }
            }

            // Turns each group into a SpecificationInfo holding the key shaft, its hot room, the
            // rooms stacked at its position, and fresh SystemWall objects with the same names and
            // walls or rooms.
            List<SpecificationInfo> specificationInfos = new List<SpecificationInfo>();
            foreach (KeyValuePair<int, List<SystemWall>> item in waterRoomSystemWalls)
            {
                int waterRoomId = item.Key;
                Room room = Doc.GetElement(new ElementId(waterRoomId)) as Room;
                List<Room> rooms = GetRoomsByPoint(Doc, JtElement.GetPoint(room));
                // The hot room is the first room-based entry in the group. A shaft with no RG1
                // entry attached is skipped.
                SystemWall hotRoomWall = item.Value.Where(x => x.room != null).FirstOrDefault();
                if (hotRoomWall == null)
                {
                    continue;
                }
                Room hotRoom = hotRoomWall.room;
                List<SystemWall> systemWalls = new List<SystemWall>();
                foreach (SystemWall systemWall in item.Value)
                {
                    // An entry carries either a wall (J entries) or a room (RG1), and the matching
                    // constructor is chosen so the copy keeps the same kind.
                    if (systemWall.wall != null)
                    {
                        SystemWall _systemWall = new SystemWall(systemWall.systemName, systemWall.wall);
                        systemWalls.Add(_systemWall);
                    }
                    else
                    {
                        SystemWall _systemWall = new SystemWall(systemWall.systemName, systemWall.room);
                        systemWalls.Add(_systemWall);
                    }
                }
                SpecificationInfo specificationInfo = new SpecificationInfo(room, hotRoom, rooms, systemWalls);
                specificationInfos.Add(specificationInfo);
            }

            List<RouteGenerationInfo> routeGenerationInfos = new List<RouteGenerationInfo>();
            foreach (SpecificationInfo specificationInfo in specificationInfos)
            {
                Room waterRoom = specificationInfo.room;
                List<SystemWall> systemWalls = specificationInfo.specificationInfos;
                List<SystemWall> systemWall1 = new List<SystemWall>();
                List<SystemWall> systemWall2 = new List<SystemWall>();
                // Splits the entries into wall-based ones, which are the route start candidates,
                // and room-based ones, which are passed through as the hot-room targets.
                foreach (SystemWall systemWall in systemWalls)
                {
                    if (systemWall.wall != null)
                    {
                        systemWall1.Add(systemWall);
                    }
                    else if (systemWall.room != null)
                    {
                        systemWall2.Add(systemWall);
                    }
                }
                // Groups the wall entries by the level id of their wall so the walls on one level
                // can be chosen together.
                Dictionary<int, List<SystemWall>> groupingBy = systemWall1
                    .GroupBy(x => x.wall.LevelId.IntegerValue)
                    .ToDictionary(x => x.Key, y => y.ToList());
                List<SystemWall> j1SystemWalls = new List<SystemWall>();
                // Wall choice: use the walls on the hot-room level if any exist. Otherwise use the
                // only level present, or, across several levels, every wall except J1. For
                // example, J1 on L1, J2 on L2 and J3 on L3 with the hot room on L5 gives J2 and
                // J3. With no walls at all the list stays empty.
                if (groupingBy.ContainsKey(hotRoomLevel.Id.IntegerValue))
                {
                    j1SystemWalls = groupingBy[hotRoomLevel.Id.IntegerValue].Where(x => x.wall != null).ToList();
                }
                else
                {
                    if (groupingBy.Count == 1)
                    {
                        j1SystemWalls = groupingBy.First().Value.Where(x => x.wall != null).ToList();
                    }
                    else
                    {
                        foreach (List<SystemWall> item in groupingBy.Values)
                        {
                            foreach (SystemWall systemWall in item)
                            {
                                if (systemWall.systemName != "J1" && systemWall.wall != null)
                                {
                                    j1SystemWalls.Add(systemWall);
                                }
                            }
                        }
                    }
                }
                RouteGenerationInfo routeGenerationInfo = new RouteGenerationInfo(
                    waterRoom, specificationInfo.hotRoom,
                    specificationInfo.allWaterRoom, j1SystemWalls,
                    systemWall2);
                routeGenerationInfos.Add(routeGenerationInfo);

            }
            sw.Stop();

            // SegmentationUtil processes the whole list in one call, and its returned list
            // replaces the one built here and is what the caller receives.
            routeGenerationInfos = SegmentationUtil.SplitFirstRoomPolygon(Doc
                , routeGenerationInfos);



            return routeGenerationInfos;
        }

        /// <summary>
        /// Cuts a room outline into two parts labelled 下 and 上 relative to a door of the room found
        /// in the plan view named 建筑建模. It draws temporary room boundaries and rooms, reads their
        /// outlines, and rolls everything back before returning. It returns null when no such door
        /// exists.
        /// </summary>
        public static Dictionary<string, List<Curve>> GetRoomPolygonsPosition(Document Doc, List<Curve> curves, Room waterRoom)
        {
            Dictionary<string, List<Curve>> keyValuePairs = new Dictionary<string, List<Curve>>();
            ViewPlan viewPlan = JtElement.GetViewPlan(waterRoom, Doc, name: "建筑建模");
            List<FamilyInstance> doors = new FilteredElementCollector(Doc, viewPlan.Id)
                .OfCategory(BuiltInCategory.OST_Doors)
                .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            List<FamilyInstance> familyInstances = new List<FamilyInstance>();
            // The loop stops at the first door that has this room as its To, From or own room, so
            // at most one door is collected. When the view has no such door, null is returned.
            foreach (FamilyInstance door in doors)
            {
                // A door matches when its To, From or own room is this room, checked in that
                // order.
                if(door.ToRoom!=null)
                {
                    if (door.ToRoom.Id == waterRoom.Id)
                    {
                        if (!familyInstances.IsContains(door))
                        {
                            familyInstances.Add(door);
                        }
                        break;
                    }
                }
                if (door.FromRoom != null)
                {
                    if (door.FromRoom.Id == waterRoom.Id)
                    {
                        if (!familyInstances.IsContains(door))
                        {
                            familyInstances.Add(door);
                        }
                        break;
                    }
                }
                if (door.Room != null)
                {
                    if (door.Room.Id == waterRoom.Id)
                    {
                        if (!familyInstances.IsContains(door))
                        {
                            familyInstances.Add(door);
                        }
                        break;
                    }
                }
            }
            // No door means no way to orient the split, so null is returned instead of an empty
            // dictionary.
            if (familyInstances.Count == 0) return null;
            FamilyInstance targetFamilyInstance = familyInstances.First();
            XYZ doorPoint = JtElement.GetPoint(targetFamilyInstance);
            Wall targetWall = targetFamilyInstance.Host as Wall;
            Line line = JtElement.GetCurve(targetWall) as Line;
            Level level = waterRoom.Level;
            List<Curve> _curves = new List<Curve>();
            // Every curve is rebuilt as a straight line between its endpoints at the door's
            // height, so curved segments become chords and all boundaries lie in one plane.
            foreach (Curve curve in curves)
            {
                XYZ startPoint = JtXYZ.UniteZ(curve.GetEndPoint(0), doorPoint.Z);
                XYZ endPoint = JtXYZ.UniteZ(curve.GetEndPoint(1), doorPoint.Z);
                _curves.Add(Line.CreateBound(startPoint, endPoint));
            }
            curves = _curves;
            XYZ facingOrientation = targetFamilyInstance.FacingOrientation;
            List<Curve> _faceWallCurve = new List<Curve>();
            // Keeps the curves that JtXYZ.IsVertical does not flag against the door's facing
            // orientation. The first and last kept curves are then treated as the two sides the
            // dividing line joins.
            foreach (Curve curve in curves)
            {
                if (!JtXYZ.IsVertical((curve as Line).Direction, facingOrientation))
                { _faceWallCurve.Add(curve); }
            }

            Curve _targetCurve = null;
            Curve faceWallCurve1 = _faceWallCurve.First();
            Curve faceWallCurve2 = _faceWallCurve.Last();
            // The dividing line runs between the normalized midpoints (parameter 0.5) of those two
            // sides.
            XYZ fisrtPoint = faceWallCurve1.Evaluate(0.5, true);
            XYZ lastPoint = faceWallCurve2.Evaluate(0.5, true);
            _targetCurve = Line.CreateBound(fisrtPoint, lastPoint);
            // Produces two seed points 0.1 internal units to either side of the dividing line's
            // midpoint; each seed ends up in a different half of the outline.
            Dictionary<XYZ, XYZ> dictionaryPointVector = CreatePointByLine(_targetCurve, 0.1);
            List<XYZ> points = dictionaryPointVector.Keys.ToList();
            List<XYZ> _points = new List<XYZ>();
            foreach(XYZ point in points)
            {
                // Seeds and curves are shifted by the same 9999 along Y, so they stay aligned
                // while the temporary geometry is drawn away from the existing model. A seed at
                // (10, 5, 0), for example, is placed at (10, 10004, 0).
                XYZ _final = new XYZ(point.X,point.Y+9999,point.Z);
                _points.Add(_final);
            }
            points = _points;
            // Appending the dividing line closes the outline into two regions, so each seed gets
            // its own room.
            curves.Add(_targetCurve);
            curves = JtCurve.MoveCurves(curves, XYZ.BasisY, 9999);
            Dictionary<XYZ, List<Curve>> dictionary = new Dictionary<XYZ, List<Curve>>();
            CurveArray roomCurveArray = new CurveArray();
            curves.ForEach(x => { roomCurveArray.Append(x); });
            // The group is rolled back after the outlines are read, so the boundary lines and
            // rooms never persist in the document; only the curves and points copied out survive.
            using (TransactionGroup transactionGroup = new TransactionGroup(Doc, "Get Point And Curves"))
            {
                transactionGroup.Start();
                using (Transaction transaction = new Transaction(Doc, "CreateRoomCurve"))
                {
                    transaction.Start();
                    JtTransaction.HandleError(transaction);
                    Doc.Create.NewRoomBoundaryLines(viewPlan.SketchPlane, roomCurveArray, viewPlan);
                    transaction.Commit();
                }
                List<Room> rooms = new List<Room>();
                using (Transaction transaction = new Transaction(Doc, "CreateRoom"))
                {
                    transaction.Start();
                    JtTransaction.HandleError(transaction);
                    // Each room is placed from a seed's UV on the room's level, one on each side
                    // of the dividing line.
                    Room room1 = Doc.Create.NewRoom(level, points.First().GetUV());
                    Room room2 = Doc.Create.NewRoom(level, points.Last().GetUV());
                    rooms.Add(room1);
                    rooms.Add(room2);
                    transaction.Commit();
                }
                List<List<Curve>> lists = new List<List<Curve>>();
                foreach (Room room in rooms)
                {
                    // The outlines are moved back by 9999 along Y so they match the original
                    // position.
                    List<Curve> roomCurves = JtCurve.MoveCurves(JtRoom.GetCurve(room).MergeCollection(),
                        XYZ.BasisY.Negate(),9999);
                    XYZ point=JtElement.GetPoint(room);
                    // The key is the room's location point shifted back by 9999 so its distance to
                    // the door is measured in the original position.
                    XYZ _point = new XYZ(point.X,point.Y-9999,point.Z);
                    dictionary.Add(_point, roomCurves);
                }
                transactionGroup.RollBack();
            }
            // Sorting by distance to the door labels the nearer part 下 and the farther part 上. For
            // example, distances 3 and 8 give the distance-3 part as 下.
            dictionary = dictionary.OrderBy(x => x.Key.DistanceTo(doorPoint)).ToDictionary(y => y.Key, y => y.Value);
            keyValuePairs.Add("下", dictionary.First().Value);
            keyValuePairs.Add("上", dictionary.Last().Value);
            return keyValuePairs;
        }

        /// <summary>
        /// Returns two points at the curve's midpoint, each offset by lenght along opposite
        /// directions, and maps each point to its offset vector. The curve must be a Line, since
        /// its direction is read through a cast. With a line from (0,0) to (10,0), lenght 0.1 and a
        /// quarter-turn vector of (0,1), the result is (5,0.1) mapped to (0,1) and (5,-0.1) mapped
        /// to (0,-1).
        /// </summary>
        public static Dictionary<XYZ, XYZ> CreatePointByLine(Curve curve,double lenght)
        {
            Dictionary<XYZ, XYZ> keyValuePairs = new Dictionary<XYZ, XYZ>();
            XYZ point = curve.Evaluate(0.5, true);
            XYZ direction = (curve as Line).Direction;
            XYZ newVector=JtXYZ.GetRoteOration(direction, Math.PI /2);
            XYZ _point1 = point + newVector * lenght;
            XYZ _point2 = point + newVector.Negate() * lenght;
            keyValuePairs.Add(_point1, newVector);
            keyValuePairs.Add(_point2, newVector.Negate());
            return keyValuePairs;
        }

        /// <summary>
        /// Sets each item's resultCurve to the curves of its result whose major equals the given
        /// one. When several results match, the last one wins, and when none match, resultCurve is
        /// left as it was. The same list is modified in place and returned.
        /// </summary>
        public static List<RouteGenerationInfo> GetWaterRoomPolygonsByMajor(
            List<RouteGenerationInfo> routeGenerationInfos,
            string major)
        {
            foreach(RouteGenerationInfo item in routeGenerationInfos)
            {
                foreach (RouteGenerationResultInfo _m in item.routeGenerationResultInfos)
                {
                    if (_m.major != null && !_m.major.Equals("") && _m.major.Equals(major))
                    {
                        item.resultCurve = _m.curves;
                    }
                }
            }
            return routeGenerationInfos;
        }

        /// <summary>
        /// Returns the first room in list order that contains the point, or null. IsPointInRoom
        /// also checks height, so the point's Z must fall inside the room.
        /// </summary>
        public static Room GetRoomByPoint(XYZ point, List<Room> rooms)
        {
            Room room = null;
            foreach (Room _room in rooms)
            {
                if (_room.IsPointInRoom(point))
                {
                    room = _room;
                    break;
                }
            }
            return room;
        }

        /// <summary>
        /// 获取一个点的所有房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static List<Room> GetRoomsByPoint(Document Doc, XYZ point)
        {
            // Builds a vertical segment at the point's XY from -20000 mm to 200000 mm, converted
            // to feet. The filter then collects spatial elements whose bounding boxes cross it,
            // which yields every room stacked at that plan position across the levels in that
            // range.
            List<Room> rooms = new List<Room>();
            XYZ minPoint = new XYZ(point.X, point.Y, -JtUnitConversion.MmToFoot(20000));
            XYZ maxPoint = new XYZ(point.X, point.Y, JtUnitConversion.MmToFoot(200000));

            Outline outline = new Outline(minPoint, maxPoint);
            BoundingBoxIntersectsFilter boundingBoxContainsPointFilter = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector collector = new FilteredElementCollector(Doc);
            IList<Element> collectorElements = collector.OfClass(typeof(SpatialElement)).WherePasses(boundingBoxContainsPointFilter).ToElements();
            foreach (Element element in collectorElements)
            {
                if (element is Room)
                {
                    Room room = element as Room;
                    // Rooms with zero area are skipped before the containment test.
                    if (room.Area == 0)
                    {
                        continue;
                    }
                    XYZ point1 = JtElement.GetPoint(room);
                    // The point is moved to the room's own location height because IsPointInRoom
                    // also tests Z. For example, a point (3, 4, 0) is tested at (3, 4, 30) against
                    // a room located at Z 30.
                    XYZ _point = new XYZ(point.X, point.Y, point1.Z);
                    if (room.IsPointInRoom(_point))
                    {
                        rooms.Add(element as Room);
                    }
                }
            }
            return rooms;
        }
    }
}
