/*
 * Works out and draws the area reachable from a point picked in a plan view. Reach is measured as
 * path length that bends only at sun-angle points and doors in direct sight, and stops at a length
 * limit. GetSubSunAngleDoors and the recursive GetSubData build a tree of SunAngleDoor nodes that
 * carry the summed distance. ReadResultDatas flattens that tree, and RepairData keeps the shortest
 * arrival per point and draws a circle with the remaining reach. The run shares static state: the
 * document, the picked boundary curves in FireRounds, the walked point pairs in CloseRelationShips
 * and two message buffers. GetFireCoverage must start each run, since it sets FireRounds and
 * clears CloseRelationShips.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.Command;
using ObnoRex.RevitCommon.Entity;
using ObnoRex.RevitCommon.ExpansionModule;
using RevitEnum = ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util;
using ObnoRex.RevitCommon.LogHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Core
{
    [Transaction(TransactionMode.Manual)]
    public class FireHydrantLayout : YjBaseCommand
    {
        /// <summary>
        /// Logger that receives the ErrorMessage text at the end of DoWork.
        /// </summary>
        private DebugLog debugLog = new DebugLog("FireHydrantLayout", SoftWareType.ResidentialArchMonomer);

        /// <summary>
        /// Static buffers that live across command runs. ErrorMessage goes to the log and
        /// UserMessage to a dialog, each only when it holds text.
        /// </summary>
        static StringBuilder ErrorMessage = new StringBuilder();
        static StringBuilder UserMessage = new StringBuilder();

        /// <summary>
        /// Set in DoWork so that RepairData and GetKeyValuePairs can open transactions without a
        /// Document parameter.
        /// </summary>
        static Document document;
        static UIDocument uIDocument;

        /// <summary>
        /// Boundary curves picked by the user. IsInFireRounds treats them as one polygon, and
        /// GetIntersectionEffectiveRound clips each reach circle against them.
        /// </summary>
        public static List<Autodesk.Revit.DB.Curve> FireRounds = new List<Autodesk.Revit.DB.Curve>();
        public static List<Room> AllRoom = new List<Room>();

        /// <summary>
        /// Lengths in Revit internal feet, because they are compared with XYZ.DistanceTo results
        /// and with JtArc radii. RANGVALUUE sets the full circle radius, and RANGVALUUE_WaterBag
        /// caps the path length that the corner search may travel.
        /// </summary>
        public const double RANGVALUUE = 88.58267716535433;
        public const double RANGVALUUE_WaterBag = 65.61679790026247;
        public const double RANGVALUUE_WaterColumn = 22.965879265091864;
        /// <summary>
        /// Pairs of points already linked by a direct step, each with the distance walked before
        /// that step. IsRelationShip reads them to prune longer repeats.
        /// </summary>
        static List<RelationShip> CloseRelationShips = new List<RelationShip>();

        public override Result DoWork(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            document = Doc;
            uIDocument = UIDoc;

            // The point picked here becomes the start of every path and the centre of the search.
            // The curve pick that follows supplies the boundary polygon.
            var commonPoint = UIDoc.Selection.PickPoint();

            // Null if the active view is not a plan. GetFireCoverage reads viewPlan.Id and
            // RepairData casts ActiveView again.
            var viewPlan = Doc.ActiveView as ViewPlan;

            List<Curve> fireRounds = UIDoc.Selection.PickObjects(ObjectType.Element, JtFilter.GetSelectFilter(RevitEnum.FilterType.DetailCurveFilter)).Select(x => Doc.GetElement(x).GetCurve()).ToList();

            StopWatchUtil.Start();

            try
            {
                // Any exception from the layout is shown to the user, and the command still
                // returns Succeeded.
                GetFireCoverage(Doc, commandData, commonPoint, viewPlan, fireRounds);
            }
            catch (Exception e)
            {
                e.ShowExceptionMessage();
            }

            if (ErrorMessage.Length > 0)
            {
                debugLog.Error(ErrorMessage.ToString());
            }

            if (UserMessage.Length > 0)
            {
                JtTaskDialog.Show(TaskDialog, UserMessage.ToString());
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Runs the whole layout in a fixed order: store the boundaries, reset the walked pairs,
        /// find the room that holds basePoint, build the reach tree, flatten it, then draw.
        /// </summary>
        public static void GetFireCoverage(Document Doc, ExternalCommandData commandData, XYZ basePoint, ViewPlan viewPlan, List<Curve> fireRounds)
        {
            FireRounds = fireRounds;
            CloseRelationShips.Clear();

            Arc round = JtArc.CreateRound(basePoint, RANGVALUUE);

            // Only Room spatial elements visible in viewPlan are kept, so the start room must be
            // shown in that view.
            AllRoom = Doc.GetElementsByClassAndCategory<SpatialElement>(BuiltInCategory.INVALID, viewPlan.Id).Where(x => x is Room).Cast<Room>().ToList();

            var nowRoom = AllRoom.Where(x => x.IsPointInRoomZ(basePoint)).FirstOrDefault();

            // baseDistance 0 means paths are measured from the picked point itself.
            var sunAngleDoor = GetSubSunAngleDoors(Doc, nowRoom, basePoint, 0);

            var sunAngle = ReadResultDatas(Doc, sunAngleDoor.SunAngleDoors);

            RepairData(commandData, sunAngle);
        }

        /// <summary>
        /// First reduces the flat list to one entry per point, keeping the smallest UserDistance.
        /// Then, for each kept entry that is not a door, it clips a circle of the remaining reach
        /// against the boundaries and draws that circle as a detail curve. Every drawing
        /// transaction sits in one group and is assimilated into a single undo step.
        /// </summary>
        private static List<SunAngleDoor> RepairData(ExternalCommandData commandData, List<SunAngleDoor> sunAngles)
        {
            List<SunAngleDoor> solution = new List<SunAngleDoor>();

            List<SunAngleDoor> sunAngleDoors = new List<SunAngleDoor>();

            foreach (var sun in sunAngles)
            {
                var minDistance = sun.UserDistance;
                var p = sun.Point;

                // Skips entries whose point and distance match something already grouped. Every
                // same-point entry is added below, so each point is handled once.
                if (IsContainsSunAngleDoor(sunAngleDoors, sun))
                {
                    continue;
                }

                var sunT = sun;

                foreach (var sun2 in sunAngles)
                {
                    var distance2 = sun2.UserDistance;
                    var p2 = sun2.Point;

                    // Example: A(p, 40), B(p, 25), C(q, 10). A scans the list, B beats 40, and the
                    // solution gets B. B is then skipped as already seen, and C is kept on its
                    // own, giving [B, C].
                    if (p.IsEqual(p2))
                    {
                        if (distance2 < minDistance)
                        {
                            sunT = sun2;
                            minDistance = distance2;
                        }

                        sunAngleDoors.Add(sun2);
                    }
                }

                sunAngleDoors.Add(sun);

                solution.Add(sunT);

            }

            using (TransactionGroup tg = new TransactionGroup(document, "创建"))
            {
                tg.Start();

                foreach (var sun in solution)
                {
                    var room = sun.Room;

                    // Converted to millimetres here and back to feet for the radius below, so the
                    // radius is still RANGVALUUE minus the walked feet.
                    var distance = sun.UserDistance.FootToMm();

                    var p = sun.Point;

                    List<Curve> curves = new List<Curve>();

                    if (sun.IsInstance)
                    {
                        var instance = sun.Instance;


                        //公共门所在房间
                        Room doorRoom = HydrantUtil.GetDoorRoom(instance, room);

                        // Doors are handled only when the room behind them lies inside the picked
                        // boundary polygon. Doors leading elsewhere are dropped.
                        if (IsInFireRounds(doorRoom))
                        {
                            //公共到所在房间方向
                            var faceRoom = HydrantUtil.GetFaceDirectionByRoom(commandData, instance, doorRoom);

                            // Moves the door point 200 mm into the room the door faces.
                            p = p.GetExtendPoint(faceRoom, 200.MmToFoot());

                            // 获得本房间内边线
                            curves = doorRoom.GetCurve().MergeCollection();
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Remaining reach: a point reached after 30 feet gets a circle of radius
                        // RANGVALUUE - 30.
                        Arc round = JtArc.CreateRound(p, RANGVALUUE - distance.MmToFoot());

                        // Runs its work inside a rolled-back group, so only the returned geometry
                        // survives, not the temporary room elements.
                        curves = GetIntersectionEffectiveRound(document, round, FireRounds, p, document.ActiveView as ViewPlan);

                        using (Transaction t2 = new Transaction(document, "绘制线"))
                        {
                            t2.Start();

                            document.Create.NewDetailCurve(document.ActiveView, round).SetLineColor(document, "line");

                            t2.Commit();
                        }
                    }
                }

                // Merges the separate drawing transactions into one entry in the undo history.
                tg.Assimilate();
            }

            return solution;
        }

        /// <summary>
        /// Recursively writes each node of the tree into ErrorMessage. Distances are turned into
        /// millimetres by multiplying feet by 304.8. Doors are reported with the room on their far
        /// side, type name and id, and other points with their room and coordinates.
        /// </summary>
        static void ReadData(Document Doc, List<SunAngleDoor> sunAngleDoors)
        {
            foreach (var sun in sunAngleDoors)
            {
                var nowRoom = sun.Room;

                var distance = sun.UserDistance * 304.8;
                var p = sun.Point;
                if (sun.IsInstance)
                {
                    var instance = sun.Instance;

                    nowRoom = HydrantUtil.GetDoorRoom(instance, nowRoom);

                    string typeName = instance.Name;

                    string id = instance.Id.ToString();

                    ErrorMessage.AddLine($"门：===> 指向房间名称：{nowRoom.GetName()}===> 使用距离：{distance.ToString()}===> 类型名称：{typeName}===> ID：{id}");
                }
                else
                {
                    ErrorMessage.AddLine($"阳角：===> 所在房间名称：{nowRoom.GetName()}===> 使用距离：{distance.ToString()}===> 坐标点：{sun.Point?.ToString()}");
                }

                if (sun.SunAngleDoors.Count > 0)
                {
                    ReadData(Doc, sun.SunAngleDoors);
                }
            }
        }

        /// <summary>
        /// Pre-order flattening: each node comes before its descendants. Root [a(children b, c)]
        /// gives [a, b, c].
        /// </summary>
        static List<SunAngleDoor> ReadResultDatas(Document Doc, List<SunAngleDoor> sunAngleDoors)
        {
            List<SunAngleDoor> sunAngles = new List<SunAngleDoor>();

            foreach (var sun in sunAngleDoors)
            {
                sunAngles.Add(sun);

                if (sun.SunAngleDoors.Count > 0)
                {
                    var ls = ReadResultDatas(Doc, sun.SunAngleDoors);

                    sunAngles.AddRange(ls);
                }
            }

            return sunAngles;
        }

        /// <summary>
        /// Builds the root of the reach tree. Its children are the room's sun-angle points and
        /// doors that are directly visible from point within the limit, each expanded recursively.
        /// </summary>
        static SunAngleDoor GetSubSunAngleDoors(Document Doc, Room room, XYZ point, double baseDistance)
        {
            //房间的所有构件
            var roomWalls = room.GetBoundsIsWall(Doc).MergeCollection();

            //房间所有阳角和门
            var roomSunAngleDoors = HydrantUtil.GetRoomAllSunAngle(Doc, room);

            //能直接到达的阳角和门
            var subSunAngleDoors = GetDirectSunAngle(roomSunAngleDoors, point, baseDistance, roomWalls);

            var subs = new List<SunAngleDoor>();

            bool isSubSunAngleDoors = false;

            if (subSunAngleDoors.Count > 0)
            {
                subs = GetDirectSubSunAngle(Doc, subSunAngleDoors, roomSunAngleDoors);
            }

            // The root is marked as not a door, with no instance and zero distance. Only its
            // children carry real path data.
            SunAngleDoor sunAngleDoor = new SunAngleDoor(point, room, isSubSunAngleDoors, null, 0, subs);
            return sunAngleDoor;
        }

        /// <summary>
        /// Expands each direct hit into a full subtree. openSunAngles is the start room's list,
        /// which the children search when they are not doors.
        /// </summary>
        static List<SunAngleDoor> GetDirectSubSunAngle(Document Doc, List<SunAngleDoor> sunAngleDoors, List<SunAngleDoor> openSunAngles)
        {

            //发起点，到直接门或阳角点，的所有点集合
            List<SunAngleDoor> sunAngles = new List<SunAngleDoor>();

            foreach (var sun in sunAngleDoors)
            {
                var newSun = GetSubData(Doc, sun, openSunAngles);
                sunAngles.Add(newSun);
            }

            return sunAngles;
        }

        /// <summary>
        /// Recursive step. A door continues the search in the room on its far side, and any other
        /// point continues within the same room list. The node is then rebuilt with its children
        /// attached. Each step adds the distance to a different point, so the walked total grows
        /// until the RANGVALUUE_WaterBag test in GetDirectSunAngle returns no hits and the
        /// recursion ends.
        /// </summary>
        static SunAngleDoor GetSubData(Document Doc, SunAngleDoor sunAngleDoor, List<SunAngleDoor> openSunAngles)
        {
            var p = sunAngleDoor.Point;

            var room = sunAngleDoor.Room;

            var distance = sunAngleDoor.UserDistance;

            List<SunAngleDoor> sunAngles = new List<SunAngleDoor>();

            if (sunAngleDoor.IsInstance)
            {
                var instance = sunAngleDoor.Instance;

                //公共门所在房间
                var doorRoom = HydrantUtil.GetDoorRoom(instance, room);

                // The search passes through a door only into rooms inside the picked boundary
                // polygon, so paths never leave it.
                if (IsInFireRounds(doorRoom))
                {
                    //公共门所在房间房间，直接的阳角和门
                    var doorRoomSunAngleDoors = HydrantUtil.GetRoomAllSunAngle(Doc, doorRoom, instance);

                    //公共门所在房间房间所有构件
                    var doorRoomWalls = doorRoom.GetBoundsIsWall(Doc).MergeCollection();

                    // Distance passed on is the total already walked to this door, so the limit
                    // applies to the whole path.
                    var subDoorSunAngleDoors = GetDirectSunAngle(doorRoomSunAngleDoors, p, distance, doorRoomWalls);

                    if (subDoorSunAngleDoors.Count > 0)
                    {
                        bool isLoop = false;
                        for (int i = 0; i < subDoorSunAngleDoors.Count; i++)
                        {
                            // Replaces each leaf returned by GetDirectSunAngle, whose children are
                            // null, with its expanded subtree.
                            subDoorSunAngleDoors[i] = GetSubData(Doc, subDoorSunAngleDoors[i], doorRoomSunAngleDoors);
                        }
                        sunAngles.AddRange(subDoorSunAngleDoors);
                    }
                }
            }
            else
            {
                //房间的所有构件
                var roomWalls = room.GetBoundsIsWall(Doc).MergeCollection();

                // A non-door point reuses the list it was found in, so it searches the same room's
                // points from its own position.
                var subSunAngleDoors = GetDirectSunAngle(openSunAngles, p, distance, roomWalls);

                if (subSunAngleDoors.Count > 0)
                {
                    bool isLoop = false;
                    for (int i = 0; i < subSunAngleDoors.Count; i++)
                    {
                        subSunAngleDoors[i] = GetSubData(Doc, subSunAngleDoors[i], openSunAngles);
                    }
                    sunAngles.AddRange(subSunAngleDoors);
                }
            }

            SunAngleDoor sunAngle = new SunAngleDoor(p, room, sunAngleDoor.IsInstance, sunAngleDoor.Instance, distance, sunAngles);

            return sunAngle;
        }

        /// <summary>
        /// Returns new leaf nodes for candidates that are not the base point and not pruned by
        /// IsRelationShip. Each needs a walked total below RANGVALUUE_WaterBag and no wall between
        /// it and basePoint. Example: base 20 feet and a candidate 30 feet away gives 50, which is
        /// kept if under the limit and in sight.
        /// </summary>
        static List<SunAngleDoor> GetDirectSunAngle(List<SunAngleDoor> sunAngles, XYZ basePoint, double baseDistance, List<Wall> roomWalls)
        {
            List<SunAngleDoor> solution = new List<SunAngleDoor>();

            foreach (var sun in sunAngles)
            {
                var p = sun.Point;
                var room = sun.Room;

                if (basePoint.IsEqual(p))
                {
                    continue;
                }

                if (!IsRelationShip(baseDistance, basePoint, p))
                {
                    continue;
                }

                //计算点到点的距离+基点已走距离
                //用已走距离+到该点的距离进行比对最大射程
                var newDistance = baseDistance + p.DistanceTo(basePoint);

                if (newDistance < RANGVALUUE_WaterBag)
                {
                    //计算是否需要消火栓直接覆盖

                    //1.在点和基点间是否有墙或门阻挡

                    var isDirect = HydrantUtil.IsDirect(p, basePoint, roomWalls);

                    if (isDirect)
                    {
                        //满足条件生成一个新阳角
                        SunAngleDoor sunAngle = new SunAngleDoor(p, room, sun.IsInstance, sun.Instance, newDistance, null);

                        solution.Add(sunAngle);

                        // CloseRelationShips is static; GetFireCoverage clears it at the start of
                        // each run, so links recorded here last for one run.
                        CloseRelationShips.Add(new RelationShip(baseDistance, basePoint, p));
                    }
                }
            }

            return solution;
        }

        /// <summary>
        /// Returns false when a recorded pair holds both points and the current walked distance is
        /// larger than the one recorded. A pair first walked at 10 and reached again at 15 is
        /// pruned, while 10 or 8 passes. Both Points lists are checked for containment, so the
        /// order of p1 and p2 does not matter.
        /// </summary>
        static bool IsRelationShip(double nowDistance, XYZ p1, XYZ p2)
        {
            foreach (var relationShip in CloseRelationShips)
            {
                if (p1.IsContains(relationShip.Points) && p2.IsContains(relationShip.Points))
                {
                    if (nowDistance > relationShip.Distance)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Matches only when both the point and the exact UserDistance are equal.
        /// </summary>
        static bool IsContainsSunAngleDoor(List<SunAngleDoor> ps, SunAngleDoor p)
        {
            foreach (var item in ps)
            {
                if (item.Point.IsEqual(p.Point) && item.UserDistance.Equals(p.UserDistance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the room's point as its representative, so a room counts as inside when that single
        /// point falls in the FireRounds polygon.
        /// </summary>
        static bool IsInFireRounds(Room room)
        {
            XYZ point = room.GetPoint();

            return point.IsInPolygon(FireRounds);
        }

        #region 计算方法

        /// <summary>
        /// Gathers, from the view, the curve elements whose line style name equals the fixed name
        /// below, and returns their geometry.
        /// </summary>
        static List<Curve> GetFireRounds(Document Doc, ViewPlan viewPlan)
        {
            var fireRounds = Doc.GetElementsByClassAndCategory<CurveElement>(BuiltInCategory.INVALID, viewPlan.Id).Where(x => x.LineStyle.Name.Equals("防火分区")).ToList();

            var fireCurves = fireRounds.Select(x => x.GetCurve()).ToList();

            return fireCurves;
        }

        /// <summary>
        /// Clips a circle against the boundary curves by letting Revit resolve a room. The split
        /// circle pieces and the boundaries are shifted 9999 feet along +X and turned into room
        /// boundary lines. A room is then placed at the shifted centre, and its boundary is read
        /// and shifted back. The group is rolled back, so the boundary lines and the room vanish
        /// and only the returned curves remain.
        /// </summary>
        static List<Curve> GetIntersectionEffectiveRound(Document Doc, Arc round, List<Curve> fireCurves, XYZ insterPoint, ViewPlan viewPlan, bool isCreate = false)
        {
            List<Curve> solution = new List<Curve>();

            using (TransactionGroup tg = new TransactionGroup(Doc, "创建"))
            {
                tg.Start();

                //移动圆与防火墙
                var moveDir = XYZ.BasisX;
                var movedis = 9999;
                var movePonit = insterPoint.GetExtendPoint(moveDir, movedis);

                //移动之后圆心要水平往右
                var newCurves = new List<Curve>();
                var newRounds = new List<Curve>();

                // 需要被截线的圆
                newRounds.AddRange(JtArc.SplitRound(round));

                // 被截线的内容
                newCurves.AddRange(fireCurves);

                //向右偏移参加运算求相互关系后偏移
                newRounds = newRounds.MoveCurves(moveDir, movedis);

                newCurves = newCurves.MoveCurves(moveDir, movedis);

                using (Transaction t = new Transaction(Doc, "Transaction"))
                {
                    t.Start();

                    CurveArray curveArray = new CurveArray();

                    foreach (var c in newRounds)
                    {
                        curveArray.Append(c);
                    }

                    foreach (var c in newCurves)
                    {
                        curveArray.Append(c);
                    }

                    Doc.Create.NewRoomBoundaryLines(viewPlan.SketchPlane, curveArray, viewPlan);

                    t.Commit();

                }

                //根据点布置房间，后续根据房间的线求他们的交互作用
                Room newRoom;
                using (Transaction t = new Transaction(Doc, "Transaction"))
                {
                    t.Start();

                    // The room is placed at the shifted centre, so it is bounded by the shifted
                    // circle pieces and boundary curves around that point.
                    newRoom = Doc.Create.NewRoom(viewPlan.GenLevel, movePonit.GetUV());

                    t.Commit();
                }

                //根据房间求他们的交互作用
                var newCurvess = newRoom.GetCurve();

                //向回偏移
                foreach (var curve in newCurvess)
                {
                    var moved = curve.MoveCurves(moveDir.Negate(), movedis);
                    solution.AddRange(moved);
                }

                // Rolling back undoes both inner commits. Curves read from the room before this
                // stay usable as geometry.
                tg.RollBack();
            }

            // When isCreate is set, the clipped outline is also filled in the view with a filled
            // region type of colour (128, 128, 0).
            if (isCreate)
            {
                var filledRegionType =
                    JtFilledRegion.CreateFilledRegionType(Doc, new Color(128, 128, 0), "有效区域", out var error);

                JtFilledRegion.CreateFilledRegion(Doc, viewPlan, solution, filledRegionType, out var error2);
            }

            return solution;

        }

        /// <summary>
        /// 暂弃
        /// </summary>
        /// <param name="viewPlan"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        List<FamilyInstance> GetEffectiveDoors(ViewPlan viewPlan, List<Curve> curves)
        {
            List<FamilyInstance> doors = new List<FamilyInstance>();

            doors = Doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors, viewPlan.Id);

            // Keeps doors whose point lies inside the given outline and that
            // HydrantUtil.IsContainsRoom rejects. An empty result is returned as null, not as an
            // empty list.
            doors = doors.Where(x => x.GetPoint().IsInPolygon(curves, false) && !HydrantUtil.IsContainsRoom(x)).ToList();

            if (doors.Count > 0)
            {
                return doors;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Groups entries by point, keying each group by its first entry. For each group it then
        /// draws circles of radius RANGVALUUE minus UserDistance inside a group that is rolled
        /// back. The dialog shows while those circles exist, and they are removed once it closes.
        /// </summary>
        static Dictionary<SunAngleDoor, List<SunAngleDoor>> GetKeyValuePairs(List<SunAngleDoor> sunAngleDoors)
        {
            Dictionary<SunAngleDoor, List<SunAngleDoor>> solution = new Dictionary<SunAngleDoor, List<SunAngleDoor>>();

            List<SunAngleDoor> closeSunAngleDoors = new List<SunAngleDoor>();

            foreach (var sun in sunAngleDoors)
            {
                if (IsContainsSunAngleDoor(closeSunAngleDoors, sun))
                {
                    continue;
                }

                var p = sun.Point;

                List<SunAngleDoor> samePointSunAngleDoors = new List<SunAngleDoor>();

                // All same-point entries go into closeSunAngleDoors, so the outer loop skips them
                // and each point yields one dictionary key.
                foreach (var sun2 in sunAngleDoors)
                {
                    var p2 = sun2.Point;

                    if (p.IsEqual(p2))
                    {
                        samePointSunAngleDoors.Add(sun2);
                        closeSunAngleDoors.Add(sun2);
                    }
                }

                solution.Add(sun, samePointSunAngleDoors);
            }

            foreach (var pair in solution)
            {
                var samePointSunAngleDoors = pair.Value;

                using (TransactionGroup tg = new TransactionGroup(document, "创建"))
                {
                    tg.Start();

                    foreach (var sun in samePointSunAngleDoors)
                    {
                        var distance = sun.UserDistance;

                        var p = sun.Point;

                        // UserDistance is used here in feet with no millimetre round trip. This
                        // matches the radius that RepairData produces.
                        Arc round = JtArc.CreateRound(p, RANGVALUUE - distance);

                        using (Transaction t = new Transaction(document, "绘制线"))
                        {
                            t.Start();

                            document.Create.NewDetailCurve(document.ActiveView, round).SetLineColor(document, "line");

                            t.Commit();
                        }
                    }

                    Autodesk.Revit.UI.TaskDialog.Show("R", "R");
                    tg.RollBack();
                }
            }

            return solution;
        }

        #endregion

    }
}
