/*
 * Extension helpers for Revit elements that find overlapping elements by bounding box, read a
 * floor's top-face boundary loops, offset curve loops and measure an area by placing temporary
 * rooms. GetFloorCurveLoop underlies ModelCurveOfFloorBoundary, which feeds GetFloorViaOffset.
 * That method offsets the outline with CreateViaOffset and draws room boundary lines, then moves
 * them. It drops two rooms on either side of a horizontal edge and keeps the first positive area
 * before deleting the lines and rooms. CreateRoomByCurveLoop repeats the room step for given
 * curves but rolls its transaction back. Lengths and areas are in Revit's internal feet units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObnoRex.RevitCommon.ExpansionModule;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Architecture = Autodesk.Revit.DB.Architecture;

namespace ObnoRex.Calculation.Method.Elements
{
    public static class ElementUtils
    {
        /// <summary>
        /// Returns non-type elements of the given category whose bounding box meets this element's
        /// bounding box taken in the document's active view. The test is box against box, so
        /// elements whose boxes overlap count even when their geometry does not touch. The source
        /// element is removed by Id unless contain is true, and it can only appear at all when it
        /// belongs to the searched category.
        /// </summary>
        public static List<Element> GetIntersectElements(this Element element, BuiltInCategory category,bool contain = false)
        {
            List<Element> elements = new List<Element>();
            Document document = element.Document;
            BoundingBoxXYZ elementBounding = element.get_BoundingBox(document.ActiveView);
            var outline = new Outline(elementBounding.Min, elementBounding.Max); //等同于偏移量有误差，直接使用了boundingBox中的坐标。
            var bbfilter = new BoundingBoxIntersectsFilter(outline);
            ElementCategoryFilter filter = new ElementCategoryFilter(category);
            LogicalAndFilter elementCategoryFilter = new LogicalAndFilter(bbfilter, filter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            elements = collector.WherePasses(elementCategoryFilter).WhereElementIsNotElementType().ToList();

            if (!contain)
            {
                elements.RemoveAll(m => m.Id == element.Id);
            }
            return elements;
        }


        /// <summary>
        /// 判断是否相交
        /// </summary>
        /// <param name="element1"></param>
        /// <param name="element2"></param>
        /// <returns></returns>
        public static bool JudgmentElementIntersect(this Element element1, Element element2)
        {
            // Element2's category is cast to BuiltInCategory so only elements of its kind are
            // collected. The result is true when element2's Id is among them, meaning the two
            // bounding boxes overlap.
            List<Element> elements = GetIntersectElements(element1, (BuiltInCategory)element2.Category.Id.IntegerValue);
            if (elements.Any(x => x.Id == element2.Id))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取楼板净面积
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="uidoc"></param>
        /// <returns></returns>
        public static double GetFloorViaOffset(this Element ele, UIDocument uidoc)
        {
            Document document = uidoc.Document;
            Selection selection = uidoc.Selection;
            double Area = 0;
            // Anything that is not a Floor skips all work and returns 0.
            if (ele is Floor)
            {
                Floor floor = ele as Floor;
                Level level = document.GetElement(floor.LevelId) as Level;
                ViewPlan viewPlan = null;//
                viewPlan = document.GetElement(level.FindAssociatedPlanViewId()) as ViewPlan;

                // The UI's active view is switched to the plan view of the floor's level and is
                // left there after the method returns; the boundary lines below are created in
                // this view.
                uidoc.ActiveView = viewPlan;

                //楼板的外边界线作为偏移的原始边界
                List<Curve> boundary = floor.ModelCurveOfFloorBoundary();
                // Outlines with any non-line curve are used as they are. All-line outlines go
                // through CombinationLine, and OrderBy count then Last picks the group with the
                // most lines, e.g. groups of 3, 4 and 6 lines yield the 6-line group.
                List<Curve> limitSorting = boundary.Any(x => !(x is Line)) ? boundary : boundary.Select(x => x as Line).ToList().CombinationLine()
                    .OrderBy<List<Line>, int>((List<Line> x) => x.Count)
                    .Last().Cast<Curve>().ToList();

                //定义轮廓
                CurveLoop cl = new CurveLoop();
                limitSorting.ForEach(x =>
                {
                    cl.Append(x);
                });


                #region  偏移到楼板边界线

                CurveLoop newLoop = new CurveLoop();

                // 向外偏移
                CreateViaOffset(cl, JtUnitConversion.MmToFoot(100d), true, out newLoop);
                CurveArray floorCurves = new CurveArray();
                newLoop.ToList().ForEach(x => floorCurves.Append(x));
                #endregion

                using (Transaction ts = new Transaction(document, "Get Floor Area"))
                {
                    ts.Start();

                    #region 创建一个临时使用的空闲平面
                    SketchPlane sketchPlane = SketchPlane.Create(document, level.Id);  //楼板关联的标高
                    // Room boundary lines on the level's sketch plane, placed in the level's plan
                    // view, give the rooms below something to close against.
                    ModelCurveArray curveElements = document.Create.NewRoomBoundaryLines(sketchPlane, floorCurves, viewPlan); //视图为楼板关联标高的平面视图
                    #endregion

                    List<ElementId> ids = new List<ElementId>();
                    foreach (ModelCurve item in curveElements)
                    {
                        ids.Add(item.Id);
                    }
                    // The new lines become the user's current selection; they are deleted again
                    // before the commit.
                    selection.SetElementIds(ids);

                    #region 移动边界线到辅助视图


                    // All boundary lines are moved together by 10000 feet along +Y, and the probe
                    // points below are taken from the moved lines, so they sit next to the moved
                    // outline.
                    ElementTransformUtils.MoveElements(document, ids, new XYZ(0, 10000, 0));
                    XYZ midPoint = new XYZ();
                    // Keeps the midpoint of the last boundary line whose direction is within 0.01
                    // of (1,0,0) or (-1,0,0). If no line runs along X, midPoint stays at the
                    // origin.
                    foreach (ModelCurve item in curveElements)
                    {
                        Line l = ((item.Location as LocationCurve).Curve) as Line;
                        if (l != null && (l.Direction.DistanceTo(new XYZ(1, 0, 0)) < 0.01 || l.Direction.DistanceTo(new XYZ(-1, 0, 0)) < 0.01))
                        {
                            midPoint = l.Evaluate(0.5, true);
                        }
                    }
                    // Rooms are tried 1 foot above and below that edge midpoint, e.g. midpoint (5,
                    // 10020) gives points (5, 10021) and (5, 10019). The first room with a
                    // positive Area supplies the result; if neither has one, 0 is returned.
                    var room = document.Create.NewRoom(level, new UV(midPoint.X, midPoint.Y + 1));
                    var room1 = document.Create.NewRoom(level, new UV(midPoint.X, midPoint.Y - 1));
                    if (room.Area > 0)
                    {
                        Area = room.Area;
                    }
                    else if (room1.Area > 0)
                    {
                        Area = room1.Area;
                    }
                    #region 删除数据

                    // The two rooms join the boundary lines in a single Delete call, so the
                    // committed transaction keeps none of the lines or rooms made here.
                    ids.Add(room.Id);
                    ids.Add(room1.Id);

                    document.Delete(ids);
                    #endregion
                    #endregion
                    ts.Commit();
                }
            }
            return Area;
        }

        /// <summary>
        /// Returns the curves of the first outer loop from GetFloorCurveLoop. The list is empty
        /// when no outer loop exists, which includes the case where building a loop failed.
        /// </summary>
        public static List<Curve> ModelCurveOfFloorBoundary(this Floor floor)
        {
            List<CurveLoop> inArrays = new List<CurveLoop>();
            List<CurveLoop> outArrays = new List<CurveLoop>();
            ElementUtils.GetFloorCurveLoop(floor, out inArrays, out outArrays);
            List<Curve> curves = new List<Curve>();
            if (outArrays.Count > 0)
            {
                foreach (Curve item in outArrays.First())
                {
                    curves.Add(item);
                }
            }
            return curves;
        }
        /// <summary>
        /// Reads the first top-face reference of the floor as a PlanarFace and turns each of its
        /// edge loops into a CurveLoop, after passing that loop's edge curves through
        /// LineGroupSorting.
        /// </summary>
        public static void GetFloorCurveLoop(this Floor floor, out List<CurveLoop> inArrays, out List<CurveLoop> outArrays)
        {
            inArrays = new List<CurveLoop>();
            outArrays = new List<CurveLoop>();
            List<Reference> faceRefs = HostObjectUtils.GetTopFaces(floor).ToList();
            Reference faceRef = faceRefs.First();
            GeometryObject geoObject = floor.GetGeometryObjectFromReference(faceRef);
            PlanarFace topFace = geoObject as PlanarFace;
            List<CurveLoop> cls = new List<CurveLoop>();
            foreach (EdgeArray item in topFace.EdgeLoops)
            {
                List<Curve> curves = new List<Curve>();
                foreach (Edge geometryEdge in item)
                {
                    curves.Add(geometryEdge.AsCurve());
                }
                curves.LineGroupSorting();
                CurveLoop cl = new CurveLoop();
                foreach (Curve curve in curves)
                {
                    try
                    {
                        cl.Append(curve);
                    }
                    catch (Exception)
                    {

                        // If any curve cannot be appended, the method returns at once with both
                        // lists empty, because loops are only sorted into them after every loop
                        // has been built.
                        return;
                    }

                }
                cls.Add(cl);
            }
            foreach (var cl in cls)
            {
                // Loops counterclockwise about the face normal are outer boundaries; all others go
                // to inArrays as openings.
                if (cl.IsCounterclockwise(topFace.FaceNormal))
                {
                    outArrays.Add(cl);
                }
                else
                {
                    inArrays.Add(cl);
                }
            }

        }
        /// <summary>
        /// 使用曲线回路进行偏移
        /// </summary>
        /// <param name="loop">待偏移的封闭曲线集合，必须按顺序首尾相连</param>
        /// <param name="offset">偏移的距离</param>
        /// <param name="newloop">偏移后的曲线回路</param>
        /// <param name="outside">偏移到外侧</param>
        /// <returns></returns>
        public static bool CreateViaOffset(this CurveLoop loop, double offset, bool outside, out CurveLoop newLoop)
        {
            newLoop = null;
            try
            {
                //Revit中的长度单位是英尺
                XYZ dir = loop.IsCounterclockwise(XYZ.BasisZ) ? XYZ.BasisZ : -XYZ.BasisZ;
                if (!outside) dir = -dir;
                newLoop = CurveLoop.CreateViaOffset(loop, offset, dir);
            }
            catch (Exception ex)
            {
                // On any exception two dialogs are shown, the exception text and then a fixed
                // message, and false is returned with newLoop null.
                TaskDialog.Show("x", $"{ex.Message}\n{ex.StackTrace}");
                TaskDialog.Show("x", "偏移失败");
                return false;
            }
            return newLoop != null;
        }

        public static List<ElementId> ToElementIds(this List<Element> elements)
        {
            return elements.Select(x => x.Id).ToList();
        }


        /// <summary>
        /// 通过曲线生成房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="curves"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static double CreateRoomByCurveLoop(Document Doc, List<Curve> curves, Level level)
        {
            // Follows the same room-probe steps as GetFloorViaOffset, but uses the given curves
            // unchanged, does not switch the view and places test points only 0.1 foot from the
            // edge.
            double Area = 0;
            ViewPlan viewPlan = null;//
            viewPlan = Doc.GetElement(level.FindAssociatedPlanViewId()) as ViewPlan;
            CurveArray floorCurves = new CurveArray();
            curves.ToList().ForEach(x => floorCurves.Append(x));
            using (Transaction ts = new Transaction(Doc, "Create Room"))
            {
                ts.Start();

                //开启事务报错处理
                JtTransaction.HandleError(ts);

                #region 创建一个临时使用的空闲平面
                SketchPlane sketchPlane = SketchPlane.Create(Doc, level.Id);  //楼板关联的标高
                ModelCurveArray curveElements = Doc.Create.NewRoomBoundaryLines(sketchPlane, floorCurves, viewPlan); //视图为楼板关联标高的平面视图
                #endregion
                List<ElementId> ids = new List<ElementId>();
                foreach (ModelCurve item in curveElements)
                {
                    ids.Add(item.Id);
                }
                #region 移动边界线到辅助视图

                ElementTransformUtils.MoveElements(Doc, ids, new XYZ(0, 10000, 0));
                var midPoint = new XYZ();
                foreach (ModelCurve item in curveElements)
                {
                    Line l = ((item.Location as LocationCurve).Curve) as Line;
                    if (l != null && (l.Direction.DistanceTo(new XYZ(1, 0, 0)) < 0.01 || l.Direction.DistanceTo(new XYZ(-1, 0, 0)) < 0.01))
                    {
                        midPoint = l.Evaluate(0.5, true);
                    }
                }
                #region 创建房间

                var room = Doc.Create.NewRoom(level, new UV(midPoint.X, midPoint.Y + 0.1));
                var room1 = Doc.Create.NewRoom(level, new UV(midPoint.X, midPoint.Y - 0.1));
                if (room.Area > 0)
                {
                    Area = room.Area;
                }
                else if (room1.Area > 0)
                {
                    Area = room1.Area;
                }
                #region 删除数据

                ids.Add(room.Id);
                ids.Add(room1.Id);

                Doc.Delete(ids);
                #endregion
                #endregion
                #endregion
                // Rolling back discards the sketch plane, lines and rooms. Area was read before
                // the rollback, so the returned value survives it.
                ts.RollBack();
            }
            return Area;
        }
        /// <summary>
        /// 获取下低于参照标高的草图平面
        /// </summary>
        /// <param name="doc"></param>
        public static SketchPlane GetSketchPlane(Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(SketchPlane));
            // First throws when no sketch plane has this fixed name, so the document must contain
            // one.
            SketchPlane sp = collector.First(m => m.Name == "低于参照标高") as SketchPlane;
            return sp;
        }
    }
}
