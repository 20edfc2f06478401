using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.cmd
{
    /// <summary>
    /// Static helpers for shaft splitting and routing, several of them extension methods on Room;
    /// the class keeps two static fields that tie GetRouteCurves to the worker thread it starts.
    /// </summary>
    public static class SegmentationUtil
    {
        /// <summary>
        /// 切割房间、找出自动路由生成房间
        /// </summary>
        /// <param name="room">暖井或者热表间</param>
        /// <param name="Doc"></param>
        /// <param name="view"></param>
        /// <param name="systemExcept"></param>
        /// <param name="userExcept"></param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, List<Curve>>> SplitRoomPolygon(this Room room, Document Doc, View view, ElementId waterWallId, string viewTypeName, out StringBuilder systemExcept, out StringBuilder userExcept)
        {
            // Both builders start empty because out parameters must be assigned before any return;
            // the routing call further down replaces them with the builders it returns.
            systemExcept = new StringBuilder();
            userExcept = new StringBuilder();

            // Rooms of the whole document rather than of one view, so heat room candidates on any
            // level are found.
            RoomFilter roomFilter0 = new RoomFilter();
            FilteredElementCollector collector0 = new FilteredElementCollector(Doc);
            List<Element> itemRooms0 = collector0.WherePasses(roomFilter0).ToList();

            // First placed room whose name contains "热表" or "热力"; its Level is read right after,
            // so at least one such room must exist.
            Room waterRoom = itemRooms0.Where(x => x.Location != null && (x.Name.Contains("热表") || x.Name.Contains("热力"))).FirstOrDefault() as Room;

            // The door search below uses the plan of the shaft room's own level, looked up by
            // viewTypeName.
            View viewPlan = room.Level.GetViewPlan(Doc, null, viewTypeName);
            Level levelWaterRoom = waterRoom.Level;
            // The view argument is replaced by the plan on the first matching heat room's level;
            // rooms, the routing map and the temporary detail lines all use it, and the
            // nearest-room search below does not change it.
            view = levelWaterRoom.GetViewPlan(Doc, null, viewTypeName);

            bool havedoor = false;

            // Same name test as above, kept as a list so the candidate closest to the shaft can be
            // picked.
            List<Room> allWaterRoom = itemRooms0.Cast<Room>().Where(x => x.Location != null && (x.Name.Contains("热表") || x.Name.Contains("热力"))).ToList();

            // Starting bound of 999 internal units; only a candidate closer than that replaces the
            // first match found above.
            double lineShortest = 999;
            foreach (Room itemRoom in allWaterRoom)
            {
                // Distance between the points JtElement.GetPoint gives for the shaft and the
                // candidate. Example: candidates at 40 and 25 leave the one at 25 in waterRoom.
                double line = RevitCommon.ExpansionModule.JtElement.GetPoint(room).DistanceTo(RevitCommon.ExpansionModule.JtElement.GetPoint(itemRoom));
                if (line < lineShortest)
                {
                    lineShortest = line;
                    waterRoom = itemRoom;
                }
            }

            // Elevation used to drop the wall point and the path starts onto the heat room's level
            // when the shaft sits on another level.
            double roomZ = RevitCommon.ExpansionModule.JtElement.GetPoint(waterRoom).Z;

            // Target of the first path; its Z is later replaced by the first start's Z.
            XYZ roomPoint = RevitCommon.ExpansionModule.JtElement.GetPoint(waterRoom);


            ////获取房间集合
            RoomFilter roomFilter = new RoomFilter();
            // Rooms seen in that plan; GetRoomByPoint searches only this list, so points are
            // levelled to roomZ before each lookup.
            List<Room> rooms = new FilteredElementCollector(Doc, view.Id).WherePasses(roomFilter).Cast<Room>().ToList();

            ////墙
            Wall wall = Doc.GetElement(waterWallId) as Wall;

            //获取不同标高  墙的点位置  以及找到对应的房间
            Curve wallCurve = wall.GetCurve();

            //为了获取点
            XYZ evaluate = wallCurve.GetEvaluate();

            // The wall's own level may differ from the heat room's, so the room beside the wall is
            // looked up in that level's plan.
            Level level = Doc.GetElement(wall.LevelId) as Level;
            // First room on the wall's level whose merged boundary walls include this wall, or
            // null.
            Room currentRoom = GetRoomByWall(Doc, wall, level.GetViewPlan(Doc, null, viewTypeName));

            // Without a room beside the wall, evaluate stays on the wall curve and currentRoom
            // stays null.
            if (currentRoom != null)
            {
                // Pushes the point one full wall width to whichever side of the wall lies in
                // currentRoom, 1 mm up; the helper returns null when neither side is in the room.
                evaluate = UpdateInWallPointToRoom(evaluate, wall, currentRoom);
                evaluate = new XYZ(evaluate.X, evaluate.Y, roomZ);
                // With the point moved to roomZ, the room holding it on the heat room's level
                // replaces currentRoom, so everything after works on that level.
                currentRoom = GetRoomByPoint(evaluate, rooms);
            }

            ///族实例集合
            List<FamilyInstance> familyInstances = new FilteredElementCollector(Doc, viewPlan.Id).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

            ////安全区域
            List<Room> safeRooms = new List<Room>();

            // Set when the room beside the wall is already among the named safe rooms, so it is
            // not added a second time.
            bool flag = false;

            // Safe rooms are where the paths may run: each room of the plan whose name contains
            // one of the listed substrings.
            foreach (Room closeRoom in rooms)
            {
                // Names containing "走廊", "楼梯", "LT", "前室", "水井", "电表间", "SJ" or "热力" count as safe
                // here.
                if (closeRoom.GetName().Contains("走廊") || closeRoom.GetName().Contains("楼梯") || closeRoom.GetName().Contains("LT") || closeRoom.GetName().Contains("前室")
                    || closeRoom.GetName().Contains("水井") || closeRoom.GetName().Contains("电表间") || closeRoom.GetName().Contains("SJ") || closeRoom.GetName().Contains("热力"))
                {
                    if (currentRoom != null && currentRoom.Id == closeRoom.Id)
                    {
                        flag = true;
                    }

                    safeRooms.Add(closeRoom);
                }
            }

            // The room beside the wall is added even when its name is not in the list, because the
            // second path ends at the wall point inside it; a null currentRoom goes in as null.
            if (!flag)
            {
                safeRooms.Add(currentRoom);
            }

            #region 创建区域、路由

            // curves1 to curves4 each end up holding the four edges of one quarter of the shaft,
            // built around its centre for the matching door.
            List<Curve> curves1 = new List<Curve>();
            List<Curve> curves2 = new List<Curve>();

            List<Curve> curves3 = new List<Curve>();
            List<Curve> curves4 = new List<Curve>();

            List<Line> lines0 = new List<Line>();

            // dicFP and dicN each receive two quarters; which trade gets which pair depends on
            // whether the two test paths touch.
            Dictionary<string, List<Curve>> dicFP = new Dictionary<string, List<Curve>>();

            Dictionary<string, List<Curve>> dicN = new Dictionary<string, List<Curve>>();

            // Result keyed by trade, "给排水" and "暖通", each mapping quarter names to their edge
            // lists; it stays empty on every error path.
            Dictionary<string, Dictionary<string, List<Curve>>> dicNewDicFP = new Dictionary<string, Dictionary<string, List<Curve>>>();

            // Only rooms whose name contains "井" or "J" are split; anything else only gets the
            // error messages at the end.
            if (room.Name.Contains("井") || room.Name.Contains("J"))
            {
                // Boundary segments of every loop are gathered; the as-cast yields null for any
                // segment that is not a straight line.
                foreach (IList<BoundarySegment> item in room.GetBoundarySegments(new SpatialElementBoundaryOptions()))
                {
                    //此item即是存放着房间边界的曲线集合（线、圆弧等）
                    foreach (BoundarySegment item1 in item)
                    {
                        lines0.Add(item1.GetCurve() as Line);
                    }
                }
                // MergeCollinear joins collinear pieces, so a wall broken at junctions counts as
                // one edge in the parallel search.
                List<Line> SimplificationRoomLines = lines0.MergeCollinear();

                List<Line> TwoLines = new List<Line>();



                // For every ordered pair of distinct edges that IsParallelJudgment reports
                // parallel, a line is drawn from one edge's midpoint to the other's. For a
                // rectangular shaft with edges A, B, C, D this gives A to C, C to A, B to D and D
                // to B: two midlines per axis, each as long as the shaft's extent across those
                // edges.
                foreach (Line item in SimplificationRoomLines)
                {
                    foreach (Line itm in SimplificationRoomLines)
                    {
                        // IsEqual with tolerance 0.01 keeps an edge from being paired with itself.
                        if (!item.IsEqual(itm, 0.01))
                        {
                            if (item.IsParallelJudgment(itm, true))
                            {
                                XYZ xyz1 = item.GetEndPoint(0);
                                XYZ xyz2 = item.GetEndPoint(1);
                                XYZ temp = itm.GetEndPoint(0);
                                XYZ temp1 = itm.GetEndPoint(1);

                                // Midpoints of the two parallel edges; for a rectangle the line
                                // joining them passes through the centre.
                                XYZ middle = (xyz2 + xyz1) / 2;
                                XYZ middle1 = (temp1 + temp) / 2;
                                Line line = Line.CreateBound(middle, middle1);

                                TwoLines.Add(line);
                            }
                        }
                    }
                }

                // Declared outside the door loop, so a later door that finds no matching midline
                // keeps the previous door's lines.
                Line doorLine = null;
                Line matchLine = null;
                XYZ middlePointLineS = null;
                XYZ middlePointLineE = null;

                // Set once any door touches the room; while it stays false the missing-door
                // message is written after the loop.
                bool flags = false;

                // Any exception in the per-door work, for example Dictionary.Add meeting a key it
                // already holds, is shown through ShowExceptionMessage and the method returns
                // whatever was filled so far.
                try
                {
                    foreach (FamilyInstance familyInstance in familyInstances)
                    {
                        // Doors from the plan of the shaft's level whose FromRoom or ToRoom is the
                        // shaft; && binds tighter than ||, so each side is a null check followed
                        // by an id test.
                        if (familyInstance.FromRoom != null && familyInstance.FromRoom.Id == room.Id ||
                            familyInstance.ToRoom != null && familyInstance.ToRoom.Id == room.Id)
                        {
                            flags = true;
                            // Direction DoorHelp.GetDoorDictionByRoom gives for this door relative
                            // to the shaft; it orients all four quarters.
                            XYZ doorDicton = DoorHelp.GetDoorDictionByRoom(room, familyInstance);

                            // A midline within 0.1 of the door direction, in either sense, becomes
                            // doorLine and any other becomes matchLine; when several qualify the
                            // last in the list wins. doorLine therefore spans the shaft along the
                            // door direction and matchLine across it.
                            foreach (Line roomLine in TwoLines)
                            {
                                if (doorDicton.IsAlmostEqualTo(roomLine.Direction, 0.1) ||
                                    doorDicton.IsAlmostEqualTo(roomLine.Direction.Negate(), 0.1))
                                {
                                    doorLine = roomLine;
                                }
                                else
                                {
                                    matchLine = roomLine;
                                }
                            }

                            // Perpendicular to the door direction, from XYZHelp.RoteOration with
                            // 90 and false.
                            XYZ directionADD = XYZHelp.RoteOration(doorDicton, 90, false);

                            // Midpoint of doorLine, which is the shaft centre for a rectangle;
                            // every quarter has one corner here.
                            XYZ middlePointLine = doorLine.Evaluate(0.5, true);

                            // Notation for the quarters: c is the centre, d the door direction, p
                            // the perpendicular, h half of doorLine and w half of matchLine. line1
                            // runs c to c+dh and line2 from there to c+dh+pw. Example: a shaft 4
                            // ft along d and 2 ft across gives h = 2 and w = 1, so every quarter
                            // is 2 ft by 1 ft.
                            Line line1 = Line.CreateBound(middlePointLine, middlePointLine + doorDicton * (doorLine.Length / 2));
                            Line line2 = Line.CreateBound(line1.GetEndPoint(1), line1.GetEndPoint(1) + directionADD * (matchLine.Length / 2));

                            // line1Add runs c to c+pw and line2Add goes on to c+pw+dh, closing the
                            // (+d,+p) quarter.
                            Line line1Add = Line.CreateBound(middlePointLine, middlePointLine + directionADD * (matchLine.Length / 2));
                            Line line2Add = Line.CreateBound(line1Add.GetEndPoint(1), line1Add.GetEndPoint(1) + doorDicton * (doorLine.Length / 2));

                            // Start of the first path: the point GetEvaluate gives on the c to
                            // c+pw edge, which the (+d,+p) and (-d,+p) quarters share.
                            middlePointLineS = line1Add.GetEvaluate();
                            // curves2 is the (+d,+p) quarter with corners c, c+dh, c+dh+pw and
                            // c+pw.
                            curves2.Add(line1Add);
                            curves2.Add(line1);
                            curves2.Add(line2);
                            curves2.Add(line2Add);

                            //隔一个房间

                            Line line1Border = Line.CreateBound(middlePointLine, middlePointLine - doorDicton * (doorLine.Length / 2));
                            // line1Border runs c to c-dh; line2Border and line3Border continue to
                            // c-dh+pw and back to c+pw, closing the (-d,+p) quarter.
                            Line line2Border = Line.CreateBound(line1Border.GetEndPoint(1), line1Border.GetEndPoint(1) + directionADD * (matchLine.Length / 2));
                            Line line3Border = Line.CreateBound(line2Border.GetEndPoint(1), line2Border.GetEndPoint(1) + doorDicton * (doorLine.Length / 2));

                            // curves1 is the (-d,+p) quarter; it shares line1Add with curves2.
                            curves1.Add(line2Border);
                            curves1.Add(line1Border);
                            curves1.Add(line1Add);
                            curves1.Add(line3Border);

                            // line1BorderC runs c-dh to c-dh-pw and line2BorderC runs c to c-pw;
                            // line1BorderC1 joins their ends, and curves3 holds the closed (-d,-p)
                            // quarter.
                            Line line1BorderC = Line.CreateBound(line1Border.GetEndPoint(1), line1Border.GetEndPoint(1) - directionADD * (matchLine.Length / 2));
                            Line line2BorderC = Line.CreateBound(middlePointLine, middlePointLine - directionADD * (matchLine.Length / 2));

                            Line line1BorderC1 = Line.CreateBound(line1BorderC.GetEndPoint(1), line2BorderC.GetEndPoint(1));
                            curves3.Add(line1BorderC);
                            curves3.Add(line1BorderC1);

                            curves3.Add(line2BorderC);
                            curves3.Add(line1Border);

                            // line2BorderCL2 runs c+dh to c+dh-pw and line2BorderCL3 joins c-pw to
                            // c+dh-pw, closing the (+d,-p) quarter held in curves4.
                            Line line2BorderCL2 = Line.CreateBound(line1.GetEndPoint(1), line1.GetEndPoint(1) - directionADD * (matchLine.Length / 2));

                            Line line2BorderCL3 = Line.CreateBound(line2BorderC.GetEndPoint(1), line2BorderCL2.GetEndPoint(1));

                            // Start of the second path: a point on the c to c-pw edge, across the
                            // centre from the first start.
                            middlePointLineE = line2BorderC.GetEvaluate();

                            curves4.Add(line2BorderC);
                            curves4.Add(line2BorderCL3);
                            curves4.Add(line2BorderCL2);
                            curves4.Add(line1);

                            if (havedoor)
                            {
                                List<Curve> curves5 = CurveRelationUtil.CurvesOffset(curves2, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));
                                CurveRelationUtil.CurvesOffset(curves1, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));
                                CurveRelationUtil.CurvesOffset(curves3, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));
                                List<Curve> curves6 = CurveRelationUtil.CurvesOffset(curves4, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));

                                middlePointLineS = curves5[0].GetEvaluate();
                                middlePointLineE = curves6[0].GetEvaluate();
                            }

                            Wall wallInDoor = familyInstance.Host as Wall;
                            // Rooms on either side of the door without repeats; the loop keeps the
                            // last one that is not the shaft.
                            List<Room> doorRooms = GetDoorRoom(familyInstance);
                            Room roomInDoor = null;
                            foreach (Room doorRoom in doorRooms)
                            {
                                if (doorRoom.Id == room.Id)
                                {
                                    continue;
                                }
                                else
                                    roomInDoor = doorRoom;
                            }

                            // When the shaft and the heat room are on different levels, both
                            // starts move to roomZ and the rooms under them on the heat level join
                            // the safe rooms, so the paths can leave those spots; safe rooms added
                            // here stay for later doors.
                            if (room.Level.Id != waterRoom.Level.Id)
                            {
                                middlePointLineS = new XYZ(middlePointLineS.X, middlePointLineS.Y, roomZ);
                                middlePointLineE = new XYZ(middlePointLineE.X, middlePointLineE.Y, roomZ);

                                Room currentRoom1 = GetRoomByPoint(middlePointLineS, rooms);
                                Room currentRoom2 = GetRoomByPoint(middlePointLineE, rooms);
                                if (!safeRooms.IsContains(currentRoom1))
                                {
                                    safeRooms.Add(currentRoom1);
                                }

                                if (!safeRooms.IsContains(currentRoom2))
                                {
                                    safeRooms.Add(currentRoom2);
                                }
                            }
                            // Becomes true when a drawn line of the first path and one of the
                            // second are linked by GetBoundingBoxIntersects.
                            bool isSaveCurve = false;

                            //获取所需路由
                            List<Curve> lines =
                                WaterGetRoomCurves.GetRoomLineList(safeRooms, Doc, 0, out systemExcept,
                                    out userExcept);


                            //获取安全路由最短宽度
                            int mapWidth = Convert.ToInt32(GetMinWallWidthByRooms(Doc, safeRooms));

                            // GetMinWallWidthByRooms gives the narrowest safe-room wall in
                            // millimetres, rounded by Convert.ToInt32; exactly 999 is replaced by
                            // 100. The outline built just above by GetRoomLineList at Z 0 also
                            // replaced systemExcept and userExcept.
                            if (mapWidth == 999)
                            {
                                mapWidth = 100;
                            }

                            //统一 Z
                            roomPoint = new XYZ(roomPoint.X, roomPoint.Y, middlePointLineS.Z);
                            // Outline and target take the start's Z so the map and the path search
                            // work in one plane.
                            lines = UnifiedCurveZ(roomPoint, lines);


                            //获取地图
                            MapDataInfo mapData = SafePath.GetMapData(Doc, view as ViewPlan, lines, mapWidth);

                            // A start outside the safe outline, with a room on the far side of the
                            // door, is pulled into that room: projected onto its nearest boundary
                            // edge and moved 1 mm inward.
                            if (!middlePointLineS.IsInPolygon(lines) && (object)roomInDoor != null)
                            {
                                middlePointLineS = UpdateInWallPointToRoom(middlePointLineS, roomInDoor);
                            }

                            if (!middlePointLineE.IsInPolygon(lines) && (object)roomInDoor != null)
                            {
                                middlePointLineE = UpdateInWallPointToRoom(middlePointLineE, roomInDoor);
                            }

                            //生成路径
                            List<AstirsLine> lines1 = SafePath.GetPath(Doc, middlePointLineS, roomPoint, mapData, mapWidth, SearchType.Default);

                            //统一 Z
                            evaluate = new XYZ(evaluate.X, evaluate.Y, middlePointLineE.Z);
                            // The second target takes the second start's Z; the map built above is
                            // reused for the second search.
                            lines = UnifiedCurveZ(evaluate, lines);

                            //生成路径
                            List<AstirsLine> lines2 = SafePath.GetPath(Doc, middlePointLineE, evaluate, mapData, mapWidth, SearchType.Default);

                            // Ids of the temporary detail lines drawn for each path, used for the
                            // touch test and then deleted.
                            List<ElementId> ids1 = new List<ElementId>();
                            List<ElementId> ids2 = new List<ElementId>();

                            // Segments are chained: the first starts at the path's own start and
                            // each later one at the end of the previous drawn line. Each drawn
                            // line is its segment's length minus UnitConversion.ToFoot(20) along
                            // that segment's direction, so the shortfalls add up along the path.
                            XYZ start = null;
                            foreach (AstirsLine line in lines1)
                            {
                                XYZ direction1 = line.Direction;
                                XYZ lineStart;

                                if (start == null)
                                {
                                    lineStart = line.Start;
                                }
                                else
                                    lineStart = start;

                                start = lineStart + direction1 * (line.Length - UnitConversion.ToFoot(20));

                                Line detailLine = Line.CreateBound(lineStart, start);

                                // One transaction per line, each NewDetailCurve committed before
                                // the next is created.
                                using (Transaction transaction0 = new Transaction(Doc, "创建详图线测试"))
                                {
                                    transaction0.Start();

                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(view, detailLine);

                                    ids1.Add(detailCurve.Id);
                                    transaction0.Commit();
                                }
                            }

                            // Reset so the second path begins at its own first segment.
                            start = null;
                            foreach (AstirsLine line0 in lines2)
                            {
                                XYZ direction1 = line0.Direction;
                                XYZ lineStart;
                                // For the second path only the first segment is shortened, by
                                // UnitConversion.ToFoot(40.0); later segments keep their full
                                // length from the chained start.
                                if (start == null)
                                {
                                    lineStart = line0.Start;
                                    start = lineStart + direction1 * (line0.Length - UnitConversion.ToFoot(40.0));
                                }
                                else
                                {
                                    lineStart = start;
                                    start = lineStart + direction1 * line0.Length;
                                }

                                Line detailLine = Line.CreateBound(lineStart, start);

                                using (Transaction transaction0 = new Transaction(Doc, "创建详图线测试"))
                                {
                                    transaction0.Start();

                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(view, detailLine);

                                    ids2.Add(detailCurve.Id);
                                    transaction0.Commit();
                                }
                            }

                            // For each first-path line, elements whose bounding boxes intersect it
                            // are listed; any second-path id among them sets isSaveCurve and ends
                            // both loops. The flag is reset after each miss but the break skips
                            // that reset, so it ends true exactly when some pair was found.
                            foreach (ElementId elementId in ids1)
                            {
                                List<Element> boundingBoxIntersects =
                                    BoundingBoxHelp.GetBoundingBoxIntersects(Doc.GetElement(elementId), Doc);
                                var elementIds = boundingBoxIntersects.ConvertAll<ElementId>(x => x.Id);
                                foreach (ElementId elementId1 in ids2)
                                {
                                    if (elementIds.Contains(elementId1))
                                    {
                                        isSaveCurve = true;
                                        break;
                                    }

                                    isSaveCurve = false;
                                }

                                if (isSaveCurve)
                                {
                                    break;
                                }
                            }

                            // Both temporary paths are deleted in one transaction after the test,
                            // so no detail lines remain from this door.
                            using (Transaction transaction = new Transaction(Doc, "删除"))
                            {
                                transaction.Start();

                                Doc.Delete(ids2);
                                Doc.Delete(ids1);

                                transaction.Commit();
                            }



                            // The (+p) half, curves2 and curves1, holds the start of the path to
                            // the heat room point. Paths that do not touch give that half to "暖通"
                            // and the (-p) half, curves3 and curves4, to "给排水"; touching paths
                            // swap them. Each list keeps the same quarter name in both branches.
                            if (!isSaveCurve)
                            {
                                // Dictionary.Add throws on a repeated key, so a second door
                                // reaching this point ends in the catch and only the first door
                                // fills the result.
                                dicFP.Add("左下", curves2);
                                dicFP.Add("左上", curves1);
                                dicN.Add("右上", curves3);
                                dicN.Add("右下", curves4);

                                dicNewDicFP.Add("给排水", dicN);
                                dicNewDicFP.Add("暖通", dicFP);
                            }
                            else
                            {
                                dicN.Add("左下", curves2);
                                dicN.Add("左上", curves1);
                                dicFP.Add("右上", curves3);
                                dicFP.Add("右下", curves4);

                                dicNewDicFP.Add("给排水", dicN);
                                dicNewDicFP.Add("暖通", dicFP);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ShowExceptionMessage();
                }


                // The messages go to the builders current at this point, which are those the
                // routing call returned once a door was processed.
                if (!flags)
                {
                    systemExcept.AddLine("水暖井房间缺少门, 请确认!" + "\n" + $"Method:SegmentationUtil" + "\n" + $"Exction:havedoor=false");
                    userExcept.AddLine("水暖井房间缺少门, 请确认!");
                }
            }
            else
            {
                // Only the messages are set; the empty result still goes back to the caller.
                systemExcept.AddLine($"Method:SegmentationUtil" + "\n" + $"Exction:请选择正确的房间");
                userExcept.AddLine($"请选择正确的房间");
            }

            #endregion



            // Empty when the room name fails the test, the shaft has no door, or an exception came
            // before the dictionaries were filled.
            return dicNewDicFP;
        }

        /// <summary>
        /// 切割房间、找出自动路由生成房间
        /// </summary>
        /// <param name="room">水房间</param>
        /// <param name="referenceRoom">暖通房间</param>
        /// <param name="Doc"></param>
        /// <param name="view"></param>
        /// <param name="systemExcept"></param>
        /// <param name="userExcept"></param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, List<Curve>>> SplitFirstRoomPolygon(this Room room, Room referenceRoom, Document Doc, View view, ElementId waterWallId, string viewTypeName, out StringBuilder systemExcept, out StringBuilder userExcept)
        {
            // Same flow as SplitRoomPolygon, except that the shaft outline comes from
            // referenceRoom while doors, door direction and the far-side room come from room.
            systemExcept = new StringBuilder();
            userExcept = new StringBuilder();

            RoomFilter roomFilter0 = new RoomFilter();
            FilteredElementCollector collector0 = new FilteredElementCollector(Doc);
            List<Element> itemRooms0 = collector0.WherePasses(roomFilter0).ToList();

            // First heat room by name; at least one must exist, as its Level is read next.
            Room waterRoom = itemRooms0.Where(x => x.Location != null && (x.Name.Contains("热表") || x.Name.Contains("热力"))).FirstOrDefault() as Room;

            View viewPlan = room.Level.GetViewPlan(Doc, null, viewTypeName);
            Level levelWaterRoom = waterRoom.Level;
            view = levelWaterRoom.GetViewPlan(Doc, null, viewTypeName);

            bool havedoor = false;

            List<Room> allWaterRoom = itemRooms0.Cast<Room>().Where(x => x.Location != null && (x.Name.Contains("热表") || x.Name.Contains("热力"))).ToList();

            // Nearest heat room to room, as in SplitRoomPolygon, starting from a bound of 999.
            double lineShortest = 999;
            foreach (Room itemRoom in allWaterRoom)
            {
                double line = RevitCommon.ExpansionModule.JtElement.GetPoint(room).DistanceTo(RevitCommon.ExpansionModule.JtElement.GetPoint(itemRoom));
                if (line < lineShortest)
                {
                    lineShortest = line;
                    waterRoom = itemRoom;
                }
            }

            double roomZ = RevitCommon.ExpansionModule.JtElement.GetPoint(waterRoom).Z;

            // Unlike SplitRoomPolygon, the first path's target comes from RoomUtil.GetRoomPoint
            // rather than JtElement.GetPoint.
            XYZ roomPoint = RoomUtil.GetRoomPoint(waterRoom);


            ////获取房间集合
            RoomFilter roomFilter = new RoomFilter();
            // Rooms on the heat room's plan; every later point lookup searches this list.
            List<Room> rooms = new FilteredElementCollector(Doc, view.Id).WherePasses(roomFilter).Cast<Room>().ToList();

            ////墙
            Wall wall = Doc.GetElement(waterWallId) as Wall;

            //获取不同标高  墙的点位置  以及找到对应的房间
            Curve wallCurve = wall.GetCurve();

            //为了获取点
            XYZ evaluate = wallCurve.GetEvaluate();

            Level level = Doc.GetElement(wall.LevelId) as Level;
            // Room beside the riser wall, found on the wall's own level.
            Room currentRoom = GetRoomByWall(Doc, wall, level.GetViewPlan(Doc, null, viewTypeName));

            if (currentRoom != null)
            {
                evaluate = UpdateInWallPointToRoom(evaluate, wall, currentRoom);
                evaluate = new XYZ(evaluate.X, evaluate.Y, roomZ);
                // Room on the heat room's level that holds the point moved off the wall at roomZ.
                currentRoom = GetRoomByPoint(evaluate, rooms);
            }

            ///族实例集合
            List<FamilyInstance> familyInstances = new FilteredElementCollector(Doc, viewPlan.Id).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

            ////安全区域
            List<Room> safeRooms = new List<Room>();

            bool flag = false;

            foreach (Room closeRoom in rooms)
            {
                // Compared with SplitRoomPolygon this list adds "水暖井", "SNJ" and "热表间" and drops
                // "电表间".
                if (closeRoom.GetName().Contains("走廊") || closeRoom.GetName().Contains("楼梯") || closeRoom.GetName().Contains("LT") || closeRoom.GetName().Contains("前室")
                    || closeRoom.GetName().Contains("水井") || closeRoom.GetName().Contains("SJ") || closeRoom.GetName().Contains("水暖井") || closeRoom.GetName().Contains("SNJ")
                    || closeRoom.GetName().Contains("热力")
                    || closeRoom.GetName().Contains("热表间"))
                {
                    if (currentRoom != null && currentRoom.Id == closeRoom.Id)
                    {
                        flag = true;
                    }

                    safeRooms.Add(closeRoom);
                }
            }

            // The room by the wall joins the safe rooms when its name did not already place it
            // there.
            if (!flag)
            {
                safeRooms.Add(currentRoom);
            }

            #region 创建区域、路由

            List<Curve> curves1 = new List<Curve>();
            List<Curve> curves2 = new List<Curve>();

            List<Curve> curves3 = new List<Curve>();
            List<Curve> curves4 = new List<Curve>();

            List<Line> lines0 = new List<Line>();

            Dictionary<string, List<Curve>> dicFP = new Dictionary<string, List<Curve>>();

            Dictionary<string, List<Curve>> dicN = new Dictionary<string, List<Curve>>();

            Dictionary<string, Dictionary<string, List<Curve>>> dicNewDicFP = new Dictionary<string, Dictionary<string, List<Curve>>>();

            // Name test and boundary apply to referenceRoom, not to room.
            if (referenceRoom.Name.Contains("井") || referenceRoom.Name.Contains("J"))
            {
                foreach (IList<BoundarySegment> item in referenceRoom.GetBoundarySegments(new SpatialElementBoundaryOptions()))
                {
                    //此item即是存放着房间边界的曲线集合（线、圆弧等）
                    foreach (BoundarySegment item1 in item)
                    {
                        lines0.Add(item1.GetCurve() as Line);
                    }
                }
                // Merged edges of referenceRoom drive the midline search.
                List<Line> SimplificationRoomLines = lines0.MergeCollinear();

                List<Line> TwoLines = new List<Line>();



                // Midlines between midpoints of parallel edges, built as in SplitRoomPolygon.
                foreach (Line item in SimplificationRoomLines)
                {
                    foreach (Line itm in SimplificationRoomLines)
                    {
                        if (!item.IsEqual(itm, 0.01))
                        {
                            if (item.IsParallelJudgment(itm, true))
                            {
                                XYZ xyz1 = item.GetEndPoint(0);
                                XYZ xyz2 = item.GetEndPoint(1);
                                XYZ temp = itm.GetEndPoint(0);
                                XYZ temp1 = itm.GetEndPoint(1);

                                XYZ middle = (xyz2 + xyz1) / 2;
                                XYZ middle1 = (temp1 + temp) / 2;
                                Line line = Line.CreateBound(middle, middle1);

                                TwoLines.Add(line);
                            }
                        }
                    }
                }

                Line doorLine = null;
                Line matchLine = null;
                XYZ middlePointLineS = null;
                XYZ middlePointLineE = null;

                bool flags = false;

                try
                {
                    foreach (FamilyInstance familyInstance in familyInstances)
                    {
                        // Doors are matched against room, so its doors orient the quarters drawn
                        // inside referenceRoom's outline.
                        if (familyInstance.FromRoom != null && familyInstance.FromRoom.Id == room.Id ||
                            familyInstance.ToRoom != null && familyInstance.ToRoom.Id == room.Id)
                        {
                            flags = true;
                            // Door direction is taken relative to room.
                            XYZ doorDicton = DoorHelp.GetDoorDictionByRoom(room, familyInstance);

                            foreach (Line roomLine in TwoLines)
                            {
                                if (doorDicton.IsAlmostEqualTo(roomLine.Direction, 0.1) ||
                                    doorDicton.IsAlmostEqualTo(roomLine.Direction.Negate(), 0.1))
                                {
                                    doorLine = roomLine;
                                }
                                else
                                {
                                    matchLine = roomLine;
                                }
                            }

                            XYZ directionADD = XYZHelp.RoteOration(doorDicton, 90, false);

                            // Centre taken on the doorLine chosen from referenceRoom's midlines.
                            XYZ middlePointLine = doorLine.Evaluate(0.5, true);

                            Line line1 = Line.CreateBound(middlePointLine, middlePointLine + doorDicton * (doorLine.Length / 2));
                            Line line2 = Line.CreateBound(line1.GetEndPoint(1), line1.GetEndPoint(1) + directionADD * (matchLine.Length / 2));

                            Line line1Add = Line.CreateBound(middlePointLine, middlePointLine + directionADD * (matchLine.Length / 2));
                            Line line2Add = Line.CreateBound(line1Add.GetEndPoint(1), line1Add.GetEndPoint(1) + doorDicton * (doorLine.Length / 2));

                            // Start of the first path, on the edge shared by the two (+p)
                            // quarters.
                            middlePointLineS = line1Add.GetEvaluate();
                            curves2.Add(line1Add);
                            curves2.Add(line1);
                            curves2.Add(line2);
                            curves2.Add(line2Add);

                            //隔一个房间

                            Line line1Border = Line.CreateBound(middlePointLine, middlePointLine - doorDicton * (doorLine.Length / 2));
                            Line line2Border = Line.CreateBound(line1Border.GetEndPoint(1), line1Border.GetEndPoint(1) + directionADD * (matchLine.Length / 2));
                            Line line3Border = Line.CreateBound(line2Border.GetEndPoint(1), line2Border.GetEndPoint(1) + doorDicton * (doorLine.Length / 2));

                            curves1.Add(line2Border);
                            curves1.Add(line1Border);
                            curves1.Add(line1Add);
                            curves1.Add(line3Border);

                            Line line1BorderC = Line.CreateBound(line1Border.GetEndPoint(1), line1Border.GetEndPoint(1) - directionADD * (matchLine.Length / 2));
                            Line line2BorderC = Line.CreateBound(middlePointLine, middlePointLine - directionADD * (matchLine.Length / 2));

                            Line line1BorderC1 = Line.CreateBound(line1BorderC.GetEndPoint(1), line2BorderC.GetEndPoint(1));
                            curves3.Add(line1BorderC);
                            curves3.Add(line1BorderC1);

                            curves3.Add(line2BorderC);
                            curves3.Add(line1Border);

                            Line line2BorderCL2 = Line.CreateBound(line1.GetEndPoint(1), line1.GetEndPoint(1) - directionADD * (matchLine.Length / 2));

                            Line line2BorderCL3 = Line.CreateBound(line2BorderC.GetEndPoint(1), line2BorderCL2.GetEndPoint(1));

                            // Start of the second path, on the (-p) side of the centre.
                            middlePointLineE = line2BorderC.GetEvaluate();

                            curves4.Add(line2BorderC);
                            curves4.Add(line2BorderCL3);
                            curves4.Add(line2BorderCL2);
                            curves4.Add(line1);

                            if (havedoor)
                            {
                                List<Curve> curves5 = CurveRelationUtil.CurvesOffset(curves2, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));
                                CurveRelationUtil.CurvesOffset(curves1, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));
                                CurveRelationUtil.CurvesOffset(curves3, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));
                                List<Curve> curves6 = CurveRelationUtil.CurvesOffset(curves4, waterRoom.Level.Elevation + UnitConversion.ToFoot(3000));

                                middlePointLineS = curves5[0].GetEvaluate();
                                middlePointLineE = curves6[0].GetEvaluate();
                            }

                            Wall wallInDoor = familyInstance.Host as Wall;
                            List<Room> doorRooms = GetDoorRoom(familyInstance);
                            Room roomInDoor = null;
                            foreach (Room doorRoom in doorRooms)
                            {
                                if (doorRoom.Id == room.Id)
                                {
                                    continue;
                                }
                                else
                                    roomInDoor = doorRoom;
                            }

                            // The level comparison uses room, not referenceRoom.
                            if (room.Level.Id != waterRoom.Level.Id)
                            {
                                middlePointLineS = new XYZ(middlePointLineS.X, middlePointLineS.Y, roomZ);
                                middlePointLineE = new XYZ(middlePointLineE.X, middlePointLineE.Y, roomZ);

                                Room currentRoom1 = GetRoomByPoint(middlePointLineS, rooms);
                                Room currentRoom2 = GetRoomByPoint(middlePointLineE, rooms);
                                if (!safeRooms.IsContains(currentRoom1))
                                {
                                    safeRooms.Add(currentRoom1);
                                }

                                if (!safeRooms.IsContains(currentRoom2))
                                {
                                    safeRooms.Add(currentRoom2);
                                }
                            }
                            bool isSaveCurve = false;

                            //获取所需路由
                            List<Curve> lines =
                                WaterGetRoomCurves.GetRoomLineList(safeRooms, Doc, 0, out systemExcept,
                                    out userExcept);


                            //获取安全路由最短宽度
                            int mapWidth = Convert.ToInt32(GetMinWallWidthByRooms(Doc, safeRooms));

                            // Same fallback of 100 as in SplitRoomPolygon when the width comes out
                            // as exactly 999.
                            if (mapWidth == 999)
                            {
                                mapWidth = 100;
                            }

                            //统一 Z
                            roomPoint = new XYZ(roomPoint.X, roomPoint.Y, middlePointLineS.Z);
                            lines = UnifiedCurveZ(roomPoint, lines);


                            //获取地图
                            MapDataInfo mapData = SafePath.GetMapData(Doc, view as ViewPlan, lines, mapWidth);

                            // Starts outside the outline are pulled into the room across the door,
                            // 1 mm inside its nearest edge.
                            if (!middlePointLineS.IsInPolygon(lines) && (object)roomInDoor != null)
                            {
                                middlePointLineS = UpdateInWallPointToRoom(middlePointLineS, roomInDoor);
                            }

                            if (!middlePointLineE.IsInPolygon(lines) && (object)roomInDoor != null)
                            {
                                middlePointLineE = UpdateInWallPointToRoom(middlePointLineE, roomInDoor);
                            }

                            //生成路径
                            List<AstirsLine> lines1 = SafePath.GetPath(Doc, middlePointLineS, roomPoint, mapData, mapWidth, SearchType.Default);

                            //统一 Z
                            evaluate = new XYZ(evaluate.X, evaluate.Y, middlePointLineE.Z);
                            lines = UnifiedCurveZ(evaluate, lines);

                            //生成路径
                            List<AstirsLine> lines2 = SafePath.GetPath(Doc, middlePointLineE, evaluate, mapData, mapWidth, SearchType.Default);

                            List<ElementId> ids1 = new List<ElementId>();
                            List<ElementId> ids2 = new List<ElementId>();

                            XYZ start = null;
                            foreach (AstirsLine line in lines1)
                            {
                                XYZ direction1 = line.Direction;
                                XYZ lineStart;

                                if (start == null)
                                {
                                    lineStart = line.Start;
                                }
                                else
                                    lineStart = start;

                                // Each drawn first-path line falls short by
                                // UnitConversion.ToFoot(20) and the next starts where it ended.
                                start = lineStart + direction1 * (line.Length - UnitConversion.ToFoot(20));

                                Line detailLine = Line.CreateBound(lineStart, start);

                                using (Transaction transaction0 = new Transaction(Doc, "创建详图线测试"))
                                {
                                    transaction0.Start();

                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(view, detailLine);

                                    ids1.Add(detailCurve.Id);
                                    transaction0.Commit();
                                }
                            }

                            start = null;
                            foreach (AstirsLine line0 in lines2)
                            {
                                XYZ direction1 = line0.Direction;
                                XYZ lineStart;
                                if (start == null)
                                {
                                    lineStart = line0.Start;
                                    // Only the first second-path line is shortened, by
                                    // UnitConversion.ToFoot(40.0).
                                    start = lineStart + direction1 * (line0.Length - UnitConversion.ToFoot(40.0));
                                }
                                else
                                {
                                    lineStart = start;
                                    start = lineStart + direction1 * line0.Length;
                                }

                                Line detailLine = Line.CreateBound(lineStart, start);

                                using (Transaction transaction0 = new Transaction(Doc, "创建详图线测试"))
                                {
                                    transaction0.Start();

                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(view, detailLine);

                                    ids2.Add(detailCurve.Id);
                                    transaction0.Commit();
                                }
                            }

                            // isSaveCurve ends true exactly when a first-path line's bounding-box
                            // neighbours include a second-path line.
                            foreach (ElementId elementId in ids1)
                            {
                                List<Element> boundingBoxIntersects =
                                    BoundingBoxHelp.GetBoundingBoxIntersects(Doc.GetElement(elementId), Doc);
                                var elementIds = boundingBoxIntersects.ConvertAll<ElementId>(x => x.Id);
                                foreach (ElementId elementId1 in ids2)
                                {
                                    if (elementIds.Contains(elementId1))
                                    {
                                        isSaveCurve = true;
                                        break;
                                    }

                                    isSaveCurve = false;
                                }

                                if (isSaveCurve)
                                {
                                    break;
                                }
                            }

                            using (Transaction transaction = new Transaction(Doc, "删除"))
                            {
                                transaction.Start();

                                Doc.Delete(ids2);
                                Doc.Delete(ids1);

                                transaction.Commit();
                            }



                            // Halves go to the trades as in SplitRoomPolygon, swapped when the
                            // paths touch.
                            if (!isSaveCurve)
                            {
                                dicFP.Add("左下", curves2);
                                dicFP.Add("左上", curves1);
                                dicN.Add("右上", curves3);
                                dicN.Add("右下", curves4);

                                dicNewDicFP.Add("给排水", dicN);
                                dicNewDicFP.Add("暖通", dicFP);
                            }
                            else
                            {
                                dicN.Add("左下", curves2);
                                dicN.Add("左上", curves1);
                                dicFP.Add("右上", curves3);
                                dicFP.Add("右下", curves4);

                                dicNewDicFP.Add("给排水", dicN);
                                dicNewDicFP.Add("暖通", dicFP);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ShowExceptionMessage();
                }


                // Written when no door of room was found in the plan.
                if (!flags)
                {
                    systemExcept.AddLine("水暖井房间缺少门, 请确认!" + "\n" + $"Method:SegmentationUtil" + "\n" + $"Exction:havedoor=false");
                    userExcept.AddLine("水暖井房间缺少门, 请确认!");
                }
            }
            else
            {
                systemExcept.AddLine($"Method:SegmentationUtil" + "\n" + $"Exction:请选择正确的房间");
                userExcept.AddLine($"请选择正确的房间");
            }

            #endregion



            // Empty on a wrong referenceRoom name, a missing door, or an exception before filling.
            return dicNewDicFP;
        }

        /// <summary>
        /// 切割房间、找出自动路由生成房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="routeGenerationInfos"></param>
        /// <returns></returns>
        public static List<RouteGenerationInfo> SplitFirstRoomPolygon(Document Doc, List<RouteGenerationInfo> routeGenerationInfos)
        {
            // Stored for GetRouteCurves, GetBoundData and ThreadMethod, which read _Doc instead of
            // taking the document as an argument; it must be set before GetRouteCurves runs.
            _Doc = Doc;

            StringBuilder systemExcept = new StringBuilder();
            StringBuilder userExcept = new StringBuilder();

            Dictionary<string, Dictionary<string, List<Curve>>> dicNewDicFP = new Dictionary<string, Dictionary<string, List<Curve>>>();


            // Each info is handled on its own and filled in place with waterLine, hotLine,
            // routeGenerationResultInfos and publicRoomCurves; the same list comes back.
            foreach (RouteGenerationInfo info in routeGenerationInfos)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                List<SystemWall> hotSystems = info.hotSystems;//热网系统

                List<SystemWall> waterSystems = info.waterSystems;//水网系统

                Room hotRoom = info.hotRoom;//热力间
                Level level1 = hotRoom.Level;
                // Plans here are looked up by the fixed view type name "建筑建模" rather than a
                // parameter.
                View viewPlan = level1.GetViewPlan(Doc, null, "建筑建模");
                // Z of the heat room's point; riser lines and outlines from other levels are moved
                // onto it.
                double roomZ = RevitCommon.ExpansionModule.JtElement.GetPoint(hotRoom).Z;

                Room waterRoom = info.waterRoom;//水井
                // A shaft without a door is left unsplit; the riser step reports it.
                if (waterRoom.GetDoors(Doc).Count == 0) continue;
                Level levelWaterRoom = waterRoom.Level;
                View view = levelWaterRoom.GetViewPlan(Doc, null, "建筑建模");

                List<Room> allWaterRoom = info.allWaterRoom;

                Room waterRoomBho = null;
                Room closeWaterRoom = null;
                // Prefers a room from allWaterRoom on the heat room's level that IsWaterRoom
                // accepts, taking the first in list order.
                List<Room> closeWaterInRVOfR = allWaterRoom.Where(x => x.IsWaterRoom() && x.Level.Id == hotRoom.Level.Id).ToList();
                if (closeWaterInRVOfR.Count > 0)
                {
                    waterRoomBho = closeWaterInRVOfR.First();
                }

                // Otherwise the first room of allWaterRoom on that level is taken; First throws
                // when there is none, and nothing here catches it.
                if (waterRoomBho == null)
                {
                    List<Room> closeRoomInRVOfR = allWaterRoom.Where(x => x.Level.Id == hotRoom.Level.Id).ToList();
                    closeWaterRoom = closeRoomInRVOfR.First();
                }



                // Halves info.waterRoom across its door wall; keys are points on that wall's outer
                // face and values the outline of each half.
                Dictionary<XYZ, List<Curve>> waterRoomCurves = GeWaterRoomCurves(Doc, waterRoom);


                ////获取立管集合
                List<Room> rooms = JtRoom.GetRooms(Doc, viewPlan as ViewPlan);

                //// 获取房间集合
                List<Room> closeRooms = rooms.Where(x => x.IsPublicRoom()).ToList();

                // Same list object as closeRooms, so rooms added to closeRooms below are in
                // safeRooms too; safeRoomWalls is gathered before those additions.
                List<Room> safeRooms = closeRooms;

                List<Wall> safeRoomWalls = new List<Wall>();

                // Merged boundary walls of every public room, with repeats where rooms share a
                // wall.
                foreach (Room safeRoom in safeRooms)
                {
                    List<Wall> wallIsRoom = safeRoom.GetBoundsIsWall(Doc).MergeCollection();

                    safeRoomWalls.AddRange(wallIsRoom);
                }

                List<FamilyInstance> familyInstances = new List<FamilyInstance>();
                List<Wall> waterRoomDoorWalls = new List<Wall>();

                // Doors and boundary walls come from the shaft chosen above on the heat room's
                // level.
                if (waterRoomBho != null)
                {
                    familyInstances = waterRoomBho.GetDoors(Doc);

                    waterRoomDoorWalls = waterRoomBho.GetBoundsIsWall(Doc).MergeCollection();
                }
                else if (closeWaterRoom != null)
                {
                    familyInstances = closeWaterRoom.GetDoors(Doc);

                    waterRoomDoorWalls = closeWaterRoom.GetBoundsIsWall(Doc).MergeCollection();
                }


                List<Wall> doorPublicRoom = new List<Wall>();

                //获取水井 与 公共区域墙的 交集
                doorPublicRoom = GetIdenticalWallByList(waterRoomDoorWalls, safeRoomWalls);

                //过滤墙
                doorPublicRoom = doorPublicRoom.Where(x => x.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() == 0).ToList();

                // 将井加入到公共区域中
                if (waterRoomBho != null)
                {
                }
                else if (closeWaterRoom != null)
                {
                    // Only a fallback room joins the routing area here; a room picked by
                    // IsWaterRoom does not.
                    closeRooms.Add(closeWaterRoom);
                }

                // Water system entries grouped by wall, so each riser wall is handled once
                // together with all its systems.
                Dictionary<Wall, List<SystemWall>> dicWater = waterSystems.GroupBy(x => x.wall).ToDictionary(x => x.Key, y => y.ToList());




                // Maps each riser wall to the room on the heat room's level where its line is
                // placed.
                Dictionary<Wall, Room> nieShenFangJian = new Dictionary<Wall, Room>();

                foreach (Wall water in dicWater.Keys)
                {
                    Curve curve = water.GetCurve();

                    Level level = Doc.GetElement(water.LevelId) as Level;

                    Room currentRoom = null;

                    // A wall on a level other than the heat room's has its midpoint pushed into
                    // the room beside it, levelled to roomZ and looked up among the heat-level
                    // rooms.
                    if (level.Id != level1.Id)
                    {
                        XYZ evaluate = curve.Evaluate(0.5, true);

                        if ((object)waterRoom != null)
                        {
                            Room currentRoom1 = GetRoomByWall(Doc, water, level.GetViewPlan(Doc, null, "建筑建模"));
                            // When neither side of the wall lies in that room the helper returns
                            // null and the plain midpoint is kept.
                            evaluate = UpdateInWallPointToRoom(evaluate, water, currentRoom1) ?? evaluate;
                            evaluate = new XYZ(evaluate.X, evaluate.Y, roomZ);
                            // When no room there holds that point (the wall bounds no room on its
                            // own level, say), the first room beside the wall is taken.
                            currentRoom = GetRoomByPoint(evaluate, rooms)
                                ?? rooms.FirstOrDefault(x => UpdateInWallPointToRoom(evaluate, water, x) != null);
                        }
                    }
                    else
                    {
                        // On the heat room's level the room beside the wall is used directly.
                        currentRoom = GetRoomByWall(Doc, water, level1.GetViewPlan(Doc, null, "建筑建模"));
                    }

                    // The riser's room joins the routing area when not already present.
                    if (!closeRooms.IsContains(currentRoom))
                    {
                        closeRooms.Add(currentRoom);
                    }

                    nieShenFangJian.Add(water, currentRoom);
                }

                ////暖通
                Dictionary<Curve, List<SystemWall>> curveNuanTongXiaoGuanJing = new Dictionary<Curve, List<SystemWall>>();

                //同上
                Dictionary<Curve, List<SystemWall>> curveTongShangXiaoGuanJing = new Dictionary<Curve, List<SystemWall>>();

                // Midpoint of the last riser line placed; it becomes the "水" routing point.
                XYZ xyz = null;
                foreach (KeyValuePair<Wall, Room> 房间 in nieShenFangJian)
                {
                    Wall 立管 = 房间.Key;

                    Room 墙所在房间 = 房间.Value;

                    Line 立管曲线 = 立管.GetCurve() as Line;

                    double wallWidth = 立管.Width;

                    // A riser line from another level is levelled to roomZ before it is moved.
                    if (立管.LevelId != 墙所在房间.Level.Id)
                    {
                        立管曲线 = 立管曲线.UniteZ(roomZ);
                    }
                    立管曲线 = GetCurveMoveDirection(立管曲线, 墙所在房间, wallWidth) as Line;
                    curveNuanTongXiaoGuanJing.Add(立管曲线, dicWater[立管]);
                    xyz = 立管曲线.Evaluate(0.5, true);

                    // With several riser walls, waterLine ends up as the last one handled.
                    info.waterLine = 立管曲线;
                }

                // Walls the heat room shares with the routing rooms that have one side in the heat
                // room and one in a routing room; at least one is needed, since Last below throws
                // on an empty sequence.
                List<Wall> publicRoomContactWater = GetShareWall(Doc, closeRooms, hotRoom);
                List<Curve> wallCurve = new List<Curve>();

                foreach (Wall wall1 in publicRoomContactWater)
                {
                    wallCurve.Add(wall1.GetCurve());
                }

                double wideFoot = double.MinValue;

                // Width of the widest shared wall, used as the offset for the heat line.
                wideFoot = publicRoomContactWater.OrderBy(x => x.Width).Last().Width;

                // HandleCurves acts on wallCurve before the longest curve is taken from it.
                SplitRectangle.SplitRectangle.HandleCurves(wallCurve);

                Curve HotCurve = wallCurve.OrderBy(x => x.Length).Last();

                // outOrIn 1 moves the longest shared wall line half the widest width away from the
                // heat room, onto the face on the routing side.
                HotCurve = GetCurveMoveDirection(HotCurve, hotRoom, wideFoot, 1);
                curveTongShangXiaoGuanJing.Add(HotCurve, hotSystems);

                // Added only after GetShareWall; had the heat room been in closeRooms there, each
                // of its own walls would have matched itself.
                closeRooms.Add(hotRoom);

                XYZ HotXYZ = HotCurve.Evaluate(0.5, true);

                info.hotLine = HotCurve;

                // Outline of every routing room at roomZ.
                List<Curve> newCurveList = WaterGetRoomCurves.GetRoomLineList(closeRooms, Doc, roomZ, out userExcept, out systemExcept);

                // Narrowest wall width among the routing rooms in millimetres, replaced by 100
                // above 999; it sets the corridor width of the grid and of each path band.
                int mapWidth1 = Convert.ToInt32(GetMinWallWidthByRooms(Doc, closeRooms));

                if (mapWidth1 > 999)
                {
                    mapWidth1 = 100;
                }

                // Keys are rebuilt at the heat line's Z so all routing points share one plane.
                Dictionary<XYZ, List<Curve>> dic = new Dictionary<XYZ, List<Curve>>();
                foreach (KeyValuePair<XYZ, List<Curve>> item in waterRoomCurves)
                {
                    XYZ xYZ = item.Key.UniteZ(HotXYZ.Z);
                    dic.Add(xYZ, item.Value);
                }
                waterRoomCurves.Clear();
                waterRoomCurves = dic;

                // Order matters: GetRouteCurves reads entries 0 to 3, which here are the
                // water-room halves from GeWaterRoomCurves, then the "水" point, then the "暖"
                // point.
                List<RouteGenerationResultInfo> pointSettings = new List<RouteGenerationResultInfo>();
                foreach (KeyValuePair<XYZ, List<Curve>> item in waterRoomCurves)
                {
                    RouteGenerationResultInfo resultInfo = new RouteGenerationResultInfo(item.Key, "", item.Value);
                    pointSettings.Add(resultInfo);
                }

                RouteGenerationResultInfo resultInfo1 = new RouteGenerationResultInfo(xyz, "水");
                RouteGenerationResultInfo resultInfo2 = new RouteGenerationResultInfo(HotXYZ, "暖");
                pointSettings.Add(resultInfo1);
                pointSettings.Add(resultInfo2);

                stopwatch.Stop();

                // Blocks until the worker thread has published its results; the returned list is
                // the _resultInfoResult field itself.
                List<RouteGenerationResultInfo> getRouteCurves = GetRouteCurves(newCurveList, pointSettings, mapWidth1, viewPlan as ViewPlan);

                // Copied before the clear below, because getRouteCurves and _resultInfoResult are
                // the same list object.
                List<RouteGenerationResultInfo> testDSA = CopyRouteGenerationResultInfo(getRouteCurves);

                // Emptying the shared list lets the next GetRouteCurves call wait for fresh
                // results; clearing getRouteCurves clears that same list again.
                _resultInfoResult.Clear();
                getRouteCurves.Clear();

                info.routeGenerationResultInfos = testDSA;

                // Routing outline kept on the info next to the copied results.
                info.publicRoomCurves = newCurveList;
            }

            return routeGenerationInfos;
        }

        /// <summary>
        /// 深度复制
        /// </summary>
        /// <param name="routeGenerationResultInfos"></param>
        /// <returns></returns>
        public static List<RouteGenerationResultInfo> CopyRouteGenerationResultInfo(List<RouteGenerationResultInfo> routeGenerationResultInfos)
        {
            // Builds new entries with a fresh point and lines rebuilt from endpoints, so clearing
            // the source list afterwards leaves them intact.
            List<RouteGenerationResultInfo> dataList = new List<RouteGenerationResultInfo>();
            foreach (RouteGenerationResultInfo info in routeGenerationResultInfos)
            {
                // Entries with a null or empty major are dropped from the copy.
                if (info.major == null || info.major == "")
                {
                    continue;
                }

                RouteGenerationResultInfo resultInfo = new RouteGenerationResultInfo();

                resultInfo.major = info.major;
                resultInfo.point = new XYZ(info.point.X, info.point.Y, info.point.Z);
                List<Curve> curves = new List<Curve>();
                List<Curve> curves1 = new List<Curve>();
                // Each curve becomes a straight line between its endpoints; an arc would become
                // its chord.
                foreach (Curve curve in info.curves)
                {
                    Line line = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    curves.Add(line);
                }

                foreach (Curve curve in info.routeCurves)
                {
                    Line line = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    curves1.Add(line);
                }

                resultInfo.curves = curves;
                resultInfo.routeCurves = curves1;

                dataList.Add(resultInfo);
            }

            return dataList;
        }


        /// <summary>
        /// Walks from start1 along the direction of each line of curves1 in turn, takes each step
        /// from GetIntersectCurveAndPoint and returns the steps found; the walk stops once a step
        /// reaches a shared wall.
        /// </summary>
        public static List<Curve> GetResult(Document Doc, List<Curve> curves1, List<Curve> curves2, XYZ start1, XYZ start2, List<Room> safeRooms, List<Curve> doorCurves, ViewPlan viewPlan, List<Wall> shareWalls)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("curves1:" + curves1.First().GetEndPoint(0).Z.ToString());
            sb.Append("\ncurves2:" + curves2.First().GetEndPoint(0).Z.ToString());
            sb.Append("\nstart1:" + start1.Z.ToString());
            sb.Append("\nstart2:" + start2.Z.ToString());
            sb.Append("\nsafeRooms:" + (safeRooms.First() as SpatialElement).Level.Elevation.ToString());

            StringBuilder senbu = new StringBuilder();

            List<Curve> newCurveList = new List<Curve>();
            // Z of the routing plane, from the first curve of curves1.
            double z = curves1.First().GetEndPoint(0).Z;

            List<XYZ> xyzs1 = new List<XYZ>();
            List<XYZ> xyzs2 = new List<XYZ>();

            // Every curve is cast to Line, so each must be straight.
            curves1.ForEach(x => xyzs1.Add((x as Line).Direction));
            curves2.ForEach(x => xyzs2.Add((x as Line).Direction));

            //筛选走廊、楼梯和前室
            List<Room> roomsPF = new List<Room>();
            // Only rooms whose names contain "走廊", "楼梯", "LT" or "前室" supply the walls the steps
            // are tested against.
            foreach (Room room in safeRooms)
            {
                if (room.GetName().Contains("走廊") || room.GetName().Contains("楼梯") || room.GetName().Contains("LT") || room.GetName().Contains("前室"))
                {
                    roomsPF.Add(room);
                }
            }

            List<Curve> mapWidthCurves = WaterGetRoomCurves.GetRoomLineList(safeRooms, Doc, z, out sb, out senbu);

            List<ActualPathInfo> actualPathInfos = new List<ActualPathInfo>();

            foreach (Room roomPF in roomsPF)
            {
                // Each wall paired with its boundary curve; pairs with a null curve are skipped.
                List<Dictionary<Wall, Curve>> roomWallAndCurve = roomPF.GetWallAndCurve(Doc);

                foreach (Dictionary<Wall, Curve> wallCurve in roomWallAndCurve)
                {
                    foreach (KeyValuePair<Wall, Curve> keyValue in wallCurve)
                    {
                        if (keyValue.Value != null)
                        {
                            // Type 1 marks a wall from shareWalls; GetIntersectCurveAndPoint aims
                            // for these first.
                            if (shareWalls.IsContains(keyValue.Key))
                            {
                                actualPathInfos.Add(new ActualPathInfo(keyValue.Key.Id.IntegerValue, keyValue.Value, 1));
                            }
                            else
                            {
                                actualPathInfos.Add(new ActualPathInfo(keyValue.Key.Id.IntegerValue, keyValue.Value));
                            }
                        }
                    }
                }
            }

            List<Curve> curves = new List<Curve>();

            // start1 is replaced after each step through the out argument, so each direction
            // starts where the previous step ended.
            for (int i = 0; i < xyzs1.Count; i++)
            {
                XYZ item = xyzs1[i];

                //构建直线
                Line line = Line.CreateBound(start1 + item, start1 + item * 20000);

                // The ray built just above starts one unit past start1 and reaches 20000 units
                // along the direction; the step's end comes back through start1.
                Curve newCurve = GetIntersectCurveAndPoint(Doc, line, actualPathInfos, doorCurves, start1, out start1);

                // Each step found is also drawn as a detail curve.
                if (newCurve != null)
                {
                    SplitRectangle.SplitRectangle.CreateDetailCurveByCurve(Doc, newCurve);
                    curves.Add(newCurve);
                }

                // A null start means the step ended on a shared wall, so no later direction is
                // tried.
                if (start1 == null)
                {
                    break;
                }

            }

            return curves;
        }

        /// <summary>
        /// Finds one step of a walk from start along the ray curve: straight to a reachable shared
        /// wall, or to just short of or past the nearest wall ahead, returning the next start
        /// through newStart.
        /// </summary>
        public static Curve GetIntersectCurveAndPoint(Document Doc, Curve curve, List<ActualPathInfo> actualPathInfos, List<Curve> doorCurves, XYZ start, out XYZ newStart)
        {
            //原始方向
            XYZ direction = (curve as Line).Direction;

            StringBuilder sb = new StringBuilder();

            sb.Append("curve:" + curve.GetEndPoint(0).Z.ToString());
            sb.Append("\nactualPathInfos:" + actualPathInfos.First().curve.GetEndPoint(0).Z.ToString());
            sb.Append("\nstart:" + start.Z.ToString());
            List<Curve> newCurveList = new List<Curve>();

            // Intersections are cleared first because GetResult passes the same ActualPathInfo
            // objects on every call.
            foreach (ActualPathInfo pathInfo in actualPathInfos)
            {
                pathInfo.intersection = null;
            }

            int i = 0;
            foreach (ActualPathInfo actualPathInfo in actualPathInfos)
            {
                Curve curve1 = actualPathInfo.curve;

                // Each wall curve is tested as an unbound line, so the ray meets its extension as
                // well as the wall itself.
                Curve curve2 = Line.CreateBound(curve1.GetEndPoint(0), curve1.GetEndPoint(1));
                curve2.MakeUnbound();

                //获取交点
                IntersectionResultArray resultArray;

                // Only the first intersection point is kept.
                SetComparisonResult setComparisonResult = curve.Intersect(curve2, out resultArray);
                if (resultArray != null && resultArray.Size > 0)
                {
                    //交点
                    XYZ xYZPoint = resultArray[0].XYZPoint;
                    actualPathInfo.intersection = xYZPoint;
                }
            }

            // Walls whose lines the ray meets; only these are candidates below.
            List<ActualPathInfo> actualPathInfos2 = actualPathInfos.Where(x => x.intersection != null).ToList();


            // Last shared wall reached without blocking; a later candidate replaces an earlier
            // one.
            ActualPathInfo leftArrow = null;
            //左向  用线剪切交集的路由线  检查线与检查线集合的交集是否有墙、门、
            foreach (ActualPathInfo shareWallSd in actualPathInfos2.Where(x => x.type == 1).ToList())
            {
                // Straight segment from start to the shared wall's hit point.
                Line leftArrowCurve = Line.CreateBound(start, shareWallSd.intersection);
                bool flag = true;

                // The segment is blocked by any other wall it crosses unless the crossing lies at
                // a door.
                foreach (ActualPathInfo curveShare in actualPathInfos)
                {
                    if (shareWallSd.curve.IsEqual(curveShare.curve, 0.01))
                    {
                        continue;
                    }
                    SetComparisonResult comparisonResult = leftArrowCurve.Intersect(curveShare.curve, out IntersectionResultArray resultArray);

                    if (resultArray != null && resultArray.Size > 0)
                    {
                        XYZ intersect = resultArray[0].XYZPoint;

                        bool flag0 = false;

                        int wallId = curveShare.wallId;
                        ElementId elementId = new ElementId(wallId);
                        Wall wall = Doc.GetElement(elementId) as Wall;
                        // Width of the crossed wall sets how near a door curve the crossing must
                        // be.
                        double width = wall.Width;

                        foreach (Curve bhoCurve in doorCurves)
                        {
                            // intersect is levelled to the door curve's Z before projecting.
                            intersect = intersect.UniteZ(bhoCurve.GetEndPoint(0).Z);

                            // Nearest point of the door curve to the levelled crossing.
                            XYZ project = bhoCurve.Project(intersect).XYZPoint;

                            // The crossing counts as a door when it lies within half the wall
                            // width plus 0.01 of the door curve. Example: a wall 0.6 wide lets a
                            // crossing 0.3 from the door curve pass, but not one 0.35 away.
                            if ((intersect.DistanceTo(project) - width / 2) < 0.01)
                            {
                                flag0 = true;
                                break;
                            }
                        }

                        // One crossing away from every door blocks this shared wall.
                        if (!flag0)
                        {
                            flag = false;
                            break;
                        }
                    }
                }

                if (flag)
                {
                    leftArrow = shareWallSd;
                }
            }

            Curve result;
            // Reaching a shared wall ends the walk: newStart is null and the step runs to the
            // wall.
            if (leftArrow != null)
            {
                newStart = null;
                result = Line.CreateBound(start, leftArrow.intersection);
            }
            else
            {
                ActualPathInfo rightArrow = null;
                //左向  用线剪切交集的路由线 只存在墙 找到最近的房间
                double distance = double.MaxValue;
                // Otherwise the nearest hit wall is taken among those where the direction from
                // start to the wall's nearest point agrees with the ray within 0.01, that is,
                // walls lying straight ahead; distance keeps that nearest hit's distance.
                foreach (ActualPathInfo info in actualPathInfos2)
                {
                    double temp = start.DistanceTo(info.intersection);

                    XYZ direction0 = Line.CreateBound(start, info.curve.Project(start).XYZPoint).Direction;

                    if (temp < distance && direction.DistanceTo(direction0) < 0.01)
                    {
                        distance = temp;
                        rightArrow = info;
                    }
                }

                if (rightArrow != null)
                {
                    // A detail curve for this step is created and removed at once in its own
                    // transaction.
                    ElementId detailCurveId = SplitRectangle.SplitRectangle.CreateDetailCurveByCurve(Doc, Line.CreateBound(start, rightArrow.intersection));

                    using (Transaction transaction = new Transaction(Doc, "Transaction"))
                    {
                        transaction.Start();
                        transaction.HandleError();
                        Doc.Delete(detailCurveId);

                        transaction.Commit();
                    }
                }

                // No wall ahead: no step, and the walk keeps the same start for the next
                // direction.
                if (rightArrow == null)
                {
                    newStart = start;

                    result = null;
                }
                else
                {
                    // Walls whose lines meet the step to the nearest wall are checked for an open
                    // run from their nearer end to the meeting point.
                    List<ActualPathInfo> rightArrows = new List<ActualPathInfo>();
                    Line line = Line.CreateBound(start, rightArrow.intersection);
                    foreach (ActualPathInfo actual in actualPathInfos2)
                    {
                        XYZ direction0 = Line.CreateBound(start, actual.curve.Project(start).XYZPoint).Direction;

                        // Unbound copy so the step can meet the wall's extension as well.
                        Curve other = Line.CreateBound(actual.curve.GetEndPoint(0), actual.curve.GetEndPoint(1));
                        other.MakeUnbound();

                        IntersectionResultArray resultArray1;

                        SetComparisonResult xx = line.Intersect(other, out resultArray1);
                        if (resultArray1 != null && resultArray1.Size > 0)
                        {
                            XYZ xYZPoint1 = resultArray1[0].XYZPoint;

                            XYZ xyz1 = actual.curve.GetEndPoint(0);
                            XYZ xyz2 = actual.curve.GetEndPoint(1);

                            Curve leftArrowCurve;
                            // The piece from the wall's nearer endpoint to the meeting point.
                            if (xyz1.DistanceTo(xYZPoint1) < xyz2.DistanceTo(xYZPoint1))
                            {
                                leftArrowCurve = Line.CreateBound(xyz1, xYZPoint1);
                            }
                            else
                            {
                                leftArrowCurve = Line.CreateBound(xyz2, xYZPoint1);
                            }

                            ElementId leftArrowCurveId = SplitRectangle.SplitRectangle.CreateDetailCurveByCurve(Doc, leftArrowCurve);

                            using (Transaction transaction = new Transaction(Doc, "Transaction"))
                            {
                                transaction.Start();
                                transaction.HandleError();
                                Doc.Delete(leftArrowCurveId);

                                transaction.Commit();
                            }

                            // The piece is kept only if every wall it touches meets it at one of
                            // this wall's endpoints.
                            bool flag = true;
                            foreach (ActualPathInfo shareWallSd in actualPathInfos)
                            {
                                SetComparisonResult comparisonResult = leftArrowCurve.Intersect(shareWallSd.curve, out IntersectionResultArray resultArray);


                                if (resultArray != null)
                                {
                                    // Any non-null resultArray counts as a touch; a first hit
                                    // within 0.01 of this wall's endpoints is let through.
                                    if (resultArray[0].XYZPoint.DistanceTo(xyz1) < 0.01 || resultArray[0].XYZPoint.DistanceTo(xyz2) < 0.01)
                                    {
                                        continue;
                                    }
                                    flag = false;
                                    break;
                                }
                            }

                            // The meeting point becomes this wall's intersection for the choice
                            // below.
                            if (flag)
                            {
                                actual.intersection = xYZPoint1;
                                rightArrows.Add(actual);
                            }
                        }
                    }

                    // Tiny step added to a distance key already in use, so two endpoints at the
                    // same distance keep separate entries. Example: two endpoints both 3.5 from
                    // start are stored as 3.5 and 3.500001.
                    double n = 0.000001;
                    if (rightArrows.Count > 0)
                    {
                        Dictionary<double, ActualPathInfo> keyValuePairs1 = new Dictionary<double, ActualPathInfo>();

                        int z0 = 0;

                        foreach (ActualPathInfo info in rightArrows)
                        {
                            XYZ xyz1 = info.curve.GetEndPoint(0);
                            XYZ xyz2 = info.curve.GetEndPoint(1);
                            double l1 = xyz1.DistanceTo(start);
                            double l2 = xyz2.DistanceTo(start);

                            // Both endpoints of every candidate are keyed by their distance to
                            // start.
                            if (keyValuePairs1.ContainsKey(l1))
                            {
                                z0 = z0 + 1;
                                keyValuePairs1.Add(xyz1.DistanceTo(start) + n * z0, info);
                            }
                            else
                            {
                                keyValuePairs1.Add(xyz1.DistanceTo(start), info);
                            }

                            if (keyValuePairs1.ContainsKey(l2))
                            {
                                z0 = z0 + 1;
                                keyValuePairs1.Add(xyz2.DistanceTo(start) + n * z0, info);
                            }
                            else
                            {
                                keyValuePairs1.Add(xyz2.DistanceTo(start), info);
                            }
                        }

                        // When some candidate endpoint lies nearer than the step's end, its wall
                        // replaces the nearest wall found above.
                        if (keyValuePairs1.Count > 0 && keyValuePairs1.Keys.Min() < line.Length)
                        {
                            rightArrow = keyValuePairs1[keyValuePairs1.Keys.Min()];
                        }
                    }

                    // Another temporary detail curve, removed right away.
                    ElementId routeCurveId = SplitRectangle.SplitRectangle.CreateDetailCurveByCurve(Doc, Line.CreateBound(start, rightArrow.intersection));

                    using (Transaction transaction = new Transaction(Doc, "Transaction"))
                    {
                        transaction.Start();
                        transaction.HandleError();
                        Doc.Delete(routeCurveId);

                        transaction.Commit();
                    }

                    Curve left = null;

                    XYZ xyz3 = rightArrow.curve.GetEndPoint(0);
                    XYZ xyz4 = rightArrow.curve.GetEndPoint(1);
                    XYZ direction4 = null;

                    // When the hit lies on the wall by IsInLine with false, the next start goes
                    // 150 mm short of it along the step if the step is longer than 150 mm and
                    // distance is positive; otherwise it goes 150 mm past the hit along the ray.
                    if (rightArrow.intersection.IsInLine(rightArrow.curve, false))
                    {
                        Line tl = Line.CreateBound(start, rightArrow.intersection);

                        double bite0 = JtUnitConversion.MmToFoot(150) / tl.Length;
                        if ((1 - bite0) > 0 && (1 - distance) < 1)
                        {
                            // Example: a 10 ft step gives parameter 1 - 0.492/10, about 0.951, a
                            // point 0.492 ft before the hit.
                            direction4 = tl.Evaluate(1 - JtUnitConversion.MmToFoot(150) / tl.Length, true);
                        }
                        else
                            direction4 = rightArrow.intersection + direction * JtUnitConversion.MmToFoot(150);
                    }
                    else
                    {
                        Line tl = Line.CreateBound(start, rightArrow.intersection);
                        // A hit off the wall's own extent puts the next start 150 mm past it along
                        // the ray.
                        direction4 = rightArrow.intersection + direction * JtUnitConversion.MmToFoot(150);
                    }

                    left = Line.CreateBound(start, direction4);
                    result = left;

                    // The walk continues from this point.
                    newStart = direction4;
                }
            }

            return result;
        }


        /// <summary>
        /// 反转路由集合
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<Curve> ReversalCurves(List<Curve> curves)
        {
            // Copies each curve as a line between its endpoints, then swaps the ends of each copy;
            // list order is kept and only each line's direction flips. Example: a line from A to B
            // comes back from B to A in the same slot.
            List<Curve> curveList = new List<Curve>();

            foreach (Curve curve in curves)
            {
                curveList.Add(Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1)));
            }

            for (int i = 0; i < curveList.Count; i++)
            {
                curveList[i] = Line.CreateBound(curveList[i].GetEndPoint(1), curveList[i].GetEndPoint(0));
            }

            return curveList;
        }

        /// <summary>
        /// Cuts the curves where they cross the splitLines outline and keeps the pieces whose
        /// midpoint lies outside it.
        /// </summary>
        public static List<Curve> GetSplitCurve(List<Curve> curve, List<Curve> splitLines)
        {
            //被切割的点要在分割的外部
            List<Curve> lines = new List<Curve>();

            List<Curve> curves = DisconnectLineBySplitLine(curve, splitLines);


            foreach (Curve cur in curves)
            {
                XYZ evaluate = cur.Evaluate(0.5, true);
                // IsInPolygon decides by the piece's midpoint alone.
                if (!evaluate.IsInPolygon(splitLines))
                {
                    lines.Add(cur);
                }
            }

            return lines;
        }

        /// <summary>
        /// Splits curves where they cross split lines, giving two pieces per crossing, each from
        /// the crossing to one original end.
        /// </summary>
        public static List<Curve> DisconnectLineBySplitLine(List<Curve> curves, List<Curve> splitLines)
        {
            // Working copies as lines; the input list is not changed.
            List<Curve> newCurves = new List<Curve>();
            foreach (Curve curve in curves)
            {
                newCurves.Add(Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1)));
            }

            var newCurveMap = new Dictionary<XYZ, List<XYZ>>();

            List<Curve> changeCurve = new List<Curve>();

            foreach (Curve newCurve in newCurves)
            {
                XYZ curveStart = newCurve.GetEndPoint(0);
                XYZ curveEnd = newCurve.GetEndPoint(1);

                // Split lines are levelled to the curve's Z before they are compared and
                // intersected.
                double z = curveStart.Z;
                foreach (Curve splitCurve in splitLines)
                {
                    XYZ splitCurveStart = splitCurve.GetEndPoint(0);
                    XYZ splitCurveEnd = splitCurve.GetEndPoint(1);

                    splitCurveStart = new XYZ(splitCurveStart.X, splitCurveStart.Y, z);
                    splitCurveEnd = new XYZ(splitCurveEnd.X, splitCurveEnd.Y, z);

                    // A split line lying on the curve, with ends matched within 0.001 in either
                    // order, is not used to cut it.
                    if ((curveStart.DistanceTo(splitCurveStart) < 0.001 && curveEnd.DistanceTo(splitCurveEnd) < 0.001)
                        || (curveStart.DistanceTo(splitCurveEnd) < 0.001 && curveEnd.DistanceTo(splitCurveStart) < 0.001))
                    {

                    }
                    else
                    {
                        XYZ direction = GetCurveDirection(splitCurve);

                        // The split line is lengthened by one unit of its direction at each end,
                        // so a curve meeting it right at its end is still cut.
                        XYZ newCurveStart = splitCurveStart + (direction).Negate();

                        XYZ newCurveEnd = splitCurveEnd + (direction);

                        Line iLine = Line.CreateBound(newCurveStart, newCurveEnd);

                        IntersectionResultArray resultArray;

                        SetComparisonResult setComparisonResult = newCurve.Intersect(iLine, out resultArray);

                        if (resultArray != null && resultArray.Size > 0)
                        {
                            XYZ point = resultArray[0].XYZPoint;
                            // A crossing at the curve's own end produces no cut.
                            if (curveStart.DistanceTo(point) < 0.001 || curveEnd.DistanceTo(point) < 0.001)
                            {
                                continue;
                            }

                            // The curve is marked for removal and the crossing stored with both
                            // its ends.
                            changeCurve.Add(newCurve);
                            newCurveMap.Add(point, new List<XYZ> { curveStart, curveEnd });
                        }
                    }
                }
            }

            // Cut curves leave the result; each stored crossing then adds its two pieces.
            foreach (Curve cur in changeCurve)
            {
                newCurves.Remove(cur);
            }

            // Example: a line from (0,0) to (10,0) crossed at (4,0) becomes (4,0) to (0,0) and
            // (4,0) to (10,0).
            foreach (KeyValuePair<XYZ, List<XYZ>> xYZPoints in newCurveMap)
            {
                XYZ key = xYZPoints.Key;
                List<XYZ> values = xYZPoints.Value;
                Line line0 = Line.CreateBound(key, values.First());
                Line line1 = Line.CreateBound(key, values.Last());

                newCurves.Add(line0);
                newCurves.Add(line1);
            }

            return newCurves;
        }

        /// <summary>
        /// Direction for a Line; any other curve gives null.
        /// </summary>
        public static XYZ GetCurveDirection(Curve curve)
        {
            if (curve is Line)
            {
                return (curve as Line).Direction;
            }

            return null;
        }

        /// <summary>
        /// Moves a straight curve sideways by half of lenght: toward the side where a point lenght
        /// away lies in room when outOrIn is 0, away from that side when outOrIn is 1.
        /// </summary>
        public static Curve GetCurveMoveDirection(Curve curve, Room room, double lenght, int outOrIn = 0)
        {
            XYZ evaluate = curve.Evaluate(0.5, true);

            XYZ direction = ((Line)curve).Direction;

            // Perpendicular from JtXYZ.GetRoteOration by π/2.
            XYZ roteDirection = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);

            XYZ outRoom = evaluate + roteDirection * lenght;
            XYZ inRoom = evaluate + roteDirection.Negate() * lenght;

            XYZ moveDirection = null;

            // The side whose test point falls in room decides; if neither does, moveDirection
            // stays null.
            if (room.IsPointInRoom(outRoom))
            {
                if (outOrIn == 1)
                {
                    moveDirection = roteDirection.Negate();
                }
                else
                    moveDirection = roteDirection;
            }
            else if (room.IsPointInRoom(inRoom))
            {
                if (outOrIn == 1)
                {
                    moveDirection = roteDirection;
                }
                else
                    moveDirection = roteDirection.Negate();
            }

            // Example: a wall centreline with lenght 0.6 moves 0.3, which lands on the wall's face
            // when lenght is the wall width.
            return ((Line)curve).Move(moveDirection, lenght / 2);
        }

        /// <summary>
        /// Rebuilds each curve as a line between its endpoints set to point's Z; Line.CreateBound
        /// throws when both ends coincide after flattening, as for a vertical curve.
        /// </summary>
        public static List<Curve> UnifiedCurveZ(XYZ point, List<Curve> curves)
        {
            List<Curve> curveList = new List<Curve>();
            foreach (Curve curve in curves)
            {
                XYZ startPoint = curve.GetEndPoint(0);
                XYZ endPoint = curve.GetEndPoint(1);

                startPoint = new XYZ(startPoint.X, startPoint.Y, point.Z);
                endPoint = new XYZ(endPoint.X, endPoint.Y, point.Z);

                Line newCurve = Line.CreateBound(startPoint, endPoint);

                curveList.Add(newCurve);
            }

            return curveList;
        }

        /// <summary>
        /// 更新墙内点  const
        /// </summary>
        /// <param name="point"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static XYZ UpdateInWallPointToRoom(XYZ point, Room room)
        {
            // The input point comes back unchanged when room is null or no boundary edge
            // qualifies.
            XYZ result = point;

            if (room != null)
            {
                // Merged boundary curves of the room.
                List<Curve> roomLines = JtRoom.GetCurve(room).MergeCollection();

                double distanceShort = 999;

                Curve lineShort = null;

                XYZ newPoint = null;

                // Nearest boundary edge whose projection of the point lies at least 0.01 from both
                // of its ends; a projection landing at an end does not count.
                foreach (Curve line in roomLines)
                {
                    XYZ start = line.GetEndPoint(0);
                    XYZ end = line.GetEndPoint(1);

                    XYZ project = line.Project(result).XYZPoint;


                    //不在线的端点上
                    if (project.DistanceTo(start) >= 0.01 && project.DistanceTo(end) >= 0.01)
                    {
                        double distance = project.DistanceTo(result);
                        if (distance < distanceShort)
                        {
                            distanceShort = distance;
                            lineShort = line;
                            newPoint = project;
                        }
                    }
                }

                if (lineShort != null)
                {
                    // The edge is cast to Line, so the nearest edge must be straight.
                    XYZ direction = (lineShort as Line).Direction;

                    XYZ roteDirection = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);
                    XYZ roteDirectionNegate = roteDirection.Negate();

                    //一毫米
                    XYZ pointInRoom = newPoint + roteDirection * JtUnitConversion.MmToFoot(1);
                    XYZ pointOutRoom = newPoint + roteDirectionNegate * JtUnitConversion.MmToFoot(1);

                    // Of the two points 1 mm either side of the edge, the one inside room is
                    // returned.
                    if (room.IsPointInRoom(pointInRoom))
                    {
                        result = pointInRoom;
                    }
                    else if (room.IsPointInRoom(pointOutRoom))
                    {
                        result = pointOutRoom;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 先找到用墙 更新墙内点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="wall"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static XYZ UpdateInWallPointToRoom(XYZ point, Wall wall, Room room)
        {
            // Null unless a point one full wall width to one side of the wall lies in room.
            XYZ result = null;

            Curve curve = wall.GetCurve();

            if (room != null && wall != null)
            {
                double wallWidth = wall.Width;

                XYZ direction = (curve as Line).Direction;

                XYZ roteDirection = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);
                XYZ roteDirectionNegate = roteDirection.Negate();

                // The offsets are one full wall width plus 1 mm up, which clears the wall from a
                // point on its centreline. Example: a 200 mm wall puts the point 200 mm from the
                // centreline, 100 mm beyond the face.
                XYZ pointInRoom = point + roteDirection * wallWidth + new XYZ(0, 0, JtUnitConversion.MmToFoot(1));
                XYZ pointOutRoom = point + roteDirectionNegate * wallWidth + new XYZ(0, 0, JtUnitConversion.MmToFoot(1));

                // The side tested first wins when both lie in room.
                if (room.IsPointInRoom(pointInRoom))
                {
                    result = pointInRoom;
                }
                else if (room.IsPointInRoom(pointOutRoom))
                {
                    result = pointOutRoom;
                }
            }

            return result;
        }

        /// <summary>
        /// Same two test points as UpdateInWallPointToRoom, but returns the one on the side away
        /// from room, or null when neither side lies in it.
        /// </summary>
        public static XYZ UpdateOutWallPointToRoom(XYZ point, Wall wall, Room room)
        {
            XYZ result = null;

            Curve curve = wall.GetCurve();

            if (room != null && wall != null)
            {
                double wallWidth = wall.Width;

                XYZ direction = (curve as Line).Direction;

                XYZ roteDirection = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);
                XYZ roteDirectionNegate = roteDirection.Negate();

                XYZ pointInRoom = point + roteDirection * wallWidth + new XYZ(0, 0, JtUnitConversion.MmToFoot(1));
                XYZ pointOutRoom = point + roteDirectionNegate * wallWidth + new XYZ(0, 0, JtUnitConversion.MmToFoot(1));

                if (room.IsPointInRoom(pointInRoom))
                {
                    result = pointOutRoom;
                }
                else if (room.IsPointInRoom(pointOutRoom))
                {
                    result = pointInRoom;
                }
            }

            return result;
        }

        /// <summary>
        /// 前提，在平面视图上
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static Room GetRoomByWall(Document Doc, Wall wall, View view)
        {
            // Rooms of the plan; the first whose merged boundary walls contain wall is returned,
            // null if none.
            List<Room> rooms = JtRoom.GetRooms(Doc, view as ViewPlan).ToList();

            Room closeRoom = null;
            foreach (Room room in rooms)
            {
                List<Wall> walls = JtRoom.GetBoundsIsWall(room, Doc).MergeCollection();

                if (walls.IsContains(wall))
                {
                    closeRoom = room;
                    break;
                }
            }

            return closeRoom;
        }

        /// <summary>
        /// 通过点获取房间(将禁止拿取包含房间的暖井)  const
        /// </summary>
        /// <param name="point"></param>
        /// <param name="rooms"></param>
        /// <returns></returns>
        public static Room GetRoomByPoint(XYZ point, List<Room> rooms)
        {
            Room value = null;

            // First room in list order that contains the point, so order decides between
            // overlapping rooms; null if none.
            foreach (Room rooma in rooms)
            {
                if (rooma.IsPointInRoom(point))
                {
                    value = rooma;
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// 根据房间获取安全区域内墙宽度最窄的墙，以此为标准(单位 毫米) const
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="rooms"></param>
        /// <returns></returns>
        public static double GetMinWallWidthByRooms(Document Doc, List<Room> rooms)
        {
            // Widths are in feet; from a start of 999 the narrowest boundary wall over all rooms
            // wins and is converted to millimetres. With no walls at all the result is 999 ft in
            // millimetres.
            double min = 999;
            foreach (Room room in rooms)
            {
                List<Wall> walls = JtRoom.GetBoundsIsWall(room, Doc).MergeCollection();
                foreach (Wall wall in walls)
                {
                    double value = wall.Width;

                    if (value < min)
                    {
                        min = value;
                    }
                }
            }

            // Example: walls of 0.656 and 0.984 ft give 0.656 ft, about 200 mm.
            return JtUnitConversion.FootToMm(min);
        }

        /// <summary>
        /// 根据房间获取安全区域内墙宽度最宽的墙，以此为标准(单位 毫米) const
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="rooms"></param>
        /// <returns></returns>
        public static double GetMaxWallWidthByRooms(Document Doc, List<Room> rooms)
        {
            // Starts from double.MinValue, so with no walls that value is what gets converted.
            double max = double.MinValue;
            foreach (Room room in rooms)
            {
                List<Wall> walls = JtRoom.GetBoundsIsWall(room, Doc).MergeCollection();
                foreach (Wall wall in walls)
                {
                    double value = wall.Width;

                    if (value > max)
                    {
                        max = value;
                    }
                }
            }

            return JtUnitConversion.FootToMm(max);
        }

        /// <summary>
        /// 获取门对应房间  const
        /// </summary>
        /// <param name="door"></param>
        /// <returns></returns>
        public static List<Room> GetDoorRoom(FamilyInstance door)
        {
            // Collects FromRoom, ToRoom and Room of the door in that order, skipping nulls and
            // repeats, so at most three rooms.
            List<Room> doorRooms = new List<Room>();

            if (door.FromRoom != null)
            {
                if (!JtRoom.IsContains(doorRooms, door.FromRoom))
                {
                    doorRooms.Add(door.FromRoom);
                }
            }

            if (door.ToRoom != null)
            {
                if (!JtRoom.IsContains(doorRooms, door.ToRoom))
                {
                    doorRooms.Add(door.ToRoom);
                }
            }

            if (door.Room != null)
            {
                if (!JtRoom.IsContains(doorRooms, door.Room))
                {
                    doorRooms.Add(door.Room);
                }
            }

            return doorRooms;
        }


        /// <summary>
        /// 获取区域外扩后得到的线集 const
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="room"></param>
        /// <param name="lenght"></param>
        /// <returns></returns>
        public static List<Curve> GetOutwardCurves(Document Doc, Room room, double lenght)
        {
            // Offsets a room outline outward by lenght millimetres and closes the corners the
            // offset opens before rebuilding one loop.
            List<Curve> newCurves = new List<Curve>();

            // Merged boundary of the room; each edge gets an id counting from 1.
            List<Curve> roomLines = JtRoom.GetCurve(room).MergeCollection();

            int id = 0;

            List<OutwardInfo> outwardInfos = new List<OutwardInfo>();

            roomLines.ForEach(x =>
            {
                id = id + 1;

                OutwardInfo outwardInfo = new OutwardInfo();

                outwardInfo.id = id;
                outwardInfo.oldLine = x;

                XYZ evaluate = x.Evaluate(0.5, true);

                XYZ direction = (x as Line).Direction;

                // Perpendicular to the edge; test points 1 mm either side show which way is out.
                XYZ roteDirection = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);

                XYZ outRoom = evaluate + roteDirection * JtUnitConversion.MmToFoot(1);
                XYZ inRoom = evaluate + roteDirection.Negate() * JtUnitConversion.MmToFoot(1);

                // If the point on the rotated side is inside, outward is the negated
                // perpendicular, otherwise the rotated one when the other point is inside; with
                // neither inside, direction keeps its default.
                if (room.IsPointInRoom(outRoom))
                {
                    outwardInfo.direction = roteDirection.Negate();
                }
                else if (room.IsPointInRoom(inRoom))
                {
                    outwardInfo.direction = roteDirection;
                }

                outwardInfos.Add(outwardInfo);
            });

            // Every edge is moved outward by lenght millimetres.
            foreach (OutwardInfo outwardInfo in outwardInfos)
            {
                outwardInfo.newLine = outwardInfo.oldLine.MoveCurve(outwardInfo.direction, JtUnitConversion.MmToFoot(lenght));
            }

            // Pairs of edges whose original lines meet per CurveRelationUtil.IntersectCurve are
            // listed once: an edge skips a partner that already lists it.
            foreach (OutwardInfo outwardInfo in outwardInfos)
            {
                List<OutwardInfo> ofInfo = new List<OutwardInfo>();
                foreach (OutwardInfo info in outwardInfos)
                {
                    if (outwardInfo.id == info.id)
                    {
                        continue;
                    }

                    XYZ xyz0 = new XYZ();

                    if (CurveRelationUtil.IntersectCurve(outwardInfo.oldLine, info.oldLine, out xyz0, false, true, false))
                    {
                        bool zz = true;
                        foreach (OutwardInfo listed in info.ofInfo)
                        {
                            if (listed.id == outwardInfo.id)
                            {
                                zz = false;
                            }
                        }

                        if (zz)
                            ofInfo.Add(info);
                    }
                }
                outwardInfo.ofInfo = ofInfo;
            }

            // Moved edges no longer meet at the corners; each listed pair is extended to the
            // crossing of their unbound copies.
            List<Curve> value1 = new List<Curve>();
            foreach (OutwardInfo outwardInfo in outwardInfos)
            {
                Curve oldLine = outwardInfo.newLine;

                XYZ oldStart = oldLine.GetEndPoint(0);
                XYZ oldEnd = oldLine.GetEndPoint(1);

                List<OutwardInfo> info = outwardInfo.ofInfo;

                foreach (OutwardInfo outwardInfo0 in info)
                {
                    Curve oldLine0 = outwardInfo0.newLine;

                    XYZ oldStart0 = oldLine0.GetEndPoint(0);
                    XYZ oldEnd0 = oldLine0.GetEndPoint(1);

                    XYZ intersection = new XYZ();

                    Curve oldLineClone = oldLine.Clone();
                    oldLineClone.MakeUnbound();

                    Curve oldLine0Clone = oldLine0.Clone();
                    oldLine0Clone.MakeUnbound();

                    IntersectionResultArray resultArray = null;
                    oldLineClone.Intersect(oldLine0Clone, out resultArray);
                    if (resultArray != null && resultArray.Size > 0)
                    {
                        intersection = resultArray[0].XYZPoint;
                    }

                    // A crossing at the origin, which is also the value left when none is found,
                    // or one already on either moved edge needs no fill.
                    if (intersection.DistanceTo(XYZ.Zero) < 0.01 || intersection == null ||
                        intersection.IsInLine(oldLine) || intersection.IsInLine(oldLine0))
                    {
                        continue;
                    }

                    XYZ start = null;
                    XYZ end = null;

                    double s = oldStart.DistanceTo(intersection);
                    double e = oldEnd.DistanceTo(intersection);

                    double s1 = oldStart0.DistanceTo(intersection);
                    double e1 = oldEnd0.DistanceTo(intersection);

                    // Each edge is joined to the crossing from its end nearer to it. Example: a
                    // square corner moved 100 mm outward leaves a gap, and the two pieces carry
                    // each edge to the new corner 100 mm out on both axes.
                    if (s < e)
                    {
                        start = oldStart;
                    }
                    else
                    {
                        start = oldEnd;
                    }

                    if (s1 < e1)
                    {
                        end = oldStart0;
                    }
                    else
                    {
                        end = oldEnd0;
                    }

                    Line value0 = null;
                    Line value2 = null;

                    if (start != null)
                    {
                        value0 = Line.CreateBound(intersection, start);
                        value1.Add(value0);
                    }

                    if (end != null)
                    {
                        value2 = Line.CreateBound(intersection, end);
                        value1.Add(value2);
                    }

                    //判断是否增加在闭环的线

                    bool flag = true;
                    bool flag2 = true;

                    // Moved edges are added once, checked with IsEqual within 0.01 against what
                    // value1 already holds.
                    foreach (Curve item in value1)
                    {
                        if (item.IsEqual(oldLine, 0.01))
                        {
                            flag = false;
                        }

                        if (item.IsEqual(oldLine0, 0.01))
                        {
                            flag2 = false;
                        }

                        if (!flag && !flag2)
                        {
                            break;
                        }
                    }

                    if (flag)
                    {
                        value1.Add(oldLine);
                    }

                    if (flag2)
                    {
                        value1.Add(oldLine0);
                    }
                }
            }

            // The collected pieces are turned into one closed outline by CreateRoomGetCurves.
            newCurves = CreateRoomGetCurves(Doc, value1);

            return newCurves;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<Curve> CreateRoomGetCurves(Document Doc, List<Curve> curves)
        {
            // Returns the loop traced by a temporary room placed around the curves, in the curves'
            // own position.
            List<Curve> newCurves = new List<Curve>();

            // Everything created below is rolled back at the end; only the outline read from the
            // room survives.
            using (TransactionGroup transactionGroup = new TransactionGroup(Doc, "Transaction"))
            {
                transactionGroup.Start();

                //做参照防止相交异常
                curves = curves.MoveCurves(XYZ.BasisX, 9999);

                // Detail curves and a group of them exist only to give a bounding box in the
                // active view.
                List<ElementId> elementCurve = SplitRectangle.SplitRectangle.CreateDetailCurveByCurves(Doc, curves);
                Group group = null;

                using (Transaction transaction = new Transaction(Doc, "Transaction"))
                {
                    transaction.Start();
                    transaction.HandleError();

                    group = Doc.Create.NewGroup(elementCurve);

                    transaction.Commit();
                }

                Room room = null;

                //获取包围框的两个角点
                XYZ max = group.get_BoundingBox(Doc.ActiveView).Max;
                // The box's top Z is used for every corner.
                double z = max.Z;

                XYZ min = group.get_BoundingBox(Doc.ActiveView).Min;
                min = new XYZ(min.X, min.Y, z);

                // The other two corners: min X with max Y, and max X with min Y.
                XYZ min0 = new XYZ(min.X, max.Y, z);
                XYZ min1 = new XYZ(max.X, min.Y, z);

                //伸长 - 改为正方体
                XYZ dMax = new XYZ(0.707106781186698d, 0.707106781186397, 0);
                XYZ dMaxO = new XYZ(0 - 0.707106781186548d, 0.707106781186548d, 0);

                XYZ dzMax0 = new XYZ(-0.707106781186547d, 0 - 0.707106781186547d, 0);
                XYZ dzMin0 = new XYZ(0.707106781186397, 0 - 0.707106781186698d, 0);

                // Each corner is pushed 1 unit outward along a fixed vector whose signs point away
                // from the box: +X +Y at max, -X +Y at min0, -X -Y at min, +X -Y at min1.
                double b = 1;

                XYZ max0 = max.GetExtendPoint(dMax, b);
                XYZ maxO = min0.GetExtendPoint(dMaxO, b);

                XYZ dMax0 = min.GetExtendPoint(dzMax0, b);
                XYZ dMin0 = min1.GetExtendPoint(dzMin0, b);

                // Corner order max0, maxO, dMax0, dMin0 goes round the box.
                List<XYZ> min1s = new List<XYZ> { max0, maxO, dMax0, dMin0 };

                CurveArray curveArray = new CurveArray();

                // The loop joins each corner to the next and the last back to the first, giving
                // the four sides of a frame.
                for (int i = 0; i < min1s.Count; i++)
                {
                    if (i == min1s.Count - 1)
                    {
                        Line line = Line.CreateBound(min1s[min1s.Count - 1], min1s[0]);
                        curveArray.Append(line);
                        break;
                    }

                    for (int j = 0; j < min1s.Count; j++)
                    {
                        if (j > i)
                        {
                            Line line = Line.CreateBound(min1s[i], min1s[j]);
                            curveArray.Append(line);
                            break;
                        }
                    }
                }

                // The curves inside the frame are added too, so the area between frame and curves
                // is closed on both sides.
                foreach (Curve newCurve in curves)
                {
                    curveArray.Append(newCurve);
                }


                using (Transaction transaction = new Transaction(Doc, "Transaction"))
                {
                    transaction.Start();
                    transaction.HandleError();

                    // Room separation lines go on the active view's sketch plane, so the active
                    // view must be a plan.
                    Doc.Create.NewRoomBoundaryLines(Doc.ActiveView.SketchPlane, curveArray, Doc.ActiveView);

                    transaction.Commit();
                }

                using (Transaction transaction = new Transaction(Doc, "Transaction"))
                {
                    transaction.Start();
                    transaction.HandleError();

                    // The room is seeded on the segment from the box corner max to the pushed
                    // corner max0, which runs through the gap between box and frame.
                    XYZ xYZ = Line.CreateBound(max, max0).GetEvaluate();
                    UV uv = new UV(xYZ.X, xYZ.Y);
                    room = Doc.Create.NewRoom(Doc.ActiveView.GenLevel, uv);

                    transaction.Commit();
                }

                // That room has two loops, the frame and the outline of the curves; when the first
                // loop has four curves the last loop is returned, otherwise the first.
                List<List<Curve>> xx = JtRoom.GetCurve(room);

                if (xx.First().Count == 4)
                {
                    newCurves = xx.Last();
                }
                else
                    newCurves = xx.First();

                // Rollback removes the detail curves, the group, the separation lines and the
                // room.
                transactionGroup.RollBack();
            }

            SplitRectangle.SplitRectangle.HandleCurves(newCurves);

            // Shifts the result back by the same 9999 along X that the input was moved.
            newCurves = newCurves.MoveCurves(-XYZ.BasisX, 9999);

            return newCurves;
        }

        /// <summary>
        /// Outline of room sorted, merged, drawn as detail curves and offset outward.
        /// </summary>
        public static List<Curve> GetOutwardCurves(Document Doc, Room room)
        {
            List<Curve> newCurves = JtRoom.GetCurve(room).MergeCollection();

            // LineGroupSorting and JtLine.Merge return nothing used here; their results are read
            // from the lists themselves.
            JtCurve.LineGroupSorting(newCurves);

            List<Line> newCurveLines = newCurves.Cast<Line>().ToList();
            JtLine.Merge(ref newCurveLines);

            newCurves = newCurveLines.Cast<Curve>().ToList();
            SplitRectangle.SplitRectangle.CreateDetailCurveByCurves(Doc, newCurves);

            //把此区域线集外扩2000
            newCurves = newCurves.OffsetCurves(JtUnitConversion.MmToFoot(2000), ObnoRex.RevitCommon.Entity.RevitEnum.InOutType.Outer);

            return newCurves;
        }

        /// <summary>
        /// 是否是水暖井   const
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsWaterRoom(this Room room)
        {
            // True when the name from JtRoom.GetName contains "水暖井", "SNJ", "水井" or "SJ".
            string roomName = JtRoom.GetName(room);

            if (roomName.Contains("水暖井") || roomName.Contains("SNJ") || roomName.Contains("水井") || roomName.Contains("SJ"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是公共区域
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsPublicRoom(this Room room)
        {
            // Only "走廊" and "前室" count here, fewer names than the safe-room lists of the split
            // methods.
            string roomName = JtRoom.GetName(room);

            if (JtRoom.GetName(room).Contains("走廊") || JtRoom.GetName(room).Contains("前室"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// const 取于相同的墙
        /// </summary>
        /// <param name="walls1"></param>
        /// <param name="walls2"></param>
        /// <returns></returns>
        public static List<Wall> GetIdenticalWallByList(List<Wall> walls1, List<Wall> walls2)
        {
            // Walls of walls1 that also appear in walls2 by id value, in walls1 order; a wall
            // repeated in walls1 stays repeated.
            List<Wall> walls0 = new List<Wall>();

            foreach (Wall wall in walls1)
            {
                foreach (Wall wall1 in walls2)
                {
                    if (wall.Id.IntegerValue == wall1.Id.IntegerValue)
                    {
                        walls0.Add(wall);
                        break;
                    }
                }
            }

            return walls0;
        }

        /// <summary>
        /// 取公共区域与水井房间的交集墙
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="safeRooms"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Wall> GetShareWall(Document Doc, List<Room> safeRooms, Room room)
        {
            //1.获取公共区域的公共墙
            List<Wall> wallShareWalls = new List<Wall>();
            // Boundary walls of all public rooms, with repeats where rooms share a wall.
            foreach (Room safeRoom in safeRooms)
            {
                List<Wall> wallIsRoom = JtRoom.GetBoundsIsWall(safeRoom, Doc).MergeCollection();
                wallShareWalls.AddRange(wallIsRoom);
            }

            //2.获取水井房间的墙
            List<Wall> roomWall = JtRoom.GetBoundsIsWall(room, Doc).MergeCollection();

            //3.获取两者的交集
            List<Wall> wallIdenticals = new List<Wall>();
            wallIdenticals = GetIdenticalWallByList(roomWall, wallShareWalls);
            // Only walls whose base offset is exactly 0 are kept.
            wallIdenticals = wallIdenticals.Where(x => x.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() == 0).ToList();

            //4.过滤水井房间内不在公共区域内的墙
            List<Wall> wallFilter = new List<Wall>();

            foreach (Wall wallIdentical in wallIdenticals)
            {
                Curve curve = wallIdentical.GetCurve();
                //得到线的中点
                XYZ evaluate = curve.Evaluate(0.5, true);

                double width = wallIdentical.Width;

                //绘制中心线方向
                XYZ direction = (curve as Line).Direction;

                XYZ direction0 = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);
                XYZ direction1 = direction0.Negate();

                // Test points one wall width either side of the midpoint. Example: a 200 mm wall
                // puts them 200 mm from its centreline, 100 mm past each face.
                XYZ right = evaluate + direction0 * width;
                XYZ left = evaluate + direction1 * width;

                bool isUp = false;

                // A shared wall is kept only if a point one wall width to one side lies in room
                // and such a point also lies in some public room.
                if (room.IsPointInRoom(right) || room.IsPointInRoom(left))
                {
                    foreach (Room safeRoom in safeRooms)
                    {
                        if (safeRoom.IsPointInRoom(right) || safeRoom.IsPointInRoom(left))
                        {
                            isUp = true;
                            break;
                        }
                    }
                }

                if (isUp)
                {
                    wallFilter.Add(wallIdentical);
                }
            }
            return wallFilter;
        }


        /// <summary>
        /// 获取水井之外的区域  const
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="waterRoom"></param>
        public static Dictionary<XYZ, List<Curve>> GeWaterRoomCurves(Document Doc, Room waterRoom)
        {
            //获取水井标高的视图平面
            Level level = waterRoom.Level;
            // Plan of the shaft's level by the fixed type name "建筑建模"; the temporary rooms are
            // placed on that level.
            ViewPlan viewPlan = level.GetViewPlan(Doc, null, "建筑建模");

            //获取水井郑门
            FamilyInstance familyInstance = waterRoom.GetDoors(Doc).First();

            //获取水井门的宿主墙
            Wall wall = familyInstance.Host as Wall;

            //获取宿主墙的曲线
            Curve curveWall = wall.GetCurve();
            // The shaft's first door hosts this wall; First throws on a shaft without doors, which
            // the list overload skips before calling. The host curve must be a Line for the tests
            // below.
            Line lineWall = curveWall as Line;

            //获取水井中水暖井的墙
            List<Wall> walls = JtRoom.GetBoundsIsWall(waterRoom, Doc).MergeCollection();

            //收集与宿主墙重合的墙
            List<Curve> curves = new List<Curve>();

            // Boundary walls lying on the host wall's line within 0.7 / 304.8 feet, that is 0.7
            // mm, are collected.
            foreach (Wall wall0 in walls)
            {
                Line wallLine = JtElement.GetCurve(wall0) as Line;
                if (lineWall.IsCollinear(wallLine, 0.7 / 304.8))
                {
                    curves.Add(wallLine);
                }
            }

            //找到最长的墙
            SplitRectangle.SplitRectangle.HandleCurves(curves);
            // Midpoint of the first curve left after HandleCurves.
            XYZ middlePoint = curves.First().Evaluate(0.5, true);
            //求得外扩方向
            XYZ direction = (curveWall as Line).Direction;

            XYZ direction0 = JtXYZ.GetRoteOration(direction, Math.PI / 2, false);

            // out0 and in0 lie one wall width either side of that midpoint.
            XYZ out0 = middlePoint + direction0 * wall.Width;
            XYZ in0 = middlePoint + direction0.Negate() * wall.Width;

            // direction0 is turned to point into the shaft: if in0 lies in the shaft, the negated
            // direction leads there.
            if (waterRoom.IsPointInRoom(in0))
            {
                direction0 = direction0.Negate();
            }

            // Half a wall width in from the centreline, on the shaft-side face of the door wall.
            middlePoint = middlePoint + direction0 * (wall.Width / 2);

            // Ray 9999 units into the shaft, perpendicular to the door wall.
            Line line1 = Line.CreateBound(middlePoint, middlePoint + direction0 * 9999);

            //获取水专属区域外墙
            List<Curve> doorRoomLines = JtRoom.GetCurve(waterRoom).MergeCollection();

            //收集与外扩方向相交的墙有交点的墙
            List<XYZ> xyzs = new List<XYZ>();

            // Hits of the ray on the shaft's boundary, skipping the one at the start point.
            foreach (Curve curve in doorRoomLines)
            {
                SetComparisonResult setComparisonResult = line1.Intersect(curve, out IntersectionResultArray resultArray);

                // Only the first point of each result is taken.
                if (resultArray != null)
                {
                    XYZ point = resultArray[0].XYZPoint;
                    if (point.DistanceTo(middlePoint) < 0.01)
                    {
                        continue;
                    }

                    xyzs.Add(resultArray[0].XYZPoint);
                }
            }

            // The cut runs from the start to the first hit in boundary order and splits the shaft
            // in two.
            Line line = Line.CreateBound(middlePoint, xyzs.First());

            // Cut and boundary are both shifted 9999 along Y before drawing; the outlines read
            // back are shifted by the same amount in reverse.
            line = JtCurve.MoveCurve(line, XYZ.BasisY, 9999) as Line;

            // Room seeds one unit to each side of the cut's midpoint, along the door wall's
            // direction.
            XYZ newMiddlePoint = line.Evaluate(0.5, true) + direction;
            XYZ newMiddlePoint0 = line.Evaluate(0.5, true) + direction.Negate();

            doorRoomLines = JtCurve.MoveCurves(doorRoomLines, XYZ.BasisY, 9999);
            //加入移动的绘制的线集
            CurveArray roomCurveArray = new CurveArray();

            // Separation lines are the cut plus the shaft boundary, so each half is closed.
            roomCurveArray.Append((Curve)line);

            doorRoomLines.ForEach(x => { roomCurveArray.Append(x); });

            Dictionary<XYZ, List<Curve>> dictionary = new Dictionary<XYZ, List<Curve>>();


            // Rolled back at the end, so the model keeps none of the lines or rooms.
            using (TransactionGroup transactionGroup = new TransactionGroup(Doc, "Transaction"))
            {
                transactionGroup.Start();

                using (Transaction transaction = new Transaction(Doc, "CreateRoomCurve"))
                {
                    transaction.Start();

                    transaction.HandleError();

                    Doc.Create.NewRoomBoundaryLines(viewPlan.SketchPlane, roomCurveArray, viewPlan);

                    transaction.Commit();
                }

                //生成的安全区域
                List<Room> rooms0 = new List<Room>();

                using (Transaction transaction = new Transaction(Doc, "CreateRoom"))
                {
                    transaction.Start();

                    transaction.HandleError();

                    // One room per half, seeded on either side of the cut.
                    Room room = Doc.Create.NewRoom(level, newMiddlePoint.GetUV());
                    Room room1 = Doc.Create.NewRoom(level, newMiddlePoint0.GetUV());

                    rooms0.Add(room);
                    rooms0.Add(room1);

                    transaction.Commit();
                }

                //获取房间的区域的线集
                List<List<Curve>> serialCurves = new List<List<Curve>>();

                foreach (Room room in rooms0)
                {
                    // Each half's outline, moved back to the shaft's real place.
                    List<Curve> curves0 = JtCurve.MoveCurves(JtRoom.GetCurve(room).MergeCollection(), XYZ.BasisY.Negate(), 9999);

                    serialCurves.Add(curves0);
                }

                //找到包括顶墙的线，一半为暖，另一半为水
                foreach (List<Curve> curvesInSerial in serialCurves)
                {
                    foreach (Curve serialCurve in curvesInSerial)
                    {
                        XYZ start = serialCurve.GetEndPoint(0);
                        XYZ end = serialCurve.GetEndPoint(1);

                        // In each half, the edge perpendicular to the cut that ends at the cut's
                        // start is the part of the door wall face belonging to that half.
                        if ((Math.Abs((serialCurve as Line).Direction.AngleTo(line.Direction) - (Math.PI / 2)) < 0.01
                             || Math.Abs((serialCurve as Line).Direction.AngleTo(line.Direction) - (3 * Math.PI / 2)) < 0.01)
                            && (start.DistanceTo(middlePoint) < 0.01 || end.DistanceTo(middlePoint) < 0.01))
                        {
                            // Key point: that edge's midpoint moved one wall width back out of the
                            // shaft, which lands on the door wall's outer face. Example: with a
                            // 200 mm wall, the face edge is 100 mm in from the centreline and the
                            // key 100 mm out from it.
                            XYZ newPoint = serialCurve.Evaluate(0.5, true) + line.Direction.Negate() * wall.Width;

                            dictionary.Add(newPoint, curvesInSerial);
                            break;
                        }
                    }
                }

                transactionGroup.RollBack();
            }


            // Up to two entries, one per half, each keyed by its point outside the shaft.
            return dictionary;
        }


        /// <summary>
        /// 并行计算线路
        /// </summary>
        /// <returns></returns>
        private static void ThreadMethod(RouteGenerationMethodInfo testEntityMode, BoundData boundData, int unit)
        {
            // Runs on the worker thread; any exception still adds an entry to _resultInfoResult so
            // GetRouteCurves stops waiting.
            try
            {
                // Trial 1 routes point1 to point3, then point2 to point4.
                List<RouteGenerationResultInfo> infoList = new List<RouteGenerationResultInfo> { testEntityMode.point1, testEntityMode.point2 };
                List<RouteGenerationResultInfo> infoList1 = new List<RouteGenerationResultInfo> { testEntityMode.point3, testEntityMode.point4 };

                RouteGenerationPointsInfo generationPoints1 = new RouteGenerationPointsInfo();
                generationPoints1.xYZs1 = infoList;
                generationPoints1.xYZs2 = infoList1;

                // Trial 2 routes point2 to point3, then point1 to point4.
                List<RouteGenerationResultInfo> infoList2 = new List<RouteGenerationResultInfo> { testEntityMode.point2, testEntityMode.point1 };
                List<RouteGenerationResultInfo> infoList3 = new List<RouteGenerationResultInfo> { testEntityMode.point3, testEntityMode.point4 };

                RouteGenerationPointsInfo generationPoints2 = new RouteGenerationPointsInfo();
                generationPoints2.xYZs1 = infoList2;
                generationPoints2.xYZs2 = infoList3;

                // Trial 3 routes point1 to point4, then point2 to point3: trial 2's pairs in the
                // other order.
                List<RouteGenerationResultInfo> infoList4 = new List<RouteGenerationResultInfo> { testEntityMode.point1, testEntityMode.point2 };
                List<RouteGenerationResultInfo> infoList5 = new List<RouteGenerationResultInfo> { testEntityMode.point4, testEntityMode.point3 };

                RouteGenerationPointsInfo generationPoints3 = new RouteGenerationPointsInfo();
                generationPoints3.xYZs1 = infoList4;
                generationPoints3.xYZs2 = infoList5;

                // Trial 4 routes point2 to point4, then point1 to point3: trial 1's pairs in the
                // other order. Order matters because the first path's band becomes an obstacle for
                // the second.
                List<RouteGenerationResultInfo> infoList6 = new List<RouteGenerationResultInfo> { testEntityMode.point2, testEntityMode.point1 };
                List<RouteGenerationResultInfo> infoList7 = new List<RouteGenerationResultInfo> { testEntityMode.point4, testEntityMode.point3 };

                RouteGenerationPointsInfo generationPoints4 = new RouteGenerationPointsInfo();
                generationPoints4.xYZs1 = infoList6;
                generationPoints4.xYZs2 = infoList7;


                List<RouteGenerationPointsInfo> pointSettingss = new List<RouteGenerationPointsInfo> { generationPoints1, generationPoints2, generationPoints3, generationPoints4 };

                List<RouteGenerationResultInfo> resultInfos = new List<RouteGenerationResultInfo>();

                int fail = 0;

                // Grid built on the first trial and reused by every later one through SetMapData.
                MapDataInfo mapDataInfo = null;

                int s = 0;

                // Trials run in order until one gives two paths that do not cross.
                foreach (RouteGenerationPointsInfo pointSettings in pointSettingss)
                {
                    fail++;

                    resultInfos = new List<RouteGenerationResultInfo>();

                    // Fresh copy of the outline per trial, so bands added in a failed trial do not
                    // carry over.
                    List<Curve> copyCurves = CopyCurves(testEntityMode.curves);

                    bool success = true;

                    for (int i = 0; i < pointSettings.xYZs1.Count; i++)
                    {
                        s = i;

                        RouteGenerationResultInfo pointSetting0 = pointSettings.xYZs1[i];
                        RouteGenerationResultInfo pointSetting1 = pointSettings.xYZs2[i];

                        MapDataInfo mapData = new MapDataInfo();

                        // The first path of the first trial builds the grid from the outline, unit
                        // and boundData.
                        if (i == 0 && mapDataInfo == null)
                        {
                            Stopwatch stopwatch9 = new Stopwatch();
                            stopwatch9.Start();
                            mapData = SafePath.GetMapData(_Doc, copyCurves, unit, boundData);//获取地图
                            stopwatch9.Stop();

                            mapDataInfo = mapData;
                        }
                        else if (i == 0 && mapDataInfo != null)
                        {
                            Stopwatch stopwatch9 = new Stopwatch();
                            stopwatch9.Start();
                            // First path of later trials: SetMapData on the stored grid with no
                            // extra curves.
                            mapData = SafePath.SetMapData(mapDataInfo, null);//获取地图
                            stopwatch9.Stop();
                        }
                        else
                        {
                            Stopwatch stopwatch9 = new Stopwatch();
                            stopwatch9.Start();
                            // Second path: SetMapData gets the outline with the first path's band
                            // added.
                            mapData = SafePath.SetMapData(mapDataInfo, copyCurves);//获取地图
                            stopwatch9.Stop();
                        }


                        List<AstirsLine> pathLines = SafePath.GetPath(_Doc, pointSetting0.point, pointSetting1.point, mapData, unit, SearchType.Default);//生成路径

                        // A null or empty path fails the trial.
                        if (pathLines == null || pathLines.Count == 0)
                        {
                            success = false;
                            break;
                        }

                        List<Curve> curveList = pathLines.Select(x => (Curve)Line.CreateBound(x.Start, x.End)).ToList();


                        // The end entry receives the route and the start entry's outline curves,
                        // and it is what the result lists.
                        pointSetting1.routeCurves = curveList;
                        pointSetting1.curves = pointSetting0.curves;
                        resultInfos.Add(pointSetting1);

                        // The path's band, unit millimetres wide, is added to the outline so the
                        // next path keeps clear of it.
                        List<List<Curve>> foreachCurves = GetNewCurves(curveList, unit);

                        foreachCurves.ForEach(x => { copyCurves.AddRange(x); });
                    }

                    if (success)
                    {
                        List<Curve> curves13 = resultInfos.First().routeCurves;
                        List<Curve> curves14 = resultInfos.Last().routeCurves;

                        bool v = true;
                        // Any intersection between the two routes fails the trial.
                        foreach (Curve curve13 in curves13)
                        {
                            foreach (Curve curve14 in curves14)
                            {
                                SetComparisonResult setComparisonResult = curve13.Intersect(curve14, out IntersectionResultArray intersectionResultArray);
                                if (intersectionResultArray != null && intersectionResultArray.Size > 0)
                                {
                                    v = false;
                                    break;
                                }
                            }

                            if (!v)
                            {
                                break;
                            }
                        }

                        success = v;
                    }

                    if (success)
                    {
                        break;
                    }
                }

                // The last trial's entries are published even if it failed; the extra empty entry
                // makes Count non-zero for the waiting caller.
                _resultInfoResult = resultInfos;

                _resultInfoResult.Add(new RouteGenerationResultInfo());
            }
            catch (Exception)
            {
                // On an exception the empty entry goes into whatever list the field holds at that
                // moment.
                _resultInfoResult.Add(new RouteGenerationResultInfo());
            }
        }
        /// <summary>
        /// Starts ThreadMethod on a new thread and waits for it, returning the shared
        /// _resultInfoResult list itself; the field must be empty on entry or the wait ends at
        /// once.
        /// </summary>
        public static List<RouteGenerationResultInfo> GetRouteCurves(List<Curve> curves, List<RouteGenerationResultInfo> routeGenerationResultInfos, int unit, ViewPlan viewPlan)
        {
            // Needs at least four entries; indexes 0 to 3 go to RouteGenerationMethodInfo in that
            // order.
            RouteGenerationResultInfo pointSetting0 = routeGenerationResultInfos[0];//水
            RouteGenerationResultInfo pointSetting1 = routeGenerationResultInfos[1];//暖
            RouteGenerationResultInfo pointSetting2 = routeGenerationResultInfos[2];//水
            RouteGenerationResultInfo pointSetting3 = routeGenerationResultInfos[3];//暖

            // GetBoundData opens transactions on _Doc and runs here on the calling thread, before
            // the worker starts.
            BoundData boundData = GetBoundData(curves, viewPlan);

            RouteGenerationMethodInfo testEntityMode = new RouteGenerationMethodInfo(pointSetting0, pointSetting1, pointSetting2, pointSetting3, curves);

            testEntityMode.Doc = _Doc;

            ThreadStart threadDelegate = new ThreadStart(() =>
            {
                ThreadMethod(testEntityMode, boundData, unit);
            });

            // Maximum stack size of 20971520 bytes, 20 MiB, for the worker.
            Thread myThread = new Thread(threadDelegate, 20971520);

            myThread.Start();
            // Polls once a second; ThreadMethod adds an entry on both of its exits, success or
            // exception, which ends this loop.
            while (true)
            {
                if (_resultInfoResult.Count > 0)
                    break;
                Thread.Sleep(1000);
            }

            return _resultInfoResult;
        }

        /// <summary>
        /// For each straight path segment, four lines bounding a band unit millimetres wide: the
        /// segment moved half the width to each side, plus the two ends joining them.
        /// </summary>
        public static List<List<Curve>> GetNewCurves(List<Curve> _curves, double unit)
        {
            List<List<Curve>> curves = new List<List<Curve>>();
            foreach (Curve curve in _curves)
            {
                XYZ xYZ = (curve as Line).Direction;
                XYZ xYZ0 = JtXYZ.GetRoteOration(xYZ, Math.PI / 2, false);

                // unit / 304.8 / 2 is half the band width in feet. Example: unit 100 moves each
                // copy about 0.164 ft.
                Curve curve4 = JtCurve.MoveCurve(curve, xYZ0, unit / 304.8 / 2);
                Curve curve5 = JtCurve.MoveCurve(curve, xYZ0.Negate(), unit / 304.8 / 2);
                XYZ xYZ1 = curve4.GetEndPoint(0);
                XYZ xYZ2 = curve4.GetEndPoint(1);
                XYZ xYZ3 = curve5.GetEndPoint(0);
                XYZ xYZ4 = curve5.GetEndPoint(1);

                Curve curve50 = Line.CreateBound(xYZ1, xYZ3);
                Curve curve51 = Line.CreateBound(xYZ2, xYZ4);

                curves.Add(new List<Curve> { curve4, curve5, curve50, curve51 });
            }

            return curves;
        }

        /// <summary>
        /// Bounding box of the outline in plan, read from a temporary group of detail curves that
        /// is rolled back.
        /// </summary>
        public static BoundData GetBoundData(List<Curve> bounds, ViewPlan plan)
        {
            BoundData boundData = new BoundData();

            using (TransactionGroup transactionGroup = new TransactionGroup(_Doc, "Transaction"))
            {
                transactionGroup.Start();

                Group group;

                List<ElementId> elementIds = new List<ElementId>();

                using (Transaction transaction = new Transaction(_Doc, "Transaction"))
                {
                    transaction.Start();

                    foreach (Curve curve in bounds)
                    {
                        ElementId detailLineId = _Doc.Create.NewDetailCurve(plan, curve).Id;
                        elementIds.Add(detailLineId);
                    }

                    transaction.Commit();
                }

                using (Transaction transaction = new Transaction(_Doc, "Transaction"))
                {
                    transaction.Start();

                    transaction.HandleError();

                    group = _Doc.Create.NewGroup(elementIds);

                    transaction.Commit();
                }

                BoundingBoxXYZ boundBox = group.get_BoundingBox(plan);

                boundData.MIN = boundBox.Min;
                boundData.MAX = boundBox.Max;
                // Width and height are the box's X and Y spans.
                boundData.WIDTH = Math.Abs(boundBox.Max.X - boundBox.Min.X);
                boundData.HEIGHT = Math.Abs(boundBox.Max.Y - boundBox.Min.Y);

                transactionGroup.RollBack();
            }

            return boundData;
        }

        /// <summary>
        /// 深度复制
        /// </summary>
        /// <param name="boundCurves"></param>
        /// <returns></returns>
        static List<Curve> CopyCurves(List<Curve> boundCurves)
        {
            // Each curve rebuilt as a line between its endpoints, so curves added to the copy
            // leave the input list alone.
            List<Curve> copyCurves = new List<Curve>();
            foreach (Curve curve in boundCurves)
            {
                copyCurves.Add(Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1)));
            }

            return copyCurves;
        }

        #region global variable
        /// <summary>
        /// Document used by GetRouteCurves, GetBoundData and ThreadMethod; set at the start of the
        /// list overload of SplitFirstRoomPolygon.
        /// </summary>
        private static Document _Doc = null;

        /// <summary>
        /// Shared between the worker thread, which fills it, and GetRouteCurves, which polls its
        /// Count; the list overload clears it after copying each result.
        /// </summary>
        private static List<RouteGenerationResultInfo> _resultInfoResult = new List<RouteGenerationResultInfo>();

        #endregion
    }
}
