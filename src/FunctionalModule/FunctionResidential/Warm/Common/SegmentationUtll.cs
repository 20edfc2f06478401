/*
 * Splits a shaft room into four rectangular zones around its centre and gives two zones to heating
 * and two to water supply and drainage. The room is first swapped for its counterpart on the heat
 * room's level. Its merged boundary edges give centre lines, and a door of the room orients the
 * split. Two routes are found with SafePath.GetPath, one from the shared edge of one half to the
 * heat room and one from the other half to the selected wall. They are drawn as temporary detail
 * lines, tested for crossing and deleted, and whether they cross decides which half goes to which
 * system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using System.CodeDom;
using Autodesk.Revit.DB.Architecture;
using System.Text;
using System.Windows;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using Autodesk.Revit.DB.Structure;
 
using Line = Autodesk.Revit.DB.Line;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class SegmentationUtll
    {
        /// <summary>
        /// 将热水井房间多边形进行分割
        /// </summary>
        /// <param name="room">热水井房间</param>
        /// <param name="Doc">项目</param>
        /// <param name="view">视图</param>
        /// <param name="waterOutWall">选择的墙壁</param>
        /// <returns>(左上,右上,左下,右下)多边形</returns>
        public static Dictionary<string, Dictionary<string, List<Curve>>> SplitRoomPolygon(this Room room, Document Doc, View view, ElementId waterOutWall)
        {
            var budle = new StringBuilder();
            var id = new StringBuilder();
            RoomFilter Roomfiler = new RoomFilter();
            var p = new FilteredElementCollector(Doc);
            List<Autodesk.Revit.DB.Element> roomlist = p.WherePasses(Roomfiler).ToList();
            // The heat room is the first placed room whose name matches; without one, an empty
            // result is returned.
            var heatRoom = roomlist.Where(x => x.Location != null && (x.Name.Contains("热表") || x.Name.Contains("热力"))).FirstOrDefault() as Room;
            if (heatRoom == null)
            {
                return new Dictionary<string, Dictionary<string, List<Curve>>>();
            }
            bool isNoExist = false;
            // When the chosen shaft is on another level, the shaft of the same name and unit on the
            // heat room's level is used instead. Failing that, the lowest one above that level is
            // used, and the zones are later lifted to that level.
            if (room.Level.Id != heatRoom.Level.Id)
            {
                var sameTypeRoomName = room.LookupParameter("单元信息").AsString(); ;
                var sameTypeRoomId = room.LookupParameter("单元信息").AsString(); ;
                // Counterparts must match the room name and the "单元信息" value and have non-empty
                // "单元信息" and "单元ID"; sorting by level elevation ascending is what makes the
                // fallback Find below return the lowest qualifying level.
                var sameRooms = roomlist.Cast<Room>().Where(item => item.Location != null && item.GetName() == room.GetName() && item.LookupParameter("单元信息").AsString() == sameTypeRoomName &&
                                       !string.IsNullOrEmpty(item.LookupParameter("单元信息").AsString()) && !string.IsNullOrEmpty(item.LookupParameter("单元ID").AsString())).
                                       OrderBy(x => x.Level.Elevation).ToList();
                room = sameRooms.Find(x => x.Level.Id == heatRoom.Level.Id);
                if (room == null)
                {
                    isNoExist = true;
                    room = sameRooms.Find(x => x.Level.Elevation > heatRoom.Level.Elevation);
                }
            }


            var heatPoint = heatRoom.GetPoint().Z;
            //点：源点集合
            Dictionary<ElementId, ElementId> heatId = new Dictionary<ElementId, ElementId>();
            // heatId maps the shaft room to the chosen wall and is read straight back, so the wall
            // used below is waterOutWall; it must be a Wall, since its curve gives the end point
            // of the second route.
            heatId.Add(room.Id, waterOutWall);
            //热水井房间中点
            XYZ pointHot = RoomUtil.GetRoomPoint(heatRoom);
            var waterByHotRoomWall = heatId[room.Id];
            //暖通水井与墙壁相连
            var Element = Doc.GetElement(waterByHotRoomWall);
            //默认
            Wall heatRoomWall = Element as Wall;
            Curve heatCurveRoom = heatRoomWall.GetCurve();
            //井房间点
            XYZ point = heatCurveRoom.GetEvaluate();

            List<FamilyInstance> doors = new FilteredElementCollector(Doc, view.Id).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

            //房间开始
            var roomRoom = new RoomFilter();
            // Rooms visible in the view whose names hold one of these keywords are collected;
            // their outlines from GetRoomLineList are the curve set handed to both
            // SafePath.GetPath calls.
            List<Room> roomLi = new FilteredElementCollector(Doc, view.Id).WherePasses(roomRoom).Cast<Room>().ToList();
            List<Room> roomLi1 = new List<Room>();
            //检索走廊开始创建多边形，创建管线
            //创建管线，排除排水管立管、卫生间、走廊、厨房等空间
            foreach (var V in roomLi)
            {
                if (V.GetName().Contains("走廊") || V.GetName().Contains("前室") || V.GetName().Contains("热表间")
                    || V.GetName().Contains("水井") || V.GetName().Contains("电表间") || V.GetName().Contains("储藏室") || V.GetName().Contains("SJ")
                    || V.GetName().Contains("热力"))
                {
                    roomLi1.Add(V);
                }
            }
            //房间结束

            //四个分割的多边形
            List<Curve> pathOne = new List<Curve>();
            List<Curve> pathTwo = new List<Curve>();
            List<Curve> pathThree = new List<Curve>();
            List<Curve> pathFour = new List<Curve>();
            List<Line> lines = new List<Line>();
            Dictionary<string, List<Curve>> right = new Dictionary<string, List<Curve>>();
            Dictionary<string, List<Curve>> left = new Dictionary<string, List<Curve>>();
            //分割的多边形必须经过暖气管和主水管,
            Dictionary<string, Dictionary<string, List<Curve>>> retCurves = new Dictionary<string, Dictionary<string, List<Curve>>>();

            // Only a room whose name contains "井" or "J" is split; any other room shows a dialog
            // and the empty dictionary is returned.
            if (room.Name.Contains("井") || room.Name.Contains("J"))
            {
                List<Line> result = new List<Line>();
                // Boundary segments of all loops are flattened and cast to Line, then
                // MergeCollinear joins collinear pieces before the parallel-pair search.
                foreach (BoundarySegment seg in room.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(x => x))
                {
                    lines.Add(seg.GetCurve() as Line);
                }

                result = CurveRelationUtil.MergeCollinear(lines);
                List<Line> pres = new List<Line>();

                // Every ordered pair of distinct parallel edges adds a line between their
                // midpoints, so each pair appears twice with opposite directions; for a
                // rectangular shaft the four edges give four lines, two each way through the
                // centre.
                foreach (var r in result)
                {
                    foreach (var x in result)
                    {
                        if (!r.IsEqual(x))
                        {
                            if (CurveRelationUtil.IsParallelJudgment(r, x))
                            {
                                XYZ pointone = r.GetEndPoint(0);
                                XYZ pointTwo = r.GetEndPoint(1);

                                XYZ pointTree = x.GetEndPoint(0);
                                XYZ pointFour = x.GetEndPoint(1);

                                XYZ pointCenterOne = (pointone + pointTwo) / 2;
                                XYZ pointCenterTwo = (pointTree + pointFour) / 2;

                                var line = Line.CreateBound(pointCenterOne, pointCenterTwo);
                                pres.Add(line);

                            }
                        }
                    }
                }

                Curve doorPointA = null;
                Curve doorPointB = null;
                XYZ roomToDoor = null;
                XYZ roomDoor = null;
                bool isDoorExist = false;
                try
                {
                    foreach (var door in doors)
                    {
                        // Every door in the view whose FromRoom or ToRoom is the shaft runs a full
                        // split, route test and result insertion.
                        if ((door.FromRoom != null && door.FromRoom.Id == room.Id) || (door.ToRoom != null && door.ToRoom.Id == room.Id))
                        {
                            isDoorExist = true;

                            var roomDirection = DoorHelp.GetDoorDictionByRoom(room, door);
                            // Lines parallel to the door direction within tolerance 0.1, either
                            // way round, go to doorPointA and the rest to doorPointB; the last
                            // match of each kind wins, so A spans the room along the door
                            // direction and B across it.
                            foreach (var l in pres)
                            {
                                if (roomDirection.IsAlmostEqualTo(l.Direction, 0.1)
                                    || roomDirection.IsAlmostEqualTo(l.Direction.Negate(), 0.1))
                                {
                                    doorPointA = l;
                                }
                                else
                                {
                                    doorPointB = l;
                                }

                            }

                            //添加 竖向
                            XYZ Direction = roomDirection.RoteOration(90); ;
                            // doorPoint, the midpoint of A, is the corner shared by all four
                            // zones; with a = A.Length/2 and b = B.Length/2 each zone below is an
                            // a-by-b rectangle.
                            XYZ doorPoint = doorPointA.Evaluate(0.5, true);


                            // pathTwo spans doorPoint to doorPoint + roomDirection·a +
                            // Direction·b, and lineB and lineD both end at that far corner; e.g. A
                            // 2 ft and B 1.5 ft long give four zones of 1 by 0.75 ft.
                            Line lineA = Line.CreateBound(doorPoint, doorPoint + roomDirection * (doorPointA.Length / 2));
                            Line lineB = Line.CreateBound(lineA.GetEndPoint(1), lineA.GetEndPoint(1) + Direction * (doorPointB.Length / 2));

                            Line LineC = Line.CreateBound(doorPoint, doorPoint + Direction * (doorPointB.Length / 2));


                            Line lineD = Line.CreateBound(LineC.GetEndPoint(1), LineC.GetEndPoint(1) + roomDirection * (doorPointA.Length / 2));

                            // roomToDoor, a point on LineC, lies on the edge shared by pathOne and
                            // pathTwo and starts the route to the heat room.
                            roomToDoor = LineC.GetEvaluate();
                            pathTwo.Add(LineC);
                            pathTwo.Add(lineA);
                            pathTwo.Add(lineB);
                            pathTwo.Add(lineD);


                            // pathOne mirrors pathTwo on the negative roomDirection side and
                            // shares LineC with it.
                            Line lineE = Line.CreateBound(doorPoint, doorPoint - (roomDirection * doorPointA.Length / 2));
                            Line lineF = Line.CreateBound(lineE.GetEndPoint(1), lineE.GetEndPoint(1) + Direction * doorPointB.Length / 2);
                            Line lineG = Line.CreateBound(lineF.GetEndPoint(1), lineF.GetEndPoint(1) + roomDirection * doorPointA.Length / 2);


                            pathOne.Add(lineF);
                            pathOne.Add(lineE);
                            pathOne.Add(LineC);
                            pathOne.Add(lineG);

                            //添加横向
                            Line lineH = Line.CreateBound(lineE.GetEndPoint(1), lineE.GetEndPoint(1) - (Direction * doorPointB.Length / 2));
                            Line lineI = Line.CreateBound(doorPoint, doorPoint - Direction * doorPointB.Length / 2);
                            Line lineJ = Line.CreateBound(lineH.GetEndPoint(1), lineI.GetEndPoint(1));
                            pathFour.Add(lineH);
                            pathFour.Add(lineJ);
                            pathFour.Add(lineI);
                            pathFour.Add(lineE);

                            Line lineK = Line.CreateBound(lineA.GetEndPoint(1), lineA.GetEndPoint(1) - (Direction * doorPointB.Length / 2));
                            Line lineL = Line.CreateBound(lineI.GetEndPoint(1), lineK.GetEndPoint(1));
                            // roomDoor, a point on lineI, starts the route to the selected wall
                            // from the opposite half.
                            roomDoor = lineI.GetEvaluate();
                            pathThree.Add(lineI);
                            pathThree.Add(lineL);
                            pathThree.Add(lineK);
                            pathThree.Add(lineA);


                            // When the shaft came from a higher level, both route starts are
                            // re-read from the first curve of offset copies of pathTwo and
                            // pathThree, that is LineC and lineI, using heat room level elevation
                            // plus 3000 mm.
                            if (isNoExist)
                            {
                                var pathTwoSpi = CurveRelationUtil.CurvesOffset(pathTwo, heatRoom.Level.Elevation
                                    + UnitConversion.ToFoot(3000));
                                var piath1 = CurveRelationUtil.CurvesOffset(pathOne, heatRoom.Level.Elevation
                                    + UnitConversion.ToFoot(3000));
                                var pathFourSpi = CurveRelationUtil.CurvesOffset(pathFour, heatRoom.Level.Elevation
                                    + UnitConversion.ToFoot(3000));
                                var pathThreeSpi = CurveRelationUtil.CurvesOffset(pathThree, heatRoom.Level.Elevation
                                    + UnitConversion.ToFoot(3000));

                                roomToDoor = pathTwoSpi[0].GetEvaluate();
                                roomDoor = pathThreeSpi[0].GetEvaluate();


                            }
                            //Door 避障


                            bool isExist = false;
                            // The room curves are rebuilt at the start point's Z before each
                            // GetPath call, and both calls pass the same 600 argument.
                            var roomCurvList = WaterGetRoomCurves.GetRoomLineList(roomLi1, Doc, 0, out budle, out id);
                            // The heat room point takes roomToDoor's Z, so the first route runs at
                            // one height from the LineC edge to the heat room.
                            pointHot = new XYZ(pointHot.X, pointHot.Y, roomToDoor.Z);
                            roomCurvList = UnifiedCurveZ(pointHot, roomCurvList);
                            var Rotatelist = SafePath.GetPath(Doc, view as ViewPlan, roomToDoor, pointHot, roomCurvList, 600);
                            //管线点更改为暖通点并更改高度

                            point = new XYZ(point.X, point.Y, roomDoor.Z);
                            roomCurvList = UnifiedCurveZ(point, roomCurvList);
                            var Rotatelist1 = SafePath.GetPath(Doc, view as ViewPlan, roomDoor, point, roomCurvList, 600);
                            List<ElementId> ids = new List<ElementId>();
                            List<ElementId> ids1 = new List<ElementId>(); ;
                            XYZ pointR1 = null;
                            // The first route is drawn as chained detail lines: each piece starts
                            // where the previous drawn piece ended and is cut by 1/15.24 ft, i.e.
                            // 20 mm, so a 1 ft piece is drawn about 0.934 ft long and the
                            // shortfall shifts every later piece.
                            foreach (var r in Rotatelist)
                            {
                                XYZ DZ = r.Direction;
                                XYZ startR1;

                                if (pointR1 == null)
                                {
                                    startR1 = r.Start;
                                }
                                else
                                {
                                    startR1 = pointR1;
                                }

                                pointR1 = startR1 + DZ * (r.Length - 1d / 15.24);
                                Line line = Line.CreateBound(startR1, pointR1);
                                // Each detail line is created and committed in its own
                                // transaction, so the lines exist in the document for the
                                // bounding-box test below.
                                using (Transaction transaction = new Transaction(Doc, "创建详图线测试"))
                                {
                                    transaction.Start();
                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(view, line);
                                    ids.Add(detailCurve.Id);
                                    // 提交事务
                                    transaction.Commit();
                                }

                            }

                            XYZ pointR2 = null;
                            // The second route shortens only its first piece, by 4/30.48 ft, i.e.
                            // 40 mm; later pieces keep full length from the shifted end.
                            foreach (var r in Rotatelist1)
                            {
                                XYZ DZ = r.Direction;
                                XYZ startR2;
                                if (pointR2 == null)
                                {
                                    startR2 = r.Start;
                                    pointR2 = startR2 + DZ * (r.Length - 4d / 30.48);
                                }
                                else
                                {
                                    startR2 = pointR2;
                                    pointR2 = startR2 + DZ * r.Length;
                                }


                                Line line = Line.CreateBound(startR2, pointR2);
                                using (Transaction transaction1 = new Transaction(Doc, "创建详图线测试"))
                                {
                                    transaction1.Start();
                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(view, line);
                                    ids1.Add(detailCurve.Id);

                                    // 提交事务
                                    transaction1.Commit();
                                }

                            }


                            // The routes count as crossing when the bounding-box intersection set
                            // of any first-route line, from BoundingBoxHelp, contains a
                            // second-route line; the first hit stops both loops with isExist true.
                            foreach (var i in ids)
                            {
                                var r = BoundingBoxHelp.GetBoundingBoxIntersects(Doc.GetElement(i), Doc, BuiltInCategory.INVALID, true);
                                var ret = r.ConvertAll(x => x.Id);
                                foreach (var j in ids1)
                                {
                                    if (ret.Contains(j))
                                    {
                                        isExist = true;
                                        break;
                                    }
                                    else
                                    {
                                        isExist = false;
                                    }
                                }
                                if (isExist)
                                {
                                    break;
                                }
                            }
                            // Both sets of temporary detail lines are deleted in one transaction
                            // once the test is done, whatever its outcome.
                            using (Transaction t = new Transaction(Doc, "删除"))
                            {
                                t.Start();
                                Doc.Delete(ids1);
                                Doc.Delete(ids);
                                t.Commit();
                            }

                            // With no crossing, the LineC half (pathOne, pathTwo) goes under "暖通"
                            // and the lineI half under "给排水"; with a crossing the halves swap, and
                            // the quadrant keys stay attached to the same paths either way.
                            if (!isExist)
                            {
                                right.Add("左下", pathTwo);
                                right.Add("左上", pathOne);

                                left.Add("右上", pathFour);
                                left.Add("右下", pathThree);

                                retCurves.Add("给排水", left);
                                retCurves.Add("暖通", right);
                            }
                            else
                            {
                                left.Add("左下", pathTwo);
                                left.Add("左上", pathOne);

                                right.Add("右上", pathFour);
                                right.Add("右下", pathThree);

                                retCurves.Add("给排水", left);
                                retCurves.Add("暖通", right);
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the door loop is shown by ShowExceptionMessage, and
                    // whatever retCurves holds at that point is returned.
                    ex.ShowExceptionMessage();
                }

                // isDoorExist is set as soon as any door matches, so this dialog appears only when
                // no door in the view touches the shaft.
                if (!isDoorExist)
                {
                    TaskDialog.Show("Contoso提示", "水暖井房间缺少门,请确认!");
                }
            }
            else
            {
                TaskDialog.Show("Contoso提示", "请选择正确的房间");
            }
            return retCurves;
        }

        /// <summary>
        /// 统一线
        /// </summary>
        /// <param name="point"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<Curve> UnifiedCurveZ(XYZ point, List<Curve> curves)
        {
            // Each curve becomes a straight line between its endpoints moved to point.Z, so arcs
            // turn into chords; a curve whose endpoints coincide in plan makes Line.CreateBound
            // throw.
            List<Curve> ret = new List<Curve>();
            foreach (var c in curves)
            {

                
                XYZ s = c.GetEndPoint(0);
                XYZ e = c.GetEndPoint(1);
                s = new XYZ(s.X, s.Y, point.Z);
                e = new XYZ(e.X, e.Y, point.Z);
                var l = Autodesk.Revit.DB.Line.CreateBound(s, e);
                ret.Add(l);
            }
            return ret;
        }

    }
}
