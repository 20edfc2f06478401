/*
 * Extends Revit Curve objects, chiefly Line and Arc, with helpers to inspect, round, compare,
 * intersect, move, offset, chain into loops, measure enclosed area and shorten curves; other curve
 * types mostly yield null or are skipped. The public OffsetCurves is the longest path: it offsets
 * each curve, finds each neighbouring pair's corner with GetNearPoint and an unbounded
 * GetInsterPoint, and has RepairLine extend or trim both curves to it, sharing a list of repaired
 * lines. GetCalculateArea relies on LineGroupSorting reordering the list in place before
 * LinePointGroupSorting collects corners. Several methods take millimetres and divide by 304.8 to
 * reach feet, while others take feet directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.Entity.RevitExpand;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// Static holder for the Curve extension methods; no member keeps state, each works only on its
    /// arguments.
    /// </summary>
    public static class JtCurve
    {
        #region 属性方法
        /// <summary>
        ///  获取特征数据
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static StringBuilder GetMessage(this Curve curve)
        {
            // Builds a text report only for Line or Arc inputs; any other curve type gets the
            // empty builder back. The tessellated points are written one per line before the
            // labelled properties are appended.
            StringBuilder strBuild = new StringBuilder();
            if (curve is Line)
            {
                // GetLine cannot return null here because the type test above has already passed.
                Line line = curve.GetLine();
                foreach (XYZ item in line.Tessellate())
                {
                    strBuild.Append(item + "\n");
                }
                strBuild.Append("Line:" + "\n" + "Length：" + line.Length + "\n" + "Direction：" + line.Direction + "\n" + "Origin：" + line.Origin + "\n" + "Tessellate：" + "\n" + strBuild);
            }
            else if (curve is Arc)
            {
                Arc arc = curve.GetArc();
                foreach (XYZ item in arc.Tessellate())
                {
                    strBuild.Append(item + "\n");
                }
                strBuild.Append("Arc:" + "\n" + "Length：" + arc.Length + "\n" + "Period：" + arc.Period + "\n" + "Center：" + arc.Center + "\n" + "Normal：" + arc.Normal + "\n" + "Radius：" + arc.Radius + "\n" + "XDirection：" + arc.XDirection + "\n" + "YDirection：" + arc.YDirection + "\n" + "Tessellate：" + "\n" + strBuild);
            }
            return strBuild;
        }

        /// <summary>
        /// 获取弧Arc
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static Arc GetArc(this Curve curve)
        {
            // Gives the curve as Arc, or null for lines and any other curve type, so callers must
            // test the result.
            if (curve is Arc)
            {
                return curve as Arc;
            }
            return null;
        }

        /// <summary>
        /// Line counterpart of GetArc: null for any curve that is not a Line.
        /// </summary>
        public static Line GetLine(this Curve curve)
        {
            if (curve is Line)
            {
                return curve as Line;
            }
            return null;
        }

        /// <summary>
        /// 获取中点
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static XYZ GetEvaluate(this Curve curve)
        {
            // Normalized parameter 0.5 is the parametric middle; lines and arcs are parameterised
            // evenly along their length, so for them it is also the point halfway along the curve.
            return curve.Evaluate(0.5, true);
        }

        /// <summary>
        /// 获取方向向量
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="digist"></param>
        /// <returns></returns>
        public static XYZ GetNormalVector(this Curve curve, int digist = 6)
        {
            // l的起点
            XYZ sPoint = curve.GetEndPoint(0);
            // Both endpoints pass through JtMath.SubDouble with digist before subtracting, so the
            // direction comes from the processed coordinates; for an arc the result is the chord
            // direction from start to end, not a tangent.
            sPoint = new XYZ(JtMath.SubDouble(sPoint.X, digist), JtMath.SubDouble(sPoint.Y, digist), JtMath.SubDouble(sPoint.Z, digist));
            // l的终点，可用C表示
            XYZ ePoint = curve.GetEndPoint(1);
            ePoint = new XYZ(JtMath.SubDouble(ePoint.X, digist), JtMath.SubDouble(ePoint.Y, digist), JtMath.SubDouble(ePoint.Z, digist));
            // l的终点减去起点得到向量，标准化
            return (ePoint - sPoint).Normalize();
        }

        /// <summary>
        /// 获取精度化曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static Curve GetNormalCurve(this Curve curve, int precision = 5)
        {
            Curve corCurve = null;
            if (curve is Line)
            {
                // l的起点
                XYZ sPoint = curve.GetEndPoint(0);
                // Each coordinate is rounded to precision decimals, e.g. 1.234567 with the default
                // 5 becomes 1.23457, so endpoints that differ only past that digit become
                // identical.
                double sX = Math.Round(sPoint.X, precision);
                double sY = Math.Round(sPoint.Y, precision);
                double sZ = Math.Round(sPoint.Z, precision);
                // l的终点，可用C表示
                XYZ ePoint = curve.GetEndPoint(1);
                double eX = Math.Round(ePoint.X, precision);
                double eY = Math.Round(ePoint.Y, precision);
                double eZ = Math.Round(ePoint.Z, precision);
                sPoint = new XYZ(sX, sY, sZ);
                ePoint = new XYZ(eX, eY, eZ);
                // The rounded line is a new object; the input curve is not changed.
                Line cLine = Line.CreateBound(sPoint, ePoint);
                corCurve = cLine;
            }
            else if (curve is Arc)
            {
                // Arcs get no rounded form and yield null; any curve that is neither Line nor Arc
                // also yields null because corCurve stays null.
                return null;
            }

            return corCurve;
        }

        /// <summary>
        /// 获取精度化列表曲线
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static List<Curve> GetNormalCurves(this List<Curve> curves, int precision = 5)
        {
            List<Curve> newCurves = new List<Curve>();
            foreach (Curve item in curves)
            {
                // A null result for an arc is still added, so the output keeps the input order and
                // count, with null at each position that was not a line.
                Curve temp = item.GetNormalCurve(precision);
                newCurves.Add(temp);
            }
            if (newCurves.Count.Equals(curves.Count))
            {
                return newCurves;
            }
            return null;
        }

        /// <summary>
        /// 获取两个曲线上最近的两个端点
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        public static List<XYZ> GetNearPoint(Curve c1, Curve c2)
        {
            // All four endpoint pairings between c1 and c2 are measured.
            XYZ c1_p1 = c1.GetEndPoint(0);
            XYZ c1_p2 = c1.GetEndPoint(1);
            XYZ c2_p1 = c2.GetEndPoint(0);
            XYZ c2_p2 = c2.GetEndPoint(1);

            // Keyed by distance: when two pairings tie exactly, the later one appends its two
            // points to the earlier list, so the result can hold four points instead of two.
            Dictionary<double, List<XYZ>> dist = new Dictionary<double, List<XYZ>>();
            double l1 = c1_p1.DistanceTo(c2_p1);
            double l2 = c1_p1.DistanceTo(c2_p2);
            double l3 = c1_p2.DistanceTo(c2_p1);
            double l4 = c1_p2.DistanceTo(c2_p2);
            if (dist.ContainsKey(l1))
            {
                List<XYZ> temp = dist[l1];
                temp.AddRange(new List<XYZ>() { c1_p1, c2_p1 });
                dist[l1] = temp;
            }
            else
            {
                dist.Add(l1, new List<XYZ>() { c1_p1, c2_p1 });
            }
            if (dist.ContainsKey(l2))
            {
                List<XYZ> temp = dist[l2];
                temp.AddRange(new List<XYZ>() { c1_p1, c2_p2 });
                dist[l2] = temp;
            }
            else
            {
                dist.Add(l2, new List<XYZ>() { c1_p1, c2_p2 });
            }
            if (dist.ContainsKey(l3))
            {
                List<XYZ> temp = dist[l3];
                temp.AddRange(new List<XYZ>() { c1_p2, c2_p1 });
                dist[l3] = temp;
            }
            else
            {
                dist.Add(l3, new List<XYZ>() { c1_p2, c2_p1 });
            }
            if (dist.ContainsKey(l4))
            {
                List<XYZ> temp = dist[l4];
                temp.AddRange(new List<XYZ>() { c1_p2, c2_p2 });
                dist[l4] = temp;
            }
            else
            {
                dist.Add(l4, new List<XYZ>() { c1_p2, c2_p2 });
            }
            // Entries are re-sorted ascending and the smallest distance wins; e.g. c1
            // (0,0,0)-(3,0,0) and c2 (0,0,0)-(0,4,0) give distances 0, 4, 3 and 5, so the result
            // is the two shared corner points.
            var sortedDict = from entity in dist orderby entity.Key select entity;
            dist = sortedDict.ToDictionary(x => x.Key, y => y.Value);
            return dist.First().Value;
        }

        /// <summary>
        /// 获取两个曲线上最远的两个端点
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        public static List<XYZ> GetFarPoint(Curve c1, Curve c2)
        {
            // Same four pairings as GetNearPoint, but the largest distance wins; for the c1 and c2
            // of that example it returns (3,0,0) and (0,4,0), 5 apart.
            XYZ c1_p1 = c1.GetEndPoint(0);
            XYZ c1_p2 = c1.GetEndPoint(1);
            XYZ c2_p1 = c2.GetEndPoint(0);
            XYZ c2_p2 = c2.GetEndPoint(1);

            Dictionary<double, List<XYZ>> dist = new Dictionary<double, List<XYZ>>();
            double l1 = c1_p1.DistanceTo(c2_p1);
            double l2 = c1_p1.DistanceTo(c2_p2);
            double l3 = c1_p2.DistanceTo(c2_p1);
            double l4 = c1_p2.DistanceTo(c2_p2);
            // Equal distances, for example in symmetric layouts, share one entry, and the last
            // pair stored under that key is the one kept.
            dist.Add(l1, new List<XYZ>() { c1_p1, c2_p1 });
            dist[l2] = new List<XYZ>() { c1_p1, c2_p2 };
            dist[l3] = new List<XYZ>() { c1_p2, c2_p1 };
            dist[l4] = new List<XYZ>() { c1_p2, c2_p2 };
            // Sorted ascending, so Last is the longest pairing.
            var sortedDict = from entity in dist orderby entity.Key select entity;
            dist = sortedDict.ToDictionary(x => x.Key, y => y.Value);
            return dist.Last().Value;
        }

        #endregion

        #region 布尔方法
        /// <summary>
        /// 获取交点
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        public static List<XYZ> GetInsterPoint(Curve c1, Curve c2, bool isMakeUnbound = false)
        {
            Curve cc1;
            Curve cc2;
            // With isMakeUnbound the curves are cloned before MakeUnbound, so the callers' curves
            // keep their bounds; lines then act as infinite lines and arcs as full circles, which
            // lets offset curves that stop short of each other still meet at a corner.
            if (isMakeUnbound)
            {
                cc1 = c1.Clone();
                cc1.MakeUnbound();
                cc2 = c2.Clone();
                cc2.MakeUnbound();
            }
            else
            {
                cc1 = c1;
                cc2 = c2;
            }
            IntersectionResultArray results;
            SetComparisonResult result = cc1.Intersect(cc2, out results);
            // Only Overlap counts as a hit; every other comparison result gives null rather than
            // an empty list, so callers must check for null.
            if (result != SetComparisonResult.Overlap)
            {
                return null;
            }
            if (results == null)
            {
                return null;
            }
            // Every intersection point is collected in the order Revit reports them; the
            // single-result branch gives the same one-element list.
            if (results.Size != 1)
            {
                List<XYZ> xyzs = new List<XYZ>();
                foreach (IntersectionResult item in results)
                {
                    xyzs.Add(item.XYZPoint);
                }
                return xyzs;
            }
            else
            {
                return new List<XYZ>() { results.get_Item(0).XYZPoint };
            }
        }

        /// <summary>
        /// 获取闭合区域的面积
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static double GetCalculateArea(this List<Curve> curves)
        {
            // Applies the shoelace formula to the loop's corner points using only X and Y, so the
            // result is the area of the outline projected onto the XY plane, in squared coordinate
            // units.
            double area = 0;
            // Reorders the caller's list in place into a connected chain; its true or false result
            // is ignored, and when chaining fails the list keeps its original order for the corner
            // search.
            curves.LineGroupSorting();
            // One corner per neighbouring pair, last with first, that has a bounded intersection;
            // pairs that do not meet add nothing.
            List<XYZ> jointlist = curves.LinePointGroupSorting();
            List<double> X = new List<double>();
            List<double> Y = new List<double>();
            // X collects x[i] * y[i+1]; the inner loop only ever matches j = i + 1.
            for (int i = 0; i < jointlist.Count; i++)
            {
                double temp = 0;
                if (i == jointlist.Count - 1)
                {
                    // Closing term pairs the last corner with the first.
                    temp = jointlist[i].X * jointlist[0].Y;
                    X.Add(temp);
                    break;
                }
                for (int j = 1; j < jointlist.Count; j++)
                {
                    if (j - i != 1)
                    { continue; }
                    double temp1 = jointlist[i].X;
                    double temp2 = jointlist[j].Y;
                    temp = temp1 * temp2;
                    X.Add(temp);
                    break;
                }
            }
            // Y collects y[i] * x[i+1], again closing with the first corner.
            for (int i = 0; i < jointlist.Count; i++)
            {
                double temp = 0;
                if (i == jointlist.Count - 1)
                {
                    temp = jointlist[0].X * jointlist[i].Y;
                    Y.Add(temp);
                    break;
                }
                for (int j = 1; j < jointlist.Count; j++)
                {
                    if (j - i != 1)
                    { continue; }
                    double temp1 = jointlist[i].Y;
                    double temp2 = jointlist[j].X;
                    temp = temp2 * temp1;
                    Y.Add(temp);
                    break;
                }
            }
            var xdouble = X.Sum();
            var ydouble = Y.Sum();
            // Example: corners (0,0),(1,0),(1,1),(0,1) give X sum 0+1+1+0 = 2 and Y sum 0, so area
            // = 0.5 * |2 - 0| = 1; Abs makes the result independent of winding direction, and with
            // fewer than three corners the sums cancel to 0.
            area = 0.5 * Math.Abs(xdouble - ydouble);
            return area;
        }

        /// <summary>
        /// 比较两条曲线是否重合
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEqual(this Curve curve1, Curve curve2, double tolerance = 0.01)
        {
            // Only Line–Line and Arc–Arc pairs can be equal; a line compared with an arc, or any
            // other curve type, returns false.
            bool isEqual = false;
            // 直线 情况
            if (curve1 is Line && curve2 is Line)
            {
                Line l1 = curve1.GetLine();
                Line l2 = curve2.GetLine();

                // 同向 检查起点终点
                XYZ l1_p1 = l1.GetEndPoint(0);
                XYZ l1_p2 = l1.GetEndPoint(1);
                XYZ l2_p1 = l2.GetEndPoint(0);
                XYZ l2_p2 = l2.GetEndPoint(1);
                // The line test accepts matching endpoints in either direction, each within
                // tolerance.
                if ((l1_p1.IsEqual(l2_p1, tolerance) && l1_p2.IsEqual(l2_p2, tolerance)) ||  // 同向检查
                    (l1_p1.IsEqual(l2_p2, tolerance) && l2_p1.IsEqual(l1_p2, tolerance)))    // 反向检查
                {
                    isEqual = true;
                }
            }
            // 圆弧 情况
            if (curve1 is Arc && curve2 is Arc)
            {
                Arc a1 = curve1.GetArc();
                Arc a2 = curve2.GetArc();

                // 检查圆心
                XYZ a1_center = a1.Center;   // 圆心
                XYZ a2_center = a2.Center;   // 圆心
                // The arc test does not use tolerance: centres must match within 0.001 and radii
                // after rounding to 5 decimals.
                if (!a1_center.IsEqual(a2_center, 0.001))
                {
                    isEqual = false;
                    return isEqual;
                }

                // 检查半径
                double a1_radius = Math.Round(a1.Radius, 5);
                double a2_radius = Math.Round(a2.Radius, 5);
                if (!a1_radius.Equals(a2_radius))
                {
                    isEqual = false;
                    return isEqual;
                }

                // Tessellation endpoints are dropped so only interior points are compared; the
                // arcs count as equal once the first interior point of a1 lies within 0.001 of any
                // interior point of a2, which lets arcs of opposite direction match.
                List<XYZ> pl1 = a1.Tessellate().ToList();
                List<XYZ> pl2 = a2.Tessellate().ToList();
                pl1.RemoveAt(0);
                pl1.RemoveAt(pl1.Count - 1);
                pl2.RemoveAt(0);
                pl2.RemoveAt(pl2.Count - 1);
                var sp = pl1.First();
                foreach (var item in pl2)
                {
                    if (item.IsEqual(sp, 0.001))
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }

            }
            return isEqual;
        }

        /// <summary>
        /// 曲线组线之间是否有交点
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        /// <returns></returns>
        public static bool IsCrocess(this List<Curve> curves1, List<Curve> curves2)
        {
            // Tests bounded intersections pair by pair and returns true at the first hit; empty
            // lists, or no pair meeting, give false.
            foreach (var item1 in curves1)
            {
                bool isInter = false;
                foreach (var item2 in curves2)
                {
                    List<XYZ> iners = GetInsterPoint(item1, item2, false);
                    if (iners != null && iners.Count > 0)
                    {
                        isInter = true;
                        break;
                    }
                }
                if (isInter)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 转化操作
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="vector"></param>
        /// <param name="lenght"></param>
        /// <returns></returns>
        public static Curve MoveCurve(this Curve curve, XYZ vector, double lenght)
        {
            // Delegates to the Move overloads for Line and Arc with the vector and length; any
            // other curve type returns null.
            Curve moveCurve;
            if (curve is Line)
            {
                moveCurve = (curve as Line).Move(vector, lenght);
            }
            else if (curve is Arc)
            {
                moveCurve = (curve as Arc).Move(vector, lenght);
            }
            else
            {
                moveCurve = null;
            }

            return moveCurve;
        }

        /// <summary>
        /// 偏移曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="direction"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static Curve OffsetCurve(this Curve curve, XYZ direction, double distance)
        {
            if (curve is Line)
            {
                Line line = curve as Line;
                // The first and last tessellation points of a line are its endpoints.
                XYZ sPoint = line.Tessellate().First();
                XYZ ePoint = line.Tessellate().Last();
                // distance is taken in millimetres: dividing by 304.8 turns e.g. 304.8 into 1.0
                // ft, passed to GetExtendPoint with the same direction for both endpoints.
                XYZ insterPoint1 = sPoint.GetExtendPoint(direction, distance / 304.8);
                XYZ insterPoint2 = ePoint.GetExtendPoint(direction, distance / 304.8);
                Line newLine = Line.CreateBound(insterPoint1, insterPoint2);
                return newLine;
            }
            else if (curve is Arc)
            {
                // 无法实现
                return null;
            }
            return null;
        }

        /// <summary>
        /// 偏移曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="dirType"></param>
        /// <returns></returns>
        private static Dictionary<Curve, List<Curve>> OffsetCurves(this List<Curve> curve_list, double offsets, CurveDirectionType dirType)
        {
            // Maps each line or arc in curve_list to its offset copies at half of offsets, in
            // millimetres, per side; curves of other types get no entry.
            var errorCurves = new Dictionary<Curve, List<Curve>>();
            #region 曲线偏移

            foreach (Curve crv in curve_list)
            {
                List<Curve> temp = new List<Curve>();

                if (crv is Arc)
                {
                    Arc arc = crv as Arc;
                    #region Inster
                    if (dirType == CurveDirectionType.Inster)
                    {
                        XYZ spot1 = arc.GetEndPoint(0);
                        XYZ spot2 = arc.GetEndPoint(1);
                        XYZ evaluate = arc.GetEvaluate();

                        XYZ center = arc.Center;
                        XYZ dir1 = Line.CreateBound(spot1, center).Direction;
                        XYZ dir2 = Line.CreateBound(spot2, center).Direction;
                        XYZ dirf = Line.CreateBound(evaluate, center).Direction;

                        // For Inster the directions run from each endpoint and the midpoint toward
                        // the centre, and offsets/2 mm is converted to feet (offsets 200 gives
                        // 100/304.8 ≈ 0.328 ft); Arc.Create then passes through the three moved
                        // points.
                        XYZ out1 = spot1.GetExtendPoint(dir1, offsets / 2 / 304.8);
                        XYZ out2 = spot2.GetExtendPoint(dir2, offsets / 2 / 304.8);
                        XYZ outf = evaluate.GetExtendPoint(dirf, offsets / 2 / 304.8);

                        Arc outester = Arc.Create(out1, out2, outf);

                        temp.Add(outester);
                    }
                    #endregion
                    #region Out
                    if (dirType == CurveDirectionType.Out)
                    {
                        XYZ spot3 = arc.GetEndPoint(0);
                        XYZ spot4 = arc.GetEndPoint(1);
                        XYZ evaluate = arc.GetEvaluate();

                        XYZ center = arc.Center;
                        // Out uses the reverse directions, from the centre outward through each
                        // point.
                        XYZ dir3 = Line.CreateBound(center, spot3).Direction;
                        XYZ dir4 = Line.CreateBound(center, spot4).Direction;
                        XYZ dirn = Line.CreateBound(center, evaluate).Direction;

                        XYZ in1 = spot3.GetExtendPoint(dir3, offsets / 2 / 304.8);
                        XYZ in2 = spot4.GetExtendPoint(dir4, offsets / 2 / 304.8);
                        XYZ inn = evaluate.GetExtendPoint(dirn, offsets / 2 / 304.8);

                        Arc inter = Arc.Create(in1, in2, inn);

                        temp.Add(inter);
                    }
                    #endregion
                    #region All
                    // All produces both copies, the Inster one first, so temp holds two arcs.
                    if (dirType == CurveDirectionType.All)
                    {
                        {
                            #region Inster
                            {
                                XYZ spot1 = arc.GetEndPoint(0);
                                XYZ spot2 = arc.GetEndPoint(1);
                                XYZ evaluate = arc.GetEvaluate();

                                XYZ center = arc.Center;
                                XYZ dir1 = Line.CreateBound(spot1, center).Direction;
                                XYZ dir2 = Line.CreateBound(spot2, center).Direction;
                                XYZ dirf = Line.CreateBound(evaluate, center).Direction;

                                XYZ out1 = spot1.GetExtendPoint(dir1, offsets / 2 / 304.8);
                                XYZ out2 = spot2.GetExtendPoint(dir2, offsets / 2 / 304.8);
                                XYZ outf = evaluate.GetExtendPoint(dirf, offsets / 2 / 304.8);

                                Arc outester = Arc.Create(out1, out2, outf);

                                temp.Add(outester);
                            }
                            #endregion
                            #region Out
                            {
                                XYZ spot3 = arc.GetEndPoint(0);
                                XYZ spot4 = arc.GetEndPoint(1);
                                XYZ evaluate = arc.GetEvaluate();

                                XYZ center = arc.Center;
                                XYZ dir3 = Line.CreateBound(center, spot3).Direction;
                                XYZ dir4 = Line.CreateBound(center, spot4).Direction;
                                XYZ dirn = Line.CreateBound(center, evaluate).Direction;

                                XYZ in1 = spot3.GetExtendPoint(dir3, offsets / 2 / 304.8);
                                XYZ in2 = spot4.GetExtendPoint(dir4, offsets / 2 / 304.8);
                                XYZ inn = evaluate.GetExtendPoint(dirn, offsets / 2 / 304.8);

                                Arc inter = Arc.Create(in1, in2, inn);

                                temp.Add(inter);
                            }
                            #endregion
                        }
                    }
                    #endregion
                    // Key is the arc; its list stays empty if dirType matches none of the three
                    // cases.
                    errorCurves.Add(arc, temp);
                }
                if (crv is Line)
                {
                    #region Inster
                    if (dirType == CurveDirectionType.Inster)
                    {
                        // The first perpendicular from GetVertical serves Inster and the last
                        // serves Out; which physical side each is depends on GetVertical, not on
                        // any inside test.
                        List<XYZ> dirs = ((crv as Line).Direction).GetVertical();
                        XYZ sp = crv.Tessellate().First();
                        XYZ ep = crv.Tessellate().Last();
                        XYZ inster1 = sp.GetExtendPoint(dirs.First(), offsets / 2 / 304.8);
                        XYZ inster2 = ep.GetExtendPoint(dirs.First(), offsets / 2 / 304.8);
                        Line inster = Line.CreateBound(inster1, inster2);

                        temp.Add(inster);
                    }
                    #endregion
                    #region Out
                    if (dirType == CurveDirectionType.Out)
                    {
                        List<XYZ> dirs = ((crv as Line).Direction).GetVertical();
                        XYZ sp = crv.Tessellate().First();
                        XYZ ep = crv.Tessellate().Last();
                        XYZ out1 = sp.GetExtendPoint(dirs.Last(), offsets / 2 / 304.8);
                        XYZ out2 = ep.GetExtendPoint(dirs.Last(), offsets / 2 / 304.8);
                        Line outer = Line.CreateBound(out1, out2);

                        temp.Add(outer);
                    }
                    #endregion
                    #region All
                    // As for arcs, All yields the Inster copy followed by the Out copy.
                    if (dirType == CurveDirectionType.All)
                    {
                        {
                            #region Inster
                            {
                                List<XYZ> dirs = ((crv as Line).Direction).GetVertical();
                                XYZ sp = crv.Tessellate().First();
                                XYZ ep = crv.Tessellate().Last();
                                XYZ inster1 = sp.GetExtendPoint(dirs.First(), offsets / 2 / 304.8);
                                XYZ inster2 = ep.GetExtendPoint(dirs.First(), offsets / 2 / 304.8);
                                Line inster = Line.CreateBound(inster1, inster2);

                                temp.Add(inster);
                            }
                            #endregion
                            #region Out
                            {
                                List<XYZ> dirs = ((crv as Line).Direction).GetVertical();
                                XYZ sp = crv.Tessellate().First();
                                XYZ ep = crv.Tessellate().Last();
                                XYZ out1 = sp.GetExtendPoint(dirs.Last(), offsets / 2 / 304.8);
                                XYZ out2 = ep.GetExtendPoint(dirs.Last(), offsets / 2 / 304.8);
                                Line outer = Line.CreateBound(out1, out2);

                                temp.Add(outer);
                            }
                            #endregion
                        }
                    }
                    #endregion
                    errorCurves.Add(crv, temp);
                }
            }
            #endregion
            return errorCurves;
        }

        /// <summary>
        /// 偏移填充下面的曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="inOutType">偏移类型 Inside 向里 Outer 向外</param>
        /// <returns></returns>
        public static List<Curve> OffsetCurves(this List<Curve> curve_list, double offsets, InOutType inOutType)
        {
            // Unlike the private overload, offsets here is in feet with no 304.8 division;
            // errorCurves gathers one offset curve per line or arc, in input order.
            List<Curve> errorCurves = new List<Curve>();
            #region 曲线偏移
            foreach (Curve curve in curve_list)
            {
                List<Curve> temp = new List<Curve>();
                if (curve is Arc)
                {
                    Arc arc = curve as Arc;
                    XYZ sp = arc.GetEndPoint(0);
                    XYZ ep = arc.GetEndPoint(1);
                    XYZ evaluate = arc.GetEvaluate();
                    XYZ c = arc.Center;
                    // Directions point from the arc's points toward its centre; Inside moves along
                    // them and Outer along their negation.
                    XYZ dirs = Line.CreateBound(sp, c).Direction;
                    XYZ dire = Line.CreateBound(ep, c).Direction;
                    XYZ dirc = Line.CreateBound(evaluate, c).Direction;

                    if (inOutType == InOutType.Inside)
                    {
                        XYZ spn = sp.GetExtendPoint(dirs, offsets);
                        XYZ epn = ep.GetExtendPoint(dire, offsets);
                        XYZ cn = evaluate.GetExtendPoint(dirc, offsets);
                        Arc op = Arc.Create(spn, epn, cn);
                        temp.Add(op);
                    }

                    if (inOutType == InOutType.Outer)
                    {
                        XYZ spi = sp.GetExtendPoint(dirs.Negate(), offsets);
                        XYZ epi = ep.GetExtendPoint(dire.Negate(), offsets);
                        XYZ ci = evaluate.GetExtendPoint(dirc.Negate(), offsets);
                        Arc op = Arc.Create(spi, epi, ci);
                        temp.Add(op);
                    }
                }

                if (curve is Line)
                {
                    Line line = curve as Line;
                    List<XYZ> dirs = line.Direction.GetVertical();
                    XYZ spi = dirs.First();
                    XYZ ei = dirs.Last();
                    XYZ sp = curve.GetEndPoint(0);
                    XYZ ep = curve.GetEndPoint(1);
                    XYZ evaluate = curve.GetEvaluate();

                    // A probe 10 mm off the midpoint along the first perpendicular is tested
                    // against the whole input outline; if it is inside, that perpendicular is the
                    // inward side, otherwise the last one is, so line offsets follow the outline
                    // rather than GetVertical's order.
                    XYZ evalSpot = evaluate.GetExtendPoint(spi, JtUnitConversion.MmToFoot(10));
                    XYZ insi, inse;
                    if (evalSpot.IsInPolygon(curve_list, false))
                    {
                        insi = spi;
                        inse = ei;
                    }
                    else
                    {
                        inse = spi;
                        insi = ei;
                    }

                    if (inOutType == InOutType.Inside)
                    {
                        XYZ spoint = sp.GetExtendPoint(insi, offsets);
                        XYZ epoint = ep.GetExtendPoint(insi, offsets);
                        Line offin = Line.CreateBound(spoint, epoint);
                        temp.Add(offin);
                    }
                    if (inOutType == InOutType.Outer)
                    {
                        XYZ sou = sp.GetExtendPoint(inse, offsets);
                        XYZ eou = ep.GetExtendPoint(inse, offsets);

                        Line offou = Line.CreateBound(sou, eou);
                        temp.Add(offou);
                    }
                }
                errorCurves.AddRange(temp);
            }
            #endregion
            List<Line> repairs = new List<Line>();
            #region 移动曲线并修补
            //修复线的间隙
            double curveCount = errorCurves.Count - 1;
            for (int index = 0; index < errorCurves.Count; index++)
            {
                // With exactly two curves the closing pair would repeat pair 0–1, already handled,
                // so it is skipped.
                if (curveCount == 1 && index == curveCount)
                {
                    continue;
                }
                if (index == curveCount)
                {
                    // Closing pair: the last curve is joined to the first.
                    Curve forumler = errorCurves[index];
                    Curve backer = errorCurves[0];

                    // The closest endpoint pair marks the joint; among several unbounded
                    // intersections (a line against an arc's full circle can give two) the one
                    // nearest that joint becomes the corner.
                    List<XYZ> ds = GetNearPoint(forumler, backer);
                    XYZ lspStart = ds.First();
                    List<XYZ> inpoints = GetInsterPoint(forumler, backer, true);
                    Dictionary<double, XYZ> insks = new Dictionary<double, XYZ>();
                    // Two intersections at exactly the same distance would make Add throw. Parallel
                    // or collinear neighbours give no intersection, so their joint is left as it is.
                    if (inpoints == null) continue;
                    foreach (XYZ item in inpoints)
                    {
                        double dir = item.DistanceTo(lspStart);
                        insks.Add(dir, item);
                    }
                    var lD = from enity in insks orderby enity.Key select enity;
                    insks = lD.ToDictionary(x => x.Key, y => y.Value);
                    XYZ insterPoint = insks.First().Value;
                    // Inside maps to isin false and Outer to true; RepairLine uses it only when a
                    // short line must choose which end to keep.
                    bool isin = false;
                    switch (inOutType)
                    {
                        case InOutType.Inside:
                            isin = false;
                            break;
                        case InOutType.Outer:
                            isin = true;
                            break;
                        default:
                            break;
                    }

                    // Both curves go by ref and are written back, so the next pair already sees
                    // this pair's trimmed or extended curve; the closing pair rewrites
                    // errorCurves[0] after its first repair.
                    RepairLine(ref forumler, ref backer, insterPoint, offsets, curve_list, isin, ref repairs);
                    errorCurves[index] = forumler;
                    errorCurves[0] = backer;
                    continue;
                }
                else
                {
                    // Same corner search for the curve at index and the one after it.
                    Curve forumler = errorCurves[index];
                    Curve backer = errorCurves[index + 1];

                    List<XYZ> ds = GetNearPoint(forumler, backer);
                    XYZ lspStart = ds.First();
                    List<XYZ> inpoints = GetInsterPoint(forumler, backer, true);
                    if (inpoints == null) continue;
                    Dictionary<double, XYZ> insks = new Dictionary<double, XYZ>();
                    foreach (XYZ item in inpoints)
                    {
                        double dir = item.DistanceTo(lspStart);
                        insks.Add(dir, item);
                    }
                    var lD = from enity in insks orderby enity.Key select enity;
                    insks = lD.ToDictionary(x => x.Key, y => y.Value);
                    XYZ insterPoint = insks.First().Value;
                    bool isin = false;
                    switch (inOutType)
                    {
                        case InOutType.Inside:
                            isin = false;
                            break;
                        case InOutType.Outer:
                            isin = true;
                            break;
                        default:
                            break;
                    }

                    RepairLine(ref forumler, ref backer, insterPoint, offsets, curve_list, isin, ref repairs);
                    errorCurves[index] = forumler;
                    errorCurves[index + 1] = backer;
                }
            }
            #endregion

            //修补挂件
            #region 修补挂件
            for (int index = 0; index < errorCurves.Count; index++)
            {
                // Trims dangling ends: for each line, sc and ec count the curves in the list, the
                // line itself included, that have an endpoint within 0.001 of its start and of its
                // end.
                Curve e = errorCurves[index];
                if (e is Line)
                {
                    int sc = 0;
                    int ec = 0;
                    //START
                    XYZ s = e.GetEndPoint(0);
                    //END
                    XYZ ee = e.GetEndPoint(1);
                    XYZ iers = null;
                    foreach (Curve item in errorCurves)
                    {
                        //S
                        XYZ stemp = item.GetEndPoint(0);
                        //E
                        XYZ etemp = item.GetEndPoint(1);

                        // A free end therefore counts 1, only the line itself, and an end joined
                        // to one other curve counts 2.
                        if (s.IsEqual(stemp, 0.001) || s.IsEqual(etemp, 0.001))
                        {
                            sc++;
                        }
                        if (ee.IsEqual(stemp, 0.001) || ee.IsEqual(etemp, 0.001))
                        {
                            ec++;
                        }
                        // iers keeps the last endpoint of any curve that IsInLine places on e; the
                        // line's own endpoints are tested as well.
                        if (stemp.IsInLine(e))
                        {
                            iers = stemp;
                        }
                        if (etemp.IsInLine(e))
                        {
                            iers = etemp;
                        }
                    }
                    // Free start, joined end: the line is rebuilt from iers to its end, dropping
                    // the dangling start.
                    if (sc == 1 && ec == 2)
                    {
                        if (iers != null)
                        {
                            errorCurves[index] = Line.CreateBound(iers, ee);
                        }
                    }
                    if (sc == 2 && ec == 1)
                    {
                        if (iers != null)
                        {
                            // Free end, joined start: rebuilt from iers to the start point, so the
                            // new line runs in the opposite direction.
                            errorCurves[index] = Line.CreateBound(iers, s);
                        }
                    }
                }
            }
            #endregion
            return errorCurves;
        }

        /// <summary>
        /// 修复操作
        /// </summary>
        /// <param name="reCurve1"></param>
        /// <param name="reCurve2"></param>
        /// <param name="insterPoint"></param>
        /// <param name="offsets"></param>
        /// <param name="bounds"></param>
        /// <param name="repairs"></param>
        private static void RepairLine(ref Curve reCurve1, ref Curve reCurve2, XYZ insterPoint, double offsets, List<Curve> bounds,bool isin, ref List<Line> repairs)
        {
            // 如果小于 offsets 默认延伸 offsets 正反方向延伸 并选择需要的一端
            XYZ c1_sp1 = reCurve1.GetEndPoint(0);
            // Chooses an endpoint to keep on each curve (ps1, ps2) and rebuilds the curve from it
            // to insterPoint, extending or trimming so both curves end exactly at the shared
            // corner.
            XYZ c1_ep1 = reCurve1.GetEndPoint(1);

            XYZ c2_sp1 = reCurve2.GetEndPoint(0);
            XYZ c2_ep1 = reCurve2.GetEndPoint(1);

            XYZ ps1;
            XYZ ps2;
            // Lines no longer than offsets are first lengthened by offsets, once only: repairs
            // records lines produced here, and IsContains stops a second extension when the same
            // line comes up in the next pair.
            if (reCurve1 is Line && reCurve1.Length <= offsets)
            {
                Line line = reCurve1 as Line;
                Line lineNew;
                if (repairs.IsContains(line))
                {
                    lineNew = line;
                }
                else
                {
                    lineNew = line.Extend(offsets);
                    repairs.Add(lineNew);
                }
                XYZ sp = lineNew.GetEndPoint(0);
                XYZ ep = lineNew.GetEndPoint(1);

                // An end already on the corner is kept, which leaves the line unchanged below;
                // otherwise the inside test of the start point against bounds, compared with isin,
                // picks the end.
                if (sp.IsEqual(insterPoint, 0.001))
                {
                    ps1 = sp;
                }
                else if (ep.IsEqual(insterPoint, 0.001))
                {
                    ps1 = ep;
                }
                else if (sp.IsInPolygon(bounds,false) == isin)
                {
                    ps1 = ep;
                }
                else
                {
                    ps1 = sp;
                }
            }
            else
            {
                // Arcs and longer lines keep the endpoint farther from the corner; e.g. a line
                // (0,0,0)-(10,0,0) with corner (12,0,0) keeps (0,0,0) and grows to 12, while
                // corner (8,0,0) trims it to 8.
                if (c1_sp1.DistanceTo(insterPoint) > c1_ep1.DistanceTo(insterPoint))
                {
                    ps1 = c1_sp1;
                }
                else
                {
                    ps1 = c1_ep1;
                }
            }

            if (reCurve2 is Line && reCurve2.Length <= offsets)
            {
                Line line = reCurve2 as Line;
                Line lineNew;
                if (repairs.IsContains(line))
                {
                    lineNew = line;
                }
                else
                {
                    lineNew = line.Extend(offsets);
                    repairs.Add(lineNew);
                }
                XYZ sp = lineNew.GetEndPoint(0);
                XYZ ep = lineNew.GetEndPoint(1);

                if (sp.IsEqual(insterPoint, 0.001))
                {
                    ps2 = sp;
                }
                else if (ep.IsEqual(insterPoint, 0.001))
                {
                    ps2 = ep;
                }
                else if (sp.IsInPolygon(bounds,false) == isin)
                {
                    ps2 = ep;
                }
                else
                {
                    ps2 = sp;
                }
            }
            else
            {
                if (c2_sp1.DistanceTo(insterPoint) > c2_ep1.DistanceTo(insterPoint))
                {
                    ps2 = c2_sp1;
                }
                else
                {
                    ps2 = c2_ep1;
                }
            }

            // Nothing changes when the kept end already equals the corner; otherwise the new line
            // replaces reCurve1 and is recorded in repairs.
            if (reCurve1 is Line)
            {
                if (ps1.IsEqual(insterPoint, 0.001))
                {

                }
                else
                {
                    Line repair1 = Line.CreateBound(ps1, insterPoint);
                    reCurve1 = repair1;
                    repairs.Add(repair1);
                }
            }
            else if (reCurve1 is Arc)
            {
                // An arc is rebuilt through the kept end, the corner and its old midpoint, so it
                // still passes through that midpoint.
                reCurve1 = Arc.Create(ps1, insterPoint, reCurve1.GetEvaluate());
            }

            // The second curve is handled exactly like the first, after it, so its repair line
            // follows the first one in repairs.
            if (reCurve2 is Line)
            {
                if (ps2.IsEqual(insterPoint, 0.001))
                {

                }
                else
                {
                    Line repair2 = Line.CreateBound(ps2, insterPoint);
                    reCurve2 = repair2;
                    repairs.Add(repair2);
                }
            }
            else if (reCurve2 is Arc)
            {
                reCurve2 = Arc.Create(ps2, insterPoint, reCurve2.GetEvaluate());
            }
        }

        /// <summary>
        /// 移动一堆曲线
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<Curve> MoveCurves(this List<Curve> curves, XYZ vector, double lenght)
        {
            // Curves MoveCurve cannot move are dropped, so the result may be shorter and its
            // indices need not match the input.
            List<Curve> newCurves = new List<Curve>();
            foreach (Curve item in curves)
            {
                Curve curve = item.MoveCurve(vector, lenght);
                if (curve == null)
                { continue; }
                newCurves.Add(curve);
            }
            return newCurves;
        }

        /// <summary>
        /// 复制当前线，从原线中忽略
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<Curve> CopyCurves(this List<Curve> lines)
        {
            // Only lines are copied; arcs and any other type are left out, so the result can be
            // shorter than the input.
            List<Curve> newLines = new List<Curve>();
            foreach (Curve line in lines)
            {
                if (line is Line)
                {
                    Line newLine = (line as Line).Copy();
                    newLines.Add(newLine);
                }
                else if (line is Arc)
                {
                    continue;
                }
            }
            return newLines;
        }

        /// <summary>  
        /// 直线线组排序  
        /// </summary>  
        /// <param name="curves"></param>  
        /// <returns></returns>  
        public static bool LineGroupSorting(this List<Curve> curves)
        {
            // Keeps the input so it can be restored if sorting fails.
            List<Curve> normalCurves = curves.ToList();
            // An empty list throws ArgumentOutOfRangeException here, since curves[0] is read
            // first; chaining starts from the first curve's end point.
            Curve first = curves[0];
            XYZ current = first.GetEndPoint(1);
            // Records each chained curve with true when it was joined at its end point and false
            // when joined at its start point; the flag decides below whether it is reversed.
            Dictionary<Curve, bool> crvs = new Dictionary<Curve, bool>();
            crvs.Add(first, false);
            //拷贝原始线组旁的数据，作为转换的弱索引
            List<RevitCurve> newCrvs = new List<RevitCurve>();
            foreach (Curve item in curves)
            {
                // Pairs each curve with its two endpoints for the matching loop.
                newCrvs.Add(new RevitCurve(item, item.GetEndPoint(0), item.GetEndPoint(1)));
            }
            // Each outer pass adds at most one curve, the first unmatched one touching current
            // within 0.001; matched entries are removed so no curve is chained twice.
            for (int i = 0; i < curves.Count; i++)
            {
                for (int j = 0; j < newCrvs.Count; j++)
                {
                    RevitCurve rc = newCrvs[j];
                    // The starting curve stays in newCrvs and is skipped by IsEqual, which also
                    // skips any other curve equal to it within 0.01.
                    if (rc.Curve.IsEqual(first))
                    {
                        continue;
                    }
                    if (rc.StartPoint.IsEqual(current, 0.001))
                    {
                        Curve c = rc.Curve;
                        current = rc.EndPoint;
                        crvs.Add(c, false);
                        newCrvs.RemoveAt(j);
                        break;
                    }
                    else if (rc.EndPoint.IsEqual(current, 0.001))
                    {
                        Curve c = rc.Curve;
                        current = rc.StartPoint;
                        crvs.Add(c, true);
                        newCrvs.RemoveAt(j);
                        break;
                    }
                }
            }
            // Curves joined at their start are reversed, those joined at their end are kept, then
            // the whole list is reversed; e.g. A (0→1) and B (1→2) become [B reversed (2→1), A
            // reversed (1→0)], one chain running end to start.
            curves.Clear();
            foreach (var item in crvs)
            {
                if (item.Value)
                {
                    curves.Add(item.Key);
                }
                else
                {
                    curves.Add(item.Key.CreateReversed());
                }
            }

            curves.Reverse();
            // Success needs every curve chained and the first and last to share an endpoint within
            // 0.001; otherwise the saved copy restores the original order and false is returned.
            var f = curves.First();
            var l = curves.Last();

            //判断排序前后是否相同
            if (curves.Count == normalCurves.Count)
            {
                //检查是否形状闭合
                if (f.GetEndPoint(0).IsEqual(l.GetEndPoint(0), 0.001) ||
                    f.GetEndPoint(0).IsEqual(l.GetEndPoint(1), 0.001) ||
                    f.GetEndPoint(1).IsEqual(l.GetEndPoint(0), 0.001) ||
                    f.GetEndPoint(1).IsEqual(l.GetEndPoint(1), 0.001))
                {
                    return true;
                }
                else
                {
                    curves.Clear();
                    curves.AddRange(normalCurves);
                    return false;
                }
            }
            else
            {
                //整理失败  返回原来的样子
                curves.Clear();
                curves.AddRange(normalCurves);
                return false;
            }
        }

        /// <summary>  
        /// 获取线组中相邻曲线的交点  
        /// </summary>  
        /// <param name="curves"></param>  
        /// <returns></returns>  
        public static List<XYZ> LinePointGroupSorting(this List<Curve> curves)
        {
            // For each curve i the first bounded intersection with curve i+1, and for the last
            // curve with the first, is collected; pairs that do not meet are skipped, so n curves
            // give at most n points and an open chain gives fewer.
            List<XYZ> jointlist = new List<XYZ>();
            for (int i = 0; i < curves.Count; i++)
            {
                XYZ temp = new XYZ();
                if (i == curves.Count - 1)
                {
                    // The null-conditional call and FirstOrDefault turn a null from GetInsterPoint
                    // into a skipped corner.
                    temp = GetInsterPoint(curves[i], curves[0])?.FirstOrDefault();
                    if (temp == null)
                    {
                        continue;
                    }
                    jointlist.Add(temp);
                    break;
                }
                // Only j = i + 1 passes the test, so this loop just selects the next curve.
                for (int j = 1; j < curves.Count; j++)
                {
                    if (j - i != 1)
                    { continue; }
                    temp = GetInsterPoint(curves[i], curves[j])?.FirstOrDefault();
                    if (temp == null)
                    {
                        continue;
                    }
                    jointlist.Add(temp);
                    break;
                }
            }

            return jointlist;
        }

        /// <summary>
        /// 从末端缩减
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="subtractLength"></param>
        /// <returns></returns>
        public static Curve SubtractCurve(this Curve curve, double subtractLength)
        {
            XYZ spot = null;
            double start = curve.GetEndParameter(0);
            double end = curve.GetEndParameter(1);
            // Shortens from the end: subtractLength is in millimetres, so the kept fraction of the
            // parameter range is (Length - mm/304.8) / Length; e.g. a 10 ft line with
            // subtractLength 304.8 keeps 9/10, ending at start + 0.9 * (end - start).
            double param = start + (end - start) * ((curve.Length - subtractLength / 304.8) / curve.Length);
            // When the parameter falls outside the curve, for instance when subtractLength exceeds
            // the length, spot stays null.
            if (curve.IsInside(param))
            {
                // The raw parameter is converted to a normalized one because Evaluate is called
                // with normalized = true.
                double nPoint = curve.ComputeNormalizedParameter(param);
                spot = curve.Evaluate(nPoint, true);
            }
            if (curve is Line)
            {
                return Line.CreateBound(curve.GetEndPoint(0), spot);
            }
            else if (curve is Arc)
            {
                // An arc is rebuilt through its start, the new end and its old midpoint; every
                // other curve type throws NotImplementedException.
                return Arc.Create(curve.GetEndPoint(0), spot, curve.Evaluate(0.5, true));
            }
            else throw new System.NotImplementedException("未实现此类型[" + curve.GetType().FullName + "]的操作");
        }

        /// <summary>
        /// 缩短器
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        public static void SubtractCurves(ref Curve curve1, ref Curve curve2, double subtractLength1, double subtractLength2)
        {
            // Orders the pair first: if curve1 runs along Y, the curve with the lower midpoint Y
            // becomes curve1; along Z, the lower Z; otherwise the lower X. The swap is written
            // back through the ref parameters, so callers may get the curves exchanged.
            Curve c1;
            Curve c2;
            // GetNormalVector(5) is the start-to-end direction built from coordinates processed to
            // 5 digits, compared with IsAlmostEqualTo's default tolerance.
            if (curve1.GetNormalVector(5).IsAlmostEqualTo(XYZ.BasisY) || curve1.GetNormalVector(5).IsAlmostEqualTo(-XYZ.BasisY))
            {
                XYZ e1 = curve1.Evaluate(0.5, true);
                XYZ e2 = curve2.Evaluate(0.5, true);
                if (e1.Y > e2.Y)
                {
                    c1 = curve2;
                    c2 = curve1;
                }
                else
                {
                    c1 = curve1;
                    c2 = curve2;
                }
            }
            else if (curve1.GetNormalVector(5).IsAlmostEqualTo(XYZ.BasisZ) || curve1.GetNormalVector(5).IsAlmostEqualTo(-XYZ.BasisZ))
            {
                XYZ e1 = curve1.Evaluate(0.5, true);
                XYZ e2 = curve2.Evaluate(0.5, true);
                if (e1.Z > e2.Z)
                {
                    c1 = curve2;
                    c2 = curve1;
                }
                else
                {
                    c1 = curve1;
                    c2 = curve2;
                }
            }
            else
            {
                XYZ e1 = curve1.Evaluate(0.5, true);
                XYZ e2 = curve2.Evaluate(0.5, true);
                if (e1.X > e2.X)
                {
                    c1 = curve2;
                    c2 = curve1;
                }
                else
                {
                    c1 = curve1;
                    c2 = curve2;
                }
            }
            curve1 = c1;
            curve2 = c2;

            //判断AB两条线的起点
            XYZ c1s = curve1.GetEndPoint(0);
            XYZ c1e = curve1.GetEndPoint(1);

            XYZ c2s = curve2.GetEndPoint(0);
            XYZ c2e = curve2.GetEndPoint(1);

            XYZ start = null;
            XYZ end = null;

            double l;
            double temp;

            // end is curve2's endpoint nearer curve1's start, and start is curve1's endpoint
            // nearer that end; e.g. curve1 (0,0,0)-(5,0,0) and curve2 (7,0,0)-(12,0,0) give end
            // (7,0,0) and start (5,0,0), the ends facing each other.
            l = c1s.DistanceTo(c2s);
            temp = c1s.DistanceTo(c2e);
            if (l > temp)
            {
                end = c2e;
            }
            else
            {
                end = c2s;
            }
            l = end.DistanceTo(c1s);
            temp = end.DistanceTo(c1e);
            if (l > temp)
            {
                start = c1e;
            }
            else
            {
                start = c1s;
            }
            bool s1 = false;
            // Each curve is turned so its facing end becomes its end point, because SubtractCurve
            // always cuts at the end; the flags turn it back afterwards so the original direction
            // is kept.
            if (!start.IsAlmostEqualTo(curve1.GetEndPoint(1)))
            {
                curve1 = curve1.CreateReversed();
                s1 = true;
            }
            bool s2 = false;
            if (!end.IsAlmostEqualTo(curve2.GetEndPoint(1)))
            {
                curve2 = curve2.CreateReversed();
                s2 = true;
            }
            // In the example, lengths of 304.8 for both give (0,0,0)-(4,0,0) and (8,0,0)-(12,0,0),
            // widening the 2 ft gap to 4 ft.
            curve1 = curve1.SubtractCurve(subtractLength1);
            curve2 = curve2.SubtractCurve(subtractLength2);
            if (s1)
            {
                curve1 = curve1.CreateReversed();
            }
            if (s2)
            {
                curve2 = curve2.CreateReversed();
            }

        }
        #endregion
    }
}
