/*
 * Runs an interactive fire-hydrant coverage test: the user picks a base point and the detail
 * curves that bound the fire zone, and the command finds the room that holds the point.
 * GetSubSunAngleDoors and the recursive GetSubData build a tree of SunAngleDoor nodes. Each node
 * is a door instance or a plain point from HydrantUtil.GetRoomAllSunAngle that
 * HydrantUtil.IsDirect accepts from its parent, and it carries the accumulated path length, capped
 * by RANGVALUUE_WaterBag and pruned through the static CloseRelationShips list. ReadResultDatas
 * flattens the tree, and RepairData keeps the shortest path per point and draws a circle of the
 * remaining range around each non-door point. DoWork must set the static document, FireRounds and
 * CloseRelationShips before these run, because they read that state instead of taking it as
 * parameters.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Command;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util;
using ObnoRex.RevitCommon.LogHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.cmd
{
    /// <summary>
    /// Every static field below is shared across runs in the same Revit session. DoWork reassigns
    /// FireRounds, AllRoom, document and uIDocument and clears CloseRelationShips, but
    /// errorMessage and userMessage only grow.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FireHydrantLayoutTest : YjBaseCommand
    {
        DebugLog debugLog = new DebugLog("FireHydrantLayout", @"D:\");
        /// <summary>
        /// Radius in Revit internal feet, the same unit as the path distances. RepairData subtracts
        /// a point's path length from it, so a point 20 ft along the path gets an arc of 88.58 - 20
        /// = 68.58 ft.
        /// </summary>
        public const double RANGVALUUE = 88.58267716535433;

        /// <summary>
        /// Cap on accumulated path length. GetDirectSunAngle drops any point whose baseDistance
        /// plus straight-line distance reaches this value.
        /// </summary>
        public const double RANGVALUUE_WaterBag = 65.61679790026247;

        public const double RANGVALUUE_WaterColumn = 22.965879265091864;

        public static StringBuilder errorMessage = new StringBuilder();
        public static StringBuilder userMessage = new StringBuilder();
        /// <summary>
        /// Boundary curves picked by the user. IsInFireRounds reads them as a polygon and
        /// RepairData passes them to GetIntersectionEffectiveRound, so they must be assigned before
        /// the tree is built.
        /// </summary>
        public static List<Curve> FireRounds = new List<Curve>();

        public static List<Room> AllRoom = new List<Room>();

        /// <summary>
        /// RepairData and GetIntersectionEffectiveRound callers read this field because RepairData
        /// takes no document parameter.
        /// </summary>
        private static Document document;
        private static UIDocument uIDocument;

        public override Result DoWork(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The static context is set first. CloseRelationShips is emptied so that pair records
            // from an earlier run in the same session cannot prune paths in this one.
            document = Doc;
            uIDocument = UIDoc;
            CloseRelationShips.Clear();
            try
            {
                XYZ basePoint = UIDoc.Selection.PickPoint();
                ViewPlan viewPlan = Doc.ActiveView as ViewPlan;
                var selFrom = UIDoc.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, JtFilter.GetSelectFilter(FilterType.DetailCurveFilter));
                // The geometry of each picked detail curve element becomes one segment of the fire
                // boundary.
                FireRounds = selFrom.Select(x => Doc.GetElement(x).GetCurve()).ToList();
                Arc round = basePoint.CreateRound(RANGVALUUE);
                StopWatchUtil.Start();
                // Rooms are collected from the active view. If that view is not a plan, viewPlan
                // is null and viewPlan.Id throws, which lands in the catch below.
                AllRoom = (JtFilter.GetElementsByClassAndCategory<SpatialElement>(Doc, (BuiltInCategory)(-1), viewPlan.Id)).Where(x => x is Room).Cast<Room>().ToList();
                // The first room for which IsPointInRoomZ holds is used; this gives null when the
                // point lies in no room.
                Room room = AllRoom.Where(x => x.IsPointInRoomZ(basePoint)).FirstOrDefault();
                // This builds the root of the path tree at the picked point with distance 0.
                SunAngleDoor sunData = FireHydrantLayoutTest.GetSubSunAngleDoors(Doc, room, basePoint, 0);
                // Only the root's descendants are flattened, so the picked point itself never
                // reaches RepairData.
                List<SunAngleDoor> rData = ReadResultDatas(Doc, sunData.SunAngleDoors);
                RepairData(commandData, rData);
            }
            catch (Exception ex)
            {
                // Any failure is only shown, including a cancelled pick, which the Revit API
                // reports as an exception. The timer is then still stopped and the command still
                // returns Succeeded.
                ex.ShowExceptionMessage();
            }
            StopWatchUtil.Stop();
            double time = StopWatchUtil.ShowTime();
            JtTaskDialog.Show(TaskDialog, time.ToString());
            debugLog.Debug(errorMessage.ToString());
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #region 调整阳角与门
        /// <summary>
        /// 调整阳角与门
        /// </summary>
        /// <param name="sunAngles"></param>
        /// <returns></returns>
        public static List<SunAngleDoor> RepairData(ExternalCommandData commandData, List<SunAngleDoor> sunAngles)
        {
            // RepairData removes duplicates first. For each point it keeps the entry with the
            // smallest UserDistance; for example, entries at one point with 15 and 10 yield only
            // the one with 10.
            List<SunAngleDoor> result = new List<SunAngleDoor>();
            List<SunAngleDoor> closed = new List<SunAngleDoor>();
            foreach (SunAngleDoor sunAngle in sunAngles)
            {
                double distance = sunAngle.UserDistance;
                XYZ p = sunAngle.Point;
                // An entry already marked closed, matching by point and exact distance, was
                // settled when an earlier entry at the same point was handled.
                bool isAdd = IsContainsSunAngleDoor(closed, sunAngle);
                if (isAdd)
                {
                    continue;
                }
                SunAngleDoor temp = sunAngle;
                foreach (SunAngleDoor tempSunAngle in sunAngles)
                {
                    double tempDistance = tempSunAngle.UserDistance;
                    XYZ tempP = tempSunAngle.Point;
                    // Every entry at the same point is marked closed whether or not it wins, so
                    // later entries at that point are skipped by the check above.
                    if (p.IsEqual(tempP))
                    {
                        if (tempDistance < distance)
                        {
                            temp = tempSunAngle;
                            distance = tempDistance;
                        }
                        closed.Add(tempSunAngle);
                    }
                }
                closed.Add(sunAngle);
                result.Add(temp);
            }
            double d;
            XYZ point;
            List<Curve> roundCurves;
            FamilyInstance instance;
            Room room;
            XYZ facdDirection;
            List<Curve> room0Curves;
            Arc arc;

            // Each drawing below commits its own transaction; Assimilate merges them into a single
            // undo step.
            using (TransactionGroup tg = new TransactionGroup(document, "创建"))
            {
                tg.Start();
                foreach (SunAngleDoor tempSunAngle in result)
                {
                    Room tempRoom = tempSunAngle.Room;
                    // UserDistance is in feet, so 20 ft becomes 6096 mm here, and d.MmToFoot()
                    // below turns it back to 20 ft.
                    d = Autodesk.Revit.DB.UnitUtils.Convert(tempSunAngle.UserDistance, DisplayUnitType.DUT_DECIMAL_FEET, DisplayUnitType.DUT_MILLIMETERS);
                    point = tempSunAngle.Point;
                    roundCurves = new List<Curve>();
                    if (tempSunAngle.IsInstance)
                    {
                        instance = tempSunAngle.Instance;
                        room = HydrantUtil.GetDoorRoom(instance, tempRoom);
                        if (IsInFireRounds(room))
                        {
                            facdDirection = HydrantUtil.GetFaceDirectionByRoom(commandData, instance, room);
                            point = point.GetExtendPoint(facdDirection, JtUnitConversion.MmToFoot(200));
                            room0Curves = room.GetCurve().MergeCollection<Curve>();
                        }
                    }
                    else
                    {
                        // The circle's radius is what remains of RANGVALUUE after the path walked
                        // to this point.
                        arc = point.CreateRound(FireHydrantLayoutTest.RANGVALUUE - d.MmToFoot());
                        roundCurves = FireHydrantLayoutTest.GetIntersectionEffectiveRound(document, arc, FireRounds, point, document.ActiveView as ViewPlan);
                        using (Transaction trans = new Transaction(document, "绘制线"))
                        {
                            trans.Start();
                            // The full arc is drawn as a detail curve in the active view, not the
                            // clipped region returned above.
                            document.Create.NewDetailCurve(document.ActiveView, arc).SetLineColor(document, "line");
                            trans.Commit();
                        }
                    }
                }
                tg.Assimilate();
            }
            return result;
        }

        #endregion

        #region 数据输入
        /// <summary>
        /// 数据输入
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="sunAngleDoors"></param>
        public static void ReadData(Document Doc, List<SunAngleDoor> sunAngleDoors)
        {
            foreach (SunAngleDoor sunAngleDoor in sunAngleDoors)
            {
                Room room = sunAngleDoor.Room;
                // Multiplying by 304.8 converts feet to millimetres for the log text.
                double distance = sunAngleDoor.UserDistance * 304.8;
                XYZ p = sunAngleDoor.Point;
                if (sunAngleDoor.IsInstance)
                {
                    FamilyInstance instance = sunAngleDoor.Instance;
                    // For a door, the log names the room that HydrantUtil.GetDoorRoom returns
                    // instead of the node's own room.
                    room = HydrantUtil.GetDoorRoom(instance, room);
                    string familyName = instance.Name;
                    string id = instance.Id.ToString();
                    errorMessage.AddLine("门：===> 指向房间名称：" + room.GetName() + "===> 使用距离：" + distance.ToString() + "===> 类型名称：" + familyName + "===> ID：" + id);

                }
                else
                {
                    errorMessage.AddLine("阳角：===> 所在房间名称：" + room.GetName() + "===> 使用距离：" + distance.ToString() + "===> 坐标点：" + sunAngleDoor.Point);

                }
                // The method recurses into children, so the whole subtree is logged depth-first.
                if (sunAngleDoor.SunAngleDoors.Count > 0)
                {
                    ReadData(Doc, sunAngleDoor.SunAngleDoors);
                }
            }
        }

        /// <summary>
        /// 数据输入
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="sunAngleDoors"></param>
        public static List<SunAngleDoor> ReadResultDatas(Document Doc, List<SunAngleDoor> sunAngleDoors)
        {
            // This is a depth-first pre-order walk: a node A with children B and C, followed by a
            // sibling D, gives A, B, C, D.
            List<SunAngleDoor> results = new List<SunAngleDoor>();
            foreach (SunAngleDoor sunAngleDoor in sunAngleDoors)
            {
                results.Add(sunAngleDoor);
                if (sunAngleDoor.SunAngleDoors.Count > 0)
                {
                    List<SunAngleDoor> tempResults = ReadResultDatas(Doc, sunAngleDoor.SunAngleDoors);
                    results.AddRange(tempResults);
                }
            }
            return results;
        }

        #endregion

        #region 获取子集
        /// <summary>
        /// 获取子集
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="room"></param>
        /// <param name="point"></param>
        /// <param name="baseDistance"></param>
        /// <returns></returns>
        public static SunAngleDoor GetSubSunAngleDoors(Document Doc, Room room, XYZ point, double baseDistance)
        {
            // The room's bounding walls are what HydrantUtil.IsDirect checks a straight line
            // against.
            List<Wall> roomWalls = room.GetBoundsIsWall(Doc).MergeCollection<Wall>();
            //点房间的阳角和开门点
            List<SunAngleDoor> sunAngleDoors = HydrantUtil.GetRoomAllSunAngle(Doc, room, null);
            //获取房间的直通位置点
            List<SunAngleDoor> tempDirectSunAngleDoors = GetDirectSunAngle(sunAngleDoors, point, baseDistance, roomWalls);
            List<SunAngleDoor> tempResultSunAngleDoors = new List<SunAngleDoor>();

            // Children are expanded only when at least one direct point was found; otherwise the
            // root has an empty child list.
            if (tempDirectSunAngleDoors.Count > 0)
            {
                tempResultSunAngleDoors = GetDirectSubSunAngle(Doc, sunAngleDoors, tempDirectSunAngleDoors);
            }
            // The root is not a door, has no instance and starts at distance 0, whatever
            // baseDistance was passed.
            SunAngleDoor result = new SunAngleDoor(point, room, false, null, 0, tempResultSunAngleDoors);
            return result;
        }

        /// <summary>
        /// 获取对应的系列点
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="openSunAngles"></param>
        /// <param name="sunAngleDoors"></param>
        /// <returns></returns>
        public static List<SunAngleDoor> GetDirectSubSunAngle(Document Doc, List<SunAngleDoor> openSunAngles, List<SunAngleDoor> sunAngleDoors)
        {
            List<SunAngleDoor> resultAngleDoors = new List<SunAngleDoor>();
            // Each direct point is expanded into its own subtree, all searched against the same
            // list of the starting room's points.
            foreach (SunAngleDoor sad in sunAngleDoors)
            {
                SunAngleDoor subSunAngleDoor = GetSubData(Doc, sad, openSunAngles);
                resultAngleDoors.Add(subSunAngleDoor);
            }
            return resultAngleDoors;
        }


        /// <summary>
        /// GetSubData expands one node recursively. A door continues the search into the room
        /// behind it, while a plain point searches again among openSunAngles. It returns a new node
        /// carrying the found children.
        /// </summary>
        public static SunAngleDoor GetSubData(Document Doc, SunAngleDoor sunAngleDoor, List<SunAngleDoor> openSunAngles)
        {
            XYZ point = sunAngleDoor.Point;
            Room room = sunAngleDoor.Room;
            double distance = sunAngleDoor.UserDistance;
            List<SunAngleDoor> tempResultSunAngleDoors = new List<SunAngleDoor>();
            if (sunAngleDoor.IsInstance)
            {
                FamilyInstance instance = sunAngleDoor.Instance;
                Room doorRoom = HydrantUtil.GetDoorRoom(instance, room);
                // The search passes through a door only when the reference point of the door's
                // room lies inside the picked fire boundary.
                if (IsInFireRounds(doorRoom))
                {
                    List<Wall> roomWalls = doorRoom.GetBoundsIsWall(Doc).MergeCollection<Wall>();
                    // The candidate list is rebuilt for the door's room, and the door instance is
                    // handed to HydrantUtil.GetRoomAllSunAngle.
                    List<SunAngleDoor> sunAngleDoors = HydrantUtil.GetRoomAllSunAngle(Doc, doorRoom, instance);
                    List<SunAngleDoor> tempDirectSunAngleDoors = GetDirectSunAngle(sunAngleDoors, point, distance, roomWalls);
                    if (tempDirectSunAngleDoors.Count > 0)
                    {
                        for (int tdsi = 0; tdsi < tempDirectSunAngleDoors.Count; tdsi++)
                        {
                            // Recursion depth is bounded because each child's distance exceeds its
                            // parent's by a positive straight-line distance, and GetDirectSunAngle
                            // drops children at or above RANGVALUUE_WaterBag.
                            tempDirectSunAngleDoors[tdsi] = GetSubData(Doc, tempDirectSunAngleDoors[tdsi], sunAngleDoors);
                        }
                        tempResultSunAngleDoors.AddRange(tempDirectSunAngleDoors);
                    }
                }
            }
            else
            {
                List<Wall> roomWalls = room.GetBoundsIsWall(Doc).MergeCollection<Wall>();
                // A plain point stays within the candidate list it came from, checked against the
                // walls of its own room.
                List<SunAngleDoor> tempDirectSunAngleDoors = GetDirectSunAngle(openSunAngles, point, sunAngleDoor.UserDistance, roomWalls);
                if (tempDirectSunAngleDoors.Count > 0)
                {
                    for (int tdsi = 0; tdsi < tempDirectSunAngleDoors.Count; tdsi++)
                    {
                        tempDirectSunAngleDoors[tdsi] = GetSubData(Doc, tempDirectSunAngleDoors[tdsi], openSunAngles);
                    }
                    tempResultSunAngleDoors.AddRange(tempDirectSunAngleDoors);
                }
            }
            // The new node keeps the original room and distance; only its child list is newly
            // built.
            SunAngleDoor result = new SunAngleDoor(point, room, sunAngleDoor.IsInstance, sunAngleDoor.Instance, distance, tempResultSunAngleDoors);
            return result;
        }

        /// <summary>
        /// 获取临近对应点
        /// </summary>
        /// <param name="sunAngles"></param>
        /// <param name="basePoint"></param>
        /// <param name="baseDistance"></param>
        /// <param name="roomWalls"></param>
        /// <returns></returns>
        public static List<SunAngleDoor> GetDirectSunAngle(List<SunAngleDoor> sunAngles, XYZ basePoint, double baseDistance, List<Wall> roomWalls)
        {
            List<SunAngleDoor> sunAngleDoors = new List<SunAngleDoor>();

            foreach (SunAngleDoor sunAngle in sunAngles)
            {
                XYZ p = sunAngle.Point;
                Room room = sunAngle.Room;
                //首先判断是否相同位置
                //其次判断是否互斥
                if (p.IsEqual(basePoint))
                {
                    continue;
                }


                // A pair already reached with a shorter path is skipped. If it was recorded at
                // distance 5, a later search from baseDistance 8 is rejected, while one from 3 or
                // exactly 5 is allowed.
                if (!IsRelationShip(baseDistance, basePoint, p))
                {

                    continue;
                }

                // For example, with baseDistance 30 and a straight distance of 20 the total is 50,
                // which is kept; a straight distance of 40 gives 70, which is dropped.
                double distance = baseDistance + p.DistanceTo(basePoint);
                if (distance < RANGVALUUE_WaterBag)
                {
                    if (HydrantUtil.IsDirect(p, basePoint, roomWalls))
                    {
                        SunAngleDoor SunAngleDoors = new SunAngleDoor(p, room, sunAngle.IsInstance, sunAngle.Instance, distance, null);
                        sunAngleDoors.Add(SunAngleDoors);
                        // Recording the pair lets later searches, from either end, prune longer
                        // paths between the same two points.
                        CloseRelationShips.Add(new RelationShip(baseDistance, basePoint, p));
                    }
                }
            }

            return sunAngleDoors;
        }

        /// <summary>
        /// These pair records are shared by the whole recursive search in a run and are cleared
        /// only by DoWork.
        /// </summary>
        static List<RelationShip> CloseRelationShips = new List<RelationShip>();

        /// <summary>
        /// 判断两个点位置关系
        /// </summary>
        /// <param name="nowDistance"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool IsRelationShip(double nowDistance, XYZ p1, XYZ p2)
        {
            foreach (RelationShip relationShip in CloseRelationShips)
            {
                // A record matches when both points appear in its Points, in either order. The
                // comparison is strict, so an equal distance does not reject.
                if (p1.IsContains(relationShip.Points) && p2.IsContains(relationShip.Points) && nowDistance > relationShip.Distance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static bool IsContainsSunAngleDoor(List<SunAngleDoor> ps, SunAngleDoor p)
        {
            foreach (SunAngleDoor tp in ps)
            {
                // Distances are compared with exact double equality, so this matches only entries
                // carrying the identical value.
                if (tp.Point.IsEqual(p.Point) && tp.UserDistance.Equals(p.UserDistance))
                {
                    return true;
                }
            }
            return false;
        }


        #endregion

        #region 其他
        public static bool IsInFireRounds(Room room)
        {
            // A room counts as inside when the single point from GetPoint lies in the FireRounds
            // polygon, so this depends on FireRounds having been set.
            XYZ point = room.GetPoint();
            bool kesynCurve = point.IsInPolygon(FireRounds, false);
            if (kesynCurve)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取当前视图下的防火分区
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static List<Curve> GetFireRounds(Document Doc, ViewPlan viewPlan)
        {
            // Curve elements in the view are kept only when their line style name matches exactly.
            List<CurveElement> selectCurves = JtFilter.GetElementsByClassAndCategory<CurveElement>(Doc, (BuiltInCategory)(-1), viewPlan.Id)
                .Where(x => x.LineStyle.Name.Equals("防火分区")).ToList();

            // This local list shadows the static field of the same name, so the static FireRounds
            // is left unchanged.
            List<Curve> FireRounds = selectCurves.Select(x => x.GetCurve()).ToList();
            return FireRounds;
        }

        /// <summary>
        /// GetIntersectionEffectiveRound returns the boundary of the region around the circle's
        /// centre that is enclosed by the circle and the fire curves. It builds temporary room
        /// boundary lines and a room to get that boundary, then rolls them all back.
        /// </summary>
        public static List<Curve> GetIntersectionEffectiveRound(Document Doc, Arc round, List<Curve> fireCurves, XYZ insterPoint, ViewPlan viewPlan, bool isCreate = false)
        {
            List<Curve> results = new List<Curve>();
            using (TransactionGroup tg = new TransactionGroup(Doc, "创建"))
            {
                tg.Start();
                XYZ moveDirection = XYZ.BasisX;
                double distance = 9999;
                // The room seed is the centre shifted by the same offset as the curves, so it
                // falls inside the moved circle.
                XYZ p = insterPoint.GetExtendPoint(moveDirection, distance);
                List<Curve> checkCurves = new List<Curve>();
                List<Curve> allCurves = new List<Curve>();
                // The circle is split into pieces by SplitRound before being combined with the
                // fire curves as boundary lines.
                allCurves.AddRange(round.SplitRound());
                checkCurves.AddRange(fireCurves);

                allCurves = allCurves.MoveCurves(moveDirection, distance);
                checkCurves = checkCurves.MoveCurves(moveDirection, distance);
                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    CurveArray curveArray = new CurveArray();
                    foreach (Curve curve in allCurves)
                    {
                        curveArray.Append(curve);
                    }
                    foreach (Curve curve in checkCurves)
                    {
                        curveArray.Append(curve);
                    }
                    // The room boundary lines must exist before NewRoom, because the new room
                    // takes its extent from them.
                    Doc.Create.NewRoomBoundaryLines(viewPlan.SketchPlane, curveArray, viewPlan);
                    trans.Commit();
                }
                Room room;
                using (Transaction trans = new Transaction(Doc, "Transaction"))
                {
                    trans.Start();
                    room = Doc.Create.NewRoom(viewPlan.GenLevel, p.GetUV());
                    trans.Commit();
                }
                // Each boundary loop of the temporary room is moved back by the same offset, and
                // all loops go into one flat list.
                List<List<Curve>> curvess = room.GetCurve();
                foreach (List<Curve> curvee in curvess)
                {
                    results.AddRange(curvee.MoveCurves(moveDirection.Negate(), distance));
                }
                // Rolling back the group discards the boundary lines and the room; only the curve
                // geometry read from the room survives.
                tg.RollBack();
            }
            // isCreate defaults to false, and RepairData does not pass it, so the filled region is
            // made only when a caller asks for it.
            if (isCreate)
            {
                StringBuilder error;
                FilledRegionType fillRegionType = JtFilledRegion.CreateFilledRegionType(Doc, new Color(128, 128, 0), "有效区域", out error);
                StringBuilder information;
                FilledRegion fillRegion = JtFilledRegion.CreateFilledRegion(Doc, viewPlan, results, fillRegionType, out information);
            }

            return results;
        }
        #endregion


    }
}
