/*
 * Extension and helper methods for Revit Room elements: reading names, boundary loops, bounding
 * walls and openings, linked and neighbouring rooms, the floor hit by a ray, and creating,
 * tagging, centring and deleting rooms. Several geometry queries build throwaway elements (copied
 * walls, boundary lines, temporary rooms) inside a TransactionGroup and then roll it back, so only
 * the computed curves survive and the model is left unchanged. Boundary-based methods start from
 * Room.GetBoundarySegments, which yields one list per loop, and most keep that loop-per-list
 * shape. Most name predicates test the ROOM_NAME text from GetName against fixed substrings, in a
 * Room form and a string form that apply the same rule. Methods that edit the model open their own
 * transactions, so they must be called while no other transaction is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitExpand;
using Autodesk.Revit.DB.Structure;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 房间扩展扩展
    /// </summary>
    public static class JtRoom
    {
        #region 信息获取
        /// <summary>
        /// 获取房间名称
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static string GetName(this Room room)
        {
            // The ROOM_NAME parameter text is returned as stored. Every Room-based name predicate
            // below calls this and then runs Contains or Equals on the result.
            string name = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();
            return name;
        }
        /// <summary>
        /// 获取视图中的所有的房间
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static List<Room> GetRooms(this Document doc, ViewPlan viewPlan = null)
        {
            // Without a plan view the collector scans the whole document. With one, only rooms
            // visible in that view pass. RoomFilter lets only Room elements through, so the Cast
            // below holds, and an empty list comes back when nothing matches.
            RoomFilter roomFilter = new RoomFilter();
            FilteredElementCollector collector = null;
            if (viewPlan == null)
            {
                collector = new FilteredElementCollector(doc);
            }
            else
            {
                collector = new FilteredElementCollector(doc, viewPlan.Id);
            }
            List<Room> rooms = collector.WherePasses(roomFilter).ToElements().Cast<Room>().ToList();

            return rooms;
        }

        /// <summary>
        /// 获取房间范围内的所有构件
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<ElementId> GetAllElements(this Room room, Document Doc)
        {
            // Ids are gathered in two passes. The first takes family instances whose geometry
            // intersects the room's solid. The second takes windows and doors that are hosted on
            // the walls bounding the room and are visible in the room's plan view.
            List<ElementId> eleIds = new List<ElementId>();

            ViewPlan viewPlan = room.GetViewPlan(Doc);

            // Only the first Solid in the room geometry is used. The loop stops there, so any
            // later solids take no part in the intersection test.
            GeometryElement geometryElement = room.get_Geometry(new Options());
            Solid solidRoom = null;
            foreach (GeometryObject geometryObj in geometryElement)
            {
                solidRoom = geometryObj as Solid;
                if (solidRoom != null)
                {
                    break;
                }
            }
            FilteredElementCollector collector = new FilteredElementCollector(Doc);
            collector.OfClass(typeof(FamilyInstance));
            // ElementIntersectsSolidFilter keeps family instances whose geometry touches the room
            // solid, so items standing inside the room are picked up even though they are not tied
            // to the boundary.
            collector.WherePasses(new ElementIntersectsSolidFilter(solidRoom));
            eleIds.AddRange(collector.ToElementIds());

            // Bounding walls are taken from every boundary loop and reduced to ids. Each wall then
            // drives one window query and one door query in the room's plan view.
            List<ElementId> wallIds = JtElementId.MergeCollection(GetBoundsIsWall(room, Doc)).Select(x => x.Id).ToList();
            foreach (ElementId wallId in wallIds)
            {
                // Windows are matched by Host id, so only openings hosted on a boundary wall
                // count. Window ids are appended as found, while door ids below are added only
                // when not yet listed.
                List<ElementId> windowIds = new FilteredElementCollector(Doc, viewPlan.Id).OfCategory(BuiltInCategory.OST_Windows).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.Host.Id == wallId).Select(x => x.Id).ToList();
                eleIds.AddRange(windowIds);
                List<ElementId> doorIds = new FilteredElementCollector(Doc, viewPlan.Id).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.Host.Id == wallId).Select(x => x.Id).ToList();

                // A door is added only if absent, so a door already caught by the solid
                // intersection pass is not listed twice.
                doorIds.ForEach(x =>
                {
                    if (!eleIds.Contains(x))
                    {
                        eleIds.Add(x);
                    }
                });
            }

            return eleIds;
        }
        /// <summary>
        /// 获取房间内的家具
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static RevitRoomFurnitrue GetFurnitures(this Room room, Document Doc)
        {
            // Every id from GetAllElements comes from a query limited to FamilyInstance, so the
            // as-cast yields instances rather than nulls. The furniture object receives the room
            // together with that full list of instances.
            List<ElementId> allIds = room.GetAllElements(Doc);

            RevitRoomFurnitrue item = new RevitRoomFurnitrue(room, allIds.Select(x => Doc.GetElement(x) as FamilyInstance).ToList());

            return item;
        }

        /// <summary>
        /// 获取房间边界所在墙体的门窗
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetDoorWindows(this Room room, Document Doc)
        {
            // An opening belongs to the room when its ToRoom or its FromRoom is this room. ToRoom
            // is tested first, and a match skips the FromRoom test, so each opening is added at
            // most once. The method returns null rather than an empty list when nothing matches,
            // and GetWallAndCurve tests for that null.
            List<FamilyInstance> familys = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            ViewPlan viewPlan = room.GetViewPlan(Doc);

            BuiltInCategory[] builCats = { BuiltInCategory.OST_Windows, BuiltInCategory.OST_Doors };
            // JtFilter.GetFilter collects the windows and doors in the room's plan view. The Cast
            // expects every collected element to be a FamilyInstance.
            List<FamilyInstance> filters = JtFilter.GetFilter(Doc, builCats, viewPlan.Id).Cast<FamilyInstance>().ToList();
            foreach (FamilyInstance ff in filters)
            {
                var outRoom = ff.ToRoom;  //进入此房间
                // A door that leads from room A into room B has ToRoom B and FromRoom A, so it is
                // listed for both rooms.
                if (outRoom != null) { if (outRoom.Id.Equals(roomId)) { familys.Add(ff); continue; } }
                var inRoom = ff.FromRoom;
                if (inRoom != null) { if (inRoom.Id.Equals(roomId)) { familys.Add(ff); continue; } else { } } else { }   //出发房间
            }
            // Callers must check for null here, unlike GetDoors, which returns an empty list.
            if (familys.Count > 0) { return familys; } else { return null; };
        }
        /// <summary>
        /// 获取房间边界所在墙体的门窗
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetDoorWindows(this Room room, List<FamilyInstance> doorWindows)
        {
            // Applies the same ToRoom/FromRoom rule to a list the caller supplies, so one
            // collection of openings can be filtered against many rooms without a new query each
            // time. It also returns null when nothing matches.
            List<FamilyInstance> familys = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            foreach (FamilyInstance ff in doorWindows)
            {
                var outRoom = ff.ToRoom;  //进入此房间
                if (outRoom != null) { if (outRoom.Id.Equals(roomId)) { familys.Add(ff); continue; } }
                var inRoom = ff.FromRoom;
                if (inRoom != null) { if (inRoom.Id.Equals(roomId)) { familys.Add(ff); continue; } else { } } else { }   //出发房间
            }
            if (familys.Count > 0) { return familys; } else { return null; };
        }

        public static List<FamilyInstance> GetWindows(this Room room, Document Doc)
        {
            // Window-only version of the ToRoom/FromRoom match, limited to the room's plan view.
            // It returns null when the room has no matching window.
            List<FamilyInstance> windows = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            ViewPlan viewPlan = room.GetViewPlan(Doc);

            BuiltInCategory[] builCats = { BuiltInCategory.OST_Windows };
            List<FamilyInstance> filters = JtFilter.GetFilter(Doc, builCats, viewPlan.Id).Cast<FamilyInstance>().ToList();
            foreach (FamilyInstance ff in filters)
            {
                var outRoom = ff.ToRoom;  //进入此房间
                if (outRoom != null) { if (outRoom.Id.Equals(roomId)) { windows.Add(ff); continue; } }
                var inRoom = ff.FromRoom;
                if (inRoom != null) { if (inRoom.Id.Equals(roomId)) { windows.Add(ff); continue; } else { } } else { }   //出发房间
            }
            if (windows.Count > 0) { return windows; } else { return null; };
        }
        public static List<FamilyInstance> GetWindows(this Room room, List<FamilyInstance> windows)
        {
            // Filters a supplied list of windows with the same rule and returns null when none
            // belongs to the room.
            List<FamilyInstance> windows_list = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            foreach (FamilyInstance ff in windows)
            {
                var outRoom = ff.ToRoom;  //进入此房间
                if (outRoom != null) { if (outRoom.Id.Equals(roomId)) { windows_list.Add(ff); continue; } }
                var inRoom = ff.FromRoom;
                if (inRoom != null) { if (inRoom.Id.Equals(roomId)) { windows_list.Add(ff); continue; } else { } } else { }   //出发房间
            }
            if (windows_list.Count > 0) { return windows_list; } else { return null; };
        }
        public static List<FamilyInstance> GetDoors(this Room room, Document Doc)
        {
            // Door version of the ToRoom/FromRoom match. Unlike the window and door-and-window
            // methods, it returns an empty list rather than null when no door matches, so callers
            // can iterate the result directly.
            List<FamilyInstance> doors = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            ViewPlan viewPlan = room.GetViewPlan(Doc);

            BuiltInCategory[] builCats = { BuiltInCategory.OST_Doors };
            List<FamilyInstance> filters = JtFilter.GetFilter(Doc, builCats, viewPlan.Id).Cast<FamilyInstance>().ToList();
            foreach (FamilyInstance ff in filters)
            {
                var outRoom = ff.ToRoom; //进入此房间
                if (outRoom != null) { if (outRoom.Id.Equals(roomId)) { doors.Add(ff); continue; } }
                var inRoom = ff.FromRoom;
                if (inRoom != null) { if (inRoom.Id.Equals(roomId)) { doors.Add(ff); continue; } else { } } else { }   //出发房间
            }
            return doors;
        }
        public static List<FamilyInstance> GetDoors(this Room room, List<FamilyInstance> doors)
        {
            // Same door rule over a supplied list. It also returns an empty list when no door
            // matches.
            List<FamilyInstance> doors_list = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            foreach (FamilyInstance ff in doors)
            {
                var outRoom = ff.ToRoom; //进入此房间
                if (outRoom != null) { if (outRoom.Id.Equals(roomId)) { doors_list.Add(ff); continue; } }
                var inRoom = ff.FromRoom;
                if (inRoom != null) { if (inRoom.Id.Equals(roomId)) { doors_list.Add(ff); continue; } else { } } else { }   //出发房间
            }
            return doors_list;
        }
        public static List<List<Wall>> GetBoundsIsWall(this Room room, Document Doc)
        {
            // The result has one inner list per boundary loop, in the order GetBoundarySegments
            // gives them. A segment whose element is not a Wall is dropped, including one with an
            // invalid id, for which GetElement finds nothing. A loop bounded only by other
            // elements still adds an empty list in its slot, so loop indexes stay aligned with
            // GetBoundarySegments.
            List<List<Wall>> bounds_list = new List<List<Wall>>();

            IList<IList<BoundarySegment>> boundaryList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());

            foreach (List<BoundarySegment> item in boundaryList)
            {
                List<Wall> walls = new List<Wall>();
                foreach (BoundarySegment info in item)
                {
                    Element telm = Doc.GetElement(info.ElementId);
                    if (telm is Wall)
                    {
                        Wall wall = telm as Wall;
                        walls.Add(wall);
                    }
                }
                bounds_list.Add(walls);
            }
            return bounds_list;
        }

        public static List<List<ElementId>> GetBoundsId(this Room room)
        {
            // Every boundary element id is kept per loop, walls and lines alike. Ids are not
            // de-duplicated, so a wall that bounds a loop in two segments appears twice in that
            // loop's list.
            List<List<ElementId>> bounds_list = new List<List<ElementId>>();

            IList<IList<BoundarySegment>> boundaryList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());

            foreach (List<BoundarySegment> item in boundaryList)
            {
                List<ElementId> id_list = new List<ElementId>();
                foreach (BoundarySegment info in item)
                {
                    // A segment not tied to any element reports id -1, the value of
                    // InvalidElementId. It is skipped so that callers never call GetElement on it.
                    if (info.ElementId.IntegerValue.Equals(-1))
                    {
                        continue;//出错原因，公司内部有个房间边界为-1
                    }

                    id_list.Add(info.ElementId);
                }
                bounds_list.Add(id_list);
            }
            return bounds_list;
        }
        /// <summary>
        /// 获取房间边界墙体及线
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<Dictionary<Wall, Curve>> GetWallAndCurve(this Room room, Document Doc)
        {
            // The doors and windows of the room are deleted first, so the boundary is read as it
            // would be without them. Then the whole TransactionGroup is rolled back, which
            // restores the deleted openings.
            List<Dictionary<Wall, Curve>> dics = new List<Dictionary<Wall, Curve>>();
            using (TransactionGroup transGroup = new TransactionGroup(Doc, "TransactionGroup"))
            {
                transGroup.Start();
                List<FamilyInstance> fas = room.GetDoorWindows(Doc);
                // GetDoorWindows returns null when the room has no door or window. In that case
                // the delete transaction is skipped and the boundary is read as it stands.
                if (fas != null)
                {
                    using (Transaction trans = new Transaction(Doc, "Transaction"))
                    {
                        trans.Start();
                        JtTransaction.HandleError(trans);
                        Doc.Delete(fas.Select(x => x.Id).ToList());
                        trans.Commit();
                    }
                }

                IList<IList<BoundarySegment>> boundaryList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());

                foreach (List<BoundarySegment> item in boundaryList)
                {
                    var dic = new Dictionary<Wall, Curve>();
                    List<ElementId> eleIds = new List<ElementId>();
                    foreach (BoundarySegment info in item)
                    {
                        Element element = Doc.GetElement(info.ElementId);
                        if (element is Wall)
                        {
                            Wall wall = element as Wall;
                            // A wall can bound one loop in several segments. Only the curve of its
                            // first segment is kept, because Dictionary.Add would throw on the
                            // repeated Wall key.
                            if (eleIds.Contains(wall.Id))
                            {
                                continue;
                            }
                            // The segment curve is cloned, so the dictionary holds its own copy of
                            // the geometry, independent of the boundary data, once the group is
                            // rolled back.
                            Curve curve = info.GetCurve().Clone();
                            dic.Add(wall, curve);
                            eleIds.Add(wall.Id);
                        }
                    }
                    dics.Add(dic);
                }

                // RollBack undoes every transaction committed inside the group, including the
                // deletion of the openings. The Wall keys still refer to walls that exist, because
                // walls were never deleted.
                transGroup.RollBack();
            }
            return dics;
        }
        public static List<List<XYZ>> GetBoundaryIntersection(this Room room, Document Doc)
        {
            // For each loop, every pair of boundary elements whose location curves are both lines
            // gives at most one point. A parallel pair goes through GetParallelLinesPoint and any
            // other pair through GetIntersectionPoint, and null results are dropped. With four ids
            // the pairs are (0,3), (0,2), (0,1), (1,3), (1,2) and (2,3), six in all.
            List<List<XYZ>> xyzs = new List<List<XYZ>>();

            List<List<ElementId>> bounds_id = room.GetBoundsId();
            foreach (var item in bounds_id)
            {
                var ponitBag = new List<XYZ>();
                // For n ids the two loops visit n(n-1)/2 pairs, each only once, because j runs
                // from the end down to just past i.
                for (int i = 0; i < item.Count; i++)
                {
                    for (int j = item.Count - 1; j > i; j--)
                    {

                        Element i_element = Doc.GetElement(item[i]);
                        Element j_element = Doc.GetElement(item[j]);

                        Curve i_curve = JtElement.GetCurve(i_element);
                        Curve j_curve = JtElement.GetCurve(j_element);
                        // Pairs that involve an arc or another non-line curve add nothing, so
                        // curved walls never contribute corner points.
                        if (i_curve is Line && j_curve is Line)
                        {
                            var l1 = JtCurve.GetLine(i_curve);
                            var l2 = JtCurve.GetLine(j_curve);
                            XYZ ponit = null;
                            if (JtLine.IsParallel(l1, l2))
                            {
                                ponit = JtLine.GetParallelLinesPoint(JtCurve.GetLine(i_curve), JtCurve.GetLine(j_curve));
                            }
                            else
                            {
                                ponit = JtLine.GetIntersectionPoint(JtCurve.GetLine(i_curve), JtCurve.GetLine(j_curve));
                            }
                            if (ponit != null)
                            {
                                ponitBag.Add(ponit);
                            }

                        }
                    }
                }
                xyzs.Add(ponitBag);
            }

            return xyzs;
        }
        /// <summary>
        /// 获取大房间
        /// </summary>
        /// <param name="rooms_list"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<List<Room>> GetMergeRoom(this List<Room> rooms_list, Document Doc)
        {
            //第一步
            Dictionary<Room, List<ElementId>> room_modelCurves = new Dictionary<Room, List<ElementId>>();
            // Groups rooms that are linked through shared ModelLine boundaries. Step one maps each
            // room to the ModelLine ids on its boundary. Step two lists, for every room, the rooms
            // sharing one of those lines. Step three merges the lists of consecutive rooms that
            // share a member. Step four drops a merged list that shares a room with the list
            // before it. The steps below are traced for rooms A, B and C, where A shares a line
            // with B and B shares one with C.
            foreach (Room item in rooms_list)
            {
                List<ElementId> modelCurves = new List<ElementId>();

                IList<IList<BoundarySegment>> boundaryList = item.GetBoundarySegments(new SpatialElementBoundaryOptions());
                foreach (List<BoundarySegment> info in boundaryList)
                {
                    foreach (BoundarySegment bs in info)
                    {
                        // A segment without an element carries InvalidElementId. It is skipped
                        // before GetElement is called.
                        if (bs.ElementId == ElementId.InvalidElementId)
                        {
                            continue;//出错原因，公司内部有个房间边界为-1
                        }
                        // Only boundary elements that are ModelLine count. Walls and other
                        // elements never link two rooms in this method.
                        ModelLine telm = Doc.GetElement(bs.ElementId) as ModelLine;
                        if (telm != null)
                        {
                            modelCurves.Add(telm.Id);
                        }
                    }
                }
                // A room bounded only by walls has no ModelLine. It is left out here and therefore
                // never appears in any returned group.
                if (modelCurves.Count == 0)
                {
                    continue;
                }

                room_modelCurves.Add(item, modelCurves);
            }

            //第二步

            List<List<Room>> rooms_list_1 = new List<List<Room>>();
            // For each room, every other room that shares at least one ModelLine id is added
            // together with the room itself, once per neighbour. Taking the keys in the order A,
            // B, C gives A:[B,A], B:[A,B,C,B] and C:[B,C]. A room with no neighbour gets an empty
            // list, which keeps its slot.
            foreach (Room item in room_modelCurves.Keys)
            {
                List<Room> close_room = new List<Room>();
                List<ElementId> element_list = room_modelCurves[item];
                foreach (Room _item in room_modelCurves.Keys)
                {
                    if (item.Id == _item.Id)
                    {
                        continue;
                    }
                    bool isClose = false;
                    List<ElementId> _element_list = room_modelCurves[_item];
                    foreach (ElementId m in _element_list)
                    {
                        // The check stops at the first shared id, so two rooms that share several
                        // lines are still paired only once for each room.
                        if (element_list.Contains(m))
                        {
                            close_room.Add(_item);
                            close_room.Add(item);
                            isClose = true;
                            break;
                        }
                    }
                    if (isClose)
                    {
                        continue;
                    }
                }
                rooms_list_1.Add(close_room);
            }

            List<List<Room>> rooms_list_2 = new List<List<Room>>();
            // Each list is compared only with the next one. Both are first de-duplicated in place,
            // and this also edits the lists held in rooms_list_1. The inner loops walk j downward,
            // so RemoveAt never skips an item still to be checked. When any room is in both lists,
            // both lists are appended to rms_l once for every matching pair.
            for (int index = 0; index < rooms_list_1.Count; index++)
            {
                List<ElementId> element_list_all = new List<ElementId>();
                List<Room> rms_l = new List<Room>();
                // The last list has no successor, so rms_l stays empty for it and nothing is added
                // at that index.
                if (index != rooms_list_1.Count - 1)
                {
                    List<Room> rms_current = rooms_list_1[index];
                    List<Room> rms_next = rooms_list_1[index + 1];

                    for (int i = 0; i < rms_current.Count; i++)
                    {
                        for (int j = rms_current.Count - 1; j > i; j--)
                        {
                            if (rms_current[i].Id == rms_current[j].Id)
                            {
                                rms_current.RemoveAt(j);
                            }
                        }
                    }
                    for (int i = 0; i < rms_next.Count; i++)
                    {
                        for (int j = rms_next.Count - 1; j > i; j--)
                        {
                            if (rms_next[i].Id == rms_next[j].Id)
                            {
                                rms_next.RemoveAt(j);
                            }
                        }
                    }

                    for (int i = 0; i < rms_current.Count; i++)
                    {
                        for (int j = 0; j < rms_next.Count; j++)
                        {
                            if (rms_current[i].Id == rms_next[j].Id)
                            {
                                rms_l.AddRange(rms_current);
                                rms_l.AddRange(rms_next);
                            }
                        }
                    }
                }
                // rms_l is de-duplicated before it is kept. In the example, index 0 compares [B,A]
                // with [A,B,C]. That gives two matches, so both lists are appended twice, and the
                // result reduces to [B,A,C]. Index 1 compares [A,B,C] with [B,C] and yields
                // [A,B,C].
                if (rms_l.Count > 0)
                {
                    List<ElementId> t2 = new List<ElementId>();
                    for (int i = 0; i < rms_l.Count; i++)
                    {
                        for (int j = rms_l.Count - 1; j > i; j--)
                        {
                            if (rms_l[i].Id == rms_l[j].Id)
                            {
                                rms_l.RemoveAt(j);
                            }
                        }
                    }
                    foreach (var item in rms_l)
                    {
                        t2.Add(item.Id);
                    }
                    rooms_list_2.Add(rms_l);
                }
            }

            // A merged list is removed when it shares any room with the list just before it. In
            // the example, [A,B,C] shares rooms with [B,A,C] and is removed, which leaves the
            // single group [[B,A,C]].
            for (int i = 0; i < rooms_list_2.Count; i++)
            {
                if (i == rooms_list_2.Count - 1)
                {

                }
                else
                {
                    List<Room> rms_current = rooms_list_2[i];
                    List<Room> rms_next = rooms_list_2[i + 1];
                    for (int m = 0; m < rms_current.Count; m++)
                    {
                        for (int n = 0; n < rms_next.Count; n++)
                        {
                            if (rms_current[m].Id == rms_next[n].Id)
                            {
                                rooms_list_2.Remove(rms_next);
                                break;
                            }
                        }
                    }
                }
            }

            return rooms_list_2;
        }
        /// <summary>
        /// 获取大房间外围边界线
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static List<List<Curve>> GetMergeRoomCurve(this List<Room> rooms, Document Doc, ViewPlan viewPlan)
        {
            // For each merged group: collect the location curves of the members' wall and
            // model-curve boundaries, and build a temporary large room from the curves
            // GetGroupLine returns. Then redraw the collected curves as room boundary lines offset
            // along Y, read the large room's model-curve boundaries, and draw those back in place
            // as detail curves. Finally delete the temporary room, lines and group. Each step is
            // committed, and the detail curves from the last step stay in the active view.
            List<List<Room>> merge_rooms = rooms.GetMergeRoom(Doc);

            List<List<Curve>> listCurves = new List<List<Curve>>();
            foreach (List<Room> item in merge_rooms)
            {
                List<Curve> lastCurves = new List<Curve>();

                List<Room> unitRooms = item;
                // An empty group leaves lastCurves empty, but the list is still added. Index i of
                // the result therefore matches index i of the groups from GetMergeRoom.
                if (unitRooms.Count > 0)
                {
                    List<Curve> room_curves = new List<Curve>();
                    foreach (Room _item in unitRooms)
                    {
                        IList<IList<BoundarySegment>> boundaryList = _item.GetBoundarySegments(new SpatialElementBoundaryOptions());
                        foreach (List<BoundarySegment> info in boundaryList)
                        {
                            foreach (BoundarySegment bs in info)
                            {
                                // Each segment's element is tested both as Wall and as ModelCurve.
                                // Its curve from JtElement.GetCurve is added for either kind, and
                                // any other kind of boundary element is ignored.
                                Wall telm1 = Doc.GetElement(bs.ElementId) as Wall;
                                if (telm1 != null)
                                {
                                    room_curves.Add(JtElement.GetCurve(telm1));
                                }
                                ModelCurve telm = Doc.GetElement(bs.ElementId) as ModelCurve;
                                if (telm != null)
                                {
                                    room_curves.Add(JtElement.GetCurve(telm));
                                }
                            }
                        }
                    }

                    //生成线组
                    Group group = null;
                    // GetGroupLine returns curves mapped to the element ids that carry them and
                    // sets group through the ref parameter. The group is ungrouped at the end, so
                    // it must be non-null by then.
                    Dictionary<Curve, ElementId> groupCurve = JtWall.GetGroupLine(Doc, viewPlan, ref group);

                    //生成多个组成一个大房间边界
                    CurveArray curveArray = new CurveArray();

                    List<Curve> curves_list = new List<Curve>();
                    // The same curves go into the CurveArray used for the boundary lines and into
                    // curves_list, which is searched below for a point at which to place the new
                    // room.
                    foreach (KeyValuePair<Curve, ElementId> keyValue in groupCurve)
                    {
                        curveArray.Append(keyValue.Key);
                        curves_list.Add(keyValue.Key);
                    }

                    //生成大房间，删除多个房间
                    Room _room = null;
                    ModelCurveArray modelCurveArray = null;
                    using (Transaction trans0 = new Transaction(Doc, "创建大房间"))
                    {
                        trans0.Start();
                        JtTransaction.HandleError(trans0);
                        // The boundary lines are created on the active view's SketchPlane in the
                        // active view. Their ModelCurveArray is kept for two purposes: to tell
                        // these lines apart from the large room's other boundaries, and to delete
                        // them at the end.
                        modelCurveArray = Doc.Create.NewRoomBoundaryLines(
                            Doc.ActiveView.SketchPlane, curveArray, Doc.ActiveView);

                        // The first curve is taken out of the list. The rest are searched for one
                        // whose start point (isSingularity true) or end point (false) lies within
                        // 0.001 of that first curve's start point p, and the first hit wins.
                        Curve curve = curves_list.First();
                        curves_list.Remove(curve);
                        XYZ p = curve.GetEndPoint(0);
                        Curve _curve = null;

                        bool isSingularity = true;
                        foreach (var item1 in curves_list)
                        {
                            if (item1.GetEndPoint(0).DistanceTo(p) < 0.001)
                            {
                                _curve = item1;
                                isSingularity = true;
                                break;
                            }

                            if (item1.GetEndPoint(1).DistanceTo(p) < 0.001)
                            {
                                _curve = item1;
                                isSingularity = false;
                                break;
                            }
                        }

                        XYZ xyzAve = null;
                        if (_curve != null)
                        {
                            // Points near the shared corner on both curves (0.01, or 0.99 when the
                            // touching curve shares its end point) are taken; the midpoint of the
                            // line between them is used as the room location.
                            XYZ pointRe = curve.Evaluate(0.01, true);
                            XYZ pointEx = _curve.Evaluate(isSingularity ? 0.01 : 0.99, true);
                            // Worked example: take a first curve from (0,0) to (10,0) and a
                            // touching curve from (0,5) to (0,0). Here isSingularity is false, so
                            // the two points are (0.1,0) and (0,0.05). The room point is their
                            // midpoint (0.05,0.025), just inside the corner.
                            Line line = Line.CreateBound(pointRe, pointEx);
                            xyzAve = line.Evaluate(0.5, true);
                        }
                        // xyzAve is set only when a touching curve is found; the room is placed
                        // at that point on the active view's level.
                        _room = Doc.Create.NewRoom(Doc.ActiveView.GenLevel, new UV(xyzAve.X, xyzAve.Y));
                        // After the room is placed, the elements GetGroupLine produced are deleted
                        // in the same transaction, before the commit.
                        foreach (ElementId elementId in groupCurve.Values)
                        {
                            Doc.Delete(elementId);
                        }
                        trans0.Commit();
                    }
                    //生成大房间，获取边界线
                    ModelCurveArray modelCurveArray_1 = null;
                    List<Curve> details_curves = new List<Curve>();
                    List<ElementId> ids = new List<ElementId>();

                    using (Transaction trans1 = new Transaction(Doc, "DelDrawLine"))
                    {
                        trans1.Start();
                        JtTransaction.HandleError(trans1);
                        // Each collected wall or model curve is drawn as a detail curve in the
                        // active view and moved 131.23359580052494 along Y. Its moved curve is
                        // read back and the helper's id saved. The last step moves its results by
                        // the same amount along negative Y.
                        foreach (Curve cv in room_curves)
                        {
                            DetailCurve detceil_cv = Doc.Create.NewDetailCurve(Doc.ActiveView, cv);
                            ElementTransformUtils.MoveElement(Doc, detceil_cv.Id, new XYZ(0, 131.23359580052494, 0));
                            details_curves.Add(JtElement.GetCurve(detceil_cv));
                            ids.Add(detceil_cv.Id);
                        }
                        trans1.Commit();

                        //生成边界
                        trans1.Start();
                        JtTransaction.HandleError(trans1);
                        CurveArray details_curves_array = new CurveArray();
                        details_curves.ForEach(x => details_curves_array.Append(x));
                        modelCurveArray_1 = Doc.Create.NewRoomBoundaryLines(Doc.ActiveView.SketchPlane, details_curves_array, Doc.ActiveView);
                        foreach (ElementId elementId in ids)
                        {
                            Doc.Delete(elementId);
                        }
                        trans1.Commit();
                    }

                    //获取一与房间相连的
                    List<ModelCurve> modelCurves = new List<ModelCurve>();
                    // Of the large room's boundary segments, only those backed by a ModelCurve are
                    // kept. The lines created from the group curves (modelCurveArray) are then
                    // removed from that list, and repeated ids are dropped, leaving the other
                    // model curves that bound the room.
                    IList<IList<BoundarySegment>> roomBoundaryList = _room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                    foreach (List<BoundarySegment> info in roomBoundaryList)
                    {
                        foreach (BoundarySegment bs in info)
                        {
                            ModelCurve telm = Doc.GetElement(bs.ElementId) as ModelCurve;
                            if (telm != null)
                            {
                                modelCurves.Add(telm);
                            }
                        }
                    }

                    //排除里面本身就有的线
                    List<ModelCurve> except_modelCurves = new List<ModelCurve>();
                    foreach (ModelCurve item1 in modelCurves)
                    {
                        foreach (ModelCurve m in modelCurveArray)
                        {
                            if (item1.Id.Equals(m.Id))
                            {
                                except_modelCurves.Add(item1);
                            }
                        }
                    }
                    foreach (ModelCurve item1 in except_modelCurves)
                    {
                        modelCurves.Remove(item1);
                    }

                    // Same in-place de-duplication by id as in GetMergeRoom: j walks downward, so
                    // RemoveAt does not shift items still to be compared.
                    for (int i = 0; i < modelCurves.Count; i++)
                    {
                        for (int j = modelCurves.Count - 1; j > i; j--)
                        {
                            if (modelCurves[i].Id == modelCurves[j].Id)
                            {
                                modelCurves.RemoveAt(j);
                            }
                        }
                    }

                    //删除房间，转移线
                    List<Curve> curves = new List<Curve>();
                    // The remaining curves are redrawn as detail curves in the active view and
                    // moved back by 131.23359580052494 along negative Y. The curves read from them
                    // form this group's result.
                    foreach (ModelCurve m in modelCurves)
                    {
                        curves.Add(JtElement.GetCurve(m));
                    }
                    using (Transaction trans = new Transaction(Doc, "Curve"))
                    {
                        trans.Start();
                        JtTransaction.HandleError(trans);
                        foreach (Curve cv in curves)
                        {
                            DetailCurve detceil_cv = Doc.Create.NewDetailCurve(Doc.ActiveView, cv);
                            ElementTransformUtils.MoveElement(Doc, detceil_cv.Id, new XYZ(0, -131.23359580052494, 0));
                            lastCurves.Add(JtElement.GetCurve(detceil_cv));
                        }
                        trans.Commit();
                    }
                    List<Room> judgeRooms = new List<Room>();
                    judgeRooms.Add(_room);
                    // The temporary room is removed through Delete, which also runs the
                    // schedule-based clean-up. Then both sets of room boundary lines are deleted,
                    // and the group from GetGroupLine is ungrouped.
                    Delete(judgeRooms, Doc);

                    using (Transaction trans = new Transaction(Doc, "DelCurve"))
                    {
                        trans.Start();
                        JtTransaction.HandleError(trans);
                        foreach (ModelCurve m in modelCurveArray)
                        {
                            Doc.Delete(m.Id);
                        }
                        foreach (ModelCurve m in modelCurveArray_1)
                        {
                            Doc.Delete(m.Id);
                        }
                        group.UngroupMembers();
                        trans.Commit();
                    }
                }

                listCurves.Add(lastCurves);
            }
            return listCurves;
        }

        /// <summary>
        /// 获取房间边界线
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<List<Curve>> GetCurve(this Room room)
        {
            // Returns the raw segment curves per loop, with no filtering by element type, so
            // walls, lines and element-less segments all contribute. GetBounds uses the curve
            // count of these loops to choose between them.
            List<List<Curve>> listCurves = new List<List<Curve>>();
            IList<IList<BoundarySegment>> boundaryList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (List<BoundarySegment> item in boundaryList)
            {
                List<Curve> curves = new List<Curve>();
                foreach (BoundarySegment info in item)
                {
                    curves.Add(info.GetCurve());
                }
                listCurves.Add(curves);
            }
            return listCurves;
        }
        public static List<List<ModelCurve>> GetModelCurve(this Room room, Document Doc)
        {
            // Keeps, per loop, only the segments whose element is a ModelCurve. The same-space and
            // adjoining-room searches match rooms by these curves, so walls never link rooms
            // there.
            List<List<ModelCurve>> boundaryList0 = new List<List<ModelCurve>>();
            IList<IList<BoundarySegment>> boundaryList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (List<BoundarySegment> item in boundaryList)
            {
                List<ModelCurve> curves = new List<ModelCurve>();
                foreach (BoundarySegment info in item)
                {
                    Element telm = Doc.GetElement(info.ElementId);
                    ModelCurve wall = telm as ModelCurve;
                    if (wall != null)
                    {
                        curves.Add(wall);
                    }
                }
                boundaryList0.Add(curves);
            }
            return boundaryList0;
        }
        /// <summary>
        /// 最大范围碎片墙
        /// </summary>
        /// <param name="unitRooms">统计目标房间集合</param>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static List<Curve> GetMaxBounds(this List<Room> unitRooms, Document Doc, ViewPlan viewPlan)
        {
            // Starts from the outline of unitRooms computed by GetBounds. It then looks for other
            // rooms in the view whose location point lies inside that outline, and if there are
            // any, their own outline curves are appended to the same list. The result can
            // therefore hold two outlines one after the other rather than one merged loop.
            List<Curve> boundsPoint = GetBounds(unitRooms, Doc, viewPlan);
            // The ids of the given rooms are excluded, so a room is never tested against the
            // outline it helped form.
            List<ElementId> alwasIds = unitRooms.Select(x => x.Id).ToList();
            // Only the Room elements among the view's spatial elements are kept.
            List<Room> hasRooms = JtFilter.GetFilter(Doc, new Type[] { typeof(SpatialElement) }, viewPlan.Id).OfType<Room>().Where(x => !JtElementId.IsContains(alwasIds, x.Id)).ToList();
            List<Room> closeRooms = new List<Room>();
            foreach (Room room in hasRooms)
            {
                if (JtXYZ.IsInPolygon(room.GetPoint(), boundsPoint, false))
                {
                    closeRooms.Add(room);
                }
            }
            if (closeRooms.Count > 0)
            {
                List<Curve> hasCurves = GetBounds(closeRooms, Doc, viewPlan);
                boundsPoint.AddRange(hasCurves);
            }
            else
            {

            }
            return boundsPoint;
        }
        /// <summary>
        /// 统计一组房间边界
        /// </summary>
        /// <param name="unitRooms"></param>
        /// <returns></returns>
        private static List<Curve> GetBounds(List<Room> unitRooms, Document Doc, ViewPlan viewPlan)
        {
            // The boundary elements of all rooms are copied 9999 along the Y axis and grouped.
            // Four room boundary lines then form a square slightly larger than the group's
            // bounding box. A room placed between the box and the square gets the square as one
            // loop and the outline of the copies as another. That outline is shifted 9999 along
            // BasisY, the same distance as the copy offset. Rolling back the TransactionGroup
            // removes the copies, lines and room.
            List<ElementId> bounds = new List<ElementId>();
            foreach (Room room in unitRooms)
            {
                bounds.AddRange(JtElementId.MergeCollection(room.GetBoundsId()));
            }
            // unitRooms must hold at least one room, because First throws on an empty list. The
            // first room's location point alone sets the copy offset.
            XYZ xyz1 = unitRooms.First().GetPoint();
            XYZ xyz2 = xyz1.GetExtendPoint(XYZ.BasisY, 9999);
            List<Curve> curves = new List<Curve>();
            using (TransactionGroup transGroup = new TransactionGroup(Doc, "TransactionGroup"))
            {
                transGroup.Start();
                Room unitRoom = null;
                List<ElementId> copys = new List<ElementId>();
                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    JtTransaction.HandleError(trans);
                    copys = ElementTransformUtils.CopyElements(Doc, bounds, xyz2.GetMoveVector(xyz1)).ToList();
                    trans.Commit();
                }

                Group group = null;
                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    group = Doc.Create.NewGroup(copys);
                    // The group is moved 0.0032808398950131233 along X and straight back within
                    // one transaction, so its net position is unchanged.
                    ElementTransformUtils.MoveElement(Doc, group.Id, new XYZ(0.0032808398950131233, 0, 0));
                    ElementTransformUtils.MoveElement(Doc, group.Id, new XYZ(-0.0032808398950131233, 0, 0));
                    trans.Commit();
                }

                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    JtTransaction.HandleError(trans);

                    // Both bounding-box corners are taken at the box's top Z. This gives the four
                    // plan corners: max, max_1 (min X, max Y), min, and min_1 (max X, min Y).
                    XYZ max = group.get_BoundingBox(viewPlan).Max;
                    double z = max.Z;
                    XYZ min = group.get_BoundingBox(viewPlan).Min;
                    min = new XYZ(min.X, min.Y, z);
                    XYZ max_1 = new XYZ(min.X, max.Y, z);
                    XYZ min_1 = new XYZ(max.X, min.Y, z);
                    // The four vectors point diagonally outward at 45 degrees, with about 0.7071
                    // in X and Y and signs per quadrant. Each corner is extended by 10 along its
                    // own vector, giving ext1 to ext4 outside the box on every side.
                    XYZ pt1 = new XYZ(0.707106781186698, 0.707106781186397, 0);
                    XYZ pt2 = new XYZ(-0.707106781186548, 0.707106781186548, 0);
                    XYZ pt3 = new XYZ(-0.707106781186547, -0.707106781186547, 0);
                    XYZ pt4 = new XYZ(0.707106781186397, -0.707106781186698, 0);

                    double dou = 10;
                    XYZ ext1 = max.GetExtendPoint(pt1, dou);
                    XYZ ext2 = max_1.GetExtendPoint(pt2, dou);
                    XYZ ext3 = min.GetExtendPoint(pt3, dou);
                    XYZ ext4 = min_1.GetExtendPoint(pt4, dou);

                    List<XYZ> allPoints = new List<XYZ> { ext1, ext2, ext3, ext4 };

                    CurveArray roomLines = new CurveArray();
                    // For each i, the inner loop stops at the first j greater than i, which is i +
                    // 1. The segments are therefore ext1–ext2, ext2–ext3 and ext3–ext4, and the
                    // last index closes the square with ext4–ext1.
                    for (int i = 0; i < allPoints.Count; i++)
                    {
                        if (i == allPoints.Count - 1)
                        {
                            Line lineBound = Line.CreateBound(allPoints[allPoints.Count - 1], allPoints[0]);

                            roomLines.Append(lineBound);
                            break;
                        }
                        for (int j = 0; j < allPoints.Count; j++)
                        {
                            if (j > i)
                            {
                                Line lineBound = Line.CreateBound(allPoints[i], allPoints[j]);

                                roomLines.Append(lineBound);
                                break;
                            }
                        }
                    }
                    ModelCurveArray _modelCurveArray = Doc.Create.NewRoomBoundaryLines(viewPlan.SketchPlane, roomLines, viewPlan);

                    // The room is placed at the point JtCurve.GetEvaluate gives on the short
                    // diagonal from the box corner max to ext1. That segment lies in the band
                    // between the copied elements and the square.
                    XYZ centrePoint = JtCurve.GetEvaluate(Line.CreateBound(max, ext1));
                    UV uv = new UV(centrePoint.X, centrePoint.Y);

                    unitRoom = Doc.Create.NewRoom(viewPlan.GenLevel, uv);

                    trans.Commit();
                }
                // When the first loop has exactly four curves, it is treated as the square and the
                // last loop is used. Otherwise the first loop is used.
                List<List<Curve>> boundsCurvs = GetCurve(unitRoom);
                if (boundsCurvs.First().Count == 4)
                {
                    curves = JtCurve.MoveCurves(boundsCurvs.Last(), XYZ.BasisY, 9999);
                }
                else
                {
                    curves = JtCurve.MoveCurves(boundsCurvs.First(), XYZ.BasisY, 9999);
                }
                // RollBack discards the copies, group, lines and room. curves was computed before
                // this, so the geometry it holds is still returned.
                transGroup.RollBack();
            }
            return curves;
        }
        /// <summary>
        /// 设置对应关系
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="curves"></param>
        /// <param name="rooms"></param>
        /// <returns></returns>
        private static Dictionary<Curve, ElementId> GetCorrespondence(Document Doc, List<Curve> curves, List<Room> rooms)
        {
            // Maps each input curve to the first room, in list order, that has a boundary element
            // whose location curve JtCurve.IsEqual matches at tolerance 0.01. A curve that matches
            // no room is left out. A curve that matches several rooms keeps only the first,
            // because both loops stop at the first match.
            Dictionary<Curve, ElementId> curveDic = new Dictionary<Curve, ElementId>();
            foreach (Curve curve in curves)
            {
                foreach (Room room in rooms)
                {
                    List<ElementId> ids = new List<ElementId>();
                    // The boundary ids are rebuilt for every curve and room pair, so the cost
                    // grows with curves × rooms × boundary elements.
                    room.GetBoundsId().ForEach(x => ids.AddRange(x));

                    bool isEqual = false;
                    foreach (ElementId id in ids)
                    {
                        Curve curveRe = JtElement.GetCurve(Doc.GetElement(id));

                        if (JtCurve.IsEqual(curveRe, curve, 0.01))
                        {
                            curveDic.Add(curve, room.Id);
                            isEqual = true;
                            break;
                        }
                    }
                    if (isEqual)
                    {
                        break;
                    }
                }
            }
            return curveDic;
        }
        /// <summary>
        /// 获取房间在视图平面的楼板
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="room"></param>
        /// <param name="view3D"></param>
        /// <returns></returns>
        public static Floor GetFloor(this Room room, Document Doc, View3D view3D, XYZ direction)
        {
            // A ray is cast from the room's location point in the given direction through view3D,
            // and only Floor elements can be hit. One floor can be hit several times, so the
            // nearest proximity per id is kept and the smallest of those wins. For example, hits
            // on floor 7 at 3.0 and 1.2 and on floor 9 at 2.0 reduce to 7→1.2 and 9→2.0, and floor
            // 7 is returned.
            ElementClassFilter filter = new ElementClassFilter(typeof(Floor));

            ReferenceIntersector refIntersector = new ReferenceIntersector(filter, FindReferenceTarget.Element, view3D);

            Element element = null;
            IList<ReferenceWithContext> floorByRay_b = refIntersector.Find(room.GetPoint(), direction);
            // No hit at all returns null, as does the unlikely case of an empty dictionary or an
            // id that no longer resolves.
            if (floorByRay_b.Count.Equals(0))
            {
                return null;
            }
            else
            {
                Dictionary<ElementId, double> dic = new Dictionary<ElementId, double>();
                foreach (ReferenceWithContext item in floorByRay_b)
                {
                    Element e = Doc.GetElement(item.GetReference());
                    // Each element can be hit several times along the ray; the nearest hit per
                    // id is kept.
                    if (!dic.ContainsKey(e.Id) || item.Proximity < dic[e.Id])
                        dic[e.Id] = item.Proximity;
                }
                if (dic.Count.Equals(0))
                {
                    return null;
                }
                else
                {
                    dic = dic.OrderBy(entiy => entiy.Value).ToDictionary(pair => pair.Key, pair => pair.Value);

                    element = Doc.GetElement(dic.First().Key);
                    if (element == null)
                    {
                        return null;
                    }
                    else
                    {
                        return element as Floor;
                    }
                }
            }
        }
        /// <summary>
        /// 获取房间同空间的房间
        /// </summary>
        /// <param name="baseRoom"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<Room> GetInTheSameSpaceRoom(this Room baseRoom, Document Doc, List<Room> rooms)
        {
            // Finds every room linked to baseRoom through a chain of shared model curves. Each
            // directly matching room is added and then expanded by the private recursive
            // GetAdjoiningRooms, with currentRooms acting as the visited list so that no room is
            // added twice. If base A shares a curve with B, and B shares one with C, the result is
            // [B, C]. A baseRoom with no model curves yields an empty list.
            List<Room> currentRooms = new List<Room>();

            List<ModelCurve> model_curves = JtElementId.MergeCollection(baseRoom.GetModelCurve(Doc));
            if (model_curves.Count > 0)
            {
                ElementId baseId = baseRoom.Id;
                // baseRoom is removed from the candidates, so it never appears in its own result.
                rooms = rooms.Where(n => !n.Id.IsEquals(baseId)).ToList();//排除本身

                Dictionary<Room, List<ModelCurve>> room_modelCurves = new Dictionary<Room, List<ModelCurve>>();

                foreach (Room item in rooms)
                {
                    List<ModelCurve> _model_curves = JtElementId.MergeCollection(item.GetModelCurve(Doc));
                    room_modelCurves.Add(item, _model_curves);
                }

                foreach (ModelCurve item in model_curves)
                {
                    foreach (var item1 in room_modelCurves)
                    {
                        Room key = item1.Key;
                        List<ModelCurve> value = item1.Value;

                        //循环记录，直接跳出
                        if (currentRooms.IsContains(key))
                        {
                            // A room already reached, directly or through the recursion, is
                            // skipped here. This keeps both the result and the recursion free of
                            // repeats.
                            continue;
                        }

                        if (value.IsContains(item))
                        {
                            currentRooms.Add(key);
                            // The recursion adds to the same currentRooms list that this loop
                            // checks, so rooms found at any depth are skipped by later iterations.
                            GetAdjoiningRooms(Doc, key, room_modelCurves, ref currentRooms);
                        }
                    }
                }
            }
            return currentRooms;
        }

        /// <summary>
        /// 获取同空间边界
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<Curve> GetSameSpaceRoomBound(this List<Room> rooms, Document Doc)
        {
            // The walls bounding all given rooms are copied 9999 along Y, and one room is placed
            // in the copy at the offset of the first room's point. That room's boundary is
            // returned shifted 9999 along negative Y. Only walls are copied, so lines between the
            // rooms do not split the new room, and the outline covers them as one space. The group
            // is rolled back, and rooms must not be empty because First is called.
            List<Curve> roomBound = new List<Curve>();

            List<ElementId> ids = new List<ElementId>();
            foreach (Room item in rooms)
            {
                ids.AddRange(JtElementId.MergeCollection(item.GetBoundsIsWall(Doc)).Select(x => x.Id));
            }

            Room baseRoom = rooms.First();
            XYZ xyz1 = baseRoom.GetPoint();

            double ten = 9999;
            XYZ xyz2 = xyz1.GetExtendPoint(XYZ.BasisY, ten);
            XYZ moveVector = xyz1.GetMoveVector(xyz2);
            using (TransactionGroup transGroup = new TransactionGroup(Doc, "TransactionGroup"))
            {
                transGroup.Start();

                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    JtTransaction.HandleError(trans);

                    ElementTransformUtils.CopyElements(Doc, ids, moveVector);
                    trans.Commit();
                }
                // ids is cleared after the copy, and the ids of the copies are not kept, because
                // the rollback removes the copies anyway.
                ids.Clear();

                Room unitRoom = null;
                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    JtTransaction.HandleError(trans);
                    // The room is placed on baseRoom's Level at xyz2, the first room's point after
                    // the offset, so it falls inside the copied walls at the place where that room
                    // was.
                    unitRoom = Doc.Create.NewRoom(baseRoom.Level, xyz2.GetUV());
                    trans.Commit();
                }
                // All boundary loops of the new room are flattened into one list before the shift
                // back, so inner loops are mixed in with the outer loop.
                roomBound = JtElementId.MergeCollection(unitRoom.GetCurve()).MoveCurves(XYZ.BasisY.Negate(), ten);

                transGroup.RollBack();
            }

            return roomBound;
        }
        /// <summary>
        /// 获取临近的房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="baseRoom"></param>
        /// <param name="room_modelCurves"></param>
        /// <param name="closeRooms"></param>
        private static void GetAdjoiningRooms(Document Doc, Room baseRoom, Dictionary<Room, List<ModelCurve>> room_modelCurves, ref List<Room> closeRooms)
        {
            // Depth-first walk from baseRoom. For each of its model curves, any room in
            // room_modelCurves that holds the same curve and is not yet in closeRooms is added and
            // then walked from in turn. Because closeRooms is checked before adding, no room is
            // visited twice and the recursion ends even when rooms form a ring.
            List<ModelCurve> model_curves = JtElementId.MergeCollection(baseRoom.GetModelCurve(Doc));
            ElementId baseId = baseRoom.Id;

            foreach (ModelCurve item in model_curves)
            {
                foreach (var item1 in room_modelCurves)
                {
                    Room key = item1.Key;
                    //排除本身
                    if (key.Id.IsEquals(baseId))
                    {
                        continue;
                    }

                    //循环记录，直接跳出
                    if (closeRooms.IsContains(key))
                    {
                        continue;
                    }

                    List<ModelCurve> value = item1.Value;

                    if (value.IsContains(item))
                    {
                        closeRooms.Add(key);
                        // The recursive call runs before the outer loops continue. A room found
                        // deep in the chain is therefore already in closeRooms when a later curve
                        // of baseRoom would reach it again.
                        GetAdjoiningRooms(Doc, key, room_modelCurves, ref closeRooms);
                    }
                    else
                    {

                    }
                }
            }
        }
        /// <summary>
        /// 获取接壤的房间
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<Room> GetAdjoiningRooms(this Room room, Document Doc, List<Room> openRooms)
        {
            // Returns the rooms in openRooms that share at least one model curve with room. A
            // neighbour is added once for every curve it shares, so a room with two shared curves
            // appears twice. Only direct neighbours are returned; GetInTheSameSpaceRoom gives the
            // chained set.
            List<Room> roomAdj = new List<Room>();

            List<ModelCurve> modelCurves = JtElementId.MergeCollection(room.GetModelCurve(Doc)).ToList();

            foreach (ModelCurve item in modelCurves)
            {
                foreach (Room item1 in openRooms)
                {
                    if (room.Id.Equals(item1.Id))
                    {
                        continue;
                    }
                    // The neighbour's curves are read again for every curve of room, so the
                    // boundary query runs curves × rooms times.
                    List<ModelCurve> curve = JtElementId.MergeCollection(item1.GetModelCurve(Doc)).ToList();

                    if (curve.IsContains(item))
                    {
                        roomAdj.Add(item1);
                    }
                }
            }
            return roomAdj;
        }
        /// <summary>
        /// 获取垂直视图范围（x,y,z）内的房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static List<Room> GetVerticalRooms(Document Doc, XYZ point)
        {
            // A vertical segment through the point's X and Y, from MmToFoot(20000) below zero to
            // MmToFoot(200000) above, forms the outline for a bounding-box filter. Rooms on any
            // level whose box spans that X and Y become candidates. Each candidate is then tested
            // with the point moved to the room's own location Z, because IsPointInRoom checks a 3D
            // point.
            List<Room> rooms = new List<Room>();

            XYZ _0_point = new XYZ(point.X, point.Y, -JtUnitConversion.MmToFoot(20000));
            XYZ _1_point = new XYZ(point.X, point.Y, JtUnitConversion.MmToFoot(200000));
            Outline outline = new Outline(_0_point, _1_point);

            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);

            FilteredElementCollector fec = new FilteredElementCollector(Doc);

            IList<Element> spatialElements = fec.OfClass(typeof(SpatialElement)).WherePasses(filter).ToElements();

            foreach (Element item in spatialElements)
            {
                if (item is Room)
                {
                    Room _item = item as Room;
                    // Rooms reporting zero area are skipped. In Revit this is the case for
                    // unplaced or unenclosed rooms, which have no footprint to test.
                    if (_item.Area == 0)
                    {
                        continue;
                    }
                    XYZ xyz = _item.GetPoint();
                    XYZ _xyz = new XYZ(point.X, point.Y, xyz.Z);
                    if (_item.IsPointInRoom(_xyz))
                    {
                        rooms.Add(item as Room);
                    }
                }
            }
            return rooms;
        }
        /// <summary>
        /// 判断房间反回的点是否在房间里面
        /// </summary>
        /// <param name="room"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsPointInRoomZ(this Room room, XYZ point)
        {
            // Only X and Y of the point matter: Z is replaced by the room location's Z. A point
            // directly above or below the room's footprint therefore counts as inside.
            point = new XYZ(point.X, point.Y, room.GetPoint().Z);
            bool r = true;
            if (room.IsPointInRoom(point))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        /// <summary>
        /// 比较房间名称是否符合
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsMeetsRoomName(string name)
        {
            bool isright = false;
            // A name matches when it contains any listed entry or is itself contained in one. A
            // name containing 卧 matches by the first test. A short name such as 客 matches by the
            // second, because 客厅 contains it. Single capitals such as S and F make any name
            // containing them match.
            List<string> rooms = new List<string> {"客厅","起居室","玄关","卧","书房","卫","餐厅","厨",
                "阳台","储藏","杂物","梯","前室","门厅","机房","间","QD","RD","DJ","S","SJ","F","FJ","PYJ","PFJ","井","电","水"
                ,"大厅","大堂","廊","上","下","居委会","商"};

            foreach (string item in rooms)
            {
                if (name.Contains(item) || item.Contains(name))
                {
                    isright = true;
                    break;
                }
            }
            return isright;
        }
        /// <summary>
        /// //判断房间是否存在
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsContains(this List<Room> rooms, Room room)
        {
            // Rooms are compared by Id, not by reference, so two Room objects fetched separately
            // for the same element count as the same room.
            foreach (Room item in rooms)
            {
                if (item.Id.Equals(room.Id))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 房间判断
        /// <summary>
        /// 判断是否为房屋内的主要空间：阳台、起居室、厨房、卧室
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static bool IsHouseRoom(this Room room)
        {
            // True when any of ten name tests matches: IsCloakRoom, IsBalcony, IsStudy,
            // IsWashRoom, IsEntrance, IsBathroom, IsRestaurant, IsKitchen, IsBedroom and
            // IsLivingRoom. IsCorridor, IsAisle, IsStaircase, IsLobby, IsElevatorHall, IsFrontRoom
            // and the private IsHallway take no part.
            string roomName = GetName(room);

            if (IsCloakRoom(roomName) || IsBalcony(roomName) || IsStudy(roomName) || IsWashRoom(roomName)
                || IsEntrance(roomName) || IsBathroom(roomName) || IsRestaurant(roomName) || IsKitchen(roomName)
                || IsBedroom(roomName) || IsLivingRoom(roomName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否为房屋内的主要空间：阳台、起居室、厨房、卧室
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static bool IsHouseRoom(this string roomName)
        {
            // Same ten tests as the Room overload, applied directly to a name string.
            if (IsCloakRoom(roomName) || IsBalcony(roomName) || IsStudy(roomName) || IsWashRoom(roomName)
                 || IsEntrance(roomName) || IsBathroom(roomName) || IsRestaurant(roomName) || IsKitchen(roomName)
                 || IsBedroom(roomName) || IsLivingRoom(roomName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否为衣帽间
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static bool IsCloakRoom(this Room room)
        {
            string roomName = GetName(room);
            // A substring test on 衣, so any name containing that character matches, wherever it
            // appears.
            if (roomName.Contains("衣"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsCloakRoom(this string roomName)
        {
            if (roomName.Contains("衣"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在阳台
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsBalcony(this Room room)
        {
            string roomName = GetName(room);
            // A substring test on 阳台, so longer names that include it also match.
            if (roomName.Contains("阳台"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsBalcony(this string roomName)
        {
            if (roomName.Contains("阳台"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在书房
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsStudy(this Room room)
        {
            string roomName = GetName(room);
            // An exact match only. A name with any extra text around 书房 does not match, unlike the
            // Contains-based tests.
            if (roomName.Equals("书房"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsStudy(this string roomName)
        {
            if (roomName.Equals("书房"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在盥洗室
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsWashRoom(this Room room)
        {
            string roomName = GetName(room);
            // An exact match on 盥洗室. Names that merely contain it do not count.
            if (roomName.Equals("盥洗室"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsWashRoom(this string roomName)
        {
            if (roomName.Equals("盥洗室"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在走廊
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private static bool IsHallway(this Room room)
        {
            string roomName = GetName(room);
            // Either substring, 走廊 or 过道, makes the name match. This test is private and not used
            // by IsHouseRoom.
            if (roomName.Contains("走廊") || roomName.Contains("过道"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private static bool IsHallway(this string roomName)
        {
            if (roomName.Contains("走廊") || roomName.Contains("过道"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在玄关
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsEntrance(this Room room)
        {
            string roomName = GetName(room);
            if (roomName.Contains("玄关"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsEntrance(this string roomName)
        {
            if (roomName.Contains("玄关"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在卫生间
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsBathroom(this Room room)
        {
            bool r;
            string roomName = GetName(room);
            // Any name containing 卫 matches. IsHouseRoom and IsMeetsRoomName also rely on that
            // character.
            if (roomName.Contains("卫"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        public static bool IsBathroom(this string roomName)
        {
            bool r;
            if (roomName.Contains("卫"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        /// <summary>
        /// 判断是否存在餐厅
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsRestaurant(this Room room)
        {
            bool r;
            string roomName = GetName(room);
            // Any name containing 餐 counts.
            if (roomName.Contains("餐"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        public static bool IsRestaurant(this string roomName)
        {
            bool r;
            if (roomName.Contains("餐"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        /// <summary>
        /// 判断是否存在厨房
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsKitchen(this Room room)
        {
            bool r;
            string roomName = GetName(room);
            // Any name containing 厨 counts.
            if (roomName.Contains("厨"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        public static bool IsKitchen(this string roomName)
        {
            bool r;
            if (roomName.Contains("厨"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        /// <summary>
        /// 判断是否存在卧室
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsBedroom(this Room room)
        {
            bool r;
            string roomName = GetName(room);
            // A name matches when it contains 卧 anywhere or equals 儿童房 exactly. A longer name that
            // only contains 儿童房 does not match by the second rule.
            if (roomName.Contains("卧") || roomName.Equals("儿童房"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        public static bool IsBedroom(this string roomName)
        {
            bool r;
            if (roomName.Contains("卧") || roomName.Equals("儿童房"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        /// <summary>
        /// 判断是否存在起居室
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsLivingRoom(this Room room)
        {
            bool r;
            string roomName = GetName(room);
            // Exact match on either 客厅 or 起居室. A name that merely contains one of them does not
            // count here, although IsMeetsRoomName accepts it.
            if (roomName.Equals("客厅") || roomName.Equals("起居室"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        public static bool IsLivingRoom(this string roomName)
        {
            bool r;
            if (roomName.Equals("客厅") || roomName.Equals("起居室"))
            {
                r = true;
            }
            else
            {
                r = false;
            }
            return r;
        }
        /// <summary>
        /// 判断是否走道
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsCorridor(this Room room)
        {
            string roomName = GetName(room);
            // Any name containing 廊 matches. Every name containing 走廊 therefore passes this test
            // as well as IsHallway.
            if (roomName.Contains("廊"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsCorridor(this string roomName)
        {
            if (roomName.Contains("廊"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsAisle(this Room room)
        {
            string roomName = GetName(room);
            // Any name containing 道 matches, which includes every name containing 过道.
            if (roomName.Contains("道"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsAisle(this string roomName)
        {
            if (roomName.Contains("道"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否楼梯
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsStaircase(this Room room)
        {
            string roomName = GetName(room);
            // Needs 楼梯间, LT or lt in the name and no 前室. For example, 楼梯间前室 fails because of 前室,
            // while 1号楼梯间 passes.
            if ((roomName.Contains("楼梯间") || roomName.Contains("LT") || roomName.Contains("lt")) && roomName.Contains("前室") == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsStaircase(this string roomName)
        {
            if ((roomName.Contains("楼梯间") || roomName.Contains("LT") || roomName.Contains("lt")) && roomName.Contains("前室") == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否门厅
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsLobby(this Room room)
        {
            string roomName = GetName(room);
            // A name containing 堂 or 门厅 matches.
            if (roomName.Contains("堂") || roomName.Contains("门厅"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsLobby(this string roomName)
        {
            if (roomName.Contains("堂") || roomName.Contains("门厅"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否电梯厅
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsElevatorHall(this Room room)
        {
            string roomName = GetName(room);
            // Any of the three substrings is enough to match.
            if (roomName.Contains("电梯厅") || roomName.Contains("候梯厅") || roomName.Contains("等候厅"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsElevatorHall(this string roomName)
        {
            if (roomName.Contains("电梯厅") || roomName.Contains("候梯厅") || roomName.Contains("等候厅"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否前室
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsFrontRoom(this Room room)
        {
            string roomName = GetName(room);
            // Needs 前室 and no 楼梯. Together with IsStaircase, a name such as 楼梯间前室 is neither a
            // staircase nor a front room, while 合用前室 is a front room.
            if (roomName.Contains("前室") && roomName.Contains("楼梯") == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool IsFrontRoom(this string roomName)
        {
            if (roomName.Contains("前室") && roomName.Contains("楼梯") == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断房间是否相邻
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool IsAdjacentRoom(Document Doc, Room room1, Room room2, out List<Wall> separatewalls)
        {
            //返回值
            bool isAjacent = false;

            //分隔墙集合
            separatewalls = new List<Wall>();

            //当前单元分隔墙
            List<Wall> roomwall = new List<Wall>();
            // Both rooms' bounding walls are flattened into one list each, and every wall of room1
            // is compared with every wall of room2.
            GetBoundsIsWall(room1, Doc).ForEach(x => roomwall.AddRange(x));

            List<Wall> roomwal2 = new List<Wall>();
            GetBoundsIsWall(room2, Doc).ForEach(x => roomwal2.AddRange(x));

            //对比
            foreach (Wall roWall_1 in roomwall)
            {
                //获取墙体
                Curve cutline = (roWall_1.Location as LocationCurve).Curve;
                //墙体厚度
                double wallthinkness = JtElement.GetParameter(Doc.GetElement(roWall_1.GetTypeId()) as WallType, "厚度").AsDouble();
                // Wall thickness comes from the wall type's 厚度 parameter, read through
                // JtElement.GetParameter. The sum of the two thicknesses is the distance limit
                // used below.
                foreach (Wall roWall_2 in roomwal2)
                {
                    //墙体厚度
                    double wallthinkness2 = JtElement.GetParameter(Doc.GetElement(roWall_2.GetTypeId()) as WallType, "厚度").AsDouble();

                    Curve cutline2 = (roWall_2.Location as LocationCurve).Curve;
                    //判断墙体是否前后墙的情况
                    if (JtXYZ.IsVectorsEqual(JtCurve.GetLine(cutline).Direction, XYZ.BasisY))
                    {
                        if (roWall_1.Id == roWall_2.Id)
                        {
                            isAjacent = true;
                            separatewalls.Add(roWall_1);
                        }
                        else if (JtXYZ.IsVectorsEqual(JtCurve.GetLine(cutline).Direction, JtCurve.GetLine(cutline2).Direction)
                            && JtLine.GetDistance(JtCurve.GetLine(cutline), JtCurve.GetLine(cutline2)) < wallthinkness + wallthinkness2)
                        {
                            isAjacent = true;
                            separatewalls.Add(roWall_2);
                            separatewalls.Add(roWall_1);
                        }
                        else
                        {

                        }
                    }
                    else
                    {

                    }
                }
            }
            return isAjacent;
        }
        #endregion

        #region 创建楼板
        /// <summary>
        /// 创建楼板
        /// </summary>
        /// <param name="lstInputRooms"></param>
        /// <param name="Doc"></param>
        /// <param name="curView"></param>
        /// <param name="catMessage"></param>
        /// <returns></returns>
        private static List<Floor> CreateFloor(this List<Room> lstInputRooms, Document Doc, ViewPlan viewPlan, FloorType floorType, out StringBuilder catMessage)
        {
            // Builds one floor per room from the outer boundary at wall core centres, after
            // reshaping its curves. Segments on outer walls are shifted, short gaps bridged,
            // collinear pieces merged, duplicates removed, and curves trimmed or extended to meet.
            // If LineGroupSorting throws on the result, the raw outline is tried first. An
            // exception in a room's processing is recorded in catMessage. A room whose floor
            // creation fails is dropped without a message, so floors can be shorter than
            // lstInputRooms.
            List<Floor> floors = new List<Floor>();
            catMessage = new StringBuilder();

            int count = 0;
            Level level = viewPlan.GenLevel;
            // GetOutWallIds gives the outer walls of the view. Boundary segments lying on these
            // walls get the offset handling further down.
            List<ElementId> outWallIds = JtWall.GetOutWallIds(Doc, viewPlan);

            Dictionary<int, Curve> wallLargreCurve = new Dictionary<int, Curve>();
            foreach (var eid in outWallIds)
            {
                if (wallLargreCurve.Keys.ToList().Exists(x => x == eid.IntegerValue))
                {
                    continue;
                }
                Wall wall = Doc.GetElement(eid) as Wall;
                Face face = null;
                if (face == null)
                {
                    continue;
                }
                IList<CurveLoop> curves = (face).GetEdgesAsCurveLoops();
                List<Curve> curves_set = curves[0].ToList();

                List<Curve> curve_0 = new List<Curve>();
                foreach (Curve curve in curves_set)
                {
                    if (curve.GetEndPoint(0).Z == curve.GetEndPoint(1).Z)
                    {
                        curve_0.Add(curve);
                    }
                }
                Curve curve_1 = curve_0[0];
                for (int i = 1; i < curve_0.Count; i++)
                {
                    if (curve_0[i].GetEndPoint(0).Z < curve_1.GetEndPoint(0).Z)
                    {
                        curve_1 = curve_0[i];
                    }
                }
                wallLargreCurve.Add(eid.IntegerValue, curve_1);
            }
            List<List<Curve>> allCurvesBag = new List<List<Curve>>();
            foreach (Room room in lstInputRooms)
            {
                count++;
                try
                {
                    // CoreCenter puts boundary segments on the wall core centre lines. Only the
                    // first loop returned is used, so any further loops add nothing to the floor.
                    SpatialElementBoundaryOptions opts = new SpatialElementBoundaryOptions()
                    { SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.CoreCenter };
                    IList<IList<BoundarySegment>> boudarySegments = room.GetBoundarySegments(opts);
                    List<Curve> allCurves = new List<Curve>();

                    //外围线
                    List<Curve> curves = new List<Curve>();
                    //取得房间外轮廓
                    IList<BoundarySegment> bs = boudarySegments.First();

                    foreach (BoundarySegment seg in bs)
                    {
                        // Each raw segment curve goes into curves, the fall-back outline, before
                        // any adjustment is applied to it.
                        Curve boundCurve = seg.GetCurve();
                        //外围线
                        curves.Add(boundCurve);

                        Element telm = Doc.GetElement(seg.ElementId);
                        double dou = 0.328083989501312;
                        if (telm is Wall)
                        {
                            dou = (telm as Wall).Width / 2d;
                        }
                        // A segment on an outer wall is adjusted against the curve stored for that
                        // wall in wallLargreCurve. A line is translated so that its point from
                        // JtCurve.GetEvaluate lands on the foot of the perpendicular to that
                        // curve. An arc bounded against an arc is rebuilt instead. Segments on
                        // other elements are kept as they are.
                        if (telm is Wall && outWallIds.Exists(s => s.IntegerValue == telm.Id.IntegerValue))
                        {
                            //如果需要内偏移处理
                            Curve _curve = wallLargreCurve[telm.Id.IntegerValue];
                            if (_curve.GetType() == typeof(Line))
                            {
                                var boundPoint = JtCurve.GetEvaluate(boundCurve);
                                var centrePoint = JtXYZ.GetFootOfPerpendicular(boundPoint, _curve.GetEndPoint(0), _curve.GetEndPoint(1));
                                var moveVector = centrePoint - boundPoint;
                                boundCurve = Line.CreateBound(boundCurve.GetEndPoint(0) + moveVector, boundCurve.GetEndPoint(1) + moveVector);
                            }
                            if (_curve.GetType() == typeof(Arc) && boundCurve.GetType() == typeof(Arc))
                            {
                                Arc arc = boundCurve as Arc;
                                var center = arc.Center;
                                var xyz0 = arc.GetEndPoint(0);
                                var xyz1 = arc.GetEndPoint(1);
                                var mid_xyz = JtArc.GetMidPoint(arc.GetEndPoint(0), arc.GetEndPoint(1), arc.Center, arc.Normal);

                                // Each arc point (x, y) is pushed outward from the coordinate
                                // origin: y becomes y·(1 + d/r), with d = 100/304.8 and r = √(x² +
                                // y²), and x is scaled by the same ratio. For (3, 4), r = 5 and d
                                // ≈ 0.328, giving about (3.197, 4.262). The new arc passes through
                                // the pushed start, end and mid points.
                                var y0 = ((xyz0.Y + xyz0.Y * 100 / 304.8 / Math.Sqrt(xyz0.X * xyz0.X + xyz0.Y * xyz0.Y)));
                                var x0 = ((xyz0.X * y0 / xyz0.Y));
                                XYZ xyz0_0 = new XYZ(x0, y0, xyz0.Z);

                                var y1 = (xyz1.Y + xyz1.Y * 100 / 304.8 / Math.Sqrt(xyz1.X * xyz1.X + xyz1.Y * xyz1.Y));
                                var x1 = (xyz1.X * y1 / xyz1.Y);
                                XYZ xyz1_1 = new XYZ(x1, y1, xyz1.Z);

                                var y2 = (mid_xyz.Y + mid_xyz.Y * 100 / 304.8 / Math.Sqrt(mid_xyz.X * mid_xyz.X + mid_xyz.Y * mid_xyz.Y));
                                var x2 = (mid_xyz.X * y2 / mid_xyz.Y);
                                XYZ _mid_xyz = new XYZ(x2, y2, mid_xyz.Z);

                                if (xyz0_0 != null && xyz1_1 != null && _mid_xyz != null)
                                    boundCurve = Arc.Create(xyz0_0, xyz1_1, _mid_xyz);
                            }
                        }

                        allCurves.Add(boundCurve);
                    }

                    //修正因为多墙问题导致的线重复
                    List<Curve> modifyCurves = new List<Curve>();
                    // Pairs where Intersect reports Subset are checked for a short gap. Identical
                    // curves (Equal) are skipped. Bridging lines found here go into modifyCurves
                    // and are appended only after the loop, so allCurves is not changed while it
                    // is being enumerated.
                    foreach (Curve tcv in allCurves)
                    {
                        XYZ p1 = tcv.GetEndPoint(0);
                        XYZ p2 = tcv.GetEndPoint(1);
                        foreach (Curve mcv in allCurves)
                        {
                            XYZ p3 = mcv.GetEndPoint(0);
                            XYZ p4 = mcv.GetEndPoint(1);
                            if (tcv.Intersect(mcv) == SetComparisonResult.Equal) continue;
                            if (tcv.Intersect(mcv) != SetComparisonResult.Subset) continue;

                            // Only endpoint pairs whose X and Y offsets are both above 0.001 go
                            // into distances, so pairs aligned on one axis never enter it. If some
                            // pairs are present and all exceed 1.6404199475065617, the pair of
                            // curves is skipped.
                            List<double> distances = new List<double>();
                            XYZ to_to = tcv.GetEndPoint(0) - mcv.GetEndPoint(0);
                            XYZ to_to_ = tcv.GetEndPoint(0) - mcv.GetEndPoint(1);
                            XYZ to_to__ = tcv.GetEndPoint(1) - mcv.GetEndPoint(0);
                            XYZ to_to___ = tcv.GetEndPoint(1) - mcv.GetEndPoint(1);
                            if (to_to.X > 0.001 && to_to.Y > 0.001 && to_to.Y > 0.001)
                                distances.Add(Line.CreateBound(tcv.GetEndPoint(0), mcv.GetEndPoint(0)).Length);
                            if (to_to_.X > 0.001 && to_to_.Y > 0.001 && to_to_.Y > 0.001)
                                distances.Add(Line.CreateBound(tcv.GetEndPoint(0), mcv.GetEndPoint(1)).Length);
                            if (to_to__.X > 0.001 && to_to__.Y > 0.001 && to_to__.Y > 0.001)
                                distances.Add(Line.CreateBound(tcv.GetEndPoint(1), mcv.GetEndPoint(0)).Length);
                            if (to_to___.X > 0.001 && to_to___.Y > 0.001 && to_to___.Y > 0.001)
                                distances.Add(Line.CreateBound(tcv.GetEndPoint(1), mcv.GetEndPoint(1)).Length);

                            //各种边结合起来都大于1.6404199475065617长度就退出
                            if (distances.Count > 0 && distances.Min() > 1.6404199475065617) continue;

                            //端点的距离集合
                            Dictionary<double, List<XYZ>> dic = new Dictionary<double, List<XYZ>>();
                            // Endpoint pairs more than 0.1 apart are keyed by their distance. When
                            // two pairs have exactly the same distance, only the first is kept.
                            if (tcv.GetEndPoint(0).DistanceTo(mcv.GetEndPoint(0)) > 1e-01)
                            {
                                double double_key = Line.CreateBound(tcv.GetEndPoint(0), mcv.GetEndPoint(0)).Length;
                                if (!dic.ContainsKey(double_key))
                                    dic.Add(double_key , new List<XYZ> { tcv.GetEndPoint(0), mcv.GetEndPoint(0) });
                            }
                            if (tcv.GetEndPoint(0).DistanceTo(mcv.GetEndPoint(1)) > 1e-01)
                            {
                                double double_key = Line.CreateBound(tcv.GetEndPoint(0), mcv.GetEndPoint(1)).Length;
                                if (!dic.ContainsKey(double_key))
                                    dic.Add(double_key, new List<XYZ> { tcv.GetEndPoint(0), mcv.GetEndPoint(1) });
                            }
                            if (tcv.GetEndPoint(1).DistanceTo(mcv.GetEndPoint(0)) > 1e-01)
                            {
                                double double_key = Line.CreateBound(tcv.GetEndPoint(1), mcv.GetEndPoint(0)).Length;
                                if (!dic.ContainsKey(double_key))
                                    dic.Add(double_key, new List<XYZ> { tcv.GetEndPoint(1), mcv.GetEndPoint(0) });
                            }
                            if (tcv.GetEndPoint(1).DistanceTo(mcv.GetEndPoint(1)) > 1e-01)
                            {
                                double double_key = Line.CreateBound(tcv.GetEndPoint(1), mcv.GetEndPoint(1)).Length;
                                if (!dic.ContainsKey(double_key))
                                    dic.Add(double_key, new List<XYZ> { tcv.GetEndPoint(1), mcv.GetEndPoint(1) });
                            }

                            // Only the closest endpoint pair is bridged, and only when it is under
                            // 0.39370078740157477. The bridge is kept when it is axis-aligned,
                            // with equal X or equal Y after rounding to five places, and shorter
                            // than 150.
                            if (dic.Keys.Min() < 0.39370078740157477)
                            {
                                Curve curve = Line.CreateBound(dic[dic.Keys.Min()][0], dic[dic.Keys.Min()][1]);
                                XYZ xyz1 = curve.GetEndPoint(0);
                                XYZ xyz2 = curve.GetEndPoint(1);
                                if (Math.Round(curve.GetEndPoint(0).X, 5) == Math.Round(curve.GetEndPoint(1).X, 5) || Math.Round(curve.GetEndPoint(0).Y, 5) == Math.Round(curve.GetEndPoint(1).Y, 5))
                                {
                                    if (curve.Length < 150d)
                                    {
                                        modifyCurves.Add(curve);
                                    }
                                }
                                else
                                {

                                }
                            }
                            else
                            {

                            }
                        }
                    }
                    modifyCurves.ForEach(c => { allCurves.Add(c); });

                    //补充在多数组头尾线添加
                    List<XYZ> points = new List<XYZ>();
                    // Every endpoint of every curve is gathered. An arc end that has fewer than
                    // two points within 0.0001 (the arc's own end counts as one) is joined by a
                    // line to the nearest listed point that is not the arc's other end and lies
                    // more than 0.01 away.
                    foreach (Curve m in allCurves)
                    {
                        points.Add(m.GetEndPoint(0));
                        points.Add(m.GetEndPoint(1));
                    }
                    var arcs = allCurves.Where(x => x.GetType() == typeof(Arc)).ToList().ConvertAll(x => x as Arc);
                    List<Curve> fendCurves = new List<Curve>();
                    foreach (Arc arc in arcs)
                    {
                        XYZ xyz1 = arc.GetEndPoint(0);
                        XYZ xyz2 = arc.GetEndPoint(1);

                        if (points.Where(x => x.DistanceTo(xyz1) < 0.0001).Count() < 2)
                        {
                            for (int i = 0; i < points.Count; i++)
                            {
                                XYZ xyz1_1 = points.OrderBy(x => x.DistanceTo(xyz1)).ToList()[i];
                                if (xyz1_1.DistanceTo(xyz2) < 0.00001)
                                {
                                    continue;
                                }
                                else
                                {
                                    if (xyz1_1.DistanceTo(xyz1) > 0.01)
                                    {
                                        fendCurves.Add(Line.CreateBound(xyz1_1, xyz1));
                                        break;
                                    }
                                }
                            }
                        }
                        if (points.Where(x => x.DistanceTo(xyz2) < 0.0001).Count() < 2)
                        {
                            for (int i = 0; i < points.Count; i++)
                            {
                                XYZ xyz2_1 = points.OrderBy(x => x.DistanceTo(xyz2)).ToList()[i];
                                if (xyz2_1.DistanceTo(xyz1) < 0.00001)
                                {
                                    continue;
                                }
                                else
                                {
                                    if (xyz2_1.DistanceTo(xyz2) > 0.01)
                                    {
                                        fendCurves.Add(Line.CreateBound(xyz2_1, xyz2));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    allCurves.AddRange(fendCurves);

                    //组成闭合集合
                    for (int count_curve = 0; count_curve < allCurves.Count + 2; count_curve++)
                    {
                        // Touching collinear lines are merged pairwise into one line. The outer
                        // loop repeats the scan Count + 2 times, counted against the list size at
                        // each check, so pairs created by earlier merges are picked up. Arcs are
                        // never merged here. Two curves touch when each has an endpoint within
                        // 0.01 of the other. A pair whose start and end points both match within
                        // 0.1 in the same order is skipped, which includes a curve compared with
                        // itself.
                        for (int j = 0; j < allCurves.Count; j++)
                        {
                            Curve curve_1 = allCurves[j];
                            if (curve_1.GetType() == typeof(Arc))
                            {
                                continue;

                            }
                            Line line_2 = Line.CreateBound(curve_1.GetEndPoint(0), curve_1.GetEndPoint(1));

                            for (int i = 0; i < allCurves.Count; i++)
                            {
                                Curve curve_2 = allCurves[i];
                                Line line_2_1 = Line.CreateBound(curve_2.GetEndPoint(0), curve_2.GetEndPoint(1));
                                if (curve_1.GetEndPoint(0).DistanceTo(curve_2.GetEndPoint(0)) < 0.1 &&
                                    curve_1.GetEndPoint(1).DistanceTo(curve_2.GetEndPoint(1)) < 0.1)
                                {
                                    continue;
                                }

                                if ((curve_1.Distance(curve_2.GetEndPoint(0)) < 0.01 ||
                                    curve_1.Distance(curve_2.GetEndPoint(1)) < 0.01) &&
                                    (curve_2.Distance(curve_1.GetEndPoint(0)) < 0.01 ||
                                    curve_2.Distance(curve_1.GetEndPoint(1)) < 0.01))
                                {
                                    //测量线的角度
                                    List<double> distances = new List<double>();
                                    // Collinearity is tested in both directions with tolerance
                                    // 0.0022965879265091863. It is cancelled when endpoint pairs
                                    // offset in both X and Y exist and all of them exceed
                                    // 1.6404199475065617.
                                    bool isCollinear = JtLine.IsCollinear(line_2, line_2_1, 0.0022965879265091863);
                                    bool isCollinear_1 = JtLine.IsCollinear(line_2_1, line_2, 0.0022965879265091863);
                                    XYZ to_to = line_2.GetEndPoint(0) - line_2_1.GetEndPoint(0);
                                    XYZ to_to_ = line_2.GetEndPoint(0) - line_2_1.GetEndPoint(1);
                                    XYZ to_to__ = line_2.GetEndPoint(1) - line_2_1.GetEndPoint(0);
                                    XYZ to_to___ = line_2.GetEndPoint(1) - line_2_1.GetEndPoint(1);
                                    XYZ to_to1 = line_2.GetEndPoint(0) - line_2.GetEndPoint(1);
                                    XYZ to_to2 = line_2_1.GetEndPoint(0) - line_2_1.GetEndPoint(1);
                                    if (to_to.X > 0.001 && to_to.Y > 0.001 && to_to.Y > 0.001)
                                        distances.Add(Line.CreateBound(line_2.GetEndPoint(0), line_2_1.GetEndPoint(0)).Length);
                                    if (to_to_.X > 0.001 && to_to_.Y > 0.001 && to_to_.Y > 0.001)
                                        distances.Add(Line.CreateBound(line_2.GetEndPoint(0), line_2_1.GetEndPoint(1)).Length);
                                    if (to_to__.X > 0.001 && to_to__.Y > 0.001 && to_to__.Y > 0.001)
                                        distances.Add(Line.CreateBound(line_2.GetEndPoint(1), line_2_1.GetEndPoint(0)).Length);
                                    if (to_to___.X > 0.001 && to_to___.Y > 0.001 && to_to___.Y > 0.001)
                                        distances.Add(Line.CreateBound(line_2.GetEndPoint(1), line_2_1.GetEndPoint(1)).Length);
                                    if (to_to1.X > 0.001 && to_to1.Y > 0.001 && to_to1.Y > 0.001)
                                        distances.Add(Line.CreateBound(line_2.GetEndPoint(0), line_2.GetEndPoint(1)).Length);
                                    if (to_to2.X > 0.001 && to_to2.Y > 0.001 && to_to2.Y > 0.001)
                                        distances.Add(Line.CreateBound(line_2_1.GetEndPoint(0), line_2_1.GetEndPoint(1)).Length);
                                    if (distances.Count > 0)
                                    {
                                        if (distances.Min() > 1.6404199475065617)
                                        {
                                            isCollinear = false;
                                            isCollinear_1 = false;
                                        }
                                    }

                                    if (isCollinear && isCollinear_1)
                                    {
                                        //测量线之间的距离
                                        //[0][0]
                                        double double_key_0_0 = curve_1.GetEndPoint(0).DistanceTo(curve_2.GetEndPoint(0));
                                        //[0][1]
                                        double double_key_0_1 = curve_1.GetEndPoint(0).DistanceTo(curve_2.GetEndPoint(1));
                                        //[1][0]
                                        double double_key_1_0 = curve_1.GetEndPoint(1).DistanceTo(curve_2.GetEndPoint(0));
                                        //[1][1]
                                        double double_key_1_1 = curve_1.GetEndPoint(1).DistanceTo(curve_2.GetEndPoint(1));

                                        //本线长度
                                        double double_key_0_0_1 = curve_1.GetEndPoint(0).DistanceTo(curve_1.GetEndPoint(1));
                                        //另一线长度
                                        double double_key_1_1_1 = curve_2.GetEndPoint(0).DistanceTo(curve_2.GetEndPoint(1));

                                        // The six values are the four cross-endpoint distances and
                                        // both lengths, and the largest picks the endpoints of the
                                        // merged line. For (0,0)–(5,0) and (5,0)–(8,0) the values
                                        // are 5, 8, 0, 3, 5 and 3, so the two lines become
                                        // (0,0)–(8,0).
                                        List<double> line_distances = new List<double>
                                        {
                                            double_key_0_0, double_key_0_1, double_key_1_0, double_key_1_1,
                                            double_key_0_0_1, double_key_1_1_1
                                        };

                                        // Keys are distances, so equal values share one entry, and
                                        // the first endpoint pair recorded for that value is the
                                        // one used.
                                        Dictionary<double, List<XYZ>> line_distances_ps =
                                            new Dictionary<double, List<XYZ>>();

                                        //提取端点信息
                                        //[0][0]
                                        if (!line_distances_ps.Keys.ToList().Exists(x => x == double_key_0_0))
                                            line_distances_ps.Add(double_key_0_0, new List<XYZ> { curve_1.GetEndPoint(0), curve_2.GetEndPoint(0) });
                                        //[0][1]
                                        if (!line_distances_ps.Keys.ToList().Exists(x => x == double_key_0_1))
                                            line_distances_ps.Add(double_key_0_1, new List<XYZ> { curve_1.GetEndPoint(0), curve_2.GetEndPoint(1) });
                                        //[1][0]
                                        if (!line_distances_ps.Keys.ToList().Exists(x => x == double_key_1_0))
                                            line_distances_ps.Add(double_key_1_0, new List<XYZ> { curve_1.GetEndPoint(1), curve_2.GetEndPoint(0) });
                                        //[1][1]
                                        if (!line_distances_ps.Keys.ToList().Exists(x => x == double_key_1_1))
                                            line_distances_ps.Add(double_key_1_1, new List<XYZ> { curve_1.GetEndPoint(1), curve_2.GetEndPoint(1) });

                                        //本线两个端点
                                        if (!line_distances_ps.Keys.ToList().Exists(x => x == double_key_0_0_1))
                                            line_distances_ps.Add(double_key_0_0_1, new List<XYZ> { curve_1.GetEndPoint(0), curve_1.GetEndPoint(1) });

                                        //另一线两个端点
                                        if (!line_distances_ps.Keys.ToList().Exists(x => x == double_key_1_1_1))
                                            line_distances_ps.Add(double_key_1_1_1, new List<XYZ> { curve_2.GetEndPoint(0), curve_2.GetEndPoint(1) });

                                        List<XYZ> max_dou = line_distances_ps[line_distances.Max()];
                                        Curve line = Line.CreateBound(max_dou[0], max_dou[1]);
                                        allCurves.Remove(curve_1);
                                        allCurves.Remove(curve_2);
                                        allCurves.Add(line);
                                    }
                                }
                            }
                        }
                    }
                    bool allIsright = true;
                    // currentCurves refers to the same list as allCurves, not a copy. Curves whose
                    // start points and end points both agree within 0.0001 in X and Y count as
                    // duplicates, and the later one is removed. A reversed copy has its ends
                    // swapped and does not pass this test. The outer loop repeats the scan once
                    // for each curve counted at the start.
                    List<Curve> currentCurves = allCurves;
                    int currentCurvesCount = allCurves.Count;
                    for (int i = 0; i < currentCurvesCount; i++)
                    {
                        for (int j = 0; j < currentCurves.Count; j++)
                        {
                            XYZ _j_0 = currentCurves[j].GetEndPoint(0);
                            XYZ _j_1 = currentCurves[j].GetEndPoint(1);

                            for (int m = j + 1; m < currentCurves.Count; m++)
                            {
                                XYZ _m_0 = currentCurves[m].GetEndPoint(0);
                                XYZ _m_1 = currentCurves[m].GetEndPoint(1);
                                if (
                                    Math.Abs(currentCurves[j].GetEndPoint(0).X-currentCurves[m].GetEndPoint(0).X)<0.0001&&
                                    Math.Abs(currentCurves[j].GetEndPoint(0).Y-currentCurves[m].GetEndPoint(0).Y)<0.0001&&

                                    Math.Abs(currentCurves[j].GetEndPoint(1).X-currentCurves[m].GetEndPoint(1).X)<0.0001&&
                                    Math.Abs(currentCurves[j].GetEndPoint(1).Y-currentCurves[m].GetEndPoint(1).Y)<0.0001
                                     )
                                {
                                    allCurves.Remove(currentCurves[m]);
                                }
                            }
                        }
                    }

                    //所有的线都跟任意的相交线
                    int curveCount_1 = allCurves.Count;
                    // Among the curves Intersect reports as Equal to curve j, counting curve j
                    // itself, the shortest is removed in each scan. The outer loop repeats the
                    // scan once for each curve counted at the start.
                    for (int i = 0; i < curveCount_1; i++)
                    {
                        for (int j = 0; j < allCurves.Count; j++)
                        {
                            Curve curve = allCurves[j];

                            List<Curve> curves1 = new List<Curve> { curve };

                            for (int m = j + 1; m < allCurves.Count; m++)
                            {
                                Curve _curve = allCurves[m];

                                if (curve.Intersect(_curve) == SetComparisonResult.Equal)
                                {
                                    curves1.Add(_curve);
                                }
                            }

                            if (curves1.Count > 1)
                            {
                                allCurves.Remove(curves1.OrderBy(x => x.Length).First());
                            }
                        }
                    }
                    //压平合并的线
                    for (int i = 0; i < allCurves.Count; i++)
                    {
                        // Each curve is trimmed against every curve it crosses. Where Intersect
                        // reports Overlap, the first intersection point replaces whichever end of
                        // each curve is nearer to it. For a line (0,0)–(10,0) crossed at (9,0),
                        // the end (10,0) is nearer, so the line becomes (0,0)–(9,0). Arcs are
                        // rebuilt through their GetEvaluate point.
                        Curve currentCurve = allCurves[i];
                        List<XYZ> points__1 = new List<XYZ>();
                        for (int j = 0; j < allCurves.Count; j++)
                        {
                            Curve cur = allCurves[j];
                            IntersectionResultArray intersectionResultArray = null;
                            SetComparisonResult setCompareRes = currentCurve.Intersect(cur, out intersectionResultArray);

                            if (setCompareRes == SetComparisonResult.Overlap)
                            {
                                XYZ xyz1 = intersectionResultArray[0].XYZPoint;
                                points__1.Add(xyz1);
                                if (xyz1.DistanceTo(allCurves[i].GetEndPoint(0)) > xyz1.DistanceTo(allCurves[i].GetEndPoint(1)))
                                {
                                    if (allCurves[i].GetType() == typeof(Arc))
                                        allCurves[i] = Arc.Create(allCurves[i].GetEndPoint(0), xyz1, JtCurve.GetEvaluate(allCurves[i]));
                                    if (allCurves[i].GetType() == typeof(Line))
                                        allCurves[i] = Line.CreateBound(allCurves[i].GetEndPoint(0), xyz1);
                                }
                                else
                                {
                                    if (allCurves[i].GetType() == typeof(Arc))
                                        allCurves[i] = Arc.Create(xyz1, allCurves[i].GetEndPoint(1), JtCurve.GetEvaluate(allCurves[i]));
                                    if (allCurves[i].GetType() == typeof(Line))
                                        allCurves[i] = Line.CreateBound(xyz1, allCurves[i].GetEndPoint(1));
                                }

                                if (xyz1.DistanceTo(allCurves[j].GetEndPoint(0)) > xyz1.DistanceTo(allCurves[j].GetEndPoint(1)))
                                {
                                    if (allCurves[j].GetType() == typeof(Arc))
                                        allCurves[j] = Arc.Create(allCurves[j].GetEndPoint(0), xyz1, JtCurve.GetEvaluate(allCurves[j]));
                                    if (allCurves[j].GetType() == typeof(Line))
                                        allCurves[j] = Line.CreateBound(allCurves[j].GetEndPoint(0), xyz1);
                                }
                                else
                                {
                                    if (allCurves[j].GetType() == typeof(Arc))
                                        allCurves[j] = Arc.Create(xyz1, allCurves[j].GetEndPoint(1), JtCurve.GetEvaluate(allCurves[j]));
                                    if (allCurves[j].GetType() == typeof(Line))
                                        allCurves[j] = Line.CreateBound(xyz1, allCurves[j].GetEndPoint(1));
                                }
                                continue;
                            }
                        }

                        // The number of crossings decides what follows: two leaves the curve
                        // alone, one extends its free end, and none tries both ends.
                        if (points__1.Count == 2)
                        {
                            continue;
                        }
                        // With one crossing, the free end is the end farther from it. The nearest
                        // curve whose matching endpoint lies more than 0.01 from that free end is
                        // chosen, and both curves are made unbound. If their extensions meet, each
                        // curve is trimmed or extended to that point.
                        if (points__1.Count == 1)
                        {
                            Curve curveAdd = null;
                            if (points__1.First().DistanceTo(currentCurve.GetEndPoint(0)) <
                                points__1.First().DistanceTo(currentCurve.GetEndPoint(1)))
                            {
                                //查找离当前线最近的线，不共用点,两个条件限制
                                curveAdd = allCurves.Where(x => x.GetEndPoint(1).DistanceTo(currentCurve.GetEndPoint(1)) > 0.01)
                                    .OrderBy(x => x.Distance(currentCurve.GetEndPoint(1))).First();
                            }

                            if (points__1.First().DistanceTo(currentCurve.GetEndPoint(0)) >
                                points__1.First().DistanceTo(currentCurve.GetEndPoint(1)))
                            {
                                //查找离当前线最近的线，不共用点
                                curveAdd = allCurves.Where(x => x.GetEndPoint(0).DistanceTo(currentCurve.GetEndPoint(0)) > 0.01)
                                    .OrderBy(x => x.Distance(currentCurve.GetEndPoint(0))).First();
                            }
                            int dd = -1;
                            for (int m = 0; m < allCurves.Count; m++)
                            {
                                if (allCurves[m].GetEndPoint(0).DistanceTo(curveAdd.GetEndPoint(0)) < 0.001 &&
                                    allCurves[m].GetEndPoint(1).DistanceTo(curveAdd.GetEndPoint(1)) < 0.001)
                                    dd = m;
                            }
                            // dd is the index in allCurves of the chosen curve, found by endpoints
                            // within 0.001. If no entry matches, the curve is left as it is.
                            if (dd == -1)
                            {
                                continue;
                            }

                            Curve code1 = currentCurve.Clone();
                            code1.MakeUnbound();

                            Curve code2 = curveAdd.Clone();
                            code2.MakeUnbound();

                            IntersectionResultArray intersectionResultArray = null;
                            SetComparisonResult setCompareRes = code1.Intersect(code2, out intersectionResultArray);
                            if (setCompareRes == SetComparisonResult.Overlap)
                            {
                                XYZ xyz1 = intersectionResultArray[0].XYZPoint;
                                if (xyz1.DistanceTo(allCurves[i].GetEndPoint(0)) > xyz1.DistanceTo(allCurves[i].GetEndPoint(1)))
                                {
                                    if (allCurves[i].GetType() == typeof(Arc))
                                        allCurves[i] = Arc.Create(allCurves[i].GetEndPoint(0), xyz1, JtCurve.GetEvaluate(allCurves[i]));
                                    if (allCurves[i].GetType() == typeof(Line))
                                        allCurves[i] = Line.CreateBound(allCurves[i].GetEndPoint(0), xyz1);
                                }
                                else
                                {
                                    if (allCurves[i].GetType() == typeof(Arc))
                                        allCurves[i] = Arc.Create(xyz1, allCurves[i].GetEndPoint(1), JtCurve.GetEvaluate(allCurves[i]));
                                    if (allCurves[i].GetType() == typeof(Line))
                                        allCurves[i] = Line.CreateBound(xyz1, allCurves[i].GetEndPoint(1));
                                }

                                if (xyz1.DistanceTo(allCurves[dd].GetEndPoint(0)) > xyz1.DistanceTo(allCurves[dd].GetEndPoint(1)))
                                {
                                    if (allCurves[dd].GetType() == typeof(Arc))
                                        allCurves[dd] = Arc.Create(allCurves[dd].GetEndPoint(0), xyz1, JtCurve.GetEvaluate(allCurves[dd]));
                                    if (allCurves[dd].GetType() == typeof(Line))
                                        allCurves[dd] = Line.CreateBound(allCurves[dd].GetEndPoint(0), xyz1);
                                }
                                else
                                {
                                    if (allCurves[dd].GetType() == typeof(Arc))
                                        allCurves[dd] = Arc.Create(xyz1, allCurves[dd].GetEndPoint(1), JtCurve.GetEvaluate(allCurves[dd]));
                                    if (allCurves[dd].GetType() == typeof(Line))
                                        allCurves[dd] = Line.CreateBound(xyz1, allCurves[dd].GetEndPoint(1));
                                }
                                continue;
                            }
                        }
                        // With no crossing, each end in turn uses the second-nearest curve to it,
                        // because the nearest is normally the curve itself at distance 0. Both
                        // curves are then extended or trimmed to where their unbound extensions
                        // meet.
                        if (points__1.Count == 0)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                XYZ o1 = currentCurve.GetEndPoint(j);
                                Curve currrentClose = allCurves.OrderBy(x => x.Distance(o1)).ToList()[1];

                                int dd = -1;
                                for (int m = 0; m < allCurves.Count; m++)
                                {
                                    if (allCurves[m].GetEndPoint(0).DistanceTo(currrentClose.GetEndPoint(0)) < 0.001 &&
                                        allCurves[m].GetEndPoint(1).DistanceTo(currrentClose.GetEndPoint(1)) < 0.001)
                                        dd = m;
                                }
                                if (dd == -1)
                                {
                                    continue;
                                }

                                Curve code1 = currentCurve.Clone();
                                code1.MakeUnbound();

                                Curve code2 = currrentClose.Clone();
                                code2.MakeUnbound();

                                IntersectionResultArray intersectionResultArray = null;
                                SetComparisonResult setCompareRes = code1.Intersect(code2, out intersectionResultArray);

                                if (setCompareRes == SetComparisonResult.Overlap)
                                {
                                    XYZ xyz1 = intersectionResultArray[0].XYZPoint;
                                    if (xyz1.DistanceTo(allCurves[i].GetEndPoint(0)) > xyz1.DistanceTo(allCurves[i].GetEndPoint(1)))
                                    {
                                        if (allCurves[i].GetType() == typeof(Arc))
                                            allCurves[i] = Arc.Create(allCurves[i].GetEndPoint(0), xyz1, JtCurve.GetEvaluate(allCurves[i]));
                                        if (allCurves[i].GetType() == typeof(Line))
                                            allCurves[i] = Line.CreateBound(allCurves[i].GetEndPoint(0), xyz1);
                                    }
                                    else
                                    {
                                        if (allCurves[i].GetType() == typeof(Arc))
                                            allCurves[i] = Arc.Create(xyz1, allCurves[i].GetEndPoint(1), JtCurve.GetEvaluate(allCurves[i]));
                                        if (allCurves[i].GetType() == typeof(Line))
                                            allCurves[i] = Line.CreateBound(xyz1, allCurves[i].GetEndPoint(1));
                                    }

                                    if (xyz1.DistanceTo(allCurves[dd].GetEndPoint(0)) > xyz1.DistanceTo(allCurves[dd].GetEndPoint(1)))
                                    {
                                        if (allCurves[dd].GetType() == typeof(Arc))
                                            allCurves[dd] = Arc.Create(allCurves[dd].GetEndPoint(0), xyz1, JtCurve.GetEvaluate(allCurves[dd]));
                                        if (allCurves[dd].GetType() == typeof(Line))
                                            allCurves[dd] = Line.CreateBound(allCurves[dd].GetEndPoint(0), xyz1);
                                    }
                                    else
                                    {
                                        if (allCurves[dd].GetType() == typeof(Arc))
                                            allCurves[dd] = Arc.Create(xyz1, allCurves[dd].GetEndPoint(1), JtCurve.GetEvaluate(allCurves[dd]));
                                        if (allCurves[dd].GetType() == typeof(Line))
                                            allCurves[dd] = Line.CreateBound(xyz1, allCurves[dd].GetEndPoint(1));
                                    }
                                    continue;
                                }
                            }
                            continue;
                        }
                    }

                    //生成一条直线两组相应点
                    List<Curve> allCurves_list_1 = new List<Curve>();

                    // Pairs whose unbound extensions give no intersection result, such as parallel
                    // lines, are joined by the shortest line between their endpoints when it is
                    // under 1.3123359580052494. Endpoint pairs closer than 0.001 are never offered
                    // as links.
                    for (int j = 0; j < allCurves.Count; j++)
                    {
                        var allCurvesOne = allCurves[j];
                        var allCurvesOne_1 = allCurvesOne.Clone();
                        allCurvesOne_1.MakeUnbound();

                        for (int m = j + 1; m < allCurves.Count; m++)
                        {
                            var allCurvesTwo = allCurves[m];
                            var allCurvesTwo_1 = allCurvesTwo.Clone();
                            allCurvesTwo_1.MakeUnbound();

                            IntersectionResultArray intersectionResultArray = null;
                            var setCompareRes = allCurvesOne_1.Intersect(allCurvesTwo_1, out intersectionResultArray);
                            if (intersectionResultArray == null)
                            {
                                List<Curve> link_curves = new List<Curve>();

                                if (allCurvesOne.GetEndPoint(0).DistanceTo(allCurvesTwo.GetEndPoint(0)) > 0.001)
                                    link_curves.Add(Line.CreateBound(allCurvesOne.GetEndPoint(0), allCurvesTwo.GetEndPoint(0)));
                                if (allCurvesOne.GetEndPoint(0).DistanceTo(allCurvesTwo.GetEndPoint(1)) > 0.001)
                                    link_curves.Add(Line.CreateBound(allCurvesOne.GetEndPoint(0), allCurvesTwo.GetEndPoint(1)));
                                if (allCurvesOne.GetEndPoint(1).DistanceTo(allCurvesTwo.GetEndPoint(0)) > 0.001)
                                    link_curves.Add(Line.CreateBound(allCurvesOne.GetEndPoint(1), allCurvesTwo.GetEndPoint(0)));
                                if (allCurvesOne.GetEndPoint(1).DistanceTo(allCurvesTwo.GetEndPoint(1)) > 0.001)
                                    link_curves.Add(Line.CreateBound(allCurvesOne.GetEndPoint(1), allCurvesTwo.GetEndPoint(1)));
                                Curve curve = null;
                                if (link_curves.Count > 0)
                                    curve = link_curves.OrderBy(x => x.Length).First();
                                if (curve!=null&&curve.Length < 1.3123359580052494)
                                    allCurves_list_1.Add(curve);
                            }

                        }
                    }
                    // The links are appended only after both loops finish, so the pair scan sees
                    // just the curves that existed before this step.
                    allCurves.AddRange(allCurves_list_1);

                    //压平合并的线
                    bool allIsright_1 = true;
                    // The duplicate and Equal-overlap removals run again over the list that now
                    // includes the links.
                    List<Curve> currentCurves_1 = allCurves;
                    int currentCurvesCount_1 = allCurves.Count;
                    for (int i = 0; i < currentCurvesCount_1; i++)
                    {
                        for (int j = 0; j < currentCurves_1.Count; j++)
                        {
                            XYZ _j_0 = currentCurves_1[j].GetEndPoint(0);
                            XYZ _j_1 = currentCurves_1[j].GetEndPoint(1);

                            for (int m = j + 1; m < currentCurves_1.Count; m++)
                            {
                                XYZ _m_0 = currentCurves_1[m].GetEndPoint(0);
                                XYZ _m_1 = currentCurves_1[m].GetEndPoint(1);
                                if (
                                    Math.Abs(currentCurves_1[j].GetEndPoint(0).X - currentCurves_1[m].GetEndPoint(0).X) < 0.0001 &&
                                    Math.Abs(currentCurves_1[j].GetEndPoint(0).Y - currentCurves_1[m].GetEndPoint(0).Y) < 0.0001 &&

                                    Math.Abs(currentCurves_1[j].GetEndPoint(1).X - currentCurves_1[m].GetEndPoint(1).X) < 0.0001 &&
                                    Math.Abs(currentCurves_1[j].GetEndPoint(1).Y - currentCurves_1[m].GetEndPoint(1).Y) < 0.0001
                                     )
                                {
                                    allCurves.Remove(currentCurves_1[m]);
                                }
                            }
                        }
                    }
                    int curveCount_2 = allCurves.Count;
                    for (int i = 0; i < curveCount_2; i++)
                    {
                        for (int j = 0; j < allCurves.Count; j++)
                        {
                            Curve curve = allCurves[j];

                            List<Curve> curves2 = new List<Curve> { curve };

                            for (int m = j + 1; m < allCurves.Count; m++)
                            {
                                Curve _curve = allCurves[m];

                                if (curve.Intersect(_curve) == SetComparisonResult.Equal)
                                {
                                    curves2.Add(_curve);
                                }
                            }

                            if (curves2.Count > 1)
                            {
                                allCurves.Remove(curves2.OrderBy(x => x.Length).First());
                            }

                        }
                    }

                    //合并共线且重叠的线
                    int curveCount_3 = allCurves.Count;
                    // Two lines merge when three tests pass. Their midpoints must be no farther
                    // apart than half their summed lengths. They must be collinear both ways
                    // within 0.0022965879265091863. The feet of a's endpoints on b's line must lie
                    // within 0.1 of a. For (0,0)–(4,0) and (3,0)–(9,0), the midpoints are 4 apart
                    // against a limit of 5, and the merged line is (0,0)–(9,0).
                    for (int i = 0; i < curveCount_3; i++)
                    {
                        for (int j = 0; j < allCurves.Count; j++)
                        {
                            Curve curve_a = allCurves[j];
                            Line line_a = Line.CreateBound(curve_a.GetEndPoint(0), curve_a.GetEndPoint(1));
                            XYZ point_a0 = curve_a.GetEndPoint(0);
                            XYZ point_a1 = curve_a.GetEndPoint(1);
                            XYZ middle_a = JtCurve.GetEvaluate(line_a);

                            for (int m = j + 1; m < allCurves.Count; m++)
                            {
                                Curve curve_b = allCurves[m];
                                Line line_b = Line.CreateBound(curve_b.GetEndPoint(0), curve_b.GetEndPoint(1));
                                XYZ point_b0 = curve_b.GetEndPoint(0);
                                XYZ point_b1 = curve_b.GetEndPoint(1);
                                XYZ middle_b = JtCurve.GetEvaluate(line_b);

                                //两线中点相距过远则不相接
                                if (middle_a.DistanceTo(middle_b) > (line_a.Length + line_b.Length) / 2d)
                                {
                                    continue;
                                }

                                bool isCollinear_a = JtLine.IsCollinear(line_a, line_b, 0.0022965879265091863);
                                bool isCollinear_b = JtLine.IsCollinear(line_b, line_a, 0.0022965879265091863);
                                if (!isCollinear_a || !isCollinear_b)
                                {
                                    continue;
                                }

                                XYZ foot_0 = JtXYZ.GetFootOfPerpendicular(point_a0, point_b0, point_b1);
                                XYZ foot_1 = JtXYZ.GetFootOfPerpendicular(point_a1, point_b0, point_b1);
                                if (curve_a.Distance(foot_0) > 0.1 || curve_a.Distance(foot_1) > 0.1)
                                {
                                    continue;
                                }

                                double distance_0_0 = curve_a.GetEndPoint(0).DistanceTo(curve_b.GetEndPoint(0));
                                double distance_0_1 = curve_a.GetEndPoint(0).DistanceTo(curve_b.GetEndPoint(1));
                                double distance_1_0 = curve_a.GetEndPoint(1).DistanceTo(curve_b.GetEndPoint(0));
                                double distance_1_1 = curve_a.GetEndPoint(1).DistanceTo(curve_b.GetEndPoint(1));
                                double length_a = curve_a.GetEndPoint(0).DistanceTo(curve_a.GetEndPoint(1));
                                double length_b = curve_b.GetEndPoint(0).DistanceTo(curve_b.GetEndPoint(1));

                                List<double> merge_distances = new List<double>
                                {
                                    distance_0_0, distance_0_1, distance_1_0, distance_1_1, length_a, length_b
                                };

                                Dictionary<double, List<XYZ>> merge_points = new Dictionary<double, List<XYZ>>();
                                if (!merge_points.ContainsKey(distance_0_0))
                                    merge_points.Add(distance_0_0, new List<XYZ> { curve_a.GetEndPoint(0), curve_b.GetEndPoint(0) });
                                if (!merge_points.ContainsKey(distance_0_1))
                                    merge_points.Add(distance_0_1, new List<XYZ> { curve_a.GetEndPoint(0), curve_b.GetEndPoint(1) });
                                if (!merge_points.ContainsKey(distance_1_0))
                                    merge_points.Add(distance_1_0, new List<XYZ> { curve_a.GetEndPoint(1), curve_b.GetEndPoint(0) });
                                if (!merge_points.ContainsKey(distance_1_1))
                                    merge_points.Add(distance_1_1, new List<XYZ> { curve_a.GetEndPoint(1), curve_b.GetEndPoint(1) });
                                if (!merge_points.ContainsKey(length_a))
                                    merge_points.Add(length_a, new List<XYZ> { curve_a.GetEndPoint(0), curve_a.GetEndPoint(1) });
                                if (!merge_points.ContainsKey(length_b))
                                    merge_points.Add(length_b, new List<XYZ> { curve_b.GetEndPoint(0), curve_b.GetEndPoint(1) });

                                List<XYZ> max_points = merge_points[merge_distances.Max()];
                                Curve merge_line = Line.CreateBound(max_points[0], max_points[1]);
                                allCurves.Remove(curve_a);
                                allCurves.Remove(curve_b);
                                allCurves.Add(merge_line);
                            }
                        }
                    }

                    Floor floor = null;
                    string message = "";
                    try
                    {
                        // If LineGroupSorting throws, a floor is created from curves, the outline
                        // gathered before any adjustment.
                        JtCurve.LineGroupSorting(allCurves);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            //排序失败时使用外围线
                            CurveArray curveArray_0 = new CurveArray();
                            curves.ForEach(x => curveArray_0.Append(x));
                            using (Transaction trans0 = new Transaction(Doc, "自动创建楼板"))
                            {
                                trans0.Start();
                                JtTransaction.HandleError(trans0);
                                // The floor is placed on the view's level, with false for the
                                // structural flag and BasisZ as the normal.
                                floor = Doc.Create.NewFloor(curveArray_0, floorType, level, false, XYZ.BasisZ);
                                trans0.Commit();
                            }
                        }
                        catch (Exception exs)
                        {
                            message = JtException.ExceptionMessage(exs);
                        }
                    }
                    try
                    {
                        //理想情况下代码
                        if (floor == null)
                        {
                            // This is reached when sorting succeeded or the fall-back floor
                            // failed. Any failure here leaves floor null, and the room then
                            // contributes no floor and no message.
                            CurveArray curveArray_1 = new CurveArray();
                            allCurves.ForEach(x => curveArray_1.Append(x));
                            using (Transaction trans0 = new Transaction(Doc, "自动创建楼板"))
                            {
                                trans0.Start();
                                JtTransaction.HandleError(trans0);
                                floor = Doc.Create.NewFloor(curveArray_1, floorType, level, false, XYZ.BasisZ);
                                trans0.Commit();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        floor = null;
                    }
                    allCurvesBag.Add(allCurves);
                    if (floor != null)
                        floors.Add(floor);
                }
                catch (Exception ex)
                {
                    // Any other exception in a room's processing is added to catMessage, and the
                    // loop moves on to the next room.
                    catMessage.AddLine(JtException.ExceptionMessage(ex));
                }
            }

            return floors;
        }
        #endregion
        /// <summary>
        /// 设置房间位置
        /// </summary>
        /// <param name="roomTags"></param>
        /// <param name="Doc"></param>
        /// <param name="roomTagType"></param>
        /// <param name="cathMessage"></param>
        /// <returns></returns>
        public static bool SetRoomTagStyle(this List<RoomTag> roomTags, Document Doc, RoomTagType roomTagType, out StringBuilder cathMessage)
        {
            // Changes the type of every tag in one transaction by setting SYMBOL_ID_PARAM to
            // roomTagType's id. Null entries are skipped. A tag that fails is reported in
            // cathMessage and makes the result false, but the other tags are still changed and
            // committed.
            bool right = true;
            cathMessage = new StringBuilder();
            using (Transaction trans = new Transaction(Doc, "修改"))
            {
                trans.Start();

                foreach (var item in roomTags)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    try
                    {

                        item.get_Parameter(BuiltInParameter.SYMBOL_ID_PARAM).Set(roomTagType.Id);
                    }
                    catch (Exception ex)
                    {
                        cathMessage.AddLine(JtException.ExceptionMessage(ex));
                        right = false;
                    }
                }
                trans.Commit();
            }
            return right;
        }
        /// <summary>
        /// 移动房间中心
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <param name="cathMessage"></param>
        /// <returns></returns>
        public static bool SetLocationCenter(this Room room, Document Doc, out StringBuilder cathMessage)
        {
            // Moves the room's location point to the centre of its bounding box in its plan view,
            // at the level's elevation. The move happens only when that centre lies inside the
            // room, which can fail for an L-shaped room. On such a refusal the method returns
            // false with a message and leaves the room in place; an exception also gives false.
            bool right = true;
            cathMessage = new StringBuilder();
            ViewPlan viewPlan = room.GetViewPlan(Doc);
            try
            {
                BoundingBoxXYZ boundingBoxXYZ = room.get_BoundingBox(viewPlan);

                XYZ old_p = room.GetPoint();
                XYZ now_p = boundingBoxXYZ.GetCenterPoint(viewPlan.GenLevel.Elevation);
                XYZ movevector = old_p.GetMoveVector(now_p);
                // IsPointInRoomZ moves the centre to the room's own Z first, so the level
                // elevation passed to GetCenterPoint does not affect the inside test.
                if (room.IsPointInRoomZ(now_p))
                {
                    using (Transaction trans = new Transaction(Doc, "移动"))
                    {
                        trans.Start();
                        room.Location.Move(movevector);
                        trans.Commit();
                    }
                }
                else
                {
                    cathMessage.AddLine("当前点不在房间内，不允许居中移动，恢复至默认位置");
                    return false;
                }
            }
            catch (Exception ex)
            {
                cathMessage.AddLine(JtException.ExceptionMessage(ex));
                right = false;
            }
            return right;
        }

        /// <summary>
        /// 自动创建
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static List<Room> AutoCreateRoomAndTags(Document Doc, ViewPlan viewPlan, bool isck)
        {
            //判断墙体
            List<Room> creRooms = new List<Room>();

            // In one transaction, a room is created in every plan circuit of the view's level that
            // has no room yet. Each new room's ROOM_HEIGHT is set to 7.874015748031495 in internal
            // units. A circuit whose room creation throws is passed over without a message. When
            // isck is false, tags in the active view that stand at a new room's location point are
            // then deleted.
            List<RoomTag> roomTags = new List<RoomTag>();
            ElementId elementId = viewPlan.GenLevel.Id;
            using (Transaction trans = new Transaction(Doc, "创建"))
            {
                trans.Start();
                PlanTopologySet planTopologySet = Doc.PlanTopologies;
                foreach (PlanTopology planTopology in planTopologySet)
                {
                    // Levels are compared by integer id, so only the topology of the view's own
                    // level is used.
                    if (planTopology.Level.Id.IntegerValue == elementId.IntegerValue)
                    {
                        PlanCircuitSet planCircuitSet = planTopology.Circuits;
                        foreach (PlanCircuit planCircuit in planCircuitSet)
                        {
                            if (!planCircuit.IsRoomLocated)
                            {
                                try
                                {

                                    Room room = Doc.Create.NewRoom(null, planCircuit);
                                    Parameter para = room.get_Parameter(BuiltInParameter.ROOM_HEIGHT);
                                    if ((para != null))
                                    {
                                        para.Set(7.874015748031495);
                                    }
                                    creRooms.Add(room);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                trans.Commit();
            }

            bool t = false;
            if (isck == false)
            {
                List<RoomTag> reTags = new List<RoomTag>();
                // Tags are collected from the active view, not from viewPlan, so when isck is
                // false the two need to be the same view for the match to work.
                List<RoomTag> we = new FilteredElementCollector(Doc, Doc.ActiveView.Id)
                    .OfCategory(BuiltInCategory.OST_RoomTags).Cast<RoomTag>().ToList();
                double dou_level = Doc.ActiveView.GenLevel.Elevation;
                foreach (Room item in creRooms)
                {
                    foreach (RoomTag wt in we)
                    {
                        // Both points are flattened to the active view's level elevation by UniteZ
                        // and compared within 0.001. A tag counts as on a room when its plan
                        // position equals the room's location point, and each room takes at most
                        // the first such tag.
                        XYZ xyz = wt.GetPoint().UniteZ(dou_level);
                        XYZ xyz1 = item.GetPoint().UniteZ(dou_level);
                        if (xyz.IsEqual(xyz1, 0.001))
                        {
                            reTags.Add(wt);
                            break;
                        }
                    }
                }

                // All matched tags are deleted in one transaction, which runs even when reTags is
                // empty.
                using (Transaction trans = new Transaction(Doc, "自动创建房间"))
                {
                    trans.Start();
                    Doc.Delete(reTags.Select(x => x.Id).ToList());
                    trans.Commit();
                }
            }
            return creRooms;
        }
        /// <summary>
        /// 创建房间标记
        /// </summary>
        /// <param name="room"></param>
        /// <param name="Doc"></param>
        /// <param name="tagSymbol"></param>
        /// <returns></returns>
        public static RoomTag CreateRoomTag(this Room room, Document Doc, FamilySymbol tagSymbol)
        {
            // The tag is created at the room's location point in the active view and then moved up
            // by fl, the midpoint of the room's bounding-box Z in its plan view. Move is relative,
            // so a box spanning Z 10 to 20 shifts the tag by 15. Both steps are sub-transactions
            // of one transaction, so an exception before the final commit leaves nothing behind.
            RoomTag roomTag = null;
            ViewPlan viewPlan = room.GetViewPlan(Doc);
            XYZ xyz = room.GetPoint();
            UV uv = xyz.GetUV();
            BoundingBoxXYZ boundingBoxXYZ = room.get_BoundingBox(viewPlan);
            double fl = (boundingBoxXYZ.Max.Z + boundingBoxXYZ.Min.Z) / 2;
            using (Transaction trans = new Transaction(Doc, "创建"))
            {
                trans.Start();
                using (SubTransaction subTrans = new SubTransaction(Doc))
                {
                    subTrans.Start();
                    roomTag = Doc.Create.NewRoomTag(new LinkElementId(room.Id), uv, Doc.ActiveView.Id);
                    subTrans.Commit();
                }

                using (SubTransaction subTrans = new SubTransaction(Doc))
                {
                    subTrans.Start();
                    // Setting SYMBOL_ID_PARAM switches the new tag to tagSymbol's type before it
                    // is moved.
                    roomTag.get_Parameter(BuiltInParameter.SYMBOL_ID_PARAM).Set(tagSymbol.Id);
                    LocationPoint lp = roomTag.Location as LocationPoint;
                    lp.Move(new XYZ(0, 0, fl));
                    subTrans.Commit();
                }
                trans.Commit();
            }
            return roomTag;
        }

        /// <summary>
        /// 删除房间
        /// </summary>
        /// <param name="roms"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static bool Delete(this List<Room> roms, Document Doc)
        {
            // The rooms are deleted first. A room schedule named RoomDelete is then built with the
            // fields 编号 and 面积 plus a count field. DeleteRoomBySchedule removes the body rows
            // whose column 1 reads 未放置, and the schedule is deleted again. The result is always
            // true, and nothing is caught here, so any failing step throws to the caller.
            using (Transaction trans = new Transaction(Doc, "删除"))
            {
                trans.Start();
                Doc.Delete(roms.Select(x => x.Id).ToList());
                trans.Commit();
            }
            //运行处理
            ViewSchedule viewSchedule = CreateSchedule(Doc,  "RoomDelete", new List<string>() { "编号","面积"},
                ScheduleFieldType.Instance,BuiltInParameter.SYMBOL_ID_PARAM);
            // Column 1 is the second field added. When both named fields resolve, that is 面积,
            // because 编号 is added first.
            DeleteRoomBySchedule(Doc, viewSchedule, 1);
            using (Transaction trans = new Transaction(Doc, "删除"))
            {
                trans.Start();
                Doc.Delete(viewSchedule.Id);
                trans.Commit();
            }
            bool r = true;
            return r;
        }
        /// <summary>
        /// 按照明细表删除房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewSchedule"></param>
        /// <param name="columnIndex"></param>
        private static void DeleteRoomBySchedule(Document Doc, ViewSchedule viewSchedule, int columnIndex)
        {
            // Every body row whose text in columnIndex equals 未放置 is removed, all in one
            // transaction.
            TableData tableData = viewSchedule.GetTableData();
            TableSectionData tableSectionDataHeader = tableData.GetSectionData(SectionType.Header);
            string headerTxt = viewSchedule.GetCellText(SectionType.Header, 0, 0);
            TableSectionData tableSectionDataBody = tableData.GetSectionData(SectionType.Body);
            int nColumn = tableSectionDataBody.NumberOfColumns;
            int nRow = tableSectionDataBody.NumberOfRows;
            StringBuilder sbMessage = new StringBuilder();
            using (Transaction trans = new Transaction(Doc, "删除房间"))
            {
                trans.Start();
                for (int r = nRow - 1; r >= 0; --r)
                {
                    CellType cellType = tableSectionDataBody.GetCellType(r, columnIndex);
                    string txtValue = viewSchedule.GetCellText(SectionType.Body, r, columnIndex);
                    if (txtValue.Equals("未放置"))
                    {
                        // The loop runs from the last row, so RemoveRow does not shift rows still
                        // to be checked.
                        tableSectionDataBody.RemoveRow(r);
                    }
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// //创建明细凭
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="scheduleName"></param>
        /// <param name="categs"></param>
        /// <param name="expandingItems"></param>
        /// <param name="scheduleFieldType"></param>
        /// <param name="builtInParameter"></param>
        /// <returns></returns>
        private static ViewSchedule CreateSchedule(Document Doc, string scheduleName, List<string> strs,
            ScheduleFieldType scheduleFieldType = ScheduleFieldType.Instance,
            BuiltInParameter builtInParameter = BuiltInParameter.SYMBOL_ID_PARAM)
        {
            //判断明细表是否存在
            ViewSchedule viewSchedule = null;
            // Builds a new room schedule in its own transaction and names it scheduleName. Each
            // requested name gets its field type from GetScheduleFieldType and its parameter id
            // from GetSchedulesTxt. A name that resolves to no id, or to a field the definition
            // will not accept, is skipped, so the schedule can end up with fewer fields than
            // requested. A count field looked up as 合计 is appended last.
            using (Transaction trans = new Transaction(Doc, "删除"))
            {
                trans.Start();
                viewSchedule = ViewSchedule.CreateSchedule(Doc, new ElementId(BuiltInCategory.OST_Rooms), ElementId.InvalidElementId);
                viewSchedule.Name = scheduleName;
                ScheduleDefinition scheduleDefinition = viewSchedule.Definition;
                bool ist = false;
                foreach (string item in strs)
                {
                    ScheduleFieldType _ScheduleFieldType = GetScheduleFieldType(item);
                    if (GetSchedulesTxt(Doc, viewSchedule, item) != null)
                    {
                        SchedulableField schedulableField = new SchedulableField(_ScheduleFieldType, GetSchedulesTxt(Doc, viewSchedule, item));
                        // IsSchedulableField is checked before AddField, so a field that does not
                        // belong to this room schedule is skipped instead of being added.
                        if (scheduleDefinition.IsSchedulableField(schedulableField))
                        {
                            ScheduleField scheduleField = scheduleDefinition.AddField(schedulableField);
                        }
                        else
                        {

                        }
                    }
                    else
                    {

                    }
                }

                //根据参数值去除多余的行
                bool isSet = false;
                SchedulableField field = new SchedulableField(ScheduleFieldType.Count, GetSchedulesTxt(Doc, viewSchedule, "合计"));
                ScheduleField m = scheduleDefinition.AddField(field);
                if(m.CanTotal())
                {
                }
                trans.Commit();
            }
            return viewSchedule;
        }
        /// <summary>
        /// 获取统计字段类型
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static ScheduleFieldType GetScheduleFieldType(string name)
        {
            // 宽度, 高度 and 标高 map to ElementType, while 编号 and 面积 map to Instance. Any other name
            // falls back to Instance; 合计, for example, yields Instance.
            ScheduleFieldType _FieldType = ScheduleFieldType.Instance;

            if (name.Equals("宽度"))
            {
                _FieldType = ScheduleFieldType.ElementType;
                return _FieldType;
            }
            else if (name.Equals("高度"))
            {
                _FieldType = ScheduleFieldType.ElementType;
                return _FieldType;
            }
            else if (name.Equals("编号"))
            {
                _FieldType = ScheduleFieldType.Instance;
                return _FieldType;
            }
            else if (name.Equals("标高"))
            {
                _FieldType = ScheduleFieldType.ElementType;
                return _FieldType;
            }
            else if (name.Equals("面积"))
            {
                _FieldType = ScheduleFieldType.Instance;
                return _FieldType;
            }

            return _FieldType;
        }
        /// <summary>
        /// 获取相应的参数名称
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="schedule"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static ElementId GetSchedulesTxt(Document doc, ViewSchedule schedule, string type)
        {
            // Walks the schedulable fields in order and returns the ParameterId of the first one
            // whose field type and display name fit the requested name. The rules are ElementType
            // for 宽度 and 高度, Instance for 编号, 标高 and 面积, and Count for 合计. Requesting 面积 returns
            // the first Instance field shown as 面积. The method returns null when no field fits,
            // and CreateSchedule then skips that name.
            ElementId id = null;
            foreach (SchedulableField item in schedule.Definition.GetSchedulableFields())
            {
                id = item.ParameterId;
                if (item.FieldType == ScheduleFieldType.ElementType)
                {
                    if ("宽度".Equals(item.GetName(doc)))//判断是否键值队
                    {
                        if (type.Equals("宽度"))
                        {
                            return id;
                        }
                    }
                }
                if (item.FieldType == ScheduleFieldType.ElementType)
                {
                    if ("高度".Equals(item.GetName(doc)))//判断是否键值队
                    {
                        if (type.Equals("高度"))
                        {
                            return id;
                        }
                    }
                }
                if (item.FieldType == ScheduleFieldType.Instance)
                {
                    if ("编号".Equals(item.GetName(doc)))//判断是否键值队
                    {
                        if (type.Equals("编号"))
                        {
                            return id;
                        }
                    }
                }
                if (item.FieldType == ScheduleFieldType.Instance)
                {
                    if ("标高".Equals(item.GetName(doc)))//判断是否键值队
                    {
                        if (type.Equals("标高"))
                        {
                            return id;
                        }
                    }
                }
                if (item.FieldType == ScheduleFieldType.Instance)
                {
                    if ("面积".Equals(item.GetName(doc)))//判断是否键值队
                    {
                        if (type.Equals("面积"))
                        {
                            return id;
                        }
                    }
                }
                if (item.FieldType == ScheduleFieldType.Count)
                {
                    id = item.ParameterId;
                    if ("合计".Equals(item.GetName(doc)))//判断是否键值队
                    {
                        if (type.Equals("合计"))
                        {
                            return id;
                        }
                    }
                }
            }
            return null;
        }
    }
}
