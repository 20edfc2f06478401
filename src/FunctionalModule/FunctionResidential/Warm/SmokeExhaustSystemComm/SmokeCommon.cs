/*
 * Draws smoke-control zones (防烟分区) as filled regions on a smoke-exhaust floor plan, each kept
 * inside a fire compartment drawn as a filled region in the area plan of the same level. Create
 * checks the form data and views and collects the compartment regions. It then queues one handler
 * on an external event: floorUpOrDown builds a zone from picked rooms, and CarportZoneCreate takes
 * a whole compartment or cuts a compartment or zone in two at two picked boundary points. Both
 * handlers call FilledRegionCreate to make the region, its parameters and a grouped label table,
 * and then call DeleteDetail to drop the temporary outline lines held in outDetails. The views,
 * compartment regions and name that Create stores must be in place before either handler runs.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.ExternalEventHelper;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using static ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.ErrorScreen;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.SmokeExhaustSystemComm.entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.SmokeExhaustSystemComm
{
    /// <summary>
    /// Holds the state of one zone-creation session. Create sets the views, compartment regions and
    /// name; the pick handlers set heights, areas, outline ids and the compartment.
    /// FilledRegionCreate, DeleteDetail and GetLastName read these fields later, so one instance
    /// serves one run of the command.
    /// </summary>
    public class SmokeCommon
    {
        /// <summary>
        /// Create clears this event's handler, registers floorUpOrDown or CarportZoneCreate, and
        /// triggers it, so only one handler runs per trigger.
        /// </summary>
        private ExternalEventCommon externalEvent = new ExternalEventCommon();

        /// <summary>
        /// Total area of the picked rooms in ㎡, rounded to 2 places. It is checked against the
        /// height limits and written into the label table; FilledRegionCreate replaces it with the
        /// region's own area when it is given no rooms.
        /// </summary>
        private double sumArea = 0;
        /// <summary>
        /// Storey height in metres, rounded to 0.1. It selects the area and long-side limits, the
        /// exhaust volume band, and the height row of the label table.
        /// </summary>
        private double elevation = 0;
        private List<Room> rooms = null;
        /// <summary>
        /// Ids of the temporary detail lines that outline the zone being made. FilledRegionCreate
        /// groups them to find where the label goes, and DeleteDetail deletes them and sets this
        /// back to null.
        /// </summary>
        private List<ElementId> outDetails = null;
        /// <summary>
        /// Zone name. It forms the region type name DF-防烟分区 plus this name, the comment 防烟分区名: plus
        /// this name, and the name text in the label.
        /// </summary>
        public string smokeBayName = "1";
        /// <summary>
        /// Graphics style of the green DF_Smoke_Space_Line subcategory. It is set by the pick
        /// handlers and also drawn by FilledRegionCreate for the label table lines.
        /// </summary>
        private GraphicsStyle lineStyle = null;
        public Document document = null;
        public UIDocument uIDocument = null;
        public ExternalCommandData commandData = null;
        /// <summary>
        /// Form values: SmokeName and Place are read, and SmokeName receives the next proposed name
        /// after each zone.
        /// </summary>
        private SmokePreventionZoneCreateFormData smokePreventionZoneCreateFormData = null;
        /// <summary>
        /// Fire-compartment filled region the zone lies in. Its comment value is copied into the
        /// zone's 所属防火分区 parameter.
        /// </summary>
        private FilledRegion filledRegionSpace = null;
        /// <summary>
        /// Compartment regions in the compartment plan, collected by Create through
        /// GetAllFireZoneByView; floorUpOrDown tests the picked rooms against them.
        /// </summary>
        private List<FilledRegion> filledRegions = null;
        /// <summary>
        /// Rebuilt as DF-防烟分区 plus smokeBayName for each region. The same string also names the
        /// label group type, which is how DeleteMethod finds the group.
        /// </summary>
        private string filledRegionTypeName = "DF-防烟分区";
        /// <summary>
        /// Active smoke-exhaust plan where zones, outlines and labels are drawn.
        /// </summary>
        private ViewPlan viewPlan = null;
        /// <summary>
        /// Area plan of the same level whose name contains 防火; it holds the compartment regions and
        /// areas.
        /// </summary>
        private ViewPlan fhViewPlan = null;
        private List<ElementId> allIds2 = null;
        /// <summary>
        /// Only stores the arguments; Create shows a message instead of working when the form data
        /// is null.
        /// </summary>
        public SmokeCommon(Document document, UIDocument uIDocument, ExternalCommandData commandData, SmokePreventionZoneCreateFormData smokePreventionZoneCreateFormData)
        {
            this.document = document;
            this.uIDocument = uIDocument;
            this.commandData = commandData;
            this.smokePreventionZoneCreateFormData = smokePreventionZoneCreateFormData;
        }
        /// <summary>
        /// 添加防烟分区
        /// </summary>
        public void floorUpOrDown()
        {
            // Any exception, including cancelling a pick, which throws in the Revit API, ends the
            // method silently through the catch at the bottom.
            try
            {
                // RoomFilter2 limits the pick to Room elements. The returned references are kept
                // because the edit step below passes them back as the preselection.
                var roomRefs = uIDocument.Selection.PickObjects(ObjectType.Element, new RoomFilter2(), "请在一个防火分区范围内选择多个房间来组成防烟分区");
                // Repeats only when a height limit is broken and the user chooses to edit. The
                // method returns when a room lies outside the compartment, and breaks once the
                // zone is made.
                while (true)
                {
                    //房间
                    rooms = roomRefs.ToList().ConvertAll(x => document.GetElement(x) as Room);
                    //房间ids
                    List<ElementId> roomIds = rooms.ConvertAll(x => x.Id);
                    //所选房间包含的防火分区边线
                    List<Curve> curvesSave = null;
                    // Finds the compartment the zone belongs to: the first region whose first
                    // boundary loop contains the location point of any picked room. That region
                    // becomes filledRegionSpace. When no region matches, curvesSave is left
                    // holding the last region's curves, so the check below rejects the first room.
                    foreach (var item in filledRegions)
                    {
                        // Only the first boundary loop of each region is tested, so holes in a
                        // compartment are not taken into account.
                        CurveLoop boundary = item.GetBoundaries().FirstOrDefault();
                        var curves = boundary.ToList<Curve>();
                        curvesSave = curves;
                        bool found = false;
                        foreach (var roomId in roomIds)
                        {
                            Room room = document.GetElement(roomId) as Room;
                            XYZ roomPoint = (room.Location as LocationPoint).Point;
                            if (IsInPolygon(roomPoint, curves))
                            {
                                filledRegionSpace = item;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    // Every picked room must have its location point inside that same compartment
                    // loop. The first room outside it is reported with its id, zoomed to and
                    // selected, and the method returns before anything is written to the model.
                    if (curvesSave != null)
                    {
                        //检查房间是否符合防火分区范围
                        foreach (var roomId in roomIds)
                        {
                            Room room = document.GetElement(roomId) as Room;
                            XYZ roomPoint = (room.Location as LocationPoint).Point;
                            if (!IsInPolygon(roomPoint, curvesSave))
                            {
                                TaskDialog.Show("提示", "个别房间未在防火分区范围中，防烟分区不能跨越防火分区,请对照防火分区视图边界进行划分防烟分区!房间ID为:" + roomId);
                                uIDocument.ShowElements(roomId);
                                uIDocument.Selection.SetElementIds(new List<ElementId>() { roomId });
                                return;
                            }
                        }
                    }
                    // roomAndModelLine gathers every element the ray test below may hit: the
                    // rooms, the elements bounding them and the new detail lines. dctInsertLine
                    // maps each new detail line to the element bounding the room along it, so the
                    // ray test can ignore a hit on that line's own boundary element.
                    List<ElementId> roomAndModelLine = new List<ElementId>();
                    Dictionary<ElementId, ElementId> dctInsertLine = new Dictionary<ElementId, ElementId>();
                    // The sub-transactions are assimilated into this group at the end, so a
                    // finished zone is a single undo step.
                    using (TransactionGroup transactionGroup = new TransactionGroup(document, "tg"))
                    {
                        transactionGroup.Start();

                        using (var tran = new Transaction(document, "check"))
                        {
                            tran.Start();

                            #region 房间内部生成模型线

                            var categoryLine = document.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                            //线名
                            var lineName = "DF_Smoke_Space_Line";
                            // The green DF_Smoke_Space_Line subcategory of Lines is created only
                            // once per document. The First call below throws if its graphics style
                            // is not found, which ends the command through the outer catch.
                            if (!categoryLine.SubCategories.Contains(lineName))
                            {
                                var subCategory = document.Settings.Categories.NewSubcategory(categoryLine, lineName);
                                subCategory.LineColor = new Color(0, 255, 0);
                            }
                            var cg = new FilteredElementCollector(document);
                            lineStyle = cg.OfClass(typeof(GraphicsStyle)).First(x => lineName.Equals((x as GraphicsStyle).GraphicsStyleCategory.Name)) as GraphicsStyle;

                            foreach (var room in rooms)
                            {
                                roomAndModelLine.Add(room.Id);

                                // Each room boundary segment is copied as a detail line in the
                                // active view. A room can return several loops, and each loop's
                                // lines are handled on their own by the wall step below.
                                foreach (var boundarySegments in room.GetBoundarySegments(new SpatialElementBoundaryOptions()))
                                {
                                    Dictionary<ElementId, ElementId> dctModelLines = new Dictionary<ElementId, ElementId>();
                                    foreach (var boundarySegment in boundarySegments)
                                    {
                                        var curve = boundarySegment.GetCurve();
                                        // Segments of 1 ft (304.8 mm) or less in internal units
                                        // are not drawn, so short jogs never enter the outline or
                                        // the ray test.
                                        if (curve.Length <= 1.0)
                                        {
                                            continue;
                                        }
                                        var detailCurve = document.Create.NewDetailCurve(document.ActiveView, curve);
                                        detailCurve.LineStyle = lineStyle;
                                        dctInsertLine.Add(detailCurve.Id, boundarySegment.ElementId);
                                        dctModelLines.Add(detailCurve.Id, boundarySegment.ElementId);
                                        roomAndModelLine.Add(boundarySegment.ElementId);
                                        roomAndModelLine.Add(detailCurve.Id);
                                    }
                                    // A line bounded by a wall is moved when JtLine.IsParallel
                                    // reports it parallel to the wall's curve. The move is the
                                    // offset from the line's midpoint to that point's projection
                                    // on the wall curve. Lines that two rooms draw on the same
                                    // wall can then land in one place, which lets the duplicate
                                    // check below merge them.
                                    foreach (var item in dctModelLines)
                                    {
                                        var detailId = item.Key;
                                        var modelId = item.Value;
                                        var ele = document.GetElement(modelId);
                                        if (ele is Wall)
                                        {
                                            var wall = ele as Wall;
                                            var curveWall = JtElement.GetCurve(wall);
                                            var detail = document.GetElement(detailId) as DetailCurve;
                                            var curveDetail = JtElement.GetCurve(detail);
                                            if (JtLine.IsParallel(JtCurve.GetLine(curveWall), JtCurve.GetLine(curveDetail)))
                                            {
                                                var pointMid = curveDetail.Evaluate(0.5, true);
                                                var resultItem = curveWall.Project(pointMid);

                                                // Project returns null when the point has no
                                                // projection on the curve; the line then stays where
                                                // the room boundary put it.
                                                if (resultItem != null)
                                                {
                                                    var vectorMove = resultItem.XYZPoint.Subtract(pointMid);
                                                    ElementTransformUtils.MoveElement(document, detail.Id, vectorMove);
                                                }

                                            }
                                        }
                                    }
                                }
                            }

                            #endregion

                            #region 线是否交叉

                            //生成line
                            List<ElementId> dctInsertNo = new List<ElementId>();

                            //dctInsertLine内署性线条 对应图元线条 计算1.0
                            List<List<ElementId>> lineGroup = new List<List<ElementId>>();
                            // Pool of lines not yet placed in a group. Removing each group's
                            // members from it keeps every line in exactly one group.
                            List<ElementId> lineDtCurves = dctInsertLine.Keys.ToList();


                            // Groups lines whose endpoints coincide within 0.01 ft (about 3 mm),
                            // in either direction. If rooms A and B share a wall, A's line from P
                            // to Q and B's line from Q to P fall into one group. A line on the
                            // zone's outer edge forms a group of one.
                            foreach (var item in dctInsertLine)
                            {
                                if (dctInsertNo.Contains(item.Key))
                                {
                                    continue;
                                }
                                DetailCurve detailCurve = document.GetElement(item.Key) as DetailCurve;
                                Curve curveDetail = JtElement.GetCurve(detailCurve);
                                var no = new List<ElementId>();
                                no.Add(item.Key);
                                //取对象比较 改变一次就切换到未遍历项进行比较
                                foreach (var itemIn in lineDtCurves)
                                {
                                    if (itemIn == item.Key)
                                    {
                                        continue;
                                    }
                                    DetailCurve detailCurveIn = document.GetElement(itemIn) as DetailCurve;
                                    Curve curveDetailIn = JtElement.GetCurve(detailCurveIn);
                                    if (curveDetail.GetEndPoint(0).DistanceTo(curveDetailIn.GetEndPoint(0)) <= 0.01 &&
                                               curveDetail.GetEndPoint(1).DistanceTo(curveDetailIn.GetEndPoint(1)) <= 0.01 ||
                                               curveDetail.GetEndPoint(0).DistanceTo(curveDetailIn.GetEndPoint(1)) <= 0.01 &&
                                               curveDetail.GetEndPoint(1).DistanceTo(curveDetailIn.GetEndPoint(0)) <= 0.01)
                                    {
                                        dctInsertNo.Add(itemIn);
                                        no.Add(itemIn);
                                    }
                                }
                                if (no.Count > 0)
                                {
                                    lineGroup.Add(no);
                                    foreach (var itemRemove in no)
                                    {
                                        lineDtCurves.Remove(itemRemove);
                                    }
                                }
                                dctInsertNo.Add(item.Key);
                            }
                            // Only the first line of each group survives. The others are deleted
                            // and dropped from dctInsertLine and roomAndModelLine, so a shared
                            // wall is left with one line before the inner-or-outer test.
                            List<ElementId> noCak = new List<ElementId>();
                            foreach (var item in lineGroup)
                            {
                                noCak.Add(item.FirstOrDefault());
                            }
                            var noes = dctInsertLine.Keys.ToList();
                            List<ElementId> detailDelete = noes.Except(noCak).ToList();
                            if (detailDelete.Count > 0)
                            {
                                roomAndModelLine = roomAndModelLine.Except(detailDelete).ToList();
                                foreach (var item in detailDelete)
                                {
                                    dctInsertLine.Remove(item);
                                }
                                document.Delete(detailDelete);
                            }
                            // ReferenceIntersector needs a 3D view; the first View3D the collector
                            // returns is used.
                            View3D view = new FilteredElementCollector(document).OfClass(typeof(View3D)).FirstOrDefault() as View3D; // Get the first 3D view in the model
                            ReferenceIntersector refIntersector = new ReferenceIntersector(roomAndModelLine, FindReferenceTarget.Element, view);//模型图元有可能出现不显示情况
                            outDetails = new List<ElementId>();
                            // Sorts the remaining lines into outer edge and interior. A ray is
                            // cast from each line's midpoint perpendicular to the line in plan,
                            // first one way and then the other. If a ray hits nothing, or hits
                            // only the element bounding the room along that line, the line is on
                            // the outer edge and goes into outDetails. A line that meets other
                            // elements both ways lies between picked rooms.
                            foreach (var item in dctInsertLine)
                            {
                                DetailCurve detailCurve = document.GetElement(item.Key) as DetailCurve;
                                Curve curveDetail = JtElement.GetCurve(detailCurve);
                                XYZ pointCenter = curveDetail.Evaluate(0.5, true);
                                // Offsetting the curve by 1 ft about the Z axis gives a parallel
                                // copy. The vector from the midpoint's projection on that copy
                                // back to the midpoint is a unit normal to the line in plan, and
                                // it is used as the ray direction.
                                Curve curveOffset = curveDetail.CreateOffset(1.0, XYZ.BasisZ);
                                XYZ intersect = curveOffset.Project(pointCenter).XYZPoint;
                                XYZ directionZ = pointCenter.Subtract(intersect).Normalize();
                                var references = refIntersector.Find(pointCenter, directionZ);
                                var refCount = references.Count;
                                if (refCount == 0)
                                {
                                    outDetails.Add(item.Key);
                                    continue;
                                }
                                else
                                {
                                    // A single hit on the line's own boundary element counts as
                                    // open, so a wall on the zone's edge does not make its line
                                    // look interior.
                                    if (refCount == 1 && references.FirstOrDefault().GetReference().ElementId == item.Value)
                                    {
                                        outDetails.Add(item.Key);
                                        continue;
                                    }
                                    else
                                    {
                                        directionZ = -pointCenter.Subtract(intersect).Normalize();
                                        references = refIntersector.Find(pointCenter, directionZ);
                                        if (references.Count == 0)
                                        {
                                            outDetails.Add(item.Key);
                                            continue;
                                        }
                                        else
                                        {
                                            if (references.Count == 1 && references.FirstOrDefault().GetReference().ElementId == item.Value)
                                            {
                                                outDetails.Add(item.Key);
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                            // Interior lines are deleted, leaving outDetails as the outline of the
                            // whole zone; if no line was found to be outer, nothing is deleted.
                            if (outDetails.Count > 0)
                            {
                                var lineInKeys = dctInsertLine.Keys.ToList().Except(outDetails).ToList();
                                var count = lineInKeys.Count();
                                if (count > 0)
                                {
                                    document.Delete(lineInKeys);
                                }
                            }
                            //生成完检查 分组选中 量体积
                            uIDocument.Selection.SetElementIds(outDetails);
                            sumArea = 0;
                            foreach (var item in rooms)
                            {
                                sumArea += item.Area;
                            }
                            // Area is converted from square feet to m² and rounded to 2 places.
                            sumArea = Math.Round(UnitUtils.ConvertFromInternalUnits(sumArea, DisplayUnitType.DUT_SQUARE_METERS), 2);

                            //检查层高
                            StringBuilder stringBuilder = new StringBuilder();

                            //条件
                            var curLevel = document.ActiveView.GenLevel;
                            // Storey height in metres: the gap from the active view's level to the
                            // next higher level, rounded to 0.1. For example, levels at 0 and 3300
                            // mm give 3.3. On the top level the gap to the level below is used,
                            // and with a single level the level's own elevation is used.
                            var levels = (JtLevel.GetLevels(document).OrderBy(x => (x as Level).Elevation)).ToList();
                            var level = levels.Find(x => x.Id == curLevel.Id);
                            var levelIndex = levels.IndexOf(level);
                            var count1 = levels.Count;
                            if (levelIndex + 1 != count1)
                            {
                                var nextEle = levels.ElementAt(levelIndex + 1);
                                var nextElevation = UnitUtils.ConvertFromInternalUnits((nextEle as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                                var nowElevation = UnitUtils.ConvertFromInternalUnits((level as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                                elevation = Math.Round(nextElevation - nowElevation, 1);
                            }
                            else
                            {
                                if (count1 > 1)
                                {
                                    var nextEle = levels.ElementAt(levelIndex - 1);
                                    var nextElevation = UnitUtils.ConvertFromInternalUnits((nextEle as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                                    var nowElevation = UnitUtils.ConvertFromInternalUnits((level as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                                    elevation = Math.Round(nowElevation - nextElevation, 1);
                                }
                                else
                                {
                                    elevation = Math.Round(UnitUtils.ConvertFromInternalUnits((level as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000, 1);
                                }
                            }
                            // The longest outline line, converted from feet to metres by 0.3048,
                            // is taken as the zone's long side.
                            var lineLong = outDetails.OrderByDescending(x => JtElement.GetCurve(document.GetElement(x) as DetailCurve).Length).FirstOrDefault();
                            var lineLongV = JtElement.GetCurve(document.GetElement(lineLong) as DetailCurve).Length * 0.3048;
                            double area = 0;
                            double longS = 0;
                            // Limits by height: up to 3.0 m allows 500 ㎡ and a 24 m long side;
                            // over 3.0 to 6.0 m allows 1000 ㎡ and 36 m; above 6.0 m allows 2000 ㎡
                            // and 60 m. For example, at 3.3 m a zone of 1200 ㎡ with a 30 m long
                            // side breaks only the area limit.
                            if (elevation <= 3.0)
                            {
                                area = 500;
                                longS = 24;
                            }
                            else if (elevation > 3.0 && elevation <= 6.0)
                            {
                                area = 1000;
                                longS = 36;
                            }
                            else if (elevation > 6.0)
                            {
                                area = 2000;
                                longS = 60;
                            }
                            if (sumArea > area)
                            {
                                stringBuilder.AppendLine("空间净高" + elevation + "m的情况下防火分区总面积为" + sumArea + "㎡大于了规范最大允许面积：+" + area + "㎡！");
                            }
                            if (lineLongV > longS)
                            {
                                stringBuilder.AppendLine("空间净高" + elevation + "m的情况下长边最大允许长度是" + longS + "m大于了规范" + longS + "m!");
                            }
                            // When a limit is broken, the user chooses 编辑防烟分区 or 取消操作. On editing,
                            // the outline is redrawn in the red DF_Smoke_Space_Line_hint style and
                            // the room pick reopens. The outline is then deleted and the while
                            // loop repeats every check on the new selection.
                            if (stringBuilder.Length > 0)
                            {
                                TaskDialog taskDialog = new TaskDialog("提示");
                                taskDialog.MainContent = stringBuilder.ToString();
                                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "编辑防烟分区");
                                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "取消操作");
                                TaskDialogResult tResult = taskDialog.Show();
                                if (tResult != TaskDialogResult.CommandLink1)
                                {
                                    tran.RollBack();
                                }
                                //显示红色的线
                                var categoryLine2 = document.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                                //线名
                                var lineName2 = "DF_Smoke_Space_Line_hint";
                                if (!categoryLine2.SubCategories.Contains(lineName2))
                                {
                                    var subCategory = document.Settings.Categories.NewSubcategory(categoryLine, lineName2);
                                    subCategory.LineColor = new Color(255, 0, 0);
                                }
                                var cg2 = new FilteredElementCollector(document);
                                var lineStyle2 = cg2.OfClass(typeof(GraphicsStyle)).First(x => lineName2.Equals((x as GraphicsStyle).GraphicsStyleCategory.Name)) as GraphicsStyle;
                                foreach (var item in outDetails)
                                {
                                    (document.GetElement(item) as DetailCurve).LineStyle = lineStyle2;
                                }

                                // Passing the earlier references as the preselection lets the user
                                // add or remove rooms instead of starting over.
                                roomRefs = uIDocument.Selection.PickObjects(ObjectType.Element, new RoomFilter2(), "请添加或删除房间确定新的范围", roomRefs);
                                document.Delete(outDetails);
                                tran.Commit();
                                continue;
                            }

                            // With all checks passed, the outline lines are committed. They stay
                            // listed in outDetails for FilledRegionCreate to group and for
                            // DeleteDetail to remove.
                            RevitWarSall.HandleError(tran);
                            tran.Commit();
                        }
                        #endregion

                        #region 创建数据库填充

                        // Smoke exhaust volume in m³/h, worked out only for place 地上或地下室 at
                        // heights up to 6.0 m; otherwise it stays 0. It is 60 per ㎡ of sumArea,
                        // raised to at least 13000 when any picked room's name contains 走廊, else
                        // to at least 15000, then rounded. For example, 180 ㎡ gives 10800, which
                        // becomes 15000 without a corridor; 300 ㎡ gives 18000, which is kept.
                        double airVolume = 0.0;
                        if ("地上或地下室".Equals(smokePreventionZoneCreateFormData.Place))
                        {
                            if (elevation <= 6.0)
                            {
                                airVolume = sumArea * 60;
                                var room = rooms.Where(x => x.Name.Contains("走廊")).FirstOrDefault();
                                if (room != null)
                                {
                                    if (airVolume < 13000.0)
                                    {
                                        airVolume = 13000.0;
                                    }
                                }
                                else
                                {
                                    if (airVolume < 15000)
                                    {
                                        airVolume = 15000.0;
                                    }
                                }
                                airVolume = Math.Round(airVolume);
                            }
                        }
                        //转化防烟分区面域
                        List<CurveLoop> curveLoops = new List<CurveLoop>();
                        // The region loops come straight from the room boundaries, one loop per
                        // boundary loop of each room. Loops that CurveLoop.Create rejects are
                        // skipped without notice. Adjacent rooms therefore give separate loops,
                        // and FilledRegionCreate falls back to joining them when Revit refuses the
                        // set.
                        foreach (Room room in rooms)
                        {
                            IList<IList<BoundarySegment>> segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                            foreach (IList<BoundarySegment> seg in segs)
                            {
                                List<Curve> curveList = new List<Curve>();
                                foreach (BoundarySegment item in seg)
                                {
                                    curveList.Add(item.GetCurve());
                                }
                                try
                                {
                                    CurveLoop curveLoop = CurveLoop.Create(curveList);
                                    curveLoops.Add(curveLoop);
                                }
                                catch (Exception e)
                                {
                                }
                            }
                        }
                        #endregion
                        // The region goes into the smoke plan saved by Create and the outline
                        // lines are removed. Assimilating the group then merges the whole zone
                        // into one undo step before the loop exits.
                        FilledRegionCreate(curveLoops, airVolume, viewPlan, rooms);
                        DeleteDetail();
                        transactionGroup.Assimilate();
                        break;
                    }
                }
                outDetails = null;
                // The form is given the next free number from GetLastName as its proposed name for
                // the next zone.
                smokePreventionZoneCreateFormData.SmokeName = GetLastName();
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// 防烟分区创建
        /// </summary>
        /// <param name="curveLoops"></param>
        /// <param name="airVolume"></param>
        public void FilledRegionCreate(List<CurveLoop> curveLoops, double airVolume, View view, List<Room> rooms = null)
        {
            //组的ids
            List<ElementId> groupIds = new List<ElementId>();
            // Centre of the outline's bounding box, which anchors the label table. It stays null
            // if building the label fails, and the label group is then left where Revit places it.
            XYZ middle = null;
            // This first transaction makes the region, fills its parameters and draws the label;
            // the label group is made in a second transaction after this one commits.
            using (var tran = new Transaction(document, "create"))
            {
                tran.Start();
                FilledRegionType filledRegionType = null;
                // Each zone name gets its own region type; zone 3, for example, uses type
                // DF-防烟分区3.
                filledRegionTypeName = "DF-防烟分区" + smokeBayName;
                var cy = new FilteredElementCollector(document);
                var cyType = cy.OfClass(typeof(FilledRegionType));
                filledRegionType = cyType.Where(x => x.Name.Equals(filledRegionTypeName)).FirstOrDefault() as FilledRegionType;
                if (filledRegionType == null)
                {
                    // A missing region type is made by duplicating whichever FilledRegionType the
                    // collector returns first. It is then given a diagonal pattern (when the model
                    // has one; else it keeps the copied pattern), a random colour and a transparent
                    // background, so each zone name gets its own look.
                    filledRegionType = ((cyType.FirstOrDefault() as FilledRegionType).Duplicate(filledRegionTypeName) as FilledRegionType);
                    var cyFill = new FilteredElementCollector(document);
                    var cyFillType = cyFill.OfClass(typeof(FillPatternElement));
                    var fillEle = cyFillType.Where(x => "Diagonal up".Equals(x.Name)).FirstOrDefault() as FillPatternElement;
                    filledRegionType.FillPatternId = fillEle == null ? filledRegionType.FillPatternId : fillEle.Id;
                    filledRegionType.Color = GetRandomColor();
                    filledRegionType.Background = FilledRegionBackground.Transparent;
                }
                FilledRegion filledRegion = null;
                try
                {
                    // All loops are passed in one call. If Revit rejects them, the fallback below
                    // rebuilds the loops from the rooms; without rooms the region stays null.
                    filledRegion = FilledRegion.Create(document, filledRegionType.Id, view.Id, curveLoops);
                }
                catch (Exception e)
                {
                    try
                    {
                        // Fallback. Each room boundary loop with no ModelLine among its boundary
                        // elements is used as it is. Loops that include a ModelLine go to
                        // sausageArea to be joined, and a room whose boundary throws is skipped.
                        if (rooms != null)
                        {
                            curveLoops.Clear();
                            List<List<BoundarySegment>> sausageArea = new List<List<BoundarySegment>>();
                            //塌陷线
                            foreach (Room room in rooms)
                            {
                                try
                                {
                                    IList<IList<BoundarySegment>> segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                    foreach (IList<BoundarySegment> seg in segs)
                                    {
                                        var ms = seg.Where(x => x.ElementId != null && document.GetElement(x.ElementId) is ModelLine);
                                        if (ms.Count() == 0)
                                        {
                                            List<Curve> curveList = new List<Curve>();
                                            foreach (BoundarySegment item in seg)
                                            {
                                                curveList.Add(item.GetCurve());
                                            }
                                            CurveLoop curveLoop = CurveLoop.Create(curveList);
                                            curveLoops.Add(curveLoop);
                                        }
                                        else
                                        {
                                            sausageArea.Add(seg.ToList());
                                        }
                                    }
                                }catch(Exception e2)
                                {  
                                }
                            }
                            List<ElementId> deIds = new List<ElementId>();
                            //处理塌陷
                            if (sausageArea.Count == 2)
                            {
                                List<Curve> curveCaps = new List<Curve>();
                                Dictionary<ElementId, List<BoundarySegment>> dc = new Dictionary<ElementId, List<BoundarySegment>>();
                                foreach (var item in sausageArea[0])
                                {
                                    if (item.ElementId != null && !(document.GetElement(item.ElementId) is ModelLine))
                                    {
                                        curveCaps.Add(item.GetCurve());
                                        var dt = document.Create.NewDetailCurve(document.ActiveView, item.GetCurve());
                                        deIds.Add(dt.Id);
                                    }
                                    else
                                    {
                                        if (!dc.ContainsKey(item.ElementId))
                                        {
                                            dc.Add(item.ElementId, new List<BoundarySegment>() { item });
                                        }
                                        else
                                        {
                                            dc[item.ElementId].Add(item);
                                        }
                                    }
                                }
                                foreach (var item in sausageArea[1])
                                {
                                    if (item.ElementId != null && !(document.GetElement(item.ElementId) is ModelLine))
                                    {
                                        curveCaps.Add(item.GetCurve());
                                        var dt = document.Create.NewDetailCurve(document.ActiveView, item.GetCurve());
                                        deIds.Add(dt.Id);
                                    }
                                    else
                                    {
                                        if (!dc.ContainsKey(item.ElementId))
                                        {
                                            dc.Add(item.ElementId, new List<BoundarySegment>() { item });
                                        }
                                        else
                                        {
                                            dc[item.ElementId].Add(item);
                                        }
                                    }
                                }
                                uIDocument.Selection.SetElementIds(deIds);
                                //重复线，取较长的线，连接端点
                                foreach (var item in dc)
                                {
                                    if (item.Value.Count == 2)
                                    {
                                        var curve1 = item.Value[0].GetCurve();
                                        var curve2 = item.Value[1].GetCurve();
                                        if (curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(0)) < curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(1)))
                                        {
                                            if (curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(0)) > 0.1)
                                            {
                                                curveCaps.Add(Line.CreateBound(curve1.GetEndPoint(0), curve2.GetEndPoint(0)));
                                            }
                                            if (curve1.GetEndPoint(1).DistanceTo(curve2.GetEndPoint(1)) > 0.1)
                                            {
                                                curveCaps.Add(Line.CreateBound(curve1.GetEndPoint(1), curve2.GetEndPoint(1)));
                                            }
                                        }
                                        else
                                        {
                                            if (curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(1)) > 0.1)
                                            {
                                                curveCaps.Add(Line.CreateBound(curve1.GetEndPoint(0), curve2.GetEndPoint(1)));
                                            }
                                            if (curve1.GetEndPoint(1).DistanceTo(curve2.GetEndPoint(0)) > 0.1)
                                            {
                                                curveCaps.Add(Line.CreateBound(curve1.GetEndPoint(1), curve2.GetEndPoint(0)));
                                            }
                                        }
                                    }
                                }
                                // The caps and bridges are ordered by JtCurve.LineGroupSorting and
                                // closed into one loop, added beside the plain room loops.
                                if (curveCaps.Count > 0)
                                {
                                    JtCurve.LineGroupSorting(curveCaps);
                                    CurveLoop curveLoop = CurveLoop.Create(curveCaps);
                                    curveLoops.Add(curveLoop);
                                }

                            }

                            // The second attempt uses the rebuilt loops. If it fails too, the
                            // error is swallowed and filledRegion stays null.
                            filledRegion = FilledRegion.Create(document, filledRegionType.Id, view.Id, curveLoops);
                        }
                    }
                    catch (Exception e2)
                    {
                    }
                }
                //设置参数
                if (filledRegion != null)
                {
                    // Create uses this comment value, 防烟分区名: plus the name, to spot a repeated
                    // zone name.
                    filledRegion.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).Set("防烟分区名:" + smokeBayName);
                }
                //参数修改
                Parameter parameterName = filledRegion.LookupParameter("区域防烟分区名");
                Parameter airVolumeParam = filledRegion.LookupParameter("区域防烟分区排烟量");
                Parameter parameterSpace = filledRegion.LookupParameter("所属防火分区");
                // A missing shared parameter is added to the region from
                // DFSharedParameterFiles.txt under the program folder and then looked up again.
                // Setting SharedParametersFilename changes the file the Revit session uses, and it
                // keeps pointing at this file afterwards. The same step repeats for each of the
                // three parameters.
                if (parameterName == null)
                {
                    var parametersPath1 = HVACCommonPath.ProgramPath + "\\FamilyLib\\SharedParameter\\18\\DFSharedParameterFiles.txt";//先创建共享参数文件并填入路径
                    document.Application.SharedParametersFilename = parametersPath1;
                    ShareParamUtilsHvacCommon.CreatShareParam(document, "区域防烟分区名", ParameterType.Text, true, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES, filledRegion, true);//添加共享参数
                    parameterName = filledRegion.LookupParameter("区域防烟分区名");
                }
                if (parameterName != null)
                {
                    parameterName.Set(smokeBayName);
                }
                if (airVolumeParam == null)
                {
                    var parametersPath1 = HVACCommonPath.ProgramPath + "\\FamilyLib\\SharedParameter\\18\\DFSharedParameterFiles.txt";//先创建共享参数文件并填入路径
                    document.Application.SharedParametersFilename = parametersPath1;
                    ShareParamUtilsHvacCommon.CreatShareParam(document, "区域防烟分区排烟量", ParameterType.Text, true, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES, filledRegion, true);//添加共享参数
                    airVolumeParam = filledRegion.LookupParameter("区域防烟分区排烟量");
                }
                if (airVolumeParam != null)
                {
                    // The volume is stored as text, such as 15000, or 0 when no band applied.
                    airVolumeParam.Set(airVolume + "");
                }
                if (parameterSpace == null)
                {
                    var parametersPath1 = HVACCommonPath.ProgramPath + "\\FamilyLib\\SharedParameter\\18\\DFSharedParameterFiles.txt";//先创建共享参数文件并填入路径
                    document.Application.SharedParametersFilename = parametersPath1;
                    ShareParamUtilsHvacCommon.CreatShareParam(document, "所属防火分区", ParameterType.Text, true, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES, filledRegion, true);//添加共享参数
                    parameterSpace = filledRegion.LookupParameter("所属防火分区");
                }
                if (parameterSpace != null)
                {
                    // The compartment name is taken from the comment of filledRegionSpace, the
                    // compartment region found by floorUpOrDown or picked in CarportZoneCreate.
                    parameterSpace.Set(filledRegionSpace.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
                }
                //生成组
                try
                {
                    // The outline lines (drawn from the loops when the caller drew none) are grouped
                    // only to get their combined bounding box, whose centre anchors the label
                    // table. They are ungrouped right away so DeleteDetail can still delete them
                    // by id.
                    var group = document.Create.NewGroup(outDetails ?? (outDetails = curveLoops.SelectMany(x => x).Select(x => document.Create.NewDetailCurve(view, x).Id).ToList()));
                    // The bounding box is read after grouping. If any step from here to the last
                    // label note throws, the catch below swallows it; the region and its
                    // parameters still commit, and middle may stay null.
                    var pointGroup = group.get_BoundingBox(view);
                    document.Regenerate();
                    middle = (pointGroup.Max + pointGroup.Min) / 2;
                    outDetails = group.UngroupMembers().ToList();
                    // Label table sizes, in millimetres divided by 304.8 to give feet: 3500 mm
                    // wide, with rows 500 mm high.
                    var dis = 3500 / 304.8;
                    var disY = 500 / 304.8;
                    double sum = 6;
                    int sumX = 0;
                    var DY = middle.Y;
                    var DYMax = middle.X + dis;
                    // Six horizontal lines, 500 mm apart and running down from middle, make the
                    // five rows of the table.
                    while (sumX < sum)
                    {
                        XYZ lMin = new XYZ(middle.X, DY, middle.Z);
                        XYZ lMax = new XYZ(DYMax, DY, middle.Z);
                        var line = document.Create.NewDetailCurve(view, Line.CreateBound(lMin, lMax));
                        line.LineStyle = this.lineStyle;
                        DY -= disY;
                        sumX += 1;
                        groupIds.Add(line.Id);
                    }

                    // Vertical lines at 0, 2100 and 3500 mm right of middle, each 2500 mm (five
                    // rows) tall, split the table into a 2100 mm label column and a 1400 mm value
                    // column.
                    var lineL = document.Create.NewDetailCurve(view, Line.CreateBound(middle, new XYZ(middle.X, middle.Y - disY * 5, middle.Z)));
                    var lineLR = document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(middle.X + 2100 / 304.8, middle.Y, middle.Z), new XYZ(middle.X + 2100 / 304.8, middle.Y - disY * 5, middle.Z)));
                    var lineLMax = document.Create.NewDetailCurve(view, Line.CreateBound(new XYZ(DYMax, middle.Y, middle.Z), new XYZ(DYMax, middle.Y - disY * 5, middle.Z)));
                    lineL.LineStyle = this.lineStyle;
                    lineLR.LineStyle = this.lineStyle;
                    lineLMax.LineStyle = this.lineStyle;
                    groupIds.Add(lineL.Id);
                    groupIds.Add(lineLR.Id);
                    groupIds.Add(lineLMax.Id);
                    Dictionary<string, string> duo = new Dictionary<string, string>();
                    // With no rooms, as for a whole compartment or a cut half, sumArea becomes the
                    // new region's own computed area in ㎡.
                    if (rooms == null)
                    {
                        sumArea = Math.Round(UnitUtils.ConvertFromInternalUnits(filledRegion.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble(), DisplayUnitType.DUT_SQUARE_METERS), 2);
                    }
                    // Four data rows follow the header: area, exhaust type (always 机排), height and
                    // volume.
                    duo.Add("面积(m)²", sumArea + "");
                    duo.Add("排烟形式", "机排");
                    duo.Add("净高高度(m)", elevation + ""); 
                    duo.Add("排烟量(m³/h)", airVolume + "");
                    // Labels start 80 mm right of and 80 mm below the table's top-left corner;
                    // values start 80 mm right of the column line at 2100 mm.
                    var yC = middle.Y - 80 / 304.8;
                    var xC = middle.X + 80 / 304.8;
                    var DXMax = middle.X + 2180 / 304.8;
                    var cl = new FilteredElementCollector(document);
                    var textNoteTypes = cl.OfClass(typeof(TextNoteType)).ToList();
                    var textNoteTypeFirst = textNoteTypes.Find(x => x.Name.Equals("DF_Smoke_Space_String_TextType")) as TextNoteType;
                    var textNoteTypeNum = textNoteTypes.Find(x => x.Name.Equals("DF_Smoke_Space_Num_TextType")) as TextNoteType;

                    var textNoteTypeFh = textNoteTypes.Find(x => x.Name.Equals("DF_SmokeBay_Name")) as TextNoteType;
                    // A missing text type is duplicated from the first TextNoteType found and set
                    // to 2.5 mm text in 宋体. Labels use DF_Smoke_Space_String_TextType, values use
                    // DF_Smoke_Space_Num_TextType, and the zone name uses DF_SmokeBay_Name.
                    if (textNoteTypeFirst == null)
                    {
                        var fisrtT = textNoteTypes.FirstOrDefault() as TextNoteType;
                        textNoteTypeFirst = fisrtT.Duplicate("DF_Smoke_Space_String_TextType") as TextNoteType;
                        textNoteTypeFirst.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(2.5 / 304.8);//文字大小
                        textNoteTypeFirst.get_Parameter(BuiltInParameter.TEXT_FONT).Set("宋体");//字体
                        textNoteTypeFirst.get_Parameter(((BuiltInParameter)(-1006314))).Set(1);
                    }
                    if (textNoteTypeNum == null)
                    {
                        var fisrtT = textNoteTypes.FirstOrDefault() as TextNoteType;
                        textNoteTypeNum = fisrtT.Duplicate("DF_Smoke_Space_Num_TextType") as TextNoteType;
                        textNoteTypeNum.get_Parameter(((BuiltInParameter)(-1006304))).Set(16711808);//颜色
                        textNoteTypeNum.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(2.5 / 304.8);//文字大小
                        textNoteTypeNum.get_Parameter(BuiltInParameter.TEXT_FONT).Set("宋体");//字体
                        textNoteTypeNum.get_Parameter(((BuiltInParameter)(-1006314))).Set(1);
                    }
                    if (textNoteTypeFh == null)
                    {
                        var fisrtT = textNoteTypes.FirstOrDefault() as TextNoteType;
                        textNoteTypeFh = fisrtT.Duplicate("DF_SmokeBay_Name") as TextNoteType;
                        textNoteTypeFh.get_Parameter(((BuiltInParameter)(-1006304))).Set(16711808);//颜色
                        textNoteTypeFh.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(2.5 / 304.8);//文字大小
                        textNoteTypeFh.get_Parameter(BuiltInParameter.TEXT_FONT).Set("宋体");//字体
                        textNoteTypeFh.get_Parameter(((BuiltInParameter)(-1006314))).Set(1);
                    }
                    // The header row shows 防烟分区 and the zone name. The name note uses
                    // DF_SmokeBay_Name, the name GetLastName matches when it picks the next
                    // number.
                    var txtFirst = TextNote.Create(document, view.Id, new XYZ(xC, yC, middle.Z), "防烟分区", textNoteTypeFirst.Id);
                    var txtName = TextNote.Create(document, view.Id, new XYZ(DXMax, yC, middle.Z), smokeBayName, textNoteTypeFh.Id);
                    groupIds.Add(txtFirst.Id);
                    groupIds.Add(txtName.Id);
                    // Each data row sits 500 mm below the one before, in line with the table
                    // lines.
                    foreach (var item in duo)
                    {
                        yC -= disY;
                        TextNote txt = TextNote.Create(document, view.Id, new XYZ(xC, yC, middle.Z), item.Key, textNoteTypeFirst.Id);
                        TextNote txt2 = TextNote.Create(document, view.Id, new XYZ(DXMax, yC, middle.Z), item.Value, textNoteTypeNum.Id);
                        groupIds.Add(txt.Id);
                        groupIds.Add(txt2.Id);
                    }

                }
                catch (Exception e)
                {
                }
                RevitWarSall.HandleError(tran);
                tran.Commit();
            }
            // The label lines and texts are grouped, and the group type gets the region type's
            // name so DeleteMethod can find it. The group is then moved so its location point
            // lands on middle, keeping its own Z.
            using (var tran = new Transaction(document, "createGp"))
            {
                tran.Start();
                RevitWarSall.HandleError(tran);
                var group = document.Create.NewGroup(groupIds);
                group.GroupType.Name = filledRegionTypeName;
                var groupCurve = (group.Location as LocationPoint).Point;
                if (middle != null)
                {
                    middle = new XYZ(middle.X, middle.Y, groupCurve.Z);
                    ElementTransformUtils.MoveElement(document, group.Id, middle.Subtract(groupCurve));
                }
                tran.Commit();
            }
        }

        /// <summary>
        /// 获取所有防火分区
        /// </summary>
        /// <param name="view"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<T> GetAllFireZoneByView<T>(View view, Document doc = null) where T : Element
        {
            // A null view gives null, which Create treats like an empty result. Elements are
            // collected from that view only, using the document field; doc is used only to read
            // each filled region's type.
            if (view != null)
            {

                var t = new FilteredElementCollector(document, view.Id);
                var areaFilter = new AreaFilter();
                // Areas must pass AreaFilter, have a location and a name containing 防火. Filled
                // regions must have a type whose name contains 防火. Any other T is matched by its
                // instance name.
                if (typeof(T) == typeof(Area))
                {
                    return t.WherePasses(areaFilter).Where(x => x.Location != null && x.Name.Contains("防火")).Cast<T>().ToList();

                }
                else if (typeof(T) == typeof(FilledRegion))
                {

                    return t.OfClass(typeof(T)).Where(x => doc.GetElement((x as FilledRegion).GetTypeId()).Name.Contains("防火")).Cast<T>().ToList();
                }
                else
                {
                    return t.OfClass(typeof(T)).Where(x => x.Location != null && x.Name.Contains("防火")).Cast<T>().ToList();
                }
            }
            return null;
        }
        /// <summary>
        /// 获取防烟分区最新名字
        /// </summary>
        /// <returns></returns>
        public string GetLastName()
        {
            // Proposes the next zone name from the existing name notes. If every note's text is an
            // integer, the result is the largest plus one; for example, 1, 2 and 5 give 6. With no
            // notes the result is 1.
            string name = "";
            var cl = new FilteredElementCollector(document);
            // Text notes are matched where Name equals DF_SmokeBay_Name, the name of the text type
            // used for zone name notes.
            var textNotes = cl.OfClass(typeof(TextNote)).Where(x => "DF_SmokeBay_Name".Equals(x.Name)).Cast<TextNote>();
            if (textNotes.Count() > 0)
            {
                try
                {
                    var cortedString = textNotes.ToList().ConvertAll(x => Convert.ToInt32(x.Text)).OrderByDescending(x => x);
                    name = (cortedString.FirstOrDefault() + 1) + "";
                }
                catch (Exception e)
                {
                    // When any text is not an integer, Convert.ToInt32 throws. The name then
                    // becomes the first of 1, 12, 123 and so on that no note already uses.
                    var cortedString = textNotes.ToList().ConvertAll(x => x.Text);
                    name = "1";
                    int index = 1;
                    while (cortedString.Contains(name))
                    {
                        index += 1;
                        name = name + index;
                    }

                }
            }
            else
            {
                name = "1";
            }
            return name;
        }
        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
            // Entry point. It reads the name from the form, refuses a name already in use, and
            // requires a floor plan whose name contains 防排烟. It then finds the compartment plan
            // and regions before queuing a pick handler.
            if (smokePreventionZoneCreateFormData == null)
            {
                TaskDialog.Show("提示", "窗体数据未得到");
            }
            else
            {
                smokeBayName = smokePreventionZoneCreateFormData.SmokeName;
                var cl = new FilteredElementCollector(document);
                // A name is taken when any filled region's comment equals 防烟分区名: plus the name,
                // the value FilledRegionCreate writes.
                var textNotes = cl.OfClass(typeof(FilledRegion)).Where(x => (string.Concat("防烟分区名:", smokeBayName)).Equals(x.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString()));
                if (textNotes.Count() > 0)
                {
                    TaskDialog.Show("提示", "与项目中其它分区名重复请重新输入");
                }
                else if (document.ActiveView.ViewType != ViewType.FloorPlan || document.ActiveView.ViewType == ViewType.FloorPlan && !document.ActiveView.Name.Contains("防排烟"))
                {
                    TaskDialog.Show("提示", "请切换到防排烟楼层平面进行操作");
                }
                else
                {
                    try
                    {
                        viewPlan = document.ActiveView as ViewPlan;
                        //获取防火分区视图
                        var cl1=new FilteredElementCollector(document);
                        // The compartment plan is the first area plan whose name contains 防火 and
                        // whose level matches the current plan's level. Without it, or without
                        // compartment regions in it, the user is told and nothing is queued.
                        fhViewPlan = cl1.OfClass(typeof(ViewPlan)).Where(x => (x as ViewPlan).ViewType == ViewType.AreaPlan && x.Name.Contains("防火") && (x as ViewPlan).GenLevel != null && (x as ViewPlan).GenLevel.Id == viewPlan.GenLevel.Id).FirstOrDefault() as ViewPlan;
                        if (fhViewPlan == null)
                        {
                            TaskDialog.Show("提示", "你好没有找到该视图的防火分区面积视图，请先创建防火分区面积视图！");
                            return;
                        }
                        else
                        {
                            filledRegions = GetAllFireZoneByView<FilledRegion>(fhViewPlan,document);
                            if (filledRegions == null || (filledRegions != null && filledRegions.Count < 1))
                            {
                                TaskDialog.Show("提示", "你好在防火分区视图中没有找到防火分区，请先划分防火分区！");
                                return;
                            }
                        }
                        // The compartment plan is made active so it is open. Every open view other
                        // than the smoke plan and the compartment plan is then closed, leaving
                        // those two for tiling.
                        uIDocument.ActiveView = fhViewPlan;
                        var hr = new List<UIView>();
                        using (Transaction transaction = new Transaction(document, "close"))
                        {
                            transaction.Start();
                            foreach (var item in uIDocument.GetOpenUIViews())
                            {
                                if (item.ViewId == viewPlan.Id || item.ViewId == fhViewPlan.Id)
                                {
                                    hr.Add(item);
                                }
                                else
                                    item.Close();
                            }
                            transaction.Commit();
                        }
                        var place = smokePreventionZoneCreateFormData.Place;
                        // Place 地上或地下室 leads to picking rooms in the smoke plan (floorUpOrDown);
                        // any other place leads to picking a compartment in the compartment plan
                        // (CarportZoneCreate). The views are tiled and zoomed, and the chosen
                        // handler replaces any earlier one on the external event. The handler runs
                        // when Revit raises the event, not inside this call.
                        if ("地上或地下室".Equals(place))
                        {
                            uIDocument.ActiveView = viewPlan;
                            commandData.Application.PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.TileViews));
                            hr.ForEach(x => x.ZoomToFit());
                            externalEvent.ClearExecutedDelegate();
                            externalEvent.ExecutedDelegate += new ExecutedDelegate(floorUpOrDown);
                            //http://help.autodesk.com/view/RVT/2017/CHS/?guid=GUID-1F901395-D26B-43A0-9DB7-B9AE3ACB84FE
                            externalEvent.TriggerExecute();
                        }
                        else
                        {
                            uIDocument.ActiveView = fhViewPlan;
                            commandData.Application.PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.TileViews));
                            hr.ForEach(x => x.ZoomToFit());
                            externalEvent.ClearExecutedDelegate();
                            externalEvent.ExecutedDelegate += new ExecutedDelegate(CarportZoneCreate);
                            //http://help.autodesk.com/view/RVT/2017/CHS/?guid=GUID-1F901395-D26B-43A0-9DB7-B9AE3ACB84FE
                            externalEvent.TriggerExecute();
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }

            }
        }
        /// <summary>
        /// 防火分区名称过滤
        /// </summary>
        class AreaFilterClass : ISelectionFilter
        {
            // 新建AreaFilterClass方法
            public bool AllowElement(Element elem)
            {
                //按名称查找防火分区
                if (elem is FilledRegion)
                {
                    // Any filled region can be picked, whatever its name; other elements are
                    // refused.
                    return true;
                }
                return false;
            }
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        };
        /// <summary>
        /// Takes a whole compartment of up to 2000 ㎡ as one zone, or cuts the compartment, or an
        /// existing zone in it, in two along the line between two picked boundary points. In the
        /// cut case it places a smoke screen along the cut.
        /// </summary>
        public void CarportZoneCreate()
        {
            try
            {
                #region 第一次拾取防火分区
                Reference reference = null;
                // The pick is limited to filled regions. The picked region becomes
                // filledRegionSpace, so every zone made here records it as its compartment.
                reference = uIDocument.Selection.PickObject(ObjectType.Element, new AreaFilterClass(), "请在防火分区视图中点击一个防火分区以用来拾取防火分区边线");

                FilledRegion area = document.GetElement(reference) as FilledRegion;
                filledRegionSpace = area;
                // Storey height follows the same rule as in floorUpOrDown but uses the smoke
                // plan's level: the next level up, else the level below, else the level's own
                // elevation, in metres to 0.1.
                var cortedLevels = (JtLevel.GetLevels(document).OrderBy(x => (x as Level).Elevation)).ToList();
                var levelT = cortedLevels.Find(x => x.Id == viewPlan.GenLevel.Id);
                var levelIndex = cortedLevels.IndexOf(levelT);
                var count1 = cortedLevels.Count;
                if (levelIndex + 1 != count1)
                {
                    var nextEle = cortedLevels.ElementAt(levelIndex + 1);
                    var nextElevation = UnitUtils.ConvertFromInternalUnits((nextEle as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                    var nowElevation = UnitUtils.ConvertFromInternalUnits((levelT as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                    elevation = Math.Round(nextElevation - nowElevation, 1);
                }
                else
                {
                    if (count1 > 1)
                    {
                        var nextEle = cortedLevels.ElementAt(levelIndex - 1);
                        var nextElevation = UnitUtils.ConvertFromInternalUnits((nextEle as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                        var nowElevation = UnitUtils.ConvertFromInternalUnits((levelT as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                        elevation = Math.Round(nowElevation - nextElevation, 1);
                    }
                    else
                    {
                        elevation = Math.Round(UnitUtils.ConvertFromInternalUnits((levelT as Level).Elevation, DisplayUnitType.DUT_MILLIMETERS) / 1000, 1);
                    }
                }

                double airVolume = 0;

                // Fixed exhaust volume by height: 30000 m³/h up to 3.0 m, then 1500 more for each
                // further one-metre band up to 9.0 m, and 40500 above 9.0 m. For example, 4.5 m
                // falls in the band over 4.0 to 5.0 m and gets 33000.
                if (elevation <= 3.0)
                {
                    //30,000
                    airVolume = 30000;
                }
                else if (elevation > 3.0 && elevation <= 4.0)
                {
                    //31500
                    airVolume = 31500;
                }
                else if (elevation > 4.0 && elevation <= 5.0)
                {
                    //33000
                    airVolume = 33000;
                }
                else if (elevation > 5.0 && elevation <= 6.0)
                {
                    //34500
                    airVolume = 34500;
                }
                else if (elevation > 6.0 && elevation <= 7.0)
                {
                    //36000
                    airVolume = 36000;
                }
                else if (elevation > 7.0 && elevation <= 8.0)
                {
                    //37500
                    airVolume = 37500;
                }
                else if (elevation > 8.0 && elevation <= 9.0)
                {
                    //39000
                    airVolume = 39000;
                }
                else if (elevation > 9.0)
                {
                    //40500
                    airVolume = 40500;
                }
                // Compartment area, converted from square feet to ㎡. At 2000 ㎡ or less the user
                // may make one zone from the whole compartment.
                double areaD = UnitUtils.ConvertFromInternalUnits(area.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble(), DisplayUnitType.DUT_SQUARE_METERS);//防火分区面积

                //小于2000的直接创建
                if (areaD <= 2000)
                {
                    TaskDialog taskDialog = new TaskDialog("提示");
                    taskDialog.MainContent = "防火分区面积<=2000㎡,是否直接创建防烟分区？";
                    taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "直接创建防烟分区");
                    taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "划分后再创建");
                    TaskDialogResult tResult = taskDialog.Show();
                    if (tResult == TaskDialogResult.CommandLink1)
                    {
                        // The compartment region's own loops become the zone. No rooms are passed,
                        // so FilledRegionCreate takes the area from the new region and draws the
                        // outline itself when outDetails is null.
                        List<CurveLoop> curveLoops = new List<CurveLoop>();
                        //转化防烟分区面域
                        foreach (var item in area.GetBoundaries())
                        {
                            var curveLoop = item;
                            curveLoops.Add(curveLoop);
                        }
                        FilledRegionCreate(curveLoops, airVolume, viewPlan);
                        DeleteDetail();
                        return;
                    }
                }
                #endregion
                #region 第二次划分防火分区

                // The boundary to cut is that of the compartment's area in the area plan: the area
                // whose point lies in the picked region.
                Area fireZone = GetAllFireZoneByView<Area>(fhViewPlan).FirstOrDefault(x => area.GetBoundaries().Any(b => IsInPolygon((x.Location as LocationPoint).Point, b.ToList())));
                // All segments of the compartment area's boundary, from every loop, form the pool
                // that the cut walks below draw from.
                List<BoundarySegment> boundarySegments = fireZone.GetBoundarySegments(new SpatialElementBoundaryOptions()).SelectMany(x => x).ToList();
                var areaModelLineFilter = new AreaModelLineFilter();
                // The pick filter is given the ids of model curves bounding that area and the full
                // list of segments; AreaModelLineFilter decides what may be picked.
                areaModelLineFilter.appointAreaLineIds = boundarySegments.Where(x => x.ElementId != null && x.ElementId != ElementId.InvalidElementId && document.GetElement(x.ElementId) is ModelCurve).Select(x => x.ElementId).ToList();
                areaModelLineFilter.boundarySegments = boundarySegments;
                // Two point picks on boundary lines give the ends of the cut; their GlobalPoint
                // values are where the cut line starts and ends.
                Reference reference12 = uIDocument.Selection.PickObject(ObjectType.PointOnElement, areaModelLineFilter, "请选择防火分区面积边界第一根线的点");
                Reference reference22 = uIDocument.Selection.PickObject(ObjectType.PointOnElement, areaModelLineFilter, "请选择防火分区面积边界第二根线的点来划分防火分区");
                var cl1 = new FilteredElementCollector(document, viewPlan.Id);
                // Existing smoke zones in the smoke plan that belong to this compartment: their
                // type name contains DF-防烟分区 and their 所属防火分区 value equals the picked region's
                // Name. With none, the compartment boundary is cut; otherwise the zone under the
                // cut is.
                var fillRegions2 = cl1.OfClass(typeof(FilledRegion)).Where(x => (document.GetElement((x as FilledRegion).GetTypeId()) as FilledRegionType).Name.Contains("DF-防烟分区") && x.LookupParameter("所属防火分区") != null && x.LookupParameter("所属防火分区").AsString().Equals(area.Name)).Cast<FilledRegion>();

                using (TransactionGroup transactionGroup = new TransactionGroup(document, "tg"))
                {
                    transactionGroup.Start();
                    using (var tran = new Transaction(document, "tran"))
                    {
                        #region 设置线条


                        // This inner transaction only makes sure the green line style exists and
                        // stores it for the label table; later steps run their own transactions
                        // inside the group.
                        tran.Start();
                        var categoryLine = document.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                        //线名
                        var lineName = "DF_Smoke_Space_Line";
                        if (!categoryLine.SubCategories.Contains(lineName))
                        {
                            var subCategory = document.Settings.Categories.NewSubcategory(categoryLine, lineName);
                            subCategory.LineColor = new Color(0, 255, 0);
                        }
                        var cg = new FilteredElementCollector(document);
                        lineStyle = cg.OfClass(typeof(GraphicsStyle)).First(x => lineName.Equals((x as GraphicsStyle).GraphicsStyleCategory.Name)) as GraphicsStyle;

                        tran.Commit();
                        #endregion

                        #region 创建防火分区之内的
                        if (fillRegions2.Count() < 1)
                        {
                            List<List<CurveLoop>> allCurveLoops = new List<List<CurveLoop>>();
                            var p1 = reference12.GlobalPoint;
                            BoundarySegment editAreaLines = null;
                            // Finds the boundary segment under the first pick. A model line can
                            // give several segments; in that case the one whose projection of the
                            // point lies within 0.1 ft is used.
                            var editLine = boundarySegments.Where(x => x.ElementId != null && x.ElementId == reference12.ElementId);
                            if (editLine.Count() == 1)
                            {
                                editAreaLines = editLine.FirstOrDefault();
                            }
                            else
                            {
                                foreach (var item in editLine)
                                {
                                    var cvTemp = item.GetCurve();
                                    var p3 = cvTemp.Project(p1).XYZPoint;
                                    if (p3.DistanceTo(p1) <= 0.1)
                                    {
                                        editAreaLines = item;
                                        break;
                                    }
                                }
                            }
                            // The second pick's segment is found the same way and marks where each
                            // walk stops.
                            var p2 = reference22.GlobalPoint;
                            BoundarySegment endWhile = null;
                            var endLine = boundarySegments.Where(x => x.ElementId != null && x.ElementId == reference22.ElementId);
                            if (endLine.Count() == 1)
                            {
                                endWhile = endLine.FirstOrDefault();
                            }
                            else
                            {
                                foreach (var item in endLine)
                                {
                                    var cvTemp = item.GetCurve();
                                    var p3 = cvTemp.Project(reference22.GlobalPoint).XYZPoint;
                                    if (p3.DistanceTo(reference22.GlobalPoint) <= 0.1)
                                    {
                                        endWhile = item;
                                        break;
                                    }
                                }
                            }

                            #region 第一组

                            // First loop: from the first pick along its segment to that segment's
                            // start, then around the boundary. Each step takes a remaining segment
                            // with an end within 0.1 ft of the current point and adds a straight
                            // line from that point to the segment's other end, so arcs become
                            // chords. Used segments leave the pool, so the second walk cannot go
                            // back this way.
                            var curveLoop1 = new CurveLoop();

                            var editCurve = editAreaLines.GetCurve();
                            if (editCurve.GetEndPoint(0).DistanceTo(p1) > 0.1)
                            {
                                curveLoop1.Append(Line.CreateBound(p1, editCurve.GetEndPoint(0)));
                                p1 = editCurve.GetEndPoint(0);
                            }

                            // The first picked segment leaves the pool before either walk, so
                            // neither walk steps back onto it.
                            boundarySegments.Remove(editAreaLines);
                            var ccl1 = editAreaLines;
                            while (ccl1 != null)
                            {
                                ccl1 = null;
                                Curve newCurve = null;
                                foreach (var item in boundarySegments)
                                {

                                    newCurve = item.GetCurve();

                                    if (newCurve.GetEndPoint(0).DistanceTo(p1) <= 0.1)
                                    {
                                        newCurve = Line.CreateBound(p1, newCurve.GetEndPoint(1));
                                        p1 = newCurve.GetEndPoint(1);
                                        ccl1 = item;
                                        break;
                                    }
                                    else if (newCurve.GetEndPoint(1).DistanceTo(p1) <= 0.1)
                                    {
                                        newCurve = Line.CreateBound(p1, newCurve.GetEndPoint(0));
                                        p1 = newCurve.GetEndPoint(1);
                                        ccl1 = item;
                                        break;
                                    }
                                }
                                if (ccl1 != null)
                                {
                                    // Reaching the second picked segment ends the walk. p1 is set
                                    // back to the end the walk arrived at, and a line runs from
                                    // there to the second pick unless the two are within 0.1 ft.
                                    if (ccl1 == endWhile)
                                    {
                                        if (p1.DistanceTo(newCurve.GetEndPoint(0)) <= 0.1)
                                        {
                                            p1 = newCurve.GetEndPoint(1);
                                        }
                                        else
                                        {
                                            p1 = newCurve.GetEndPoint(0);
                                        }
                                        if (reference22.GlobalPoint.DistanceTo(p1) >= 0.1)
                                        {
                                            curveLoop1.Append(Line.CreateBound(p1, reference22.GlobalPoint));
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        var remove = ccl1 != null ? (boundarySegments.Remove(ccl1)) : false;
                                        curveLoop1.Append(newCurve);
                                    }
                                }
                            }
                            // The cut line from the second pick back to the first closes this
                            // loop. It also closes the second loop, which ends at the second pick
                            // too.
                            var ced = Line.CreateBound(reference22.GlobalPoint, reference12.GlobalPoint);
                            curveLoop1.Append(ced);
                            allCurveLoops.Add(new List<CurveLoop>() { curveLoop1 });
                            #endregion

                            #region 第二组
                            // Second loop: from the first pick to the other end of its segment,
                            // then the same walk the other way round. The second picked segment
                            // stays in the pool, so this walk can reach it as well.
                            p1 = reference12.GlobalPoint;
                            var curveLoop23 = new CurveLoop();
                            if (editCurve.GetEndPoint(1).DistanceTo(p1) > 0.1)
                            {
                                curveLoop23.Append(Line.CreateBound(p1, editCurve.GetEndPoint(1)));
                                p1 = editCurve.GetEndPoint(1);
                            }
                            ccl1 = editAreaLines;
                            while (ccl1 != null)
                            {
                                ccl1 = null;
                                Curve newCurve = null;
                                foreach (var item in boundarySegments)
                                {

                                    newCurve = item.GetCurve();

                                    if (newCurve.GetEndPoint(0).DistanceTo(p1) <= 0.1)
                                    {
                                        newCurve = Line.CreateBound(p1, newCurve.GetEndPoint(1));
                                        p1 = newCurve.GetEndPoint(1);
                                        ccl1 = item;
                                        break;
                                    }
                                    else if (newCurve.GetEndPoint(1).DistanceTo(p1) <= 0.1)
                                    {
                                        newCurve = Line.CreateBound(p1, newCurve.GetEndPoint(0));
                                        p1 = newCurve.GetEndPoint(1);
                                        ccl1 = item;
                                        break;
                                    }
                                }
                                if (ccl1 != null)
                                {
                                    if (ccl1 == endWhile)
                                    {
                                        if (p1.DistanceTo(newCurve.GetEndPoint(0)) <= 0.1)
                                        {
                                            p1 = newCurve.GetEndPoint(1);
                                        }
                                        else
                                        {
                                            p1 = newCurve.GetEndPoint(0);
                                        }
                                        if (reference22.GlobalPoint.DistanceTo(p1) >= 0.1)
                                        {
                                            curveLoop23.Append(Line.CreateBound(p1, reference22.GlobalPoint));
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        var remove = ccl1 != null ? (boundarySegments.Remove(ccl1)) : false;
                                        curveLoop23.Append(newCurve);
                                    }
                                }
                            }
                            curveLoop23.Append(ced);
                            allCurveLoops.Add(new List<CurveLoop>() { curveLoop23 });
                            #endregion

                            #region 创建DetailCurve
                            // Each list holds one loop. The loop is outlined with detail lines in
                            // the smoke plan, listed in outDetails for FilledRegionCreate, and
                            // made into a region. The outline is then deleted and the next free
                            // name is taken.
                            foreach (var item in allCurveLoops)
                            {
                                outDetails = new List<ElementId>();
                                using (var tran1 = new Transaction(document, "createDetailCurve"))
                                {
                                    tran1.Start();
                                    {
                                        foreach (var itemIn in item[0].ToList())
                                        {
                                            var detailCurve = document.Create.NewDetailCurve(viewPlan, itemIn);
                                            if (detailCurve != null)
                                            {
                                                outDetails.Add(detailCurve.Id);
                                            }
                                        }
                                    }
                                    tran1.Commit();
                                }
                                FilledRegionCreate(item, airVolume, viewPlan);
                                DeleteDetail();
                                // After each region (its temporary outline lines removed) the name
                                // moves to the next free number, so the two halves get consecutive names.
                                smokePreventionZoneCreateFormData.SmokeName = GetLastName();
                                smokeBayName = smokePreventionZoneCreateFormData.SmokeName;
                            }
                            #endregion

                            //生成防烟分区 并删除
                            HangWallL(reference12.GlobalPoint, reference22.GlobalPoint, viewPlan.GenLevel);

                        }
                        #endregion
                        else
                        {
                            // An existing zone is cut instead: the zone whose first loop contains
                            // the midpoint of the two picks. If none does, curvesSave keeps the
                            // last zone's loop while fSave stays null.
                            XYZ roomPoint = (reference12.GlobalPoint + reference22.GlobalPoint) / 2;
                            List<Curve> curvesSave = null;
                            FilledRegion fSave = null;
                            foreach (var item in fillRegions2)
                            {
                                curvesSave = item.GetBoundaries().FirstOrDefault().ToList();
                                if (IsInPolygon(roomPoint, curvesSave))
                                {
                                    fSave = item;
                                    break;
                                }
                            }
                            if (curvesSave != null)
                            {
                                Curve firstCurve = null;
                                Curve endCurve = null;
                                // The picks are brought to the Z of the zone boundary so distances
                                // are measured in plan. The curves that pass within 0.1 ft of each
                                // pick become firstCurve and endCurve.
                                var vectorP1 = curvesSave[0].GetEndPoint(0);
                                var vectorRefer1 = new XYZ(reference12.GlobalPoint.X, reference12.GlobalPoint.Y, vectorP1.Z);
                                var vectorRefer2 = new XYZ(reference22.GlobalPoint.X, reference22.GlobalPoint.Y, vectorP1.Z);
                                foreach (var item in curvesSave)
                                {
                                    var project1 = item.Project(vectorRefer1).XYZPoint;
                                    var project2 = item.Project(reference22.GlobalPoint).XYZPoint;
                                    if (new XYZ(project1.X, project1.Y, vectorRefer1.Z).DistanceTo(vectorRefer1) <= 0.1)
                                    {
                                        firstCurve = item;
                                    }
                                    else if (new XYZ(project2.X, project2.Y, vectorRefer2.Z).DistanceTo(vectorRefer2) <= 0.1)
                                    {
                                        endCurve = item;
                                    }
                                    if (firstCurve != null && endCurve != null)
                                    {
                                        break;
                                    }
                                }
                                // Both loops are built by the same walk as the compartment cut,
                                // run over the zone's curves instead of the area boundary
                                // segments. If either curve is not found, nothing is made.
                                if (firstCurve != null && endCurve != null)
                                {
                                    List<List<CurveLoop>> allCurveLoops = new List<List<CurveLoop>>();
                                    #region 组1
                                    var curveLoop1 = new CurveLoop();
                                    XYZ pn = vectorRefer1;
                                    if (firstCurve.GetEndPoint(0).DistanceTo(vectorRefer1) > 0.1)
                                    {
                                        curveLoop1.Append(Line.CreateBound(pn, firstCurve.GetEndPoint(0)));
                                        pn = firstCurve.GetEndPoint(0);
                                    }
                                    // firstCurve leaves the pool before either walk, as in the
                                    // compartment cut.
                                    curvesSave.Remove(firstCurve);

                                    var myCv = firstCurve;
                                    while (myCv != null)
                                    {
                                        myCv = null;
                                        Curve itemCv = null;
                                        foreach (var item in curvesSave)
                                        {
                                            if (item.GetEndPoint(0).DistanceTo(pn) <= 0.1)
                                            {
                                                itemCv = item;
                                                myCv = Line.CreateBound(pn, item.GetEndPoint(1));
                                                pn = myCv.GetEndPoint(1);
                                                break;
                                            }
                                            else if (item.GetEndPoint(1).DistanceTo(pn) <= 0.1)
                                            {
                                                itemCv = item;
                                                myCv = Line.CreateBound(pn, item.GetEndPoint(0));
                                                pn = myCv.GetEndPoint(1);
                                                break;
                                            }
                                        }
                                        if (myCv != null)
                                        {
                                            if (itemCv == endCurve)
                                            {
                                                if (pn.DistanceTo(endCurve.GetEndPoint(0)) <= 0.1)
                                                {
                                                    pn = endCurve.GetEndPoint(1);
                                                }
                                                else
                                                {
                                                    pn = endCurve.GetEndPoint(0);
                                                }
                                                if (vectorRefer2.DistanceTo(pn) >= 0.1)
                                                {
                                                    curveLoop1.Append(Line.CreateBound(pn, vectorRefer2));
                                                }
                                                break;
                                            }
                                            else
                                            {
                                                var remover = itemCv != null ? curvesSave.Remove(itemCv) : false;
                                                curveLoop1.Append(myCv);
                                            }
                                        }
                                    }

                                    var ced1 = Line.CreateBound(vectorRefer2, vectorRefer1);
                                    curveLoop1.Append(ced1);
                                    allCurveLoops.Add(new List<CurveLoop>() { curveLoop1 });
                                    #endregion

                                    #region 组2
                                    pn = vectorRefer1;
                                    var curveLoop2 = new CurveLoop();
                                    if (firstCurve.GetEndPoint(1).DistanceTo(pn) > 0.1)
                                    {
                                        curveLoop2.Append(Line.CreateBound(pn, firstCurve.GetEndPoint(1)));
                                        pn = firstCurve.GetEndPoint(1);
                                    }
                                    myCv = firstCurve;
                                    while (myCv != null)
                                    {
                                        myCv = null;
                                        Curve itemCv = null;
                                        foreach (var item in curvesSave)
                                        {
                                            if (item.GetEndPoint(0).DistanceTo(pn) <= 0.1)
                                            {
                                                itemCv = item;
                                                myCv = Line.CreateBound(pn, item.GetEndPoint(1));
                                                pn = myCv.GetEndPoint(1);
                                                break;
                                            }
                                            else if (item.GetEndPoint(1).DistanceTo(pn) <= 0.1)
                                            {
                                                itemCv = item;
                                                myCv = Line.CreateBound(pn, item.GetEndPoint(0));
                                                pn = myCv.GetEndPoint(1);
                                                break;
                                            }
                                        }
                                        if (myCv != null)
                                        {
                                            if (itemCv == endCurve)
                                            {
                                                if (pn.DistanceTo(endCurve.GetEndPoint(0)) <= 0.1)
                                                {
                                                    pn = endCurve.GetEndPoint(1);
                                                }
                                                else
                                                {
                                                    pn = endCurve.GetEndPoint(0);
                                                }
                                                if (vectorRefer2.DistanceTo(pn) >= 0.1)
                                                {
                                                    curveLoop2.Append(Line.CreateBound(pn, vectorRefer2));
                                                }
                                                break;
                                            }
                                            else
                                            {
                                                var remover = itemCv != null ? curvesSave.Remove(itemCv) : false;
                                                curveLoop2.Append(myCv);
                                            }
                                        }
                                    }
                                    curveLoop2.Append(ced1);
                                    #endregion

                                    allCurveLoops.Add(new List<CurveLoop>() { curveLoop2 });

                                    // DeleteMethod removes the old zone together with its label
                                    // group before the two halves are made.
                                    DeleteMethod(fSave, viewPlan);

                                    foreach (var item in allCurveLoops)
                                    {
                                        outDetails = new List<ElementId>();
                                        using (var tran1 = new Transaction(document, "createDetailCurve"))
                                        {
                                            tran1.Start();
                                            {
                                                foreach (var itemIn in item[0].ToList())
                                                {
                                                    var detailCurve = document.Create.NewDetailCurve(viewPlan, itemIn);
                                                    if (detailCurve != null)
                                                    {
                                                        outDetails.Add(detailCurve.Id);
                                                    }
                                                }
                                            }
                                            tran1.Commit();
                                        }
                                        FilledRegionCreate(item, airVolume, viewPlan);
                                        DeleteDetail();
                                        smokePreventionZoneCreateFormData.SmokeName = GetLastName();
                                        smokeBayName = smokePreventionZoneCreateFormData.SmokeName;
                                    }
                                    //生成防烟分区 并删除
                                    HangWallL(vectorRefer1, vectorRefer2, viewPlan.GenLevel);

                                }
                            }

                        }


                    }
                    // Assimilating joins every transaction of this run into one undo step. If an
                    // exception skips this call, disposing the unfinished group rolls all of them
                    // back.
                    transactionGroup.Assimilate();
                }
                #endregion

            }
            catch (Exception e)
            {
                // Any failure, including cancelling a pick, ends in this one message.
                TaskDialog.Show("提示","操作异常");
            }
        }
        /// <summary>
        /// 挡烟垂壁
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="level"></param>
        public void HangWallL(XYZ start, XYZ end, Level level)
        {
            // The screen family is loaded from the program folder. When LoadFamily leaves family
            // null, for example because the family is already in the project, the symbol is found
            // by the family name 挡烟垂壁 instead.
            var pathHang = HVACCommonPath.ProgramPath + "/FamilyLib/ceilingScreen/16/挡烟垂壁.rfa";
            Family family = null;
            using (var tran = new Transaction(document, "load"))
            {
                tran.Start();
                document.LoadFamily(pathHang, out family);
                tran.Commit();
            }
           
            FamilySymbol familySymbol = null;
            if (family != null)
            {
                familySymbol = document.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
            }
            else
            {
                var cHW=new FilteredElementCollector(document);
                familySymbol = cHW.OfClass(typeof(FamilySymbol)).Where(x => "挡烟垂壁".Equals((x as FamilySymbol).FamilyName)).FirstOrDefault() as FamilySymbol;//用名字查找
            }
            // Without a symbol, no screen is placed and nothing is reported.
            if (familySymbol == null)
            {
            }
            else
            {
                // A symbol must be active before instances of it can be placed.
                if (!familySymbol.IsActive)
                {
                    using (var tran = new Transaction(document, "Activate"))
                    {
                        tran.Start();
                        familySymbol.Activate();
                        tran.Commit();
                    }
                }
                FamilyInstance limas = null;
                using (var tran = new Transaction(document, "createCeilingScreen"))
                {
                    tran.Start();
                    RevitWarSall.HandleError(tran);
                    // The screen is placed as a line-based instance along the given points on the
                    // given level.
                    limas = document.Create.NewFamilyInstance(Line.CreateBound(start, end), familySymbol, level, StructuralType.NonStructural);
                    var cortedLevels = (JtLevel.GetLevels(document).OrderBy(x => (x as Level).Elevation)).ToList();
                    var levelT = cortedLevels.Find(x => x.Id == level.Id);
                    var levelIndex = cortedLevels.IndexOf(levelT);
                    var count1 = cortedLevels.Count;
                    // Same storey-height rule as elsewhere, but kept in feet and capped at 3000
                    // mm. A 3.6 m storey gives 3000 mm; a 2.8 m storey gives 2800 mm.
                    double elevation = 0;
                    if (levelIndex + 1 != count1)
                    {
                        var nextEle = cortedLevels.ElementAt(levelIndex + 1);
                        var nextElevation = (nextEle as Level).Elevation;
                        var nowElevation = (levelT as Level).Elevation;
                        elevation = nextElevation - nowElevation;
                    }
                    else
                    {
                        if (count1 > 1)
                        {
                            var nextEle = cortedLevels.ElementAt(levelIndex - 1);
                            var nextElevation = (nextEle as Level).Elevation;
                            var nowElevation = (levelT as Level).Elevation;
                            elevation = nowElevation - nextElevation;
                        }
                        else
                        {
                            elevation = (levelT as Level).Elevation;
                        }
                    }
                    if (elevation > 3000 / 304.8)
                    {
                        elevation = 3000 / 304.8;
                    }
                    limas.get_Parameter(((BuiltInParameter)(-1001364))).Set(elevation);//设置挡烟垂壁参数：挡烟垂壁高度

                    tran.Commit();
                }
            }
        }
        /// <summary>
        /// 关闭直接删除详图
        /// </summary>
        public void Cancel()
        {
            // Removes any outline lines still listed in outDetails.
            DeleteDetail();
        }
        /// <summary>
        /// 删除详图
        /// </summary>
        public void DeleteDetail()
        {
            // Every listed id is deleted in one transaction, each inside its own try so one
            // failure does not stop the rest. Nothing happens when the list is null.
            if (outDetails != null)
            {
                using (var tran = new Transaction(document, "delete"))
                {
                    tran.Start();
                    foreach (var item in outDetails)
                    {
                        try
                        {
                            if (item != ElementId.InvalidElementId || document.GetElement(item) != null) 
                            {
                                document.Delete(item);
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    tran.Commit();
                }
                // The deleted lines are forgotten, so a later direct zone draws its own outline.
                outDetails = null;
            }
        }
        /// <summary>
        /// 获取随机颜色
        /// </summary>
        /// <returns></returns>
        public Color GetRandomColor()
        {
            // Two generators are seeded from the clock with a sleep of 0 to 49 ms between them, so
            // their seeds usually differ. Red and green are random from 0 to 255, and blue is 400
            // minus their sum, kept within 0 to 255. For example, 100 and 50 give 250, 200 and 250
            // give 0, and 10 and 20 give 255.
            Random RandomNum_First = new Random((int)DateTime.Now.Ticks);
            Thread.Sleep(RandomNum_First.Next(50));
            Random RandomNum_Sencond = new Random((int)DateTime.Now.Ticks);
            int int_Red = RandomNum_First.Next(256);
            int int_Green = RandomNum_Sencond.Next(256);
            int int_Blue = (int_Red + int_Green > 400) ? 0 : 400 - int_Red - int_Green;
            int_Blue = (int_Blue > 255) ? 255 : int_Blue;
            Color color = new Color((byte)int_Red, (byte)int_Green, (byte)int_Blue);
            return color;
        }
        public void test()
        {
            var cl = new FilteredElementCollector(document);
            View3D view = cl.OfClass(typeof(View3D)).FirstOrDefault() as View3D; // Get the first 3D view in the model
            ReferenceIntersector refIntersector = new ReferenceIntersector(allIds2, FindReferenceTarget.Element, view);//模型图元有可能出现不显示情况
            refIntersector.SetFilter(new Autodesk.Revit.DB.Architecture.RoomFilter());
            List<ElementId> outDetails = new List<ElementId>();
            DetailCurve detailCurve = document.GetElement(uIDocument.Selection.PickObject(ObjectType.Element)) as DetailCurve;
            Curve curveDetail = JtElement.GetCurve(detailCurve);
            XYZ pointCenter = curveDetail.Evaluate(0.5, true);
            Curve curveOffset = curveDetail.CreateOffset(1.0, XYZ.BasisZ);
            XYZ intersect = curveOffset.Project(pointCenter).XYZPoint;
            XYZ directionZ = pointCenter.Subtract(intersect).Normalize();
            var references = refIntersector.Find(pointCenter, directionZ);
            if (references.Count == 0)
            {
            }
            else
            {
                 directionZ = -pointCenter.Subtract(intersect).Normalize();
                references = refIntersector.Find(pointCenter, directionZ);
                if (references.Count == 0)
                {
                }
                else
                {
                }
            }
        }
        /// <summary>
        /// 判断点是否在多边形之内
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public bool IsInPolygon(XYZ checkPoint, List<Curve> curves)
        {
            // The polygon's corners are the curves' distinct endpoints in first-seen order. The
            // curves must therefore follow each other round the loop, and arcs count as straight
            // edges between their ends.
            List<XYZ> cornerLst = new List<XYZ>();
            foreach (var item in curves)
            {
                if (!cornerLst.Contains(item.GetEndPoint(0))) cornerLst.Add(item.GetEndPoint(0));
                if (!cornerLst.Contains(item.GetEndPoint(1))) cornerLst.Add(item.GetEndPoint(1));
            }
            
            bool inside = false;
            // 这个类将决定一个点是否在多边形内部  
            int polygonCornerCount = cornerLst.Count;
            XYZ p1, p2;
            // Crossing test in plan, using X and Y only. Each edge from corner j to corner i that
            // spans the point's Y flips inside when it lies to the right of the point, as the sign
            // of a cross product decides; an odd count means inside. For example, in the square
            // (0,0),(10,0),(10,10),(0,10), the point (5,5) is crossed only by the edge at X=10, so
            // it is inside.
            for (int i = 0, j = polygonCornerCount - 1; i < polygonCornerCount; j = i, i++)
            {
                p1 = cornerLst[i];
                p2 = cornerLst[j];
                if (checkPoint.Y < p2.Y)
                {
                    if (p1.Y <= checkPoint.Y)
                        if ((checkPoint.Y - p1.Y) * (p2.X - p1.X) > (checkPoint.X - p1.X) * (p2.Y - p1.Y))
                            inside = !inside;
                }
                else if (checkPoint.Y < p1.Y)
                    if ((checkPoint.Y - p1.Y) * (p2.X - p1.X) < (checkPoint.X - p1.X) * (p2.Y - p1.Y))
                        inside = !inside;
            }
            return inside;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="filledRegion"></param>
        /// <param name="view"></param>
        public void DeleteMethod(FilledRegion filledRegion, View view)
        {
            // Looks in the view for the region's label group. The region's bounding box is grown
            // by 2 ft in plan and 5 ft in height, and the first group meeting that box whose name
            // equals the region type name is taken. Only when such a group is found are the group
            // and the region deleted together.
            var minBox = filledRegion.get_BoundingBox(view);
            XYZ maxPoint = new XYZ(minBox.Max.X + 2, minBox.Max.Y + 2, minBox.Max.Z + 5);
            XYZ minPoint = new XYZ(minBox.Min.X - 2, minBox.Min.Y - 2, minBox.Min.Z - 5);
            var intersects = new BoundingBoxIntersectsFilter(new Outline(minPoint, maxPoint));
            var cl = new FilteredElementCollector(document, view.Id);
            var filledRegionType = document.GetElement(filledRegion.GetTypeId()) as FilledRegionType;
            Group group = cl.WherePasses(intersects).FirstOrDefault(x => x is Group && x.Name.Equals(filledRegionType.Name)) as Group;
            if (group != null)
            {
                using (Transaction trans2 = new Transaction(document, "deleteGp"))
                {
                    trans2.Start();
                    document.Delete(group.Id);
                    if (filledRegion != null)
                    {
                        document.Delete(filledRegion.Id);
                    }
                    trans2.Commit();
                }

            }
        }
        /// <summary>
        /// 房间类
        /// </summary>
        class RoomEntity
        {
            private ElementId roomId;
            private List<Curve> curves;
            private List<ElementId> elementIds;

            public ElementId RoomId
            {
                get { return roomId; }
                set { roomId = value; }
            }
            public List<Curve> Curves
            {
                get { return curves; }
                set { curves = value; }
            }

            public List<ElementId> ElementIds
            {
                get { return elementIds; }
                set { elementIds = value; }
            }
        }
        /// <summary>
        ///  房间选择限制
        /// </summary>
        class RoomFilter2 : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                // Only rooms can be picked; AllowReference accepts every reference.
                if (elem is Room)
                {
                    return true;
                }
                return false;
            }
            //新建AllowReference方法
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        };
        /// <summary>
        ///  选择模型线过滤
        /// </summary>
        class AreaModelLineFilter : ISelectionFilter
        {
            /// <summary>
            /// CarportZoneCreate fills both lists before the picks: the ids of model curves
            /// bounding the compartment area, and all of its boundary segments.
            /// </summary>
            public List<ElementId> appointAreaLineIds = new List<ElementId>();
            public List<BoundarySegment> boundarySegments = new List<BoundarySegment>();
            public bool AllowElement(Element elem)
            {
                // Accepts model lines of the first category id shown that are in
                // appointAreaLineIds, and family instances of the second category id shown.
                if ((elem is ModelLine && (elem as ModelLine).Category.Id.IntegerValue == -2000079 && appointAreaLineIds.Contains(elem.Id))
                    || (elem is FamilyInstance && elem.Category.Id.IntegerValue == -2000151))
                {
                    if (elem is ModelLine)
                    {
                        // A model line that bounds exactly one segment is refused when it is more
                        // than five times that segment's length. For example, a 20 ft line
                        // bounding a 3 ft segment has a ratio of 6.7 and is refused.
                        var bs = boundarySegments.Where(x => x.ElementId != null && x.ElementId == elem.Id);
                        if (bs.Count() == 1)
                        {
                            var lengL = JtElement.GetCurve(elem).Length;
                            var curv = bs.FirstOrDefault().GetCurve();
                            if (lengL > curv.Length && lengL / curv.Length > 5)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        };
    }
}
