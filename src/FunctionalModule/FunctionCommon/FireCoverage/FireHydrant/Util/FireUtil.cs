/*
 * Static plan-geometry helpers with no fields, so calls share no state. GetInsterPoints supplies
 * the crossing points that RepairRevitWall uses to cut wall lines and RepairArcByWall uses to cut
 * arcs. RepairRevitWall then keeps the segments that IsInPolygon places in or on the circle round.
 * RepairArcByWall keeps the arc pieces that RepairArc finds touching round's radius.
 * GetEffectiveBounds sorts boundary points, asks GetOneEffectiveIndexf whether the first pair
 * encloses a wall end, and turns point pairs into line-line-arc sectors through SetBounds.
 * GetSecondTimeData builds smaller circles from the radius left at each point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.cmd;

// ReSharper disable All

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.util
{
    public class FireUtil
    {
        /// <summary>
        /// Edits the caller's list in place. Points that the ray test in IsInArc reports as outside
        /// round are collected first. Then list entries within 0.001 of one of them are removed,
        /// leaving the points the test counts as inside.
        /// </summary>
        public static void CheckPoints(Arc round, ref List<XYZ> points)
        {
            List<Curve> curves = new List<Curve>() { round };
            List<XYZ> inPoints = new List<XYZ>();
            foreach (XYZ xYZ in points)
            {
                if (!IsInArc(xYZ, curves))
                {
                    inPoints.Add(xYZ);
                    continue;
                }
            }
            // Removal runs in a second pass because changing points inside the first foreach would
            // throw InvalidOperationException.
            foreach (XYZ xYZ in inPoints)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    if (JtXYZ.IsEqual(points[i], xYZ, 0.001))
                    {
                        points.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// 判断点是否在弧线内
        /// </summary>
        /// <param name="point"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsInArc(XYZ point, List<Curve> curves)
        {
            // A vertical ray of length 999999 towards +Y; an odd number of crossings means the
            // point is inside.
            var ray = Line.CreateBound(point,point + new XYZ(0, 1, 0) * 999999);
            int count = 0;
            foreach (var curve in curves)
            {
                // Each curve counts every point where the ray crosses it, so a closed circle gives
                // two for a point below it.
                var intersect = ray.Intersect(curve, out var val);

                if (val != null)
                {
                    count += val.Size;
                }
            }

            // Example: a point inside a full circle meets it once going up, so count is 1 and the
            // result is true. A point above the circle meets nothing, so count is 0 and the result
            // is false.
            if (count % 2 == 1)
            return true;
            else
                return false; 
        }
        /// <summary>
        /// 赛选有效的墙线
        /// </summary>
        /// <param name="round"></param>
        /// <param name="revitWalls"></param>
        /// <param name="arcs"></param>
        /// <returns></returns>
        public static List<Line> RepairRevitWall(Arc round, List<RevitWall> revitWalls, List<Arc> arcs)
        {
            // Each wall is cut at every point where it meets any arc, or kept whole as one line
            // when it meets none. The cut lines that IsInPolygon does not place inside or on round
            // are then removed, matched by a 0.01 tolerance.
            List<Line> repearLines = new List<Line>();
            foreach (var item in revitWalls)
            {
                Curve curve = item.Curve;
                List<XYZ> insterPoints = new List<XYZ>();
                foreach (var arc in arcs)
                {
                    List<XYZ> points = FireUtil.GetInsterPoints(curve, arc);
                    if (points.Count > 0)
                    {
                        insterPoints.AddRange(points);
                    }
                }
                if (insterPoints.Count > 0)
                {
                    List<Line> lines = JtLine.SplitLine(JtCurve.GetLine(curve), insterPoints);
                    repearLines.AddRange(lines);
                }
                else
                {
                    repearLines.Add(JtCurve.GetLine(curve));
                }
            }
            List<Curve> curves = new List<Curve>() { round };
            List<Line> repearLines1 = new List<Line>();
            foreach (var line in repearLines)
            {
                // IsInPolygon(Curve) passes isInLine true, so a line whose ends sit on round's
                // boundary counts as inside and is kept.
                if (!FireUtil.IsInPolygon(line, curves))
                {
                    repearLines1.Add(line);
                    continue;
                }
            }
            foreach (var line in repearLines1)
            {
                for (int i = 0; i < repearLines.Count; i++)
                {
                    if (JtCurve.IsEqual(line, repearLines[i], 0.01))
                    {
                        repearLines.RemoveAt(i);
                    }
                }
            }
            return repearLines;
        }
        /// <summary>
        /// 赛选有效弧线
        /// </summary>
        /// <param name="round"></param>
        /// <param name="arcs"></param>
        /// <param name="revitWalls"></param>
        /// <returns></returns>
        public static List<Arc> RepairArcByWall(Arc round, List<Arc> arcs, List<RevitWall> revitWalls)
        {
            // For each arc, only the first wall it crosses is used. The arc is split at those
            // crossing points, and RepairArc narrows the pieces to those with an end on round's
            // radius.
            List<Arc> reArcs = new List<Arc>();
            foreach (var item in arcs)
            {
                List<Arc> newArcs = new List<Arc>();
                foreach (var wall in revitWalls)
                {
                    Curve curve = wall.Curve;
                    List<XYZ> points = FireUtil.GetInsterPoints(item, curve);
                    if (points.Count > 0)
                    {
                        newArcs = JtArc.SplitArc(item, points);

                        newArcs = FireUtil.RepairArc(round, newArcs);
                        break;
                    }
                }
                // When no wall crosses the arc, or RepairArc rejects every piece, newArcs stays
                // empty and the uncut arc is kept. The result therefore never has fewer entries
                // than arcs.
                if (newArcs.Count > 0)
                {
                    reArcs.AddRange(newArcs);
                }
                else
                {
                    reArcs.Add(item);
                }
            }
            return reArcs;
        }

        /// <summary>
        /// 得到有效弧线
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="arcs"></param>
        /// <returns></returns>
        public static List<Arc> RepairArc(Arc arc, List<Arc> arcs)
        {
            // Keeps the arcs that have at least one end on arc's circle, comparing each end's
            // distance to the center after rounding both values to 3 decimals.
            List<Arc> effArcs = new List<Arc>();
            double radius = arc.Radius;
            radius = Math.Round(radius, 3);
            XYZ center = arc.Center;
            foreach (var item in arcs)
            {
                XYZ p1 = item.GetEndPoint(0);
                XYZ p2 = item.GetEndPoint(1);
                double dis1 = Math.Round(p1.DistanceTo(center), 3);
                double dis2 = Math.Round(p2.DistanceTo(center), 3);
                // Example: a radius of 5.0004 rounds to 5.0, and an end 4.9996 from the center
                // also rounds to 5.0, so the arc is kept. An end at 5.0006 rounds to 5.001 and
                // does not match.
                if (dis1.Equals(radius) || dis2.Equals(radius))
                {
                    effArcs.Add(item);
                }
            }
            return effArcs;
        }
        /// <summary>
        /// 判读曲线是否在封闭轮廓曲线内
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public static bool IsInPolygon(Curve curve, List<Curve> bounds)
        {
            // A line counts as inside when both ends are inside or on the boundary. An arc also
            // needs the point JtCurve.GetEvaluate gives. Any other curve type returns false.
            if (curve is Line line)
            {
                XYZ p1 = line.GetEndPoint(0);
                XYZ p2 = line.GetEndPoint(1);
                if (IsInPolygon(p1, bounds, true) && IsInPolygon(p2, bounds, true))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (curve is Arc arc)
            {
                XYZ p1 = arc.GetEndPoint(0);
                XYZ p2 = arc.GetEndPoint(1);
                XYZ p3 = JtCurve.GetEvaluate(arc);
                if (IsInPolygon(p1, bounds, true) && IsInPolygon(p2, bounds, true) && IsInPolygon(p3, bounds, true))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 射线算法判断点是否在封闭多边形内
        /// </summary>
        /// <param name="ckPoint"></param>
        /// <param name="ployins"></param>
        /// <returns></returns>
        public static bool IsInPolygon(XYZ ckPoint, List<Curve> ployins, bool isInLine = false)
        {
            #region 判断点是否在边线上
            // The checks run in order, and the first one that decides returns. A point on any
            // boundary curve returns isInLine. A vertex of the bound curves returns false. A point
            // exactly on a lone closed curve returns false. Otherwise a ray is cast and its
            // crossings are counted, with an odd count meaning inside.
            bool flag1 = false;
            foreach (var item in ployins)
            {
                if (JtXYZ.IsInLine(ckPoint, item, false))
                {
                    flag1 = true;
                    break;
                }
            }

            if (isInLine)
            {
                if (flag1) return true;
            }
            else
            {
                if (flag1) return false;
            }

            #endregion
            #region 判断点是否为多边形的顶点
            // endPoints holds each distinct end of the bound curves; unbound curves add none.
            List<XYZ> endPoints = new List<XYZ>();
            foreach (var item in ployins)
            {
                if (item.IsBound)
                {
                    XYZ p1 = item.GetEndPoint(0);
                    XYZ p2 = item.GetEndPoint(1);
                    if (!JtXYZ.IsContains(p1, endPoints))
                        endPoints.Add(p1);
                    if (!JtXYZ.IsContains(p2, endPoints))
                        endPoints.Add(p2);
                }
            }
            if (JtXYZ.IsContains(ckPoint, endPoints)) return false;
            #endregion

            #region 闭合ArcLoop的情况
            if (ployins.Count == 1 && !ployins.First().IsBound)
            {
                var arc = JtCurve.GetArc(ployins.First());
                // Exact double equality is used here, so a point only very near the circle falls
                // through to the ray test.
                if (ckPoint.DistanceTo(arc.Center).Equals(arc.Radius))
                {
                    return false;
                }
            }
            #endregion

            #region 判断点是否在射线穿线上方存在交点 奇数正常->射线只穿线一次并疏忽交点后判断是偶数还是奇数
            // The ray runs 100000 units from the point along a direction that JtXYZ.GetRoteOration
            // derives from XYZ.BasisX. Crossings beyond that length are not counted.
            XYZ riN = JtXYZ.GetRoteOration(XYZ.BasisX, 9);
            double leng = 100000;
            var exPoint = JtXYZ.GetExtendPoint(ckPoint, riN, leng);
            var line1 = Line.CreateBound(ckPoint, exPoint);
            List<XYZ> insterPoints = new List<XYZ>();
            bool waitCheck1 = false;
            foreach (var item in ployins)
            {
                var val1 = line1.Intersect(item, out var val);
                if (val != null)
                {
                    foreach (IntersectionResult v in val)
                    {
                        XYZ p = v.XYZPoint;
                        // A crossing at a vertex can be reported once for each curve sharing that
                        // vertex. The scan therefore stops, and the reverse ray below is used
                        // instead.
                        if (JtXYZ.IsContains(p, endPoints))
                        {
                            waitCheck1 = true;
                            break;
                        }

                        // For an unbound curve, the answer comes straight from the distance to its
                        // center, with no further crossings counted: closer than the radius means
                        // inside.
                        if (!item.IsBound)
                        {
                            //如果交点在Arc轮廓上Check是否在轮廓内
                            double arcToPoint = ckPoint.DistanceTo(JtCurve.GetArc(item).Center);
                            if (arcToPoint < JtCurve.GetArc(item).Radius)
                                return true;
                            return false;
                        }
                        else
                        {
                            insterPoints.Add(p);
                        }
                    }

                    if (waitCheck1)
                    {
                        break;
                    }
                }
            }

            // Fallback: the ray is cast the opposite way, and crossings at vertices are skipped
            // rather than restarting the test.
            if (waitCheck1)
            {
                #region 异常处理
                insterPoints = new List<XYZ>();
                exPoint = JtXYZ.GetExtendPoint(ckPoint, riN.Negate(), leng);
                line1 = Line.CreateBound(ckPoint, exPoint);
                foreach (var item in ployins)
                {
                    var val1 = line1.Intersect(item, out var val);
                    if (val != null)
                    {
                        foreach (IntersectionResult v in val)
                        {
                            XYZ p = v.XYZPoint;
                            if (JtXYZ.IsContains(p, endPoints))
                            {
                                continue;
                            }
                            else
                            {
                                if (!item.IsBound)
                                {
                                    //如果交点在Arc轮廓上Check是否在轮廓内
                                    double arcToPoint = ckPoint.DistanceTo(JtCurve.GetArc(item).Center);
                                    if (arcToPoint < JtCurve.GetArc(item).Radius)
                                        return true;
                                    return false;
                                }
                                else
                                {
                                    insterPoints.Add(p);
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            // Example: inside a square, the ray leaves through one edge, giving a count of 1 and
            // true. An outside point whose ray passes through the square crosses two edges, giving
            // a count of 2 and false.
            if (insterPoints.Count % 2 == 1)
            {
                return true;
            }
            return false;
            #endregion
        }

        /// <summary>
        /// 获取曲线和曲线的交点
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static List<XYZ> GetInsterPoints(Curve curve1, Curve curve2)
        {
            // Only SetComparisonResult.Overlap yields points. Any other result, such as Subset,
            // Superset or Equal, returns an empty list.
            List<XYZ> points = new List<XYZ>();
            SetComparisonResult setCompar = curve1.Intersect(curve2, out var val);
            switch (setCompar)
            {
                case SetComparisonResult.Disjoint:
                    break;
                case SetComparisonResult.Overlap:
                    if (val != null)
                    {
                        if (val.Size > 1)
                        {
                            foreach (IntersectionResult item in val)
                            {
                                XYZ point = item.XYZPoint;
                                points.Add(point);
                            }
                        }
                        else if (val.Size.Equals(1))
                        {
                            IntersectionResult item = val[0];
                            XYZ point = (item).XYZPoint;
                            points.Add(point);
                        }
                    }
                    break;
            }
            return points;
        }
        /// <summary>
        /// 获取可行性角度
        /// </summary>
        /// <param name="basePoint"></param>
        /// <param name="oneBasePoints">BoundVert点</param>
        /// <returns></returns>
        public static int GetOneEffectiveIndexf(XYZ basePoint, double radius, List<XYZ> oneBasePoints, List<RevitWall> revitwalls)
        {
            // Reads indexes 0 and 1, so fewer than two points throws ArgumentOutOfRangeException.
            // The sector runs from basePoint between the two points' directions and is closed by
            // an arc through the rim point along the GetEvaluateVector result. Returns 1 if any
            // wall's start or end lies inside the sector by JtXYZ.IsInPolygon with isInLine false,
            // and 0 otherwise.
            XYZ startPoint = oneBasePoints[0];
            XYZ endPoint = oneBasePoints[1];

            var VN1 = JtXYZ.GetVector(basePoint, startPoint);
            var VN2 = JtXYZ.GetVector(basePoint, endPoint);

            var VN = JtXYZ.GetEvaluateVector(VN2, VN1);

            XYZ endPoint1 = JtXYZ.GetExtendPoint(basePoint, VN, radius);
            XYZ endPoint2 = JtXYZ.GetExtendPoint(basePoint, VN1, radius);
            XYZ endPoint3 = JtXYZ.GetExtendPoint(basePoint, VN2, radius);

            Line l1 = Line.CreateBound(basePoint, endPoint2);
            Line l2 = Line.CreateBound(basePoint, endPoint3);
            // Arc.Create takes the two ends first and a point on the arc third, so endPoint1
            // chooses which side of the circle the arc spans.
            Arc arc = Arc.Create(endPoint2, endPoint3, endPoint1);

            List<Curve> curves = new List<Curve>() { l1, l2, arc };

            foreach (var item in revitwalls)
            {
                if ((JtXYZ.IsInPolygon(item.StartPoint.Point, curves, false))
                    || JtXYZ.IsInPolygon(item.EndPoint.Point, curves, false))
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// 构建弧线段
        /// </summary>
        /// <param name="basePoint"></param>
        /// <param name="radius"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static List<Curve> SetBounds(XYZ basePoint, double radius, XYZ p1, XYZ p2)
        {
            // Uses the same construction as GetOneEffectiveIndexf and returns the curves in the
            // order: line toward p1's direction, line toward p2's direction, rim arc. The lines
            // end at the points GetExtendPoint gives for radius, not at p1 and p2.
            var VN1 = JtXYZ.GetVector(basePoint, p1);
            var VN2 = JtXYZ.GetVector(basePoint, p2);

            var VN = JtXYZ.GetEvaluateVector(VN2, VN1);

            XYZ endPoint1 = JtXYZ.GetExtendPoint(basePoint, VN, radius);
            XYZ endPoint2 = JtXYZ.GetExtendPoint(basePoint, VN1, radius);
            XYZ endPoint3 = JtXYZ.GetExtendPoint(basePoint, VN2, radius);

            Line l1 = Line.CreateBound(basePoint, endPoint2);
            Line l2 = Line.CreateBound(basePoint, endPoint3);
            Arc arc1 = Arc.Create(endPoint2, endPoint3, endPoint1);
            List<Curve> curves = new List<Curve>() { l1, l2, arc1};
            return curves;
        }

        /// <summary>
        /// With flag 0, pairs start at index 0: for 5 points they are (0,1) and (2,3), and index 4
        /// is left out. With flag 1, pairs start at index 1 and the last pair wraps to 0: 4 points
        /// give (1,2) and (3,0), while 5 points give (1,2) and (3,4) with no wrap.
        /// </summary>
        public static List<List<Curve>> GetEffectiveBounds(XYZ basePoint, double radius, List<XYZ> oneBasePoints, List<RevitWall> revitwalls)
        {
            oneBasePoints = JtXYZ.SortByRoundAngle(oneBasePoints, basePoint, radius);
            int efferIndex = FireUtil.GetOneEffectiveIndexf(basePoint, radius, oneBasePoints, revitwalls);
            List<List<Curve>> res = new List<List<Curve>>();
            if (efferIndex.Equals(0))
            {
                for (int i = 0; i < oneBasePoints.Count; i++)
                {
                    if (i == oneBasePoints.Count - 1) continue;
                    XYZ p1 = oneBasePoints[i];
                    XYZ p2 = oneBasePoints[i + 1];
                    List<Curve> curves = FireUtil.SetBounds(basePoint, radius, p1, p2);
                    res.Add(curves);
                    // This step plus the loop's own increment moves i by 2, so each point is used
                    // in at most one pair.
                    i++;
                }
            }
            else
            {
                for (int i = 1; i < oneBasePoints.Count; i++)
                {
                    if (i == oneBasePoints.Count - 1)
                    {
                        XYZ p1 = oneBasePoints[i];
                        XYZ p2 = oneBasePoints[0];
                        List<Curve> curves = FireUtil.SetBounds(basePoint, radius, p1, p2);
                        res.Add(curves);
                    }
                    else
                    {
                        XYZ p1 = oneBasePoints[i];
                        XYZ p2 = oneBasePoints[i + 1];
                        List<Curve> curves = FireUtil.SetBounds(basePoint, radius, p1, p2);
                        res.Add(curves);
                        i++;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// 获取第二次模拟的圆
        /// </summary>
        /// <param name="basePoint"></param>
        /// <param name="radius"></param>
        /// <param name="oneBasePoints"></param>
        /// <returns></returns>
        public static List<Arc> GetSecondTimeData(XYZ basePoint, double radius, List<XYZ> oneBasePoints)
        {
            // Each point gets a circle with the radius left after travelling from basePoint.
            // Example: radius 25 and a point 10 away give a circle of 15 centred on that point; a
            // point 25 or more away gets none.
            List<Arc> arcs = new List<Arc>();
            foreach (var item in oneBasePoints)
            {
                double rad = radius - basePoint.DistanceTo(item);
                if (rad <= 0)
                {
                    continue;
                }
                Arc arc = JtArc.CreateRound(item, rad);
                arcs.Add(arc);
            }
            return arcs;
        }
        /// <summary>
        /// 统一方向的向量
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <returns></returns>
        public static bool UniformOriginVector(ref Line l1, ref Line l2)
        {
            // Rebuilds both lines so they start at their intersection, placed at l1's start Z.
            // Each line's far end is whichever endpoint is not within 0.001 of that intersection.
            // Returns false and leaves both lines unchanged when GetIntersectionPoint gives null.
            var z = l1.GetEndPoint(0).Z;

            var point = JtLine.GetIntersectionPoint(l1, l2, 0, false);
            if (point == null) return false;
            XYZ baseVec = JtXYZ.UniteZ(point, z);

            XYZ e1, e2;
            XYZ endP1 = l1.GetEndPoint(0);
            XYZ endP2 = l1.GetEndPoint(1);
            XYZ endP3 = l2.GetEndPoint(0);
            XYZ endP4 = l2.GetEndPoint(1);

            // Example: if l1 runs from (0,0) to (10,0) and the intersection is (5,0), neither end
            // matches. e1 becomes the start (0,0), so l1 becomes (5,0)-(0,0) and the half toward
            // (10,0) is dropped.
            if (JtXYZ.IsEqual(baseVec, endP1, 0.001))
            {
                e1 = endP2;
            }
            else
            {
                e1 = endP1;
            }

            if (JtXYZ.IsEqual(baseVec, endP3, 0.001))
            {
                e2 = endP4;
            }
            else
            {
                e2 = endP3;
            }

            l1 = Line.CreateBound(baseVec, e1);
            l2 = Line.CreateBound(baseVec, e2);
            return true;
        }
        /// <summary>
        /// 计算方向区间
        /// </summary>
        /// <param name="baseDirection"></param>
        /// <param name="startDirection"></param>
        /// <param name="endDirection"></param>
        /// <returns></returns>
        public static bool CalculationDirectionInterval(XYZ baseDirection, XYZ startDirection, XYZ endDirection)
        {
            // Treats start and end as opposite corners of an XY box and returns true only when
            // base lies strictly inside it; Z is ignored. Example: start (1,0), end (0,1) and base
            // (0.7,0.7) give true. Start (1,0) and end (-1,0) share a Y value, so the Y range is
            // empty and every base gives false.
            double startX;
            double endX;
            if (startDirection.X < endDirection.X)
            {
                startX = startDirection.X;
                endX = endDirection.X;
            }
            else
            {
                startX = endDirection.X;
                endX = startDirection.X;
            }
            double startY;
            double endY;
            if (startDirection.Y < endDirection.Y)
            {
                startY = startDirection.Y;
                endY = endDirection.Y;
            }
            else
            {
                startY = endDirection.Y;
                endY = startDirection.Y;
            }
            double baseX = baseDirection.X;
            double baseY = baseDirection.Y;
            if (baseX > startX && baseX < endX && baseY > startY && baseY < endY)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断线是否被碰撞
        /// </summary>
        /// <param name="line"></param>
        /// <param name="revitWalls"></param>
        /// <returns></returns>
        public static bool IsCrocess(Line line, List<RevitWall> revitWalls)
        {
            // Returns true at the first wall the line crosses away from that wall's ends. A hit
            // within 0.001 of the wall's start or end point is ignored, after the hit's Z is set
            // to the wall's mid-point Z, so touching a wall end does not count.
            foreach (var item in revitWalls)
            {
                var point = JtLine.GetIntersectionPoint(line, JtCurve.GetLine(item.Curve), 0.0, false);
                if (point != null)
                {
                    point = JtXYZ.UniteZ(point, item.MidPoint.Point.Z);
                    if (JtXYZ.IsEqual(point, item.StartPoint.Point, 0.001) || JtXYZ.IsEqual(point, item.EndPoint.Point, 0.001))
                    {
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True when either end of the wall's curve lies inside the circle by JtXYZ.IsInPolygon
        /// with isInLine false. A wall passing through the circle with both ends outside returns
        /// false.
        /// </summary>
        public static bool IsInRound(Arc arc, Wall wall)
        {
            List<Curve> curves = new List<Curve> { arc };
            if (JtXYZ.IsInPolygon(JtElement.GetCurve(wall).GetEndPoint(0), curves, false) || JtXYZ.IsInPolygon(JtElement.GetCurve(wall).GetEndPoint(1), curves, false))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
