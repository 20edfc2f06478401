/*
 * Assorted extension helpers for the heating module: moving MEP curves, creating a dashed line
 * pattern, writing element ids or object text to a file, and testing whether an element is gone
 * from a document. They also locate a kitchen supply point, clone element curves, measure the gap
 * between two parallel elements and spot radiators by family name. The methods are independent
 * except that the distance method builds on GetClone. Those that change the document need an open
 * transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class ElementExpand
    {
        /// <summary>
        /// 移动MEP构件
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="document"></param>
        public static void MoveElement(this MEPCurve mEPCurve, Document document, XYZ direction)
        {
            // direction is a translation vector: the element moves by its full length, not by one
            // unit.
            ElementTransformUtils.MoveElement(document, mEPCurve.Id, direction);
        }

        //建立线样式
        public static LinePatternElement CreateLinePatternElement(string linePatternName, Document doc)
        {
            //线段片段
            var lineSegments = new List<LinePatternSegment>();
            // One dash followed by one equal gap repeats along the line; lengths are in Revit
            // internal units (feet).
            lineSegments.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.02));//短横线  15mm
            lineSegments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));//空格  15mm
                                                                                         //线样式
            LinePattern linePattern = new LinePattern(linePatternName);
            //设置片段
            linePattern.SetSegments(lineSegments);
            //创建新线样式
            LinePatternElement linePatternElement = LinePatternElement.Create(doc, linePattern);
            return linePatternElement;
        }

        /// <summary>
        /// 将样板ID输出到txt中
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="path"></param>
        /// <param name="isAppend">是否追加到path</param>
        /// <param name="openText">是否打开txt</param>
        /// <returns></returns>
        public static List<ElementId> IdsOutText<T>(this List<T> elements, string path, bool isAppend = false, bool openText = false) where T : Element
        {
            List<ElementId> elementIds = new List<ElementId>();
            // Unless appending, any earlier file at path is removed first, so the output holds
            // only this call's ids.
            if (!isAppend)
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            foreach (var item in elements)
            {
                // Ids are written one after another with semicolons between them and no line
                // breaks; each write opens and closes the file.
                File.AppendAllText(path, string.Format($"{item.Id};"));
            }
            if (openText == true)
            {
                // Process.Start with a file path opens the file in the program the system
                // associates with its type.
                Process.Start(path);
            }
            return elementIds;
        }

        /// <summary>
        /// 将ToString输出到txt中
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="path"></param>
        /// <param name="isAppend">是否覆盖txt</param>
        /// <param name="openText">是否打开txt</param>
        /// <returns></returns>
        public static string OutObjects<T>(this List<T> objects, string path, bool isAppend = false, bool openText = false)
        {
            if (!isAppend)
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            List<string> strings = new List<string>();
            StringBuilder stringBuilder = new StringBuilder();
            // The file receives the texts separated by semicolons on one line, while the returned
            // string holds one text per line.
            foreach (var item in objects)
            {
                var str = Convert.ToString(item);
                File.AppendAllText(path, string.Format("{0};", str));
                stringBuilder.AppendLine(str);
            }
            if (openText == true)
            {
                Process.Start(path);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 获取元素是否已删除
        /// </summary>
        /// <param name="element"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static bool IsInvalid(this Element element, Document document)
        {
            try
            {
                // An element counts as gone when it is null, carries the invalid id, or its id no
                // longer resolves in the document.
                if (element == null || element != null && element.Id == ElementId.InvalidElementId || document.GetElement(element.Id) == null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Any exception while reading the element, such as touching one that was deleted,
                // is also reported as gone.
                return true;
            }
        }

        /// <summary>
        /// 获取流理台连接点
        /// </summary>
        /// <param name="kitchen"></param>
        /// <returns></returns>
        public static List<XYZ> GetManifoldXYZ(this Room kitchen)
        {
            // Picks one point on the kitchen boundary: with a stove found, the midpoint of the
            // span covered by the boundary segments lined up with the wall nearest the stove;
            // otherwise the midpoint of a wall boundary segment. The list holds that one point.
            var document = kitchen.Document;
            List<XYZ> points = new List<XYZ>();
            //房间边界
            var curvesList = kitchen.GetBoundarySegments(new SpatialElementBoundaryOptions());
            // The bounding box comes from the active view, so the stove search depends on which
            // view is open; the model box is used when the room is not shown there.
            BoundingBoxXYZ boundingBox = kitchen.get_BoundingBox(document.ActiveView) ?? kitchen.get_BoundingBox(null);
            //包围盒相交过滤
            BoundingBoxIntersectsFilter boundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(new Outline(boundingBox.Min, boundingBox.Max));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            // Candidates are family instances whose bounding boxes meet the room's box and whose
            // instance or family name contains 灶台 or 燃气灶; only the first match is used.
            var exListMultiTap = collector.WherePasses(boundingBoxIntersectsFilter).Where(x => (x is FamilyInstance) && ((x.Name.Contains("灶台")) || ((x as FamilyInstance).Symbol.FamilyName.Contains("灶台")) || (x.Name.Contains("燃气灶")) || (x as FamilyInstance).Symbol.FamilyName.Contains("燃气灶")));
            //根据墙
            var exElement = exListMultiTap.FirstOrDefault();
            Wall wall = null;
            Curve curve = null;
            if (exElement != null)
            {
                // The stove is taken as point-based; its location is projected onto each
                // wall-backed boundary segment, and the closest segment becomes the reference
                // curve.
                XYZ stoveLocationPoint = (exElement.Location as LocationPoint).Point;
                double minDistance = double.MaxValue;
                foreach (IList<BoundarySegment> curves in curvesList)
                {
                    foreach (BoundarySegment boundarySegment in curves)
                    {
                        if (document.GetElement(boundarySegment.ElementId) is Wall w)
                        {
                            var curve1 = boundarySegment.GetCurve();
                            var p = curve1.Project(stoveLocationPoint).XYZPoint;
                            double distance = p.DistanceTo(stoveLocationPoint);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                wall = w;
                                curve = boundarySegment.GetCurve();
                            }
                        }
                    }
                }
                //找与墙平行的边界线 加入集合
                List<Curve> cls = new List<Curve>();
                foreach (IList<BoundarySegment> curves in curvesList)
                {
                    foreach (BoundarySegment boundarySegment in curves)
                    {
                        var curve1 = boundarySegment.GetCurve();
                        // Segments sharing a start or end point with the reference curve are
                        // skipped, which also drops the reference itself; it is added back after
                        // the loop.
                        if (curve1.GetEndPoint(0).DistanceTo(curve.GetEndPoint(0)) > 0.1 && curve1.GetEndPoint(1).DistanceTo(curve.GetEndPoint(1)) > 0.1)
                        {
                            // Only segments that CurveRelationUtil.CollinearJudgment accepts
                            // against the reference line join the set.
                            if (CurveRelationUtil.CollinearJudgment(curve as Line, curve1 as Line))
                            {
                                cls.Add(curve1);
                            }
                        }
                    }
                }
                cls.Add(curve);
                //根据平行的边界线求房间宽度、长度
                XYZ p1 = null;//墙平行线起始点
                XYZ p2 = null;//墙平行线结束点   用于改变柜台的中心线曲线方向
                // minDistance is reused as a running maximum: the loop keeps the pair of
                // endpoints, taken from two different segments, that lie farthest apart. For
                // segments from (0,0) to (3,0) and from (5,0) to (8,0) the four pairs measure 5,
                // 8, 5 and 2, so p1 = (0,0) and p2 = (8,0).
                minDistance = double.MinValue;
                for (int i = 0; i < cls.Count; i++)
                {
                    Curve curve1 = cls[i];
                    for (int j = i + 1; j < cls.Count; j++)
                    {
                        Curve curve2 = cls[j];
                        var distance = curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(0));
                        if (distance > minDistance)
                        {
                            minDistance = distance;
                            p1 = curve1.GetEndPoint(0);
                            p2 = curve2.GetEndPoint(0);
                        }
                        distance = curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(1));
                        if (distance > minDistance)
                        {
                            minDistance = distance;
                            p1 = curve1.GetEndPoint(0);
                            p2 = curve2.GetEndPoint(1);
                        }
                        distance = curve1.GetEndPoint(1).DistanceTo(curve2.GetEndPoint(1));
                        if (distance > minDistance)
                        {
                            minDistance = distance;
                            p1 = curve1.GetEndPoint(1);
                            p2 = curve2.GetEndPoint(1);
                        }
                        distance = curve1.GetEndPoint(1).DistanceTo(curve2.GetEndPoint(0));
                        if (distance > minDistance)
                        {
                            minDistance = distance;
                            p1 = curve1.GetEndPoint(1);
                            p2 = curve2.GetEndPoint(0);
                        }
                    }
                }
                // When the set holds only the reference curve, no pair is compared, p1 and p2 stay
                // null, and the nearest wall segment itself is kept.
                if (p1 != null && p2 != null)
                {
                    curve = Line.CreateBound(p1, p2);
                }
            }
            else
            {
                // Without a stove, a wall-backed boundary segment stands in for the reference
                // curve.
                foreach (IList<BoundarySegment> curves in curvesList)
                {
                    foreach (BoundarySegment boundarySegment in curves)
                    {
                        if (document.GetElement(boundarySegment.ElementId) is Wall w)
                        {
                            wall = w;
                            curve = boundarySegment.GetCurve();
                            break;
                        }
                    }
                }
            }

            // The returned point is the parameter midpoint of the chosen curve; in the example
            // above it is (4,0).
            XYZ point = curve.Evaluate(0.5, true);
            points.Add(point);
            return points;
        }

        /// <summary>
        /// 获取基于单位向量的克隆曲线
        /// </summary>
        /// <param name="element"></param>
        /// <param name="isMakeUnbound">是否无限延伸曲线</param>
        /// <returns></returns>
        public static Curve GetClone(this Element element, bool isMakeUnbound = false)
        {
            // The curve is cloned so that MakeUnbound below acts on the copy.
            Curve curve1 = element.GetCurve().Clone();
            if (isMakeUnbound)
            {
                curve1.MakeUnbound();
            }
            return curve1;
        }
        /// <summary>
        /// 根据平行墙或模型线，获取相互之间的距离
        /// </summary>
        /// <param name="element"></param>
        /// <param name="element2"></param>
        /// <param name="isRemoveWallWidth">是否移除掉墙的宽度</param>
        /// <param name="unitZ">起始点是否同Z</param>
        /// <returns></returns>
        public static double GetLengthByParallelWallOrModelLine(this Element element, Element element2, bool isRemoveWallWidth = false, bool unitZ = true)
        {
            double length = 0;
            var curve1 = GetClone(element);
            XYZ p1 = curve1.GetEndPoint(0);
            // The second curve is unbounded so the projection lands on its infinite line, even
            // when the first start point lies beyond its ends.
            var curve2 = GetClone(element2, true);
            XYZ p2 = curve2.Project(p1).XYZPoint;
            if (unitZ)
            {
                // With unitZ set, the projected point takes the start point's Z, so the distance
                // is measured horizontally.
                p2 = p2.Unite_Z(p1.Z);
            }
            length = p2.DistanceTo(p1);
            // Half of each wall's Width is subtracted, turning the distance between the two curves
            // into a face-to-face gap for walls drawn on their centre lines; for a distance of 3.0
            // between walls 0.6 and 0.4 wide, the result is 3.0 − 0.3 − 0.2 = 2.5.
            if (isRemoveWallWidth)
            {
                if (element is Wall)
                {
                    Wall w1 = element as Wall;
                    length -= w1.Width / 2;
                }
                if (element2 is Wall)
                {
                    Wall w2 = element2 as Wall;
                    length -= w2.Width / 2;
                }
            }
            return length;
        }
        /// <summary>
        /// 判断是否是散热器的实例
        /// </summary>
        /// <param name="radiator"></param>
        /// <returns></returns>
        public static bool IsRadiator(this FamilyInstance radiator)
        {
            // A family instance counts as a radiator when its family name contains 散热器 or 暖气片; the
            // instance name is not checked.
            if (radiator.Symbol.FamilyName.Contains("散热器") || radiator.Symbol.FamilyName.Contains("暖气片"))
            {
                return true;
            }
            return false;
        }
    }
}
