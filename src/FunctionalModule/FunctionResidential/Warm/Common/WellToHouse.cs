/*
 * Routes pipes in a Revit model from each pipe-shaft room to the kitchens of the same building
 * unit, then copies the result to the other split-level floors. Fromwelltohousehold gathers floors
 * through StandardLayer, which reads the static Doc field, so that field is set first. It then
 * pairs shaft rooms with the kitchen, corridor and stair rooms that share their "单元信息" value, and
 * plans grid paths with SafePath. It reshapes each path so that it passes through the unit's entry
 * door. createtube turns each path into pipes, joins them with connect, moves them off door edges
 * and walls, makes two parallel copies with copypipesmethod, and branches each kitchen to a valve
 * or fixture point. Every edit runs in its own transaction inside one transaction group that is
 * assimilated at the end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.GlobeValue;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class WellToHouse
    {
        /// <summary>
        /// Shared document used by StandardLayer, which takes no document argument.
        /// Fromwelltohousehold assigns it before calling StandardLayer; calling StandardLayer
        /// before that leaves it unset, or pointing at the document of an earlier call.
        /// </summary>
        static Document Doc;

        /// <summary>
        /// 给水排水井链接到户内部分
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="waterHeating"></param>
        public static List<ElementId> Fromwelltohousehold(Document Doc, WaterHeating waterHeating)
        {
            // Returns the ids of every pipe created and copied, or null when no shaft
            // preprocessing data is stored. The transaction group wraps all the transactions of
            // the run, so that Assimilate at the end merges them into one undo step.
            using (var tsg = new TransactionGroup(Doc, "创建"))
            {
                tsg.Start();
                //获取预处理的数据
                List<DFWaterHouseTypeInfo> dFWaterHouseTypeInfos = new List<DFWaterHouseTypeInfo>();
                // Fills the list from data stored in the document by preprocessing. Each entry
                // ties a unit entrance and a house type to a shaft room id, and carries the
                // indoorValve choice read later in createtube.
                StoreDateInfoRepair.RevitDateGet(Doc, dFWaterHouseTypeInfos);
                if (dFWaterHouseTypeInfos.Count == 0)
                {
                    TaskDialog.Show("Contoso提示", "\n请前往预处理选择户型对应的管井");
                    return null;
                }
                // Maps each shaft room id to the rooms its routes may pass through. Only the first
                // matching data entry for a shaft produces an entry.
                Dictionary<ElementId, List<Room>> WellToRoom = new Dictionary<ElementId, List<Room>>();
                ViewPlan viewPlan = null;
                // Must come before StandardLayer, which reads this static field instead of taking
                // a parameter.
                WellToHouse.Doc = Doc;
                List<LevelHelp> levels = StandardLayer();
                List<Level> Levels = new List<Level>();
                List<Level> Levels1 = new List<Level>();
                foreach (LevelHelp item in levels)
                {
                    // Only the sign of Elevation is tested, so the metres from StandardLayer's
                    // fallback branch and any stored value behave alike. Floors below zero are
                    // never routed or copied to.
                    if (item.Elevation >= 0)
                    {
                        // A non-empty MarkerBed puts the floor into Levels, the split-level floors
                        // that later receive copies. An empty or null one puts it into Levels1,
                        // the floors routed directly. Names containing "机房层" or "屋顶层" are skipped
                        // in both cases.
                        if (!string.IsNullOrEmpty(item.MarkerBed))
                        {
                            //越层层
                            if ((Doc.GetElement(item.ElementId) as Level).Name.Contains("机房层") || (Doc.GetElement(item.ElementId) as Level).Name.Contains("屋顶层"))
                            {
                                continue;
                            }
                            Levels.Add(Doc.GetElement(item.ElementId) as Level);
                        }
                        else
                        {
                            //标准层
                            if ((Doc.GetElement(item.ElementId) as Level).Name.Contains("机房层") || (Doc.GetElement(item.ElementId) as Level).Name.Contains("屋顶层"))
                            {
                                continue;
                            }
                            Levels1.Add(Doc.GetElement(item.ElementId) as Level);
                        }
                    }
                }
                // Sorting by elevation makes FirstOrDefault below pick the lowest split-level
                // floor. It is appended after Levels1 has been sorted, so it is routed last.
                Levels = Levels.OrderBy(x=>x.Elevation).ToList();
                // LevelsIds decides which routed pipes are recorded for copying, and which floors
                // the copy step targets.
                List<ElementId> LevelsIds = Levels.ConvertAll(x => x.Id);
                Levels1 = Levels1.OrderBy(x=>x.Elevation).ToList();
                // The lowest split-level floor is also routed as a standard floor, so it becomes
                // the source that is copied to the others. When no split-level floor exists, only
                // standard floors are routed.
                Level level = Levels.FirstOrDefault();
                if (level != null)
                {
                    Levels1.Add(level);
                }
                List<ElementId> WellTohouseIds = Levels1.ConvertAll(x => x.Id);
                // Maps level ids to the plan views found under "采暖建模". The indexer below throws
                // KeyNotFoundException for a routed floor that has no such view.
                Dictionary<ElementId, View> Levelviews = ViewUtil.GetViewByLevelKeyValue(Doc, "采暖建模");
                foreach (Level item in Levels1)
                {
                    viewPlan = Levelviews[item.Id] as ViewPlan;
                    RoomFilter roomFilter = new RoomFilter();
                    // Rooms are collected through the floor's plan view, so only rooms visible in
                    // that view take part.
                    List<Room> roomss = new FilteredElementCollector(Doc, viewPlan.Id).WherePasses(roomFilter).Cast<Room>().ToList();
                    List<Room> rooms = new List<Room>();
                    //获取管井
                    foreach (Room room in roomss)
                    {
                        // Shaft rooms are picked by name substring. "SNJ" also contains "SJ" and
                        // "NJ", and any name containing those letters anywhere matches.
                        if (room.Name.Contains("水暖井") || room.Name.Contains("水井") || room.Name.Contains("暖井") || room.Name.Contains("SNJ") || room.Name.Contains("SJ") || room.Name.Contains("NJ"))
                        {
                            rooms.Add(room);
                        }
                    }

                    //对比房间和管井是否属于同一个单元
                    foreach (Room room in rooms)
                    {
                        string unit = room.LookupParameter("单元信息").AsString();
                        foreach (DFWaterHouseTypeInfo item1 in dFWaterHouseTypeInfos)
                        {
                            Room NJroom = Doc.GetElement(new ElementId(item1.waterRoomId)) as Room;
                            string njunit = item1.entrance;
                            string housetype = item1.houseType;
                            XYZ NJpoint = NJroom.GetPoint();
                            // Each stored entry whose entrance equals the shaft's unit triggers
                            // the same room scan. The ContainsKey check below keeps only the first
                            // result.
                            if (njunit.Equals(unit))
                            {
                                List<Room> runrooms = new List<Room>();
                                List<Room> Kitchenrooms = new List<Room>();
                                foreach (var item2 in roomss)
                                {
                                    // Rooms of the same unit whose names contain "玄关", "走", "厨" or
                                    // "餐" may be crossed by a route. Those containing "厨" but not
                                    // "西" also count as kitchens.
                                    if (item2.Name.Contains("玄关") || item2.Name.Contains("走") || item2.Name.Contains("厨") || item2.Name.Contains("餐"))
                                    {
                                        string unit1 = item2.LookupParameter("单元信息").AsString();
                                        if (unit.Equals(unit1))
                                        {
                                            runrooms.Add(item2);
                                            if (item2.Name.Contains("厨") && !item2.Name.Contains("西"))
                                            {
                                                Kitchenrooms.Add(item2);
                                            }
                                        }
                                    }
                                    else if (item2.Name.Contains("楼梯间") || item2.Name.Contains("LT") || item2.Name.Contains("前室"))
                                    {
                                        string unit1 = item2.LookupParameter("单元信息").AsString();
                                        if (unit.Equals(unit1))
                                        {
                                            runrooms.Add(item2);
                                        }
                                    }
                                }
                                // A unit with no kitchen on this floor gets no route from this
                                // shaft.
                                if (Kitchenrooms.Count == 0)
                                {
                                    continue;
                                }
                                if (!WellToRoom.ContainsKey(room.Id))
                                {
                                    WellToRoom.Add(room.Id, runrooms);
                                }


                            }
                        }
                    }

                }
                // Collects pipe ids per split-level floor. These ids are the sources of the final
                // copy step.
                Dictionary<ElementId, List<ElementId>> SumDictionPipeIDS = new Dictionary<ElementId, List<ElementId>>();
                List<ElementId> WellToHousePipeIds = new List<ElementId>();
                foreach (var item3 in WellToRoom)
                {
                    List<Curve> curveList = new List<Curve>();
                    List<AstirsLine> lines = new List<AstirsLine>();
                    StringBuilder builderWarn = new StringBuilder();
                    StringBuilder builderError = new StringBuilder();
                    List<List<Curve>> Sumcurvelist = new List<List<Curve>>();
                    List<XYZ> WellNJpointList = new List<XYZ>();
                    Room r = Doc.GetElement(item3.Key) as Room;
                    // The plan view is taken from the shaft room itself. It hosts the temporary
                    // detail curves, and its level is the level createtube places pipes on.
                    viewPlan = r.GetViewPlan(Doc);
                    XYZ wellpoint = RoomUtil.GetRoomPoint(r);
                    string unit1 = r.LookupParameter("单元信息").AsString();
                    // The first door of the shaft room decides every start point. A shaft room
                    // with no door is skipped, because the following calls depend on door1.
                    FamilyInstance door1 = r.GetDoors(Doc).FirstOrDefault();
                    if (door1 == null)
                    {
                        continue;
                    }
                    // weaklocationpoint is used as a direction vector below: it is scaled and
                    // added to points. rightdis is taken as its sideways direction.
                    XYZ weaklocationpoint = DoorHelp.GetDoorDictionByRoom(r, door1);
                    Line line = WaterFamilyInstance.GetDoorLine(door1);
                    double length = line.Length;
                    XYZ evaluate = line.GetEvaluate();
                    Wall w = door1.Host as Wall;
                    // doorwidth is the thickness of the wall hosting the door, read from its wall
                    // type. It is not the door's own width.
                    double doorwidth = w.WallType.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
                    XYZ rightdis = XYZHelp.RightDirection(weaklocationpoint);
                    // The first start point sits beside the door. From the door line's evaluated
                    // point it moves sideways by half the door line length less 100 mm, then along
                    // the door direction by half the wall thickness plus 50 mm. A 900 mm door line
                    // in a 200 mm wall gives 350 mm sideways and 150 mm along.
                    XYZ arvc3 = evaluate + rightdis * (length / 2 - JtUnitConversion.MmToFoot(100));
                    arvc3 += weaklocationpoint * (doorwidth / 2 + JtUnitConversion.MmToFoot(50));
                    // The point takes the shaft room's Z, so that it lies in the same plane as the
                    // obstacle curves flattened below.
                    arvc3 = XYZHelp.Unite_Z(arvc3, wellpoint.Z);
                    // roompoint is the same room point as wellpoint. It serves as the centre for
                    // grouping the kitchen points.
                    XYZ roompoint = RoomUtil.GetRoomPoint(r);
                    List<Room> runrooms = item3.Value;
                    //首先计算房间的
                    int NumWell = 0;
                    // familuXyzList gathers the manifold points of every kitchen in the unit.
                    // NumWell counts them and so sets how many start points are made.
                    List<XYZ> familuXyzList = new List<XYZ>();
                    Dictionary<XYZ, List<ElementId>> PipeLines = new Dictionary<XYZ, List<ElementId>>();
                    Dictionary<Room, XYZ> NJLocationPoint = new Dictionary<Room, XYZ>();
                    List<Room> _runkitchens = new List<Room>();
                    foreach (var item2 in runrooms)
                    {
                        if (item2.Name.Contains("厨") && !item2.Name.Contains("西"))
                        {
                            //计算需要的总点位
                            List<Wall> walls = item2.GetBoundsIsWall(Doc).MergeCollection();
                            List<XYZ> pointlist = item2.GetManifoldXYZ();
                            double Mindismax = double.MaxValue;
                            // Each manifold point is moved 40 mm away from the nearest wall line.
                            // Mindismax is reset for every point, so nearestWallLine is the wall line
                            // nearest to that point.
                            for (int i = 0; i < pointlist.Count; i++)
                            {
                                Line nearestWallLine = null;
                                Mindismax = double.MaxValue;
                                foreach (var wll in walls)
                                {

                                    var curve = wll.GetCurve().GetLine();
                                    double wallDistance = curve.Distance(pointlist[i]);
                                    if (wallDistance < Mindismax)
                                    {
                                        Mindismax = wallDistance;
                                        nearestWallLine = curve.GetLine();
                                    }
                                }
                                XYZ point1 = pointlist[i].GetProject(nearestWallLine);
                                XYZ p1subp0 = XYZHelp.ToXyzDirection(pointlist[i], point1);
                                pointlist[i] = pointlist[i] - p1subp0 * JtUnitConversion.MmToFoot(40);
                            }
                            familuXyzList.AddRange(pointlist);
                            NumWell += pointlist.Count;
                            _runkitchens.Add(item2);

                        }
                    }
                    //获取所有管路数据,分割成一个个小线段
                    List<Line> linearr = WaterGetRoomCurves.GetRoomLines(Doc, runrooms, 0, JtUnitConversion.MmToFoot(30), out builderError, out builderWarn);
                    curveList = linearr.ConvertAll(x => x as Curve);
                    SplitRectangle.HandleCurves(curveList);
                    WaterLine.SetCurvesZ(curveList, wellpoint.Z);
                    XYZ wells = null;
                    // One start point is made per kitchen point. The first is arvc3, and each next
                    // one steps a fixed distance against rightdis, so the start points form a row
                    // beside the door.
                    for (int i = 0; i < NumWell; i++)
                    {
                        if (wells == null)
                        {
                            wells = arvc3;
                        }
                        else
                        {
                            wells = wells + rightdis.Negate() * 1.0826771653543306;
                        }

                        WellNJpointList.Add(wells);
                    }

                    List<XYZ> xYZ1 = new List<XYZ>();
                    // Kitchen points are grouped around roompoint and joined in group order 1, 4,
                    // 2, 3, and xYZ1[i] is paired with start point i. Every point falls into at
                    // least one group, and a point equal to roompoint falls into both groups 2 and
                    // 4. So xYZ1 has at least NumWell entries.
                    List<XYZ> Point1 = GetDictionary(familuXyzList, roompoint, 1, Doc);
                    List<XYZ> Point2 = GetDictionary(familuXyzList, roompoint, 2, Doc);
                    List<XYZ> Point3 = GetDictionary(familuXyzList, roompoint, 3, Doc);
                    List<XYZ> Point4 = GetDictionary(familuXyzList, roompoint, 4, Doc);
                    // GetDictionary always returns a list, so these checks skip no group.
                    if (Point1 != null)
                    {
                        xYZ1.AddRange(Point1.ToList());
                    }
                    if (Point4 != null)
                    {
                        xYZ1.AddRange(Point4.ToList());
                    }
                    if (Point2 != null)
                    {
                        xYZ1.AddRange(Point2.ToList());
                    }
                    if (Point3 != null)
                    {
                        xYZ1.AddRange(Point3.ToList());
                    }

                    //隔断距离
                    //分割成的Rectangle的大小
                    double minDistanceWall = double.MaxValue;
                    foreach (Room item6 in runrooms)
                    {
                        List<List<Wall>> Wallist = item6.GetBoundsIsWall(Doc);
                        foreach (List<Wall> item7 in Wallist)
                        {
                            foreach (Wall item8 in item7)
                            {
                                // Wall width is stored in feet; multiplying by 304.8 gives
                                // millimetres, and 10 is taken off. The smallest result over all
                                // run-room walls becomes the path grid size: walls of 200 mm and
                                // 240 mm give 190. With no boundary walls the value stays
                                // double.MaxValue.
                                double WallDis = item8.Width * 304.8 - 10;
                                if (WallDis < minDistanceWall)
                                    minDistanceWall = WallDis;
                            }

                        }
                    }
                    XYZ v1sub = new XYZ();
                    XYZ v0sub = new XYZ();
                    // The map is built once per shaft from the obstacle curves. It is reused for
                    // every path search below, including the reversed pass and the door-crossing
                    // searches.
                    MapDataInfo mapData = SafePath.GetMapData(Doc, viewPlan, curveList, (int)minDistanceWall);
                    Dictionary<XYZ, List<Curve>> PipeLines1;
                    Dictionary<XYZ, List<Curve>> PipeLines2;
                    List<ElementId> ElementIds;
                    List<List<DetailCurve>> detailCurveLists;
                    // reversed limits the loop to at most two passes.
                    bool reversed = false;
                    while (true)
                    {
                        // All collections are recreated per pass, so the reversed pass does not
                        // mix with the results of the first.
                        PipeLines1 = new Dictionary<XYZ, List<Curve>>();

                        PipeLines2 = new Dictionary<XYZ, List<Curve>>();
                        ElementIds = new List<ElementId>();
                        detailCurveLists = new List<List<DetailCurve>>();
                        for (int i = 0; i < WellNJpointList.Count; i++)
                        {
                            var DetailCurveList = new List<DetailCurve>();
                            var DetailCurveLists = new List<Curve>();
                            v0sub = WellNJpointList[i];
                            v1sub = xYZ1[i];
                            //start end
                            lines = SafePath.GetPath(Doc, v0sub, v1sub, mapData, (int)minDistanceWall, SearchType.Default);
                            using (Transaction ts = new Transaction(Doc, "测试"))
                            {
                                ts.Start();
                                Line line1 = null;
                                if (lines.Count != 0)
                                {
                                    // A lead-in line comes first. It runs from the first segment's
                                    // start to a point set back from the start point against the
                                    // door direction, by the wall thickness plus 100 mm. A 200 mm
                                    // wall gives a 300 mm set-back.
                                    line1 = Line.CreateBound(lines[0].Start, v0sub - weaklocationpoint * (doorwidth + JtUnitConversion.MmToFoot(100)));
                                    // Detail curves make the routes present in the view so that
                                    // PipesPathCollisionCheck can compare them. They are deleted
                                    // again after the loop.
                                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(viewPlan, line1);

                                    DetailCurveList.Add(detailCurve);
                                    DetailCurveLists.Add(line1);
                                    ElementIds.Add(detailCurve.Id);
                                    for (int j = 0; j < lines.Count; j++)
                                    {
                                        Line line22 = Line.CreateBound(lines[j].Start, lines[j].End);
                                        DetailCurve detailCurve2 = Doc.Create.NewDetailCurve(viewPlan, line22);
                                        DetailCurveList.Add(detailCurve2);
                                        ElementIds.Add(detailCurve2.Id);
                                        DetailCurveLists.Add(line22);
                                    }
                                }
                                ts.Commit();
                            }
                            detailCurveLists.Add(DetailCurveList);
                            // PipeLines1 keeps plain Line geometry keyed by start point, so the
                            // routes outlive the deleted detail curves.
                            PipeLines1.Add(v0sub, DetailCurveLists);
                        }
                        // With fewer than two routes there is no pair to compare.
                        if (detailCurveLists.Count < 2) break;


                        // The first and last routes are checked against each other. If they cross,
                        // the detail lines are deleted, the start points are reversed and every
                        // route is searched again. The next pass pairs the first kitchen target
                        // with the last start point. The loop ends when the check passes, fewer
                        // than two routes exist, or the reversed order has also been tried, in
                        // which case that pass is kept.
                        if (PipeUtils.PipesPathCollisionCheck(detailCurveLists.First(), detailCurveLists.Last(), viewPlan) || reversed)
                        {
                            break;
                        }
                        else
                        {
                            PipeLines1 = new Dictionary<XYZ, List<Curve>>();
                            using (Transaction ts = new Transaction(Doc, "删除详图线"))
                            {
                                ts.Start();
                                Doc.Delete(ElementIds);
                                ts.Commit();
                            }
                            WellNJpointList.Reverse();
                            reversed = true;
                        }



                    }

                    // Removes the detail curves of the pass that was kept. From here on only their
                    // geometry in PipeLines1 is used.
                    using (Transaction ts = new Transaction(Doc, "删除路径线"))
                    {
                        ts.Start();
                        Doc.Delete(ElementIds);
                        ts.Commit();
                    }

                    Dictionary<XYZ, List<Curve>> PipeLines10 = new Dictionary<XYZ, List<Curve>>();
                    // Only doors whose "户型门" parameter reads "是" count as apartment entry doors. A
                    // door without the parameter is not counted.
                    var DoorIEnumerator1 = new FilteredElementCollector(Doc, viewPlan.Id).OfCategory(BuiltInCategory.OST_Doors).Where(x => x.LookupParameter("户型门") != null && x.LookupParameter("户型门").AsValueString() == "是").Cast<FamilyInstance>().ToList();
                    // Each stored route is rebuilt as two halves that meet where it crosses the
                    // unit's entry door.
                    foreach (var item4 in PipeLines1)
                    {
                        List<Curve> PipeLinesBuss = PipeLines1[item4.Key];
                        if (PipeLinesBuss.Count == 0)
                        {
                            continue;
                        }
                        // NJPoint is the end of the route's last segment, the kitchen point the
                        // search aimed at.
                        XYZ NJPoint = (PipeLinesBuss.Last().GetLine().GetEndPoint(1));
                        XYZ pointa = item4.Key;
                        XYZ evaluatenj = null;
                        // Every segment is tested against every entry door line, lifted to the
                        // segment's Z. When several crossings exist, the last one found is kept.
                        foreach (var item5 in PipeLinesBuss)
                        {
                            var ealineitem5 = item5.GetLine();
                            foreach (var item9 in DoorIEnumerator1)
                            {
                                var doorline = WaterFamilyInstance.GetDoorLine(item9);
                                doorline = doorline.UniteZ(ealineitem5.GetEvaluate().Z);
                                if (ealineitem5.GetInterPoint(doorline) != null)
                                {
                                    evaluatenj = ealineitem5.GetInterPoint(doorline);
                                }
                            }
                        }
                        List<Curve> SumTwoWell = new List<Curve>();
                        Wall toelew = door1.Host as Wall;
                        // toeleDis is the thickness of the shaft door's wall plus 100 mm, the same
                        // set-back used for the lead-in line.
                        double toeleDis = (toelew.WallType.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble()) + JtUnitConversion.MmToFoot(100);
                        evaluatenj = XYZHelp.Unite_Z(evaluatenj,pointa.Z);
                        if (evaluatenj != null)
                        {

                            // Two searches run on the same map: one from the start to the door
                            // crossing, one from the kitchen point to the door crossing. The
                            // second half is flipped per segment and in list order, so SumTwoWell
                            // runs from the start to the door and on to the kitchen.
                            List<AstirsLine> lines1 = SafePath.GetPath(Doc, pointa, evaluatenj, mapData, (int)minDistanceWall, SearchType.Default);
                            List<AstirsLine> lines3 = SafePath.GetPath(Doc, NJPoint, evaluatenj, mapData, (int)minDistanceWall, SearchType.Default);
                            using (Transaction ts = new Transaction(Doc, "Transaction"))
                            {
                                ts.Start();
                                ts.HandleError();
                                foreach (var item6 in lines1)
                                {
                                    Line line22 = Line.CreateBound(item6.Start, item6.End);
                                    SumTwoWell.Add(line22);
                                }
                                List<Curve> _TwoWell = new List<Curve>();
                                foreach (var item in lines3)
                                {
                                    Line aLine2 = Line.CreateBound(item.End, item.Start);
                                    _TwoWell.Add(aLine2);
                                }
                                _TwoWell.Reverse();
                                SumTwoWell.AddRange(_TwoWell);
                                ts.Commit();
                            }
                            // Segments shorter than 300 mm are dropped, except the last, which
                            // reaches the kitchen point. i-- keeps the index on the element that
                            // moved into the freed slot.
                            for (int i = 0; i < SumTwoWell.Count - 1; i++)
                            {
                                if (SumTwoWell[i].GetLine().Length < JtUnitConversion.MmToFoot(300))
                                {
                                    SumTwoWell.RemoveAt(i);
                                    i--;
                                }
                            }
                            // Where two consecutive segments are parallel, the earlier one is
                            // shifted sideways onto the later one's line. The shift is the
                            // distance from the later segment's evaluated point to its projection
                            // on the earlier one, so the pair becomes collinear.
                            for (int i = 1; i < SumTwoWell.Count; i++)
                            {
                                Line line11 = SumTwoWell[i].GetLine();
                                Line line00 = SumTwoWell[i - 1].GetLine();
                                if (line11.IsParallel(line00))
                                {
                                    XYZ p11 = line11.GetEvaluate();
                                    XYZ p22 = p11.GetProject(line00);
                                    XYZ Direction = XYZHelp.ToXyzDirection(p22, p11);
                                    double distancce = p11.DistanceTo(p22);
                                    SumTwoWell[i - 1] = line00.Move(Direction, distancce);
                                }
                            }
                            // Ties the run back to the shaft door. When the first segment is
                            // parallel to the door line, a start set back by toeleDis is joined to
                            // the segment by a stub to its projection, which meets the segment at
                            // a right angle.
                            if (SumTwoWell.First().GetLine().IsParallel(WaterFamilyInstance.GetDoorLine(door1)))
                            {
                                pointa = pointa - weaklocationpoint * toeleDis;
                                evaluatenj = pointa.GetProject(SumTwoWell.First().GetLine());
                                Curve curve = Line.CreateBound(pointa, evaluatenj);
                                SumTwoWell.Insert(0, curve);
                            }
                            else
                            {
                                // Otherwise a stub is made from the set-back point to the start.
                                // It is kept only when the first segment is parallel to it, after
                                // that segment has been moved onto the stub's line. If neither
                                // case holds, nothing is inserted.
                                var p5 = pointa - weaklocationpoint * toeleDis;
                                Curve curve = Line.CreateBound(p5, pointa);
                                if (SumTwoWell.First().GetLine().IsParallel(curve.GetLine()))
                                {
                                    var line5 = SumTwoWell.First().GetLine();
                                    XYZ Endp = line5.GetEndPoint(0).GetProject(curve.GetLine());
                                    XYZ Direction = XYZHelp.ToXyzDirection(line5.GetEndPoint(0), Endp);
                                    double disa = line5.GetEndPoint(0).DistanceTo(Endp);
                                    SumTwoWell[0] = SumTwoWell[0].GetLine().Move(Direction, disa);
                                    SumTwoWell.Insert(0, curve);
                                }
                            }
                        }
                        PipeLines10.Add(item4.Key, SumTwoWell);
                    }
                    // createtube deletes one of its two pipe sets and returns the ids of the
                    // other. The grid size is passed on for valve placement.
                    List<ElementId> Pipename = createtube(Doc, PipeLines10, curveList, _runkitchens, DoorIEnumerator1, viewPlan, waterHeating, (int)minDistanceWall);
                    WellToHousePipeIds.AddRange(Pipename);
                    // Pipes of shafts on split-level floors are recorded per floor for copying.
                    // With the level selection above, only the lowest split-level floor is routed.
                    if (LevelsIds.Contains(r.Level.Id))
                    {
                        if (SumDictionPipeIDS.ContainsKey(r.Level.Id))
                        {
                            SumDictionPipeIDS[r.Level.Id].AddRange(Pipename);

                        }
                        else
                        {
                            SumDictionPipeIDS.Add(r.Level.Id, Pipename);
                        }

                    }


                }
                //对v组通过统计数据进行复制
                using (Transaction ts = new Transaction(Doc, "复制管道"))
                {
                    ts.Start();
                    ts.HandleError();
                    // Each split-level floor other than the source floor receives one copy of the
                    // recorded pipes.
                    for (int i = 0; i < LevelsIds.Count; i++)
                    {
                        List<ElementId> idlist = new List<ElementId>();
                        ElementId id12 = null;
                        // The loop leaves id12 and idlist on the last entry of SumDictionPipeIDS,
                        // so with one recorded floor that floor is the source.
                        foreach (var item6 in SumDictionPipeIDS)
                        {
                            id12 = item6.Key;
                            idlist = item6.Value;
                        }
                        if (id12 == null || idlist.Count == 0)
                        {
                            continue;
                        }
                        // The first id may not belong to a pipe, so the last id is tried next. The
                        // pipe found supplies the source height.
                        Autodesk.Revit.DB.Plumbing.Pipe pipeHer = Doc.GetElement(idlist.First()) as Autodesk.Revit.DB.Plumbing.Pipe;
                        if (pipeHer == null)
                        {
                            pipeHer = Doc.GetElement(idlist.Last()) as Autodesk.Revit.DB.Plumbing.Pipe;
                        }
                        // The source floor is not copied onto itself.
                        if (LevelsIds[i].IntegerValue == id12.IntegerValue) continue;
                        Level level1a = Doc.GetElement(pipeHer.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId()) as Level;
                        double L1d = level1a.Elevation;
                        double labd11 = pipeHer.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
                        // The source height is the pipe's start level elevation plus its offset,
                        // and the shift is the target elevation minus that height. A start level
                        // at 30 ft, an offset of -0.2 ft and a target at 40 ft give an L1d12 of
                        // 10.2 ft.
                        double L1awd = L1d + labd11;
                        Level level2 = Doc.GetElement(LevelsIds[i]) as Level;
                        double L1d1 = level2.Elevation;
                        XYZ p_0 = pipeHer.GetCurve().GetLine().GetEvaluate();
                        double L1d12 = L1d1 - L1awd;
                        XYZ p_1 = new XYZ(p_0.X, p_0.Y, p_0.Z + L1d12);
                        XYZ XYZdirection = XYZHelp.ToXyzDirection(p_0, p_1, false);
                        // Copies are made in place, then moved together along XYZdirection scaled
                        // by L1d12.
                        var Idlist1 = ElementTransformUtils.CopyElements(Doc, idlist, XYZ.Zero).ToList();
                        ElementTransformUtils.MoveElements(Doc, Idlist1, XYZdirection * L1d12);
                        WellToHousePipeIds.AddRange(Idlist1);
                    }
                    ts.Commit();
                }
                TaskDialog.Show("1", "\n完成");
                // Merges every transaction committed inside the group into one undo step.
                tsg.Assimilate();
                return WellToHousePipeIds;
            }
        }

        /// <summary>
        /// Builds pipes for each route in curves, spreads each route into three parallel runs, and
        /// branches each kitchen to its valve or fixture point. It then deletes one id set and
        /// returns the other. curves1 holds the obstacle curves and is copied before each use,
        /// because DistanceFromWall changes the Z of the curves it receives. grid is the path grid
        /// size.
        /// </summary>
        public static List<ElementId> createtube(Document Doc, Dictionary<XYZ, List<Curve>> curves, List<Curve> curves1, List<Room> kitchens, List<FamilyInstance> doors, View view, WaterHeating waterHeating, int grid)
        {
            List<ElementId> Pipename = new List<ElementId>();
            List<ElementId> Pipename2 = new List<ElementId>();
            //管段的类型
            List<PipingSystemType> _PipingSystemTypes = new FilteredElementCollector(Doc).OfClass(typeof(PipingSystemType)).Cast<PipingSystemType>().ToList();
            // The first piping system type and the first pipe type found in the document are used
            // for every pipe, so the document needs at least one of each.
            PipingSystemType pipingSystemType = _PipingSystemTypes.FirstOrDefault();
            List<PipeType> pipeTypes = new FilteredElementCollector(Doc).OfClass(typeof(PipeType)).Cast<PipeType>().ToList();
            PipeType pipeType = pipeTypes.FirstOrDefault();
            // Pipenmuber is the spacing between the copied runs. Its starting value is replaced by
            // the diameter rule for each pipe created below.
            double Pipenmuber = 0.36089238845144356;
            List<List<ElementId>> doorids = new List<List<ElementId>>();
            List<List<Autodesk.Revit.DB.Plumbing.Pipe>> lineList = new List<List<Autodesk.Revit.DB.Plumbing.Pipe>>();
            List<List<Autodesk.Revit.DB.Plumbing.Pipe>> newlistpipe = new List<List<Autodesk.Revit.DB.Plumbing.Pipe>>();
            StringBuilder stringBuilderWarn = new StringBuilder();
            StringBuilder stringBuilderError = new StringBuilder();
            foreach (var item3 in curves)
            {
                List<ElementId> pipeIds = new List<ElementId>();
                List<Autodesk.Revit.DB.Plumbing.Pipe> Ids = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                Line line1 = null;
                using (Transaction ts = new Transaction(Doc, "创建管"))
                {
                    ts.Start();
                    ts.HandleError();
                    XYZ pointStart = null;
                    XYZ pointEnd = null;
                    for (int i = 0; i < item3.Value.Count; i++)
                    {
                        line1 = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(item3.Value[i]);
                        pointStart = line1.GetEndPoint(0);
                        pointEnd = line1.GetEndPoint(1);
                        XYZ move = line1.Direction;
                        // Each route segment becomes one pipe on the view's level, in route order,
                        // so consecutive pipes share end points for connect.
                        Autodesk.Revit.DB.Plumbing.Pipe pipes = Autodesk.Revit.DB.Plumbing.Pipe.Create(Doc, pipingSystemType.Id, pipeType.Id, view.GenLevel.Id, pointStart, pointEnd);
                        bool set = pipes.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).Set(0.08202099737532809);
                        // Spacing is twice the pipe diameter plus 80 mm, so a 20 mm pipe gives 120
                        // mm. The value from the last pipe created for the route is the one used
                        // for its copies.
                        Pipenmuber = JtUnitConversion.MmToFoot(JtUnitConversion.FootToMm(pipes.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble()) * 2 + 80);
                        pipes.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(-0.19685039370078738);
                        pipeIds.Add(pipes.Id);
                        Ids.Add(pipes);
                    }
                    ts.Commit();
                }
                using (Transaction ts = new Transaction(Doc, "Transaction"))
                {
                    ts.Start();
                    ts.HandleError();
                    // connect joins consecutive pipes with a fitting or by merging them. A merge
                    // invalidates ids in pipeIds, and ClearInvalidId removes them later.
                    List<ElementId> pipeid1 = connect(Doc, Ids);
                    pipeIds.AddRange(pipeid1);
                    ts.Commit();
                }
                bool Ispipes = true;
                using (Transaction ts = new Transaction(Doc, "优化户门口的管"))
                {
                    ts.Start();
                    ts.HandleError();
                    // For each entry door, pipes crossing the location line of its host wall are
                    // shifted so that the crossing lies inside the door opening.
                    foreach (var item in doors)
                    {
                        Line doorline = WaterFamilyInstance.GetDoorLine(item);
                        Curve doorCurve = item.Host.GetCurve();
                        Line curevline = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(doorCurve);
                        foreach (var pipe in Ids)
                        {
                            Line pipeline = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(pipe.GetCurve());
                            pipeline = pipeline.UniteZ(ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetEvaluate(curevline).Z);
                            if (ObnoRex.RevitCommon.ExpansionModule.JtLine.GetIntersectionPoint(curevline, pipeline, 0, false) != null)
                            {
                                XYZ de = ObnoRex.RevitCommon.ExpansionModule.JtLine.GetIntersectionPoint(curevline, pipeline, 0, false);
                                var s1s = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetEvaluate(doorline);
                                s1s = XYZHelp.Unite_Z(s1s, de.Z);
                                double abd = de.DistanceTo(s1s);
                                // abd is the crossing's distance from the door line's evaluated
                                // point. Beyond half the door length, the pipe moves toward that
                                // point by the excess plus 100 mm: a 900 mm door with abd of 500
                                // mm gives a 150 mm move.
                                if (abd > (doorline.Length) / 2)
                                {
                                    double labd4 = abd - (doorline.Length) / 2 + JtUnitConversion.MmToFoot(100);
                                    XYZ towardCentre = XYZHelp.ToXyzDirection(de, s1s);
                                    XYZ moveVector = labd4 * towardCentre;
                                    ElementExpand.MoveElement(pipe, Doc, moveVector);
                                }
                                else
                                {
                                    // Inside the opening but less than 100 mm from its edge, the
                                    // pipe moves toward the centre by 50 mm minus that clearance.
                                    // A clearance of 30 mm gives 20 mm, and 80 mm gives -30 mm.
                                    // Either way the clearance ends at 50 mm.
                                    if ((doorline.Length) / 2 - abd < JtUnitConversion.MmToFoot(100))
                                    {
                                        double labd2 = JtUnitConversion.MmToFoot(50) - ((doorline.Length / 2) - abd);
                                        XYZ towardCentre = XYZHelp.ToXyzDirection(de, s1s);
                                        XYZ moveVector = labd2 * towardCentre;
                                        ElementExpand.MoveElement(pipe, Doc, moveVector);
                                    }
                                }
                            }
                        }
                    }
                    ts.Commit();
                }
                // Drops ids that connect merged away or that no longer resolve to an element.
                pipeIds = ClearInvalidId(Doc, pipeIds, Doc);
                doorids.Add(pipeIds);
                // Pipes after the first are pushed to at least 350 mm from room boundaries on one
                // side. The curve copy keeps curves1 unchanged for later use.
                DistanceFromWall(Doc, Ids, ObnoRex.RevitCommon.ExpansionModule.JtCurve.CopyCurves(curves1), 350);
                List<ElementId> copyIds = null;
                // Two copies are made, each offset from the one before, which gives three parallel
                // runs per route. Every run's ids go into doorids.
                for (int i = 0; i < 2; i++)
                {
                    if (copyIds == null)
                    {
                        copyIds = pipeIds;
                    }
                    List<ElementId> copied = copypipesmethod(Doc, copyIds, Pipenmuber);
                    copyIds = copied;
                    doorids.Add(copied);
                }
            }
            GlobeValueUtil globeValueUtil = new GlobeValueUtil();
            List<List<Autodesk.Revit.DB.Plumbing.Pipe>> valvePipes = new List<List<Autodesk.Revit.DB.Plumbing.Pipe>>();
            List<List<Autodesk.Revit.DB.Plumbing.Pipe>> doorPipes = new List<List<Autodesk.Revit.DB.Plumbing.Pipe>>();
            foreach (Room kitroom in kitchens)
            {
                List<Autodesk.Revit.DB.Plumbing.Pipe> branchPipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                // A kitchen with no door gives a null kitchenDoor, which the null check further
                // down handles.
                FamilyInstance kitchenDoor = kitroom.GetDoors(Doc).FirstOrDefault();
                // Uses the active-view bounding box, falling back to the model box. Its bottom is
                // lowered by a fixed amount before the pipe search.
                BoundingBoxXYZ boundingBox = kitroom.get_BoundingBox(Doc.ActiveView) ?? kitroom.get_BoundingBox(null);
                XYZ min = new XYZ(boundingBox.Min.X, boundingBox.Min.Y, boundingBox.Min.Z - 0.32808398950131235);
                XYZ max = boundingBox.Max;
                List<Element> intersectElements = BoundingBoxHelp.GetBoundingBoxIntersects(kitroom, Doc, BuiltInCategory.OST_PipeCurves, false, min, max, Doc.ActiveView);
                List<Autodesk.Revit.DB.Plumbing.Pipe> intersectPipes = intersectElements.ConvertAll(x => x as Autodesk.Revit.DB.Plumbing.Pipe);
                FamilyInstance houseDoor = null;
                // The house door is the entry door whose "所属户型" and "所属户型ID" equal the kitchen's
                // "户型信息" and "户型ID". With several matches the last one wins; with none the kitchen
                // gets no branch.
                foreach (FamilyInstance door in doors)
                {
                    if (door.LookupParameter("所属户型").AsString().Equals(kitroom.LookupParameter("户型信息").AsString()) && door.LookupParameter("所属户型ID").AsString().Equals(kitroom.LookupParameter("户型ID").AsString()))
                    {
                        houseDoor = door;
                    }
                }
                if (houseDoor == null)
                {
                    continue;
                }
                bool installValve = false;
                string unit = kitroom.LookupParameter("单元信息").AsString();
                string houseType = kitroom.LookupParameter("户型信息").AsString();
                List<DFWaterHouseTypeInfo> houseTypeInfos = new List<DFWaterHouseTypeInfo>();
                // Stored house-type data is read again for each kitchen. A matching unit and house
                // type whose indoorValve is "安装" selects valve placement.
                StoreDateInfoRepair.RevitDateGet(Doc, houseTypeInfos);
                XYZ valvePoint = null;
                foreach (DFWaterHouseTypeInfo info in houseTypeInfos)
                {
                    if (info.entrance.Equals(unit) && info.houseType.Equals(houseType))
                    {
                        if (info.indoorValve.Equals("安装"))
                        {
                            installValve = true;
                            break;
                        }
                    }
                }
                if (installValve)
                {
                    // The valve point comes from GlobeValueUtil, placed from the house door's
                    // point using the obstacle curves and the grid size.
                    GlobeValueEntity globeValueEntity = globeValueUtil.GlobeValuePlaceXyz(Doc, kitroom, ObnoRex.RevitCommon.ExpansionModule.JtCurve.CopyCurves(curves1), houseDoor.GetPoint(), grid, out stringBuilderError, out stringBuilderWarn);
                    valvePoint = globeValueEntity.PlaceXyz;
                }
                else
                {
                    // Without a valve, the target is connector 1 of the first plumbing fixture in
                    // the kitchen. First throws if the kitchen has none.
                    FamilyInstance fixture = new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_PlumbingFixtures).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.Room != null && x.Room.Id == kitroom.Id).First();
                    valvePoint = WaterFamilyInstance.GetInstanceConnector(fixture, 1).Origin;
                }
                Dictionary<XYZ, Autodesk.Revit.DB.Plumbing.Pipe> doorIntersections = new Dictionary<XYZ, Autodesk.Revit.DB.Plumbing.Pipe>();
                Line houseDoorLine = WaterFamilyInstance.GetDoorLine(houseDoor);
                foreach (List<ElementId> idList in doorids)
                {
                    foreach (ElementId id in idList)
                    {
                        if (Doc.GetElement(id) is Autodesk.Revit.DB.Plumbing.Pipe)
                        {
                            Autodesk.Revit.DB.Plumbing.Pipe pipe = Doc.GetElement(id) as Autodesk.Revit.DB.Plumbing.Pipe;
                            Line pipeLine = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(pipe.GetCurve());
                            if (houseDoorLine.GetInterPoint(pipeLine) != null)
                            {
                                doorIntersections.Add(houseDoorLine.GetInterPoint(pipeLine), pipe);
                            }
                        }
                    }
                }
                if (kitchenDoor != null)
                {
                    Line doorLine = WaterFamilyInstance.GetDoorLine(kitchenDoor);
                    List<Autodesk.Revit.DB.Plumbing.Pipe> doorCrossPipes = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                    // Pipes in the kitchen box that cross the kitchen door line are the fallback
                    // candidates for the branch.
                    for (int i = 0; i < intersectPipes.Count; i++)
                    {
                        Line pipeLine = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(intersectPipes[i].GetCurve());
                        if (ObnoRex.RevitCommon.ExpansionModule.JtLine.GetIntersectionPoint(doorLine, pipeLine, 0, false) != null)
                        {
                            doorCrossPipes.Add(intersectPipes[i]);
                        }
                    }
                    doorPipes.Add(doorCrossPipes);
                    List<Curve> roomCurves = JtRoom.GetCurve(kitroom).MergeCollection();
                    double minDistance = 0;
                    // valveLine runs from the nearest kitchen boundary curve to the valve point.
                    // When it is parallel to the door line, the door-crossing pipe nearest the
                    // valve is used directly.
                    Curve nearestCurve = XYZHelp.GetMinDistanceCurve(valvePoint, roomCurves, ref minDistance);
                    XYZ projectPoint = JtXYZ.GetProject(valvePoint, nearestCurve.GetLine());
                    valvePoint = XYZHelp.Unite_Z(valvePoint, projectPoint.Z);
                    Line valveLine = Line.CreateBound(projectPoint, valvePoint);
                    Autodesk.Revit.DB.Plumbing.Pipe nearestPipe = null;
                    if (valveLine.IsParallel(doorLine))
                    {
                        nearestPipe = NearestTube(Doc, valvePoint, doorCrossPipes);
                    }
                    else
                    {
                        XYZ doorDirection = DoorHelp.GetDoorDictionByRoom(kitroom, kitchenDoor);
                        XYZ doorProject = doorLine.Project(valvePoint).XYZPoint;
                        Line toDoorLine = Line.CreateBound(valvePoint, doorProject);
                        Line searchLine = null;
                        Dictionary<XYZ, Autodesk.Revit.DB.Plumbing.Pipe> searchPipes = new Dictionary<XYZ, Autodesk.Revit.DB.Plumbing.Pipe>();
                        // Otherwise pipes are searched along a 1 m probe from the door line toward
                        // the valve, or from a point 100 mm back from the door. The found pipe
                        // nearest the valve is used, and with none found the nearest pipe
                        // crossing the kitchen door.
                        if (JtLine.IsVertical(toDoorLine, doorLine))
                        {
                            XYZ direction = XYZHelp.ToXyzDirection(doorProject, valvePoint, true);
                            searchLine = Line.CreateBound(doorProject, doorProject + direction * JtUnitConversion.MmToFoot(1000));
                            searchPipes = new Dictionary<XYZ, Autodesk.Revit.DB.Plumbing.Pipe>();
                            foreach (List<ElementId> idList in doorids)
                            {
                                foreach (ElementId id in idList)
                                {
                                    if (Doc.GetElement(id) is Autodesk.Revit.DB.Plumbing.Pipe)
                                    {
                                        Autodesk.Revit.DB.Plumbing.Pipe pipe = Doc.GetElement(id) as Autodesk.Revit.DB.Plumbing.Pipe;
                                        Line pipeLine = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(pipe.GetCurve());
                                        if (pipeLine.GetInterPoint(searchLine) != null)
                                        {
                                            searchPipes.Add(pipeLine.GetInterPoint(searchLine), pipe);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Line offsetLine = Line.CreateBound(doorProject, doorProject + doorDirection.Negate() * JtUnitConversion.MmToFoot(100));
                            XYZ offsetPoint = JtXYZ.GetProject(valvePoint, offsetLine);
                            searchLine = Line.CreateBound(offsetPoint, offsetPoint + doorDirection * JtUnitConversion.MmToFoot(1000));
                            searchPipes = new Dictionary<XYZ, Autodesk.Revit.DB.Plumbing.Pipe>();
                            foreach (List<ElementId> idList in doorids)
                            {
                                foreach (ElementId id in idList)
                                {
                                    if (Doc.GetElement(id) is Autodesk.Revit.DB.Plumbing.Pipe)
                                    {
                                        Autodesk.Revit.DB.Plumbing.Pipe pipe = Doc.GetElement(id) as Autodesk.Revit.DB.Plumbing.Pipe;
                                        Line pipeLine = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(pipe.GetCurve());
                                        if (pipeLine.GetInterPoint(searchLine) != null)
                                        {
                                            searchPipes.Add(pipeLine.GetInterPoint(searchLine), pipe);
                                        }
                                    }
                                }
                            }
                            if (searchPipes.Count == 0 || searchPipes == null)
                            {
                                nearestPipe = NearestTube(Doc, valvePoint, doorCrossPipes);
                            }
                        }
                        // Pipes found by the probe take priority over any door-crossing pipe
                        // chosen above.
                        if (searchPipes.Count > 0)
                        {
                            nearestPipe = NearestTube(Doc, valvePoint, searchPipes.Values.ToList());
                        }
                        else if (nearestPipe == null)
                        {
                            nearestPipe = NearestTube(Doc, valvePoint, doorCrossPipes);
                        }
                    }
                    // breakPoint is the valve's projection onto the chosen pipe. The valve point
                    // takes its Z, so the branch is level.
                    Line nearestLine = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(nearestPipe.GetCurve());
                    XYZ breakPoint = nearestLine.Project(valvePoint).XYZPoint;
                    valvePoint = XYZHelp.Unite_Z(valvePoint, breakPoint.Z);
                    Line branchLine = Line.CreateBound(breakPoint, valvePoint);
                    branchPipes.Add(nearestPipe);
                    using (Transaction ts = new Transaction(Doc, "Transaction"))
                    {
                        ts.Start();
                        ts.HandleError();
                        // A perpendicular branch splits the pipe at breakPoint with a fixed gap,
                        // deletes the ids GetConnectorIds gives for the broken pipe, and starts a
                        // new pipe there. Otherwise the ids at end 1 of the chosen pipe are
                        // deleted, and a branch plus a pipe from that end to breakPoint are
                        // created.
                        if (JtLine.IsVertical(branchLine, ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(nearestPipe.GetCurve())))
                        {
                            Autodesk.Revit.DB.Plumbing.Pipe brokenPipe = PipeUtils.BreakMEPCurve(nearestPipe, breakPoint, null, 0.32808398950131235) as Autodesk.Revit.DB.Plumbing.Pipe;
                            List<ElementId> connectorIds = PipeUtils.GetConnectorIds(brokenPipe.ConnectorManager.Connectors);
                            Doc.Delete(connectorIds);
                            Autodesk.Revit.DB.Plumbing.Pipe branchPipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(Doc, pipingSystemType.Id, pipeType.Id, view.GenLevel.Id, breakPoint, valvePoint);
                            branchPipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).Set(0.08202099737532809);
                            branchPipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(-0.19685039370078738);
                            branchPipes.Add(branchPipe);
                        }
                        else
                        {
                            breakPoint = JtXYZ.GetProject(valvePoint, ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(nearestPipe.GetCurve()));
                            List<ElementId> connectorIds = PipeUtils.GetConnectorIds(nearestPipe, 1);
                            Doc.Delete(connectorIds);
                            Autodesk.Revit.DB.Plumbing.Pipe branchPipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(Doc, pipingSystemType.Id, pipeType.Id, view.GenLevel.Id, breakPoint, valvePoint);
                            Autodesk.Revit.DB.Plumbing.Pipe restPipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(Doc, pipingSystemType.Id, pipeType.Id, view.GenLevel.Id, ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(nearestPipe.GetCurve()).GetEndPoint(1), breakPoint);
                            branchPipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).Set(0.08202099737532809);
                            restPipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).Set(0.08202099737532809);
                            branchPipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(-0.19685039370078738);
                            restPipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(-0.19685039370078738);
                            branchPipes.Add(branchPipe);
                            branchPipes.Add(restPipe);
                        }
                        // connect works through the list in order: the chosen pipe to the branch,
                        // then the branch to the rest pipe when one exists.
                        connect(Doc, branchPipes);
                        ts.Commit();
                    }
                    valvePipes.Add(branchPipes);
                }
                else
                {
                    TaskDialog.Show("提示", "\n管井没有门");
                }
            }
            List<ElementId> doorConnectorIds = new List<ElementId>();
            foreach (List<Autodesk.Revit.DB.Plumbing.Pipe> pipeList in doorPipes)
            {
                foreach (Autodesk.Revit.DB.Plumbing.Pipe pipe in pipeList)
                {
                    // GetConnectorIds on each door-crossing pipe gives the id pool that the final
                    // split works on.
                    List<ElementId> connectorIds = PipeUtils.GetConnectorIds(pipe.ConnectorManager.Connectors);
                    doorConnectorIds.AddRange(connectorIds);
                }
            }
            foreach (List<Autodesk.Revit.DB.Plumbing.Pipe> pipeList in valvePipes)
            {
                // Only the first pipe of each branch list, the chosen main pipe, adds ids to
                // Pipename.
                List<ElementId> connectorIds = PipeUtils.GetConnectorIds(pipeList.First().ConnectorManager.Connectors);
                Pipename.AddRange(connectorIds);
            }
            // Pipename2 holds the door-crossing ids that are not in Pipename. For
            // WaterHeating.Warm the Pipename set is deleted and Pipename2 is returned. For any
            // other value Pipename2 is deleted and Pipename is returned.
            Pipename2 = doorConnectorIds.Except(Pipename).ToList();
            List<ElementId> result;
            if (waterHeating == WaterHeating.Warm)
            {
                using (Transaction ts = new Transaction(Doc, "删除水管"))
                {
                    ts.Start();
                    ts.HandleError();
                    Doc.Delete(Pipename);
                    ts.Commit();
                }
                result = Pipename2;
            }
            else
            {
                using (Transaction ts = new Transaction(Doc, "删除暖管"))
                {
                    ts.Start();
                    ts.HandleError();
                    Doc.Delete(Pipename2);
                    ts.Commit();
                }
                result = Pipename;
            }
            return result;
        }


        /// <summary>
        /// 复制并且位移
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="pipes"></param>
        /// <param name="Offset"></param>
        /// <returns></returns>
        public static List<ElementId> copypipesmethod(Document Doc, List<ElementId> pipes, double Offset)
        {
            double offdet = Offset;
            using (Transaction ts = new Transaction(Doc, "Transaction"))
            {
                ts.Start();
                ts.HandleError();
                // Copies everything in place in one call, then shifts each copied pipe sideways by
                // Offset, perpendicular to its own direction. Copies that are not pipes stay where
                // they are. Every copied id is returned, so the next call copies the whole set
                // again.
                var cs = ElementTransformUtils.CopyElements(Doc, pipes, XYZ.Zero);
                foreach (var item1 in cs)
                {
                    Element s = Doc.GetElement(item1);
                    if (s is Autodesk.Revit.DB.Plumbing.Pipe)
                    {
                        var ss = s as Autodesk.Revit.DB.Plumbing.Pipe;
                        var s3 = ObnoRex.RevitCommon.ExpansionModule.JtCurve.GetLine(ObnoRex.RevitCommon.ExpansionModule.JtElement.GetCurve(ss)).Direction;
                        XYZ s4 = XYZHelp.RoteOration(s3, 90, true);
                        ElementTransformUtils.MoveElement(Doc, ss.Id, s4 * offdet);
                    }
                }
                ts.Commit();
                return cs.ToList();
            }

        }

        /// <summary>
        /// 连接管线
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="pipes"></param>
        public static List<ElementId> connect(Document Doc, List<Autodesk.Revit.DB.Plumbing.Pipe> pipes)
        {
            List<ElementId> aa = new List<ElementId>();
            // Pairs each pipe with the next in list order; the last pipe has no partner.
            for (int i = 0; i < pipes.Count; i++)
            {
                if (i + 1 == pipes.Count)
                {
                    break;
                }
                Autodesk.Revit.DB.Plumbing.Pipe pipe = pipes[i];
                Autodesk.Revit.DB.Plumbing.Pipe pipe1 = pipes[i + 1];
                Element pipe11 = null;
                try
                {
                     // ElowOrMerge either returns a fitting or merges the two pipes. A thrown
                     // exception is shown, and that pair is left unjoined.
                     pipe11 = MEPCurveLinkUtils.ElowOrMerge(pipe, pipe1);
                }
                catch (Exception ex)
                {
                    JtException.ShowExceptionMessage(ex, null);
                }
                
                if (pipe11!=null&& pipe11 is FamilyInstance)
                {
                    FamilyInstance ee   = pipe11 as FamilyInstance;
                    aa.Add(ee.Id);

                }
                else if (pipe11 != null && pipe11 is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    Autodesk.Revit.DB.Plumbing.Pipe ee = pipe11 as Autodesk.Revit.DB.Plumbing.Pipe;
                    // On a merge, whichever pipe of the pair no longer exists is removed from the
                    // caller's list, and i is stepped back so the merged pipe is paired with the
                    // next one. The list is changed in place, so createtube's later loops over it
                    // see only valid pipes.
                    if (!WaterElementId.IsValid(pipe, Doc))
                    {
                        i--;
                        pipes.Remove(pipe);

                    }
                    else  if (!WaterElementId.IsValid(pipe1, Doc))
                    {
                        i--;
                        pipes.Remove(pipe1);
                    }
                    aa.Add(ee.Id);

                }
            }
            return aa;
        }


        /// <summary>
        /// 将得到的距离点进行分类
        /// </summary>
        /// <param name="familyPoints"></param>
        /// <param name="weaklocationpoint"></param>
        /// <param name="num"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<XYZ> GetDictionary(List<XYZ> familyPoints, XYZ weaklocationpoint, int num, Document doc)
        {
            // Splits points into four groups around the reference point. Group 1 has both
            // coordinates greater; group 2 has X not greater and Y not smaller; group 3 has both
            // smaller; group 4 has X not smaller and Y not greater. Any other num gives an empty
            // list.
            List<XYZ> familuXyzList = new List<XYZ>();
            foreach (var item in familyPoints)
            {

                //用下面方法就不用管门的朝向	
                if (num == 1)
                {
                    if (item.X > weaklocationpoint.X && item.Y > weaklocationpoint.Y)
                    {
                        familuXyzList.Add(item);
                    }
                }
                else if (num == 2)
                {
                    if (item.X <= weaklocationpoint.X && item.Y >= weaklocationpoint.Y)
                    {
                        familuXyzList.Add(item);
                    }
                }
                else if (num == 3)
                {
                    if (item.X < weaklocationpoint.X && item.Y < weaklocationpoint.Y)
                    {
                        familuXyzList.Add(item);
                    }
                }
                else if (num == 4)
                {
                    if (item.X >= weaklocationpoint.X && item.Y <= weaklocationpoint.Y)
                    {
                        familuXyzList.Add(item);
                    }
                }
                else
                {
                    continue;
                }
            }
            return familuXyzList;
        }

        public static void DistanceFromWall(Document Doc, List<Autodesk.Revit.DB.Plumbing.Pipe> pipe, List<Curve> curves, double sumbe)
        {
            // sumbe is in millimetres; createtube passes 350.
            double sumbe1 = JtUnitConversion.MmToFoot(sumbe);
            foreach (var item in pipe)
            {

                // The first pipe of the list is never moved.
                if (item.Id.IntegerValue == pipe.First().Id.IntegerValue)
                    continue;
                Line line1 = item.GetCurve().GetLine();
                XYZ p3 = line1.Direction;
                XYZ pipe1 = line1.GetEvaluate();
                XYZ p4 = XYZHelp.RightDirection(line1.Direction);
                XYZ p2 = XYZHelp.RoteOration(item.GetCurve().GetLine().Direction, 90, true);

                // Sets the Z of the shared curve list to each pipe's height in turn, so the caller
                // passes a copy.
                WaterLine.SetCurvesZ(curves, pipe1.Z);
                List<Curve> pipess = new List<Curve>();
                foreach (var item1 in curves)
                {
                    var b = item1.GetLine().GetEvaluate();
                    var b1 = line1.Project(b).XYZPoint;
                    var b2 = b1.Subtract(b).Normalize();
                    var a = item1.GetLine().Project(pipe1).XYZPoint;
                    var p5 = XYZHelp.NormalXYZ(a.Subtract(pipe1).Normalize());
                    // A boundary curve counts only when the perpendicular between it and the pipe
                    // is well defined and lies on the p2 side. b2 runs from the curve toward the
                    // pipe, and p5 from the pipe toward the curve; each is compared with p2 within
                    // 0.1.
                    if (p3.IsVertical(b2) || p5.IsVertical(p3))
                    {
                        if (XYZHelp.EqualsDirection(b2, p2.Negate(), 0.1, false))
                        {
                            pipess.Add(item1);
                        }
                        else if (XYZHelp.EqualsDirection(p5, p2, 0.1, false))
                        {
                            pipess.Add(item1);
                        }
                    }

                }
                // With no counted curve the distance stays double.MaxValue, and the pipe does not
                // move. A distance of exactly 0 also leaves the pipe in place.
                double m_SumDistance = double.MaxValue;
                foreach (var item1 in pipess)
                {
                    XYZ n1 = item1.GetLine().GetEvaluate();

                    XYZ m_MovePoint = n1.GetProject(line1);
                    double m_Distance = m_MovePoint.DistanceTo(n1);
                    if (m_Distance < m_SumDistance)
                    {
                        m_SumDistance = m_Distance;
                    }
                }
                using (Transaction ts = new Transaction(Doc, "Transaction"))
                {
                    ts.Start();
                    ts.HandleError();
                    if (m_SumDistance != 0)
                    {
                        // A pipe closer than sumbe moves along p4 by the shortfall. A pipe 200 mm
                        // from the boundary with sumbe of 350 moves 150 mm.
                        if (m_SumDistance <= sumbe1)
                        {
                            double aad = sumbe1 - m_SumDistance;
                            ElementTransformUtils.MoveElement(Doc, item.Id, p4 * aad);
                        }
                    }
                    ts.Commit();
                }


            }

        }
        public static List<T> ClearInvalidId<T>(Document Doc, List<T> mepcurves, Document document) where T : ElementId
        {
            // Removes, in place, null ids, InvalidElementId and ids that no longer resolve in
            // document. Any exception while checking an id also removes it. i-- keeps the index on
            // the element that moved into the freed slot, and the same list is returned.
            for (int i = 0; i < mepcurves.Count; i++)
            {
                try
                {
                    if (mepcurves[i] == null || mepcurves[i] != null && ElementId.InvalidElementId == mepcurves[i] || mepcurves[i] != null && document.GetElement(mepcurves[i]) == null)
                    {
                        mepcurves.Remove(mepcurves[i]);
                        i--;
                    }
                }
                catch (Exception)
                {
                    mepcurves.Remove(mepcurves[i]);
                    i--;
                }
            }
            return mepcurves;
        }


        public static void RevisedRoute(Document Doc, List<Curve> curves)
        {
            // Edits a route in place. A first or last curve shorter than a fixed length is
            // removed. A shorter inner curve is removed after the previous curve is moved along
            // its direction by its length. Where its index condition holds, the curve two back is
            // also rebuilt to end where the moved curve starts.
            for (int i = 0; i < curves.Count; i++)
            {
                if (curves[i] == curves.Last() || curves[i] == curves.First())
                {
                    if (curves[i].Length < 0.32808398950131235)
                    {
                        curves.RemoveAt(i);
                        continue;
                    }
                }
                else
                {
                    if (curves[i].Length < 0.6561679790026247)
                    {
                        XYZ xYZ = curves[i].GetLine().Direction;
                        Line lin3 = curves[i - 1] as Line;
                        curves[i - 1] = JtCurve.MoveCurve(lin3, xYZ, curves[i].Length);
                        if (i - 2 > 0)
                        {
                            curves[i - 2] = Line.CreateBound(curves[i - 2].GetLine().GetEndPoint(0), curves[i - 1].GetLine().GetEndPoint(0));
                        }

                        curves.RemoveAt(i);
                    }
                }
            }

        }

        /// <summary>
        /// 得到离我最近的管
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="point"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Plumbing.Pipe NearestTube(Document Doc, XYZ point, List<Autodesk.Revit.DB.Plumbing.Pipe> pipes)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe = null;
            double sumDis = double.MaxValue;
            // Measures the distance from the point to its projection on each pipe's line and keeps
            // the smallest. Ties keep the earlier pipe, and an empty list gives null.
            foreach (var item4 in pipes)
            {
                Line p7 = item4.GetCurve().GetLine();
                XYZ p8 = JtXYZ.GetProject(point, p7);
                double dd = point.DistanceTo(p8);
                if (dd < sumDis)
                {
                    sumDis = dd;
                    pipe = item4;
                }
            }
            return pipe;
        }

        public static List<LevelHelp> StandardLayer()
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            // The first source is warm data stored under "heating_markerBed" in the project
            // information. Each entry with sub-data becomes one LevelHelp, filled by parameter
            // name; unknown names are ignored.
            List<ModelDataWarm> ModelData = RevitStoreDataWarm.GetStoreDataEnity(projectInfo, "heating_markerBed");
            List<LevelHelp> LevelHelp = new List<LevelHelp>();
            if (ModelData.Count > 0)
            {
                foreach (var item in ModelData)
                {
                    if (item.SubModelDatas != null)
                    {
                        LevelHelp levelHelp = new LevelHelp();
                        foreach (var item1 in item.SubModelDatas)
                        {
                            switch (item1.ParameterName)
                            {
                                case "levelName":
                                    levelHelp.LevelName = item1.DateToStore;
                                    break;
                                case "elevation":
                                    // double.Parse and int.Parse throw on text they cannot read.
                                    // double.Parse reads the decimal separator by the current
                                    // culture.
                                    levelHelp.Elevation = double.Parse(item1.DateToStore);
                                    break;
                                case "markerBed":
                                    levelHelp.MarkerBed = item1.DateToStore;
                                    break;
                                case "elementid":
                                    levelHelp.ElementId = new ElementId(int.Parse(item1.DateToStore));
                                    break;
                                default:
                                    break;
                            }
                        }
                        LevelHelp.Add(levelHelp);
                    }
                }
            }
            else
            {
                // Without that data, levels stored by preprocessing as DFLevelMsg are used. If
                // none exist either, every level in the document is taken.
                List<DFLevelMsg> dFLevels = new List<DFLevelMsg>();
                StoreDateInfoRepair.RevitDateGet(Doc, dFLevels);
                if (dFLevels.Count == 0)
                {
                    var fd = ObnoRex.RevitCommon.ExpansionModule.JtLevel.GetLevels(Doc);
                    foreach (var item in fd)
                    {
                        var levels = item as Level;
                        LevelHelp levelHelp = new LevelHelp();
                        levelHelp.ElementId = levels.Id;
                        // Revit stores elevations in feet; multiplying by 0.3048 gives metres,
                        // rounded to three places. MarkerBed stays unset, so the caller treats
                        // every such level as a standard floor.
                        levelHelp.Elevation = Math.Round((levels.Elevation) * 0.3048, 3);
                        levelHelp.LevelName = levels.Name;
                        LevelHelp.Add(levelHelp);
                    }
                }
                else
                {
                    List<Element> elements = ObnoRex.RevitCommon.ExpansionModule.JtLevel.GetLevels(Doc);
                    LevelHelp = new List<LevelHelp>();
                    foreach (var item in dFLevels)
                    {
                        LevelHelp levelHelp = new LevelHelp()
                        {
                            LevelName = item.LevelName,
                            Elevation = item.LevelHeight,
                            MarkerBed = item.MarkerLevel,
                        };
                        // Stored levels are matched to document levels by exact name. Without a
                        // match, ElementId is left unset.
                        Element element = elements.Where(x => item.LevelName.Equals(x.Name)).FirstOrDefault();
                        if (element != null)
                        {
                            levelHelp.ElementId = element.Id;
                        }
                        LevelHelp.Add(levelHelp);
                    }
                }

            }
            return LevelHelp;
        }
    }
}
