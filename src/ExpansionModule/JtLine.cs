/*
 * Static extension helpers for Revit Line geometry: measuring turn angles and distances between
 * lines, finding intersections and overlaps, classifying directions, grouping lines by direction
 * or into closed loops, and building moved, extended, rotated, mirrored, split or merged copies.
 * Most methods return new lines made with Line.CreateBound. Inputs change only through the ref
 * parameters of Merge, UniteInsterLine, RepairUnion and RepairIntersect, and through SplitLine,
 * which appends to the point list it is given. The higher-level methods chain the lower ones:
 * GetAngle calls GetParallelLinesPoint, GetIntersectionPoint, GetAngleToLine and IsQuadrant;
 * GetMinClearWidth calls VectorGroup, GetDistance and ToLineVector; CombinationLine calls
 * IsLineEnity; and IsCollinear calls IsParallel and GetDistance. No state is kept between calls,
 * and end-point matches mostly use a 0.001 tolerance.
 */
using Autodesk.Revit.DB;
using RevitEnum = ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.Entity.RevitExpand;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// Has no fields, so every method depends only on its arguments and on the Jt helper classes it
    /// calls.
    /// </summary>
    public static class JtLine
    {

        #region 各种GET方法

        #region 获取角度        

        /// <summary>
        /// Returns the angle in degrees between two lines that meet at a shared end point, measured
        /// as a turn from line1 to line2. It returns 0 when either midpoint lies on the other line
        /// and -1 when no meeting point is found or the section view faces none of the four sides.
        /// With a section view, both lines are first rebuilt from their common end point with the
        /// axes swapped, so that the facade plane becomes the XY plane and the plan logic below can
        /// be reused.
        /// </summary>
        public static double GetAngle(this Line line1, Line line2, bool order=false, ViewSection viewSection = null)
        {
            // Z of line1's first end point, read after any section rebuild; both lines are
            // flattened to this height before the meeting point is searched.
            double height;//直线高度
            XYZ intersection;

            // The section branch needs the two lines to share an end point within 0.001, because
            // sameP is read in every facing case below.
            if (viewSection != null)
            {
                // Set by the pair search below to the end point the two lines have in common; it
                // stays null when no pair of ends matches.
                XYZ sameP = null;

                //将线剖面压平
                XYZ p0 = line1.GetEndPoint(0);
                XYZ p1 = line1.GetEndPoint(1);
                XYZ p3 = line2.GetEndPoint(0);
                XYZ p4 = line2.GetEndPoint(1);

                // The order p3, p4, p0, p1 fixes what remains after the shared pair is removed.
                // For line1 (A,B) and line2 (B,C) the list [B,C,A,B] shrinks to [C,A], and the
                // same holds for every orientation of the two lines.
                List<XYZ> contains = new List<XYZ> { p3, p4, p0, p1 };

                //重合控制线
                for (int i = 0; i < contains.Count; i++)
                {
                    // j runs down from the end and is always greater than i, so RemoveAt(j) is
                    // done first and index i still points at the right item when it is removed.
                    for (int j = contains.Count - 1; j > i; j--)
                    {
                        if (JtXYZ.IsEqual(contains[i], contains[j], 0.001))
                        {
                            sameP = contains[i];
                            contains.RemoveAt(j);
                            contains.RemoveAt(i);
                            break;
                        }
                    }
                }

                // After the removal, First is line2's far end and Last is line1's far end (see the
                // trace above), so p1 and p4 now hold those two points.
                p1 = contains.First();
                p4 = contains.Last();

                XYZ xyz = null;
                XYZ xyz2 = null;
                XYZ xyz3 = null;
                // JtView.IsFaced classifies the section's facing. Null ends the method at once
                // with -1.
                RevitEnum.FacadeDirectionType faced = JtView.IsFaced(viewSection);
                switch (faced)
                {
                    case RevitEnum.FacadeDirectionType.Null:
                        return -1;
                    // East swaps X and Z, and North swaps Y and Z. In both cases the two in-view
                    // coordinates move into X and Y and the depth moves into Z, so the plan logic
                    // below can work on them.
                    case RevitEnum.FacadeDirectionType.East:                        
                        xyz = new XYZ(sameP.Z, sameP.Y, sameP.X);
                        xyz2 = new XYZ(p1.Z, p1.Y, p1.X);
                        xyz3 = new XYZ(p4.Z, p4.Y, p4.X);
                        break;
                    case RevitEnum.FacadeDirectionType.West:
                        xyz = new XYZ(-sameP.Z, sameP.Y, sameP.X);
                        xyz2 = new XYZ(-p1.Z, p1.Y, sameP.X);
                        xyz3 = new XYZ(-p4.Z, p4.Y, sameP.X);
                        break;
                    case RevitEnum.FacadeDirectionType.North:
                        xyz = new XYZ(sameP.X, sameP.Z, sameP.Y);
                        xyz2 = new XYZ(p1.X, p1.Z, p1.Y);
                        xyz3 = new XYZ(p4.X, p4.Z, p4.Y);
                        break;
                    // West and South also negate the new X, mirroring the layout left to right
                    // compared with East and North.
                    case RevitEnum.FacadeDirectionType.South:
                        xyz = new XYZ(-sameP.X, sameP.Z, sameP.Y);
                        xyz2 = new XYZ(-p1.X, p1.Z, p1.Y);
                        xyz3 = new XYZ(-p4.X, p4.Z, p4.Y);
                        break;
                    default:
                        break;
                }
                // Both rebuilt lines start at the shared point. Further down, the end of line2
                // away from the intersection is therefore its second end.
                line1 = Line.CreateBound(xyz, xyz2);
                line2 = Line.CreateBound(xyz, xyz3);
            }

            height = line1.GetEndPoint(0).Z;
            // Equal directions cannot give a single Intersect point, so such lines are only
            // matched by a shared end point. All other pairs are intersected as bound lines
            // flattened to height.
            if (JtXYZ.IsVectorsEqual(line1.Direction, line2.Direction))
            {
                intersection = GetParallelLinesPoint(line1, line2, height);
            }
            else
            {
                intersection = GetIntersectionPoint(line1, line2, height);
            }
            if (intersection != null)
            {
                // Unsigned angle between the two rays from the intersection, in whole degrees from
                // 0 to 180. It is 0 when one midpoint lies on the other line, and that 0 is
                // returned unchanged.
                double angleToLine = GetAngleToLine(line1, line2, intersection);
                if (angleToLine == 0)
                {
                    return angleToLine;
                }
                else
                {
                    // The turn is reversed by taking maxAngle minus the angle, e.g. 90 becomes
                    // 270.
                    double maxAngle = 360;
                    // Receives the end of line2 away from the intersection. It is found only when
                    // one end of line2 lies within 0.001 of the intersection.
                    XYZ _line1SecondP = null;
                    XYZ line2FirstP = line2.GetEndPoint(0);
                    XYZ line2SecondP = line2.GetEndPoint(1);
                    if (JtXYZ.IsEqual(line2FirstP, intersection, 0.001))
                    {
                        _line1SecondP = line2.GetEndPoint(1);
                    }
                    else if (JtXYZ.IsEqual(line2SecondP, intersection, 0.001))
                    {
                        _line1SecondP = line2.GetEndPoint(0);
                    }
                    // Unit direction of line2 leaving the intersection. It is used to find which
                    // side of line1 that line2 points to.
                    Line line2Interior = Line.CreateBound(intersection, _line1SecondP);
                    XYZ line2Direction = line2Interior.Direction;

                    // Point reached from the intersection along line2's outward direction by
                    // line1's length. Its projection onto line1 shows where line2 points relative
                    // to line1.
                    XYZ line1SecondP = JtXYZ.GetExtendPoint(intersection, line2Direction, line1.Length);
                    XYZ projectP = JtXYZ.GetProject(line1SecondP, line1);

                    XYZ line1ProjectVector;
                    // When line2 is square to line1, the projection falls on the intersection
                    // itself and CreateBound cannot join coincident points. The reference
                    // direction is then taken from line1's midpoint toward the projection instead.
                    if (JtXYZ.IsEqual(intersection, projectP, 0.001))
                    {
                        line1ProjectVector = Line.CreateBound(line1.Evaluate(0.5, true), projectP).Direction;
                    }
                    else
                    {
                        line1ProjectVector = Line.CreateBound(intersection, projectP).Direction;
                    }

                    // True only when the projection lies strictly inside line1, not within 0.001
                    // of either end. Each quadrant case below flips the angle in opposite
                    // sub-cases depending on this flag.
                    bool isOnLine = false;
                    if (JtXYZ.IsInLine(projectP, line1) && !JtXYZ.IsEqual(line1.GetEndPoint(0), projectP, 0.001) && !JtXYZ.IsEqual(line1.GetEndPoint(1), projectP, 0.001))
                        isOnLine = true;

                    // Each case compares line2's far end with the projection along Y (for the X
                    // axis directions) or along X (for all other directions), and flips for one
                    // sign. Example: line1 (0,0)-(10,0) and line2 (0,0)-(0,10) give 90. The
                    // projection is (0,0), the vector from line1's midpoint is -X, and isOnLine is
                    // false. The Y difference is +10, so there is no flip and the result is 90.
                    // With line2 ending at (0,-10), the difference is -10 and the result flips to
                    // 270.
                    switch (line1ProjectVector.IsQuadrant())
                    {
                        case RevitEnum.QuadrantType.BasisX:
                            if (isOnLine)
                            {
                                if (_line1SecondP.Y - projectP.Y > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            else
                            {
                                if (_line1SecondP.Y - projectP.Y > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.BasisXNegate:
                            if (isOnLine)
                            {
                                if (_line1SecondP.Y - projectP.Y > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                                if (_line1SecondP.Y - projectP.Y > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.BasisY:
                            if (isOnLine)
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.BasisYNegate:
                            if (isOnLine)
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            else
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.FirstQuadrant:
                            if (isOnLine)
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.SecondQuadrant:
                            if (isOnLine)
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.ThirdQuadrant:
                            if (isOnLine)
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            else
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            break;
                        case RevitEnum.QuadrantType.FourthQuadrant:
                            if (isOnLine)
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                }
                                else
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                            }
                            else
                            {
                                if (_line1SecondP.X - projectP.X > 0)
                                {
                                    angleToLine = maxAngle - angleToLine;
                                }
                                else
                                {
                                }
                            }
                            break;
                        default:
                            break;
                    }

                    //角度再调整
                    if (angleToLine <=5 || angleToLine >= 355)
                    {
                        angleToLine = maxAngle - angleToLine;
                    }

                    //顺逆时针调整
                    if (order)
                    {
                        angleToLine = maxAngle - angleToLine;
                    }
                    else
                    {

                    }
                    return angleToLine;
                }
            }
            else
            {
                // Reached when GetParallelLinesPoint or GetIntersectionPoint found no meeting
                // point.
                return -1;
            }
        }

        /// <summary>
        /// 获取两条线在交点处的夹角(角度)，任一中点在另一条线上时返回0
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="point">交点</param>
        /// <returns></returns>
        private static double GetAngleToLine(this Line line1, Line line2, XYZ point)
        {
            // Unlike the public GetAngle, this gives no turn sense; it only measures the opening
            // between the two rays, in degrees.
            double result;
            XYZ evPoint1 = JtCurve.GetEvaluate(line1);
            XYZ evPoint2 = JtCurve.GetEvaluate(line2);
            // A midpoint lying on the other line marks the lines as overlapping or collinear. Such
            // pairs report 0 rather than an opening angle.
            if (JtXYZ.IsInLine(evPoint1, line2) || JtXYZ.IsInLine(evPoint2, line1))
            {
                result = 0;
            }
            else
            {
                XYZ otherPoint1;
                // The end farther from point is chosen, with ends within 0.01 of it treated as the
                // meeting end. Both rays therefore leave the intersection, and AngleTo between
                // their directions stays between 0 and pi.
                if (point.DistanceTo(line1.GetEndPoint(0)) < 0.01)
                {
                    otherPoint1 = line1.GetEndPoint(1);
                }
                else
                {
                    otherPoint1 = line1.GetEndPoint(0);
                }
                XYZ otherPoint2;
                if (point.DistanceTo(line2.GetEndPoint(0)) < 0.01)
                {
                    otherPoint2 = line2.GetEndPoint(1);
                }
                else
                {
                    otherPoint2 = line2.GetEndPoint(0);
                }
                Line newLine1 = Line.CreateBound(point, otherPoint1);
                Line newLine2 = Line.CreateBound(point, otherPoint2);
                double radian = newLine1.Direction.AngleTo(newLine2.Direction);
                // Math.Round with no mode rounds halves to even, so 89.5 becomes 90 and 90.5 also
                // becomes 90. Rays along (1,0) and (0,1) give pi/2, which becomes 90.
                result = Math.Round(radian * 180 / Math.PI, 0);
            }
            return result;
        }

        /// <summary>
        /// Picks the shortest and the longest line in the list by Length and always returns true.
        /// The lines are keyed by GetHashCode, so passing the same Line instance twice makes
        /// dictionary.Add throw. An empty list makes First throw.
        /// </summary>
        public static bool GetShortLongLine(this List<Line> lines,out Line longLine, out Line shortLine)
        {
            List<Line> list = new List<Line>();

            Line minLine = null;
            Line maxLine = null;

            Dictionary<int, double> dictionary = new Dictionary<int, double>();

            foreach (Line temp in lines)
            {
                // Key is the line's hash code and value its length. Sorting the pairs by value
                // puts the shortest first and the longest last.
                dictionary.Add(temp.GetHashCode(), temp.Length);
            }

            //按照长度排序
            dictionary = dictionary.OrderBy(entry => entry.Value).ToDictionary(pair => pair.Key, pair => pair.Value);

            //最大和最小长度的HashCode
            int minHashCode = dictionary.First().Key;
            int maxHashCode = dictionary.Last().Key;

            //取得最大和最小的线
            foreach (Line temp in lines)
            {
                // The second pass maps the stored hash codes back to Line instances and stops once
                // both have been found.
                if (((Object)temp).GetHashCode().Equals(minHashCode))
                {
                    minLine = temp;
                }
                if (((Object)temp).GetHashCode().Equals(maxHashCode))
                {
                    maxLine = temp;
                }
                if (minLine != null && maxLine != null)
                {
                    break;
                }
            }

            shortLine= minLine;
            longLine= maxLine;

            return true;
        }

        /// <summary>
        /// 获取矩形直线中点(会进行排序后生成一个新的集合，不会影响到原集合)
        /// </summary>
        /// <param name="lines">传矩形的四边</param>
        /// <returns></returns>
        public static XYZ GetRECCenterPoint(this List<Line> lines)
        {
            // The sides are copied through CopyCurves, so removing the first side below leaves the
            // caller's list untouched.
            List<Line> lines_CL = lines.Select(x => (Curve)x).ToList().CopyCurves().Select(x=>x as Line).ToList();
            Line lineFirst = lines_CL.First();
            
            XYZ point1 = lineFirst.GetEndPoint(0);
            XYZ point2 = lineFirst.GetEndPoint(1);
            lines_CL.Remove(lineFirst);
            XYZ otherPoint = new XYZ();
            // Searches the remaining sides for one that starts or ends at the first side's start
            // point. Its other end is the corner opposite the first side's end point.
            foreach (Line tempLine in lines_CL)
            {
                if (point1.IsEqual(tempLine.GetEndPoint(0), 0.001))
                {
                    otherPoint = tempLine.GetEndPoint(1);
                    break;
                }
                else if (point1.IsEqual(tempLine.GetEndPoint(1), 0.001))
                {
                    otherPoint = tempLine.GetEndPoint(0);
                    break;
                }
            }
            // The diagonal runs from the first side's end to the opposite corner, and its midpoint
            // is the centre. For sides (0,0)-(4,0) and (0,0)-(0,2), the diagonal is (4,0)-(0,2)
            // and the centre is (2,1).
            Line line = Line.CreateBound(point2, otherPoint);
            XYZ result = line.GetEvaluate();
            XYZ p = result;
            return result;
        }

        /// <summary>
        /// 获取顺序的点，连线的最后一个跟第一个点相连
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<XYZ> GetSequentialPointGroup(List<Line> lines)
        {
            // Each line is intersected with the next one, and the last line with the first, so the
            // corners come out in loop order. Pairs with no intersection are skipped, so the list
            // can be shorter than the input.
            List<XYZ> collection = new List<XYZ>();
            for (int i = 0; i < lines.Count; i++)
            {
                XYZ point = new XYZ();
                if (i==lines.Count-1)
                {
                    // GetIntersectionPoint runs with its default Z of 0, so every returned corner
                    // lies at Z 0 whatever the input height.
                    point = lines[i].GetIntersectionPoint(lines[0]);
                    if (point != null)
                    {
                        collection.Add(point);
                        break;
                    }
                }
                else
                {
                    // Only j = i + 1 passes the test, so this loop just pairs each line with its
                    // successor.
                    for (int j = 1; j < lines.Count; j++)
                    {
                        if ((j-i) == 1)
                        {
                            point = lines[i].GetIntersectionPoint(lines[j]);
                            if (point != null)
                            {
                                collection.Add(point);
                                break;
                            }
                        }
                    }
                }
                
            }

            return collection;
        }

        #endregion

        #region 获取距离

        /// <summary>
        /// Measures from line1's midpoint to the point JtXYZ.GetProject gives on line2. For
        /// parallel lines this is the gap, e.g. lines along y=0 and y=3 from x 0 to 10 give 3; for
        /// other pairs it depends on where line1's midpoint sits.
        /// </summary>
        public static double GetDistance(this Line line1, Line line2)
        {
            double result;
            XYZ p1 = JtCurve.GetEvaluate(line1);
            XYZ p2 = JtXYZ.GetProject(p1, line2);
            result = p1.DistanceTo(p2);
            return result;
        }

        #endregion

        #region 获取交点

        #region 获取直线交点(传进来的线进行复制出新线后进行操作)

        /// <summary>
        /// 获取两条直线的交点 根据Z值牺牲丢弃
        /// </summary>
        /// <param name="l1">直线1</param>
        /// <param name="l2">直线2</param>
        /// <returns></returns>
        public static XYZ GetIntersectionPoint(this Line l1, Line l2, double Z = 0, bool isMakeUnbound = false)
        {
            // Both lines are rebuilt at height Z, so lines at different heights can still meet in
            // plan. A line whose ends share X and Y collapses here, and CreateBound rejects it.
            XYZ intersectionPoint = null;
            XYZ l1P1 = l1.GetEndPoint(0);
            XYZ l1P2 = l1.GetEndPoint(1);
            XYZ l2P1 = l2.GetEndPoint(0);
            XYZ l2P2 = l2.GetEndPoint(1);

            Line tLine1 = Line.CreateBound(new XYZ(l1P1.X, l1P1.Y, Z), new XYZ(l1P2.X, l1P2.Y, Z));
            Line tLine2 = Line.CreateBound(new XYZ(l2P1.X, l2P1.Y, Z), new XYZ(l2P2.X, l2P2.Y, Z));

            // MakeUnbound turns the flattened copies into infinite lines, so lines that would meet
            // only when extended also return a point. The caller's lines are unaffected.
            if (isMakeUnbound)
            {
                tLine1.MakeUnbound();
                tLine2.MakeUnbound();
            }

            IntersectionResultArray intersectionResultArray;
            SetComparisonResult pResult = tLine1.Intersect(tLine2, out intersectionResultArray);
            // Only an Overlap result with exactly one intersection gives a point. Collinear or
            // disjoint pairs return null.
            if (pResult != SetComparisonResult.Overlap) return intersectionPoint;//两条是否有交点
            if (intersectionResultArray == null || intersectionResultArray.Size != 1) return intersectionPoint;
            IntersectionResult intersectionResult = intersectionResultArray.get_Item(0);
            intersectionPoint = intersectionResult.XYZPoint;
            return intersectionPoint;
        }

        /// <summary>
        /// 获取两条直线最近的交点，不限制线段的长度(传进来的线进行复制出新线后进行操作)
        /// </summary>
        /// <param name="l1">第一条线</param>
        /// <param name="l2">第二条线</param>
        /// <returns>交点,没有交点则返回null</returns>
        public static XYZ GetInterPoint(this Line l1, Line l2, bool isMakeUnbound = false, ViewSection viewSection = null)
        {
            XYZ intersectionPoint = null;
            // Works on clones, so the later UniteLine and MakeUnbound steps never touch the
            // caller's lines.
            Line line1 = JtCurve.GetLine(l1.Clone());
            Line line2 = JtCurve.GetLine(l2.Clone());

            //虽然2条在做线与光谷杆件或者其他曲线做交集的时候不存在重合的情况，但是不能直接判定没有交点就放弃了返回，有的杆件交集会在端部附近变大

            XYZ endPointL1_1 = line1.GetEndPoint(0);
            XYZ endPointL1_2 = line1.GetEndPoint(1);
            XYZ endPointL2_1 = line2.GetEndPoint(0);
            XYZ endPointL2_2 = line2.GetEndPoint(1);

            // Shared end points are returned directly, before any flattening, with line1's first
            // end checked first. The returned point keeps its original coordinates.
            if (endPointL1_1.IsEqual(endPointL2_1,0.001) || endPointL1_1.IsEqual(endPointL2_2, 0.001))
            {
                return endPointL1_1;
            }
            else if (endPointL1_2.IsEqual(endPointL2_1, 0.001) || endPointL1_2.IsEqual(endPointL2_2, 0.001))
            {
                return endPointL1_2;
            }

            // Lines are flattened along the section's ViewDirection, or along Z when there is no
            // section, with the flattened coordinate set to 0. UniteLine returns null for
            // directions it does not match to BasisX, BasisY or BasisZ.
            if (viewSection != null)
            {
                XYZ direction = viewSection.ViewDirection;
                line1 = line1.UniteLine(direction);
                line2 = line2.UniteLine(direction);
            }
            else
            {
                var directionz = XYZ.BasisZ;
                line1 = line1.UniteLine(directionz);
                line2 = line2.UniteLine(directionz);
            }

            if (isMakeUnbound)
            {
                line1.MakeUnbound();
                line2.MakeUnbound();
            }

            IntersectionResultArray intersectionResultArray;
            SetComparisonResult pResult = line1.Intersect(line2, out intersectionResultArray);
            // As in GetIntersectionPoint, only a single Overlap point counts.
            if (pResult != SetComparisonResult.Overlap) return intersectionPoint;//两条是否有交点
            if (intersectionResultArray == null || intersectionResultArray.Size != 1) return intersectionPoint;
            IntersectionResult intersectionResult = intersectionResultArray.get_Item(0);
            intersectionPoint = intersectionResult.XYZPoint;
            return intersectionPoint;
        }

        /// <summary>
        /// 获取两条平行直线的交点(这里如果传入的不是平行线返回空)
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static XYZ GetParallelLinesPoint(this Line line1,Line line2, double Z = 0)
        {
            // Both lines are flattened to Z before the test, so a returned point has that Z.
            line1 = line1.UniteZ(Z);
            line2 = line2.UniteZ(Z);

            if (line1.IsParallel(line2))
            {
                XYZ point1 = line1.GetEndPoint(0);
                XYZ point2 = line1.GetEndPoint(1);
                XYZ point3 = line2.GetEndPoint(0);
                XYZ point4 = line2.GetEndPoint(1);

                // Parallel lines can only meet at a common end. line1's first end is checked
                // before its second, and if neither end matches within 0.001 the result is null.
                if (JtXYZ.IsEqual(point1, point3, 0.001) || JtXYZ.IsEqual(point1, point4, 0.001))
                {
                    return point1;
                }
                else if (JtXYZ.IsEqual(point2, point3, 0.001) || JtXYZ.IsEqual(point2, point4, 0.001))
                {
                    return point2;
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 获取直线重叠的直线

        /// <summary>
        /// 获取重叠线
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        public static Line GetOverlappingLine(this Line l1, Line l2)
        {
            // Collinearity uses IsCollinear's default tolerance of 0.7/304.8, i.e. 0.7 mm
            // expressed in feet. Non-collinear pairs return null.
            if (l1.IsCollinear(l2))
            {
                XYZ l1P1 = l1.GetEndPoint(0);
                XYZ l1P2 = l1.GetEndPoint(1);
                XYZ l2P1 = l2.GetEndPoint(0);
                XYZ l2P2 = l2.GetEndPoint(1);

                //是否熏叠
                if (l1P1.IsEqual(l2P1, 0.001) && l1P2.IsEqual(l2P2, 0.001) || l1P1.IsEqual(l2P2, 0.001) && l1P2.IsEqual(l2P1, 0.001))
                {
                    // Identical segments, in either orientation, return l1 itself rather than a
                    // new line.
                    return l1;
                }


                XYZ point1;
                XYZ point2;
                List<XYZ> intersectionPointList = new List<XYZ>();
                // Gathers each end that lies on the other segment. After Deduplication and
                // SortByOrderByThenBy, First and Last are used as the span's ends. For l1
                // (0,0)-(10,0) and l2 (6,0)-(15,0), the points (10,0) and (6,0) give the line
                // (6,0)-(10,0).
                if (JtXYZ.IsInLine(l1P1, l2, true)) intersectionPointList.Add(l1P1);
                if (JtXYZ.IsInLine(l1P2, l2, true)) intersectionPointList.Add(l1P2);
                if (JtXYZ.IsInLine(l2P1, l1, true)) intersectionPointList.Add(l2P1);
                if (JtXYZ.IsInLine(l2P2, l1, true)) intersectionPointList.Add(l2P2);
                if (intersectionPointList.Count > 0)
                {
                    intersectionPointList = intersectionPointList.Deduplication();
                    //计算出点排序，取最大最小值
                    intersectionPointList = intersectionPointList.SortByOrderByThenBy();
                    point1 = intersectionPointList.First();
                    point2 = intersectionPointList.Last();
                    // A span shorter than the MmToFoot(0.7) tolerance counts as touching, not
                    // overlapping, and gives null.
                    if (point1.IsEqual(point2, JtUnitConversion.MmToFoot(0.7))) return null;
                    Line line = Line.CreateBound(point1, point2);
                    return line;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// 获取两个线集合中相同的线
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static List<Line> GetIntersection(this List<Line> left, List<Line> right)
        {
            // Returns null, not an empty list, when either list is null.
            if (left == null || right == null)
            {
                return null;
            }
            List<Line> collection = new List<Line>();
            List<Line> catchCollection = new List<Line>();
            foreach (Line leftLine in left)
            {
                // catchCollection records matched lines, so a left line equal to one already
                // matched within 0.01 is not added a second time.
                if (catchCollection.Any(x => JtCurve.IsEqual(x, leftLine, 0.01)))
                {
                    continue;
                }
                foreach (Line rightLine in right)
                {
                    if (JtCurve.IsEqual(leftLine, rightLine, 0.01))
                    {
                        catchCollection.Add(leftLine);
                        catchCollection.Add(rightLine);
                        // The result holds the left list's instances, one for each left line that
                        // has an equal line on the right.
                        collection.Add(leftLine);
                        break;
                    }
                }
            }
            return collection;
        }

        #endregion

        #region 获取多个线段集合的最近最大值

        /// <summary>
        /// 两个空间点之间能绘制的最大直线(不详细)
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="baseMaxWidth"></param>
        /// <returns></returns>
        public static double GetMinClearWidth(this List<Line> lines, double baseMaxWidth = 9999)
        {
            // 获取平行线组
            Dictionary<XYZ, List<Line>> vectorGroup = lines.VectorGroup();
            // Only lines of the same direction are compared. Each ordered pair is visited twice,
            // which does not change a minimum.
            foreach (KeyValuePair<XYZ, List<Line>> pair in vectorGroup)
            {
                XYZ vector = pair.Key;
                List<Line> sellGroup = pair.Value;

                foreach (Line line1 in sellGroup)
                {
                    foreach (Line line2 in sellGroup)
                    {
                        if (JtCurve.IsEqual(line1, line2, 0.01))
                        {
                            continue;
                        }

                        double minDistance = line1.GetDistance(line2);
                        // Pairs with no gap, as judged after JtMath.RepairE, are skipped because
                        // they give no width.
                        if (JtMath.RepairE(minDistance) == 0) continue;

                        //设置参考线和目标线
                        XYZ referenceCurveVector;
                        XYZ referncePoint;
                        Line targetCurve;
                        // The shorter line is the reference. Its midpoint is pushed toward the
                        // longer line by the gap, and the pair counts only if the pushed point
                        // lands on the longer line, i.e. the lines face each other across the gap.
                        if (line1.Length >= line2.Length)
                        {
                            referenceCurveVector = line2.ToLineVector(line1);
                            referncePoint = JtCurve.GetEvaluate(line2);
                            targetCurve = line1;
                        }
                        else
                        {
                            referenceCurveVector = line1.ToLineVector(line2);
                            referncePoint = JtCurve.GetEvaluate(line1);
                            targetCurve = line2;
                        }
                        // 最近距离的相同空间点
                        XYZ intersectPoint = JtXYZ.GetExtendPoint(referncePoint, referenceCurveVector, minDistance);
                        if (!JtXYZ.IsInLine(intersectPoint, targetCurve)) continue;

                        // 以参考线绘制最大线段集合
                        Line newLine = Line.CreateBound(referncePoint, intersectPoint);
                        XYZ middlePoint = JtCurve.GetEvaluate(newLine);

                        //线段集合是否货相交
                        if(JtXYZ.IsInPolygon(middlePoint, lines.Select(x => x as Curve).ToList(), false))
                        {
                            bool isInterSect = false;
                            foreach (var line in lines)
                            {
                                // Any line whose flattened intersection with the connecting
                                // segment fails IsInLine disqualifies the pair, and the search
                                // moves on.
                                XYZ point = GetIntersectionPoint(newLine, line, 0, false);
                                if (point != null && !JtXYZ.IsInLine(point, line, false))
                                {
                                    isInterSect = true;
                                    break;
                                }
                            }
                            if (isInterSect)
                            {
                                continue;
                            }

                            //获取新创建的线段和最大值的做比较是否小于最大值
                            if (minDistance < baseMaxWidth)
                                baseMaxWidth = minDistance;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return baseMaxWidth;
        }

        #endregion

        #endregion

        #endregion

        #region 判断方法


        #region 判断线组的方向

        /// <summary>
        /// The axis checks come first and allow 0.001 of slack; the quadrants are then decided by
        /// the signs of X and Y, and Z is ignored. (0.6,-0.8,0) gives FourthQuadrant, while (0,0,1)
        /// or any off-axis vector with a zero X or Y gives None.
        /// </summary>
        public static RevitEnum.QuadrantType IsQuadrant(this XYZ direction)
        {
            if (JtXYZ.IsEqual(direction, XYZ.BasisX, 0.001))
            {
                return RevitEnum.QuadrantType.BasisX;
            }
            else if (JtXYZ.IsEqual(direction, XYZ.BasisX.Negate(), 0.001))
            {
                return RevitEnum.QuadrantType.BasisXNegate;
            }
            else if (JtXYZ.IsEqual(direction, XYZ.BasisY, 0.001))
            {
                return RevitEnum.QuadrantType.BasisY;
            }
            else if (JtXYZ.IsEqual(direction, XYZ.BasisY.Negate(), 0.001))
            {
                return RevitEnum.QuadrantType.BasisYNegate;
            }
            else if (direction.X > 0 && direction.Y > 0)
            {
                return RevitEnum.QuadrantType.FirstQuadrant;
            }
            else if (direction.X < 0 && direction.Y > 0)
            {
                return RevitEnum.QuadrantType.SecondQuadrant;
            }
            else if (direction.X < 0 && direction.Y < 0)
            {
                return RevitEnum.QuadrantType.ThirdQuadrant;
            }
            else if (direction.X > 0 && direction.Y < 0)
            {
                return RevitEnum.QuadrantType.FourthQuadrant;
            }
            return RevitEnum.QuadrantType.None;
        }

        #endregion

        /// <summary>
        /// Linear scan using JtCurve.IsEqual with its default tolerance, so a geometrically equal
        /// line counts even if it is a different instance.
        /// </summary>
        public static bool IsContains(this List<Line> lines, Line line)
        {
            foreach (Line temp in lines)
            {
                if (JtCurve.IsEqual(temp, line))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否为平行线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IsParallel(this Line line1, Line line2)
        {
            XYZ line1Direction = line1.Direction;
            XYZ line2Direction = line2.Direction;
            // Whether opposite directions count as parallel is decided entirely by
            // JtXYZ.IsVectorsEqual.
            return JtXYZ.IsVectorsEqual(line1Direction, line2Direction);
        }

        /// <summary>
        /// 是否垂直
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool IsVertical(this Line line1, Line line2)
        {
            XYZ line1Direction = line1.Direction;
            List<XYZ> line1DirectionList = JtXYZ.GetVertical(line1Direction);
            XYZ line2Direction = line2.Direction;

            // Only the first vector that GetVertical returns is compared, so the result depends on
            // which perpendicular that is.
            if (JtXYZ.IsVectorsEqual(line2Direction, line1DirectionList.First()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否共线
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="precisionValue">精度值（小于此值为0）</param>
        /// <returns></returns>
        public static bool IsCollinear(this Line l1, Line l2, double precisionValue = 0.7 / 304.8)
        {
            // The gap is GetDistance from l1's midpoint, so the test depends on l1's midpoint
            // lying within precisionValue of l2.
            if (IsParallel(l1, l2))
            {
                double distance = GetDistance(l1, l2);
                // A value that prints in exponent form, as tiny values like 1.2E-07 do, also
                // passes as collinear.
                if (distance <= precisionValue || distance.ToString().Contains("E"))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 线集合里面是否含有中点为evPoint,距离为length的对象
        /// </summary>
        /// <param name="linEnitys"></param>
        /// <param name="length"></param>
        /// <param name="evPoint"></param>
        /// <returns></returns>
        public static bool IsLineEnity(List<RevitCurve> linEnitys, double length, XYZ evPoint)
        {
            bool result = false;
            for (int i = 0; i < linEnitys.Count; i++)
            {
                RevitCurve lineEnity = linEnitys[i];
                // The midpoint must match within 0.001, but the length must match exactly.
                // CombinationLine rounds both stored and tested lengths to 5 decimals so that this
                // comparison can succeed.
                if (JtXYZ.IsEqual(evPoint, lineEnity.MidPoint, 0.001) && length.Equals(lineEnity.Length))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        #endregion

        #region 值改变方法

        /// <summary>
        /// The transform is applied to a new curve, and the cast assumes it stays a Line. null is
        /// returned when its ends land within 0.0001 of each other.
        /// </summary>
        public static Line Transform(this Line line, Transform transform)
        {
            Line line2 = (line.CreateTransformed(transform) as Line);
            if (line2.GetEndPoint(0).IsAlmostEqualTo(line2.GetEndPoint(1),0.0001))
            {
                return null;
            }
            return line2;
        }

        /// <summary>
        /// 统一线段X
        /// </summary>
        /// <param name="line"></param>
        /// <param name="XValue"></param>
        /// <returns></returns>
        public static Line UniteX(this Line line, double XValue)
        {
            // Forces both ends to XValue. A line running along X collapses to a point, and
            // CreateBound then rejects it.
            XYZ endPoint1 = line.GetEndPoint(0);
            XYZ endPoint2 = line.GetEndPoint(1);

            double p1X = endPoint1.X;
            double p1Y = endPoint1.Y;
            double p1Z = endPoint1.Z;
            double p2X = endPoint2.X;
            double p2Y = endPoint2.Y;
            double p2Z = endPoint2.Z;

            XYZ p1 = new XYZ(XValue, p1Y, p1Z);
            XYZ p2 = new XYZ(XValue, p2Y, p2Z);

            return Line.CreateBound(p1, p2);
        }

        /// <summary>
        /// 统一线段Y
        /// </summary>
        /// <param name="line"></param>
        /// <param name="YValue"></param>
        /// <returns></returns>
        public static Line UniteY(this Line line, double YValue)
        {
            // Forces both ends to YValue. A line running along Y collapses, and CreateBound
            // rejects it.
            XYZ endPoint1 = line.GetEndPoint(0);
            XYZ endPoint2 = line.GetEndPoint(1);

            double p1X = endPoint1.X;
            double p1Y = endPoint1.Y;
            double p1Z = endPoint1.Z;
            double p2X = endPoint2.X;
            double p2Y = endPoint2.Y;
            double p2Z = endPoint2.Z;

            XYZ p1 = new XYZ(p1X, YValue, p1Z);
            XYZ p2 = new XYZ(p2X, YValue, p2Z);

            return Line.CreateBound(p1, p2);
        }

        /// <summary>
        /// 统一线段Z
        /// </summary>
        /// <param name="line"></param>
        /// <param name="ZValue"></param>
        /// <returns></returns>
        public static Line UniteZ(this Line line, double ZValue = 0)
        {
            // Forces both ends to ZValue. A vertical line collapses, and CreateBound rejects it.
            XYZ endPoint1 = line.GetEndPoint(0);
            XYZ endPoint2 = line.GetEndPoint(1);

            double p1X = endPoint1.X;
            double p1Y = endPoint1.Y;
            double p1Z = endPoint1.Z;
            double p2X = endPoint2.X;
            double p2Y = endPoint2.Y;
            double p2Z = endPoint2.Z;

            XYZ p1 = new XYZ(p1X, p1Y, ZValue);
            XYZ p2 = new XYZ(p2X, p2Y, ZValue);

            return Line.CreateBound(p1, p2);
        }

        /// <summary>
        /// 统一视图的线段,如果在 XYZ.BasisZ方向调整Z,XYZ.BasisX方向调整X,XYZ.BasisY方向调整Y
        /// </summary>
        /// <param name="line"></param>
        /// <param name="viewDirection"></param>
        /// <returns></returns>
        public static Line UniteLine(this Line line, XYZ viewDirection,double value=0)
        {
            // Picks the coordinate to flatten from the view direction; any direction not matched
            // to one of the three basis vectors gives null.
            if (JtXYZ.IsVectorsEqual(viewDirection, XYZ.BasisX))
            {
                return line.UniteX(value);
            }
            else if(JtXYZ.IsVectorsEqual(viewDirection, XYZ.BasisY))
            {
                return line.UniteY(value);
            }
            else if(JtXYZ.IsVectorsEqual(viewDirection, XYZ.BasisZ))
            {
                return line.UniteZ(value);
            }
            return null;
        }

        /// <summary>
        /// 线段组合为矩形需要排序
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<List<Line>> CombinationLine (this List<Line> lines)
        {
            // Each input line is stored as a midpoint plus a length rounded to 5 decimals, so a
            // candidate edge between two end points can later be recognised as an existing line.
            List<List<Line>> collection = new List<List<Line>>();
            List<RevitCurve> linEnitys = new List<RevitCurve>();
            List<XYZ> newPoints = new List<XYZ>();
            foreach (Line line in lines)
            {
                RevitCurve lineEntity = new RevitCurve();
                lineEntity.MidPoint = line.GetEvaluate();
                lineEntity.Length = Math.Round(line.Length, 5);
                linEnitys.Add(lineEntity);

                newPoints.Add(line.GetEndPoint(0));
                newPoints.Add(line.GetEndPoint(1));
            }

            // Removes end points within 0.001 of an earlier one, so each corner appears once.
            // Walking from the back keeps the indices still to be checked valid after RemoveAt.
            for (int i = 0; i < newPoints.Count; i++)
            { 
                for (int j = newPoints.Count - 1; j > i; j--)
                {
                    if (JtXYZ.IsEqual(newPoints[i], newPoints[j], 0.001))
                    {
                        newPoints.RemoveAt(j);
                    }
                }
            }

            List<List<XYZ>> pointsGroup = new List<List<XYZ>>();
            List<XYZ> catchPoints = new List<XYZ>();
            // Each point not yet used starts a walk; points added to a walk go into catchPoints,
            // so a loop is traced only once, from its first free point.
            for (int p = 0; p < newPoints.Count; p++)
            {
                if (catchPoints.Contains(newPoints[p]))
                {

                }
                else
                {
                    List<XYZ> linPoints = new List<XYZ>();

                    //第一个值
                    XYZ initialValue = newPoints[p];
                    //记录第一个值
                    XYZ lastValue = newPoints[p];

                    catchPoints.Add(initialValue);
                    linPoints.Add(initialValue);

                    for (int q = 0; q < newPoints.Count; q++)
                    {

                        if (linPoints.Contains(newPoints[q]))
                        {

                        }
                        else
                        {
                            // A step to newPoints[q] is taken only when the segment from the
                            // current point matches an input line by midpoint and length. After a
                            // step, q is reset so the search over all points starts again from the
                            // new point.
                            Line newLine = Line.CreateBound(lastValue, newPoints[q]);
                            XYZ startPoint = newLine.GetEvaluate();
                            double length = Math.Round(newLine.Length, 5);
                            bool isEntity = IsLineEnity(linEnitys, length, startPoint);
                            if (isEntity)
                            {
                                linPoints.Add(newPoints[q]);
                                catchPoints.Add(newPoints[q]);
                                lastValue = newPoints[q];
                                q = 0;
                            }

                        }
                    }
                    // The loop is kept only if the closing edge back to the start is also an input
                    // line and it has at least three points. Four sides of a square give one group
                    // of four corners.
                    Line endLine = Line.CreateBound(lastValue, initialValue);
                    XYZ endPoint = endLine.GetEvaluate();
                    double endLength = Math.Round(endLine.Length, 5);
                    bool endIsEntity = IsLineEnity(linEnitys, endLength, endPoint);
                    if (endIsEntity && linPoints.Count > 2)
                        pointsGroup.Add(linPoints);
                }
            }
            foreach (var group in pointsGroup)
            {
                List<Line> lineGroup = new List<Line>();
                // Rebuilds the loop as new lines from each point to the next, with the last point
                // joined back to the first. Their directions follow the walk, not the input lines.
                for (int i = 0; i < group.Count; i++)
                {
                    XYZ p1;
                    XYZ p2;
                    if (i == group.Count - 1)
                    {
                        p1 = group[i];
                        p2 = group[0];
                    }
                    else
                    {
                        p1 = group[i];
                        p2 = group[i + 1];
                    }
                    Line line = Line.CreateBound(p1, p2);
                    lineGroup.Add(line);
                }
                collection.Add(lineGroup);
            }

            return collection;
        }

        /// <summary>
        /// 获取线><的向量方向
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <returns></returns>
        public static XYZ ToLineVector(this Line l1, Line l2)
        {
            // Unit vector from l1's midpoint toward its projection on l2. For lines along y=0 and
            // y=3 this is (0,1,0). If l1's midpoint lies on l2, CreateBound has no segment to
            // build.
            XYZ result;
            XYZ p1 = JtCurve.GetEvaluate(l1);
            XYZ p2 = JtXYZ.GetProject(p1, l2);
            result = Line.CreateBound(p1, p2).Direction;
            result = JtXYZ.GetNormal(result);
            return result;
        }

        /// <summary>
        /// 将线段按照方向分组,返回线组和线方向
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static Dictionary<XYZ, List<Line>> VectorGroup(this List<Line> lines)
        {
            Dictionary<XYZ, List<Line>> collection = new Dictionary<XYZ, List<Line>>();
            List<Line> catchCollection = new List<Line>();
            foreach (Line line in lines)
            {
                // Lines already placed in a group are skipped, so each line lands in the group of
                // the first line that shares its direction.
                if (IsContains(catchCollection, line))
                {
                    continue;
                }

                List<Line> lineGroup = new List<Line>();
                lineGroup.Add(line);

                // The group key is the first line's direction; which opposite directions join it
                // is decided by JtXYZ.IsVectorsEqual.
                XYZ masterDirection = JtCurve.GetLine(line).Direction;
                foreach (Line slaveLine in lines)
                {
                    if (JtCurve.IsEqual(line, slaveLine))
                    {
                        continue;
                    }
                    XYZ slaveDirection = JtCurve.GetLine(slaveLine).Direction;
                    if (JtXYZ.IsVectorsEqual(masterDirection, slaveDirection))
                    {
                        lineGroup.Add(slaveLine);
                    }
                }
                catchCollection.AddRange(lineGroup);
                collection.Add(masterDirection, lineGroup);
            }

            return collection;
        }

        /// <summary>
        /// 根据交点拆分线段
        /// </summary>
        /// <param name="line"></param>
        /// <param name="insters"></param>
        /// <returns></returns>
        public static List<Line> SplitLine(this Line line, List<XYZ> insters)
        {
            //添加杆件的两个交点再进行排序，
            XYZ endPoint1 = line.GetEndPoint(0);
            XYZ endPoint2 = line.GetEndPoint(1);
            // The end points are added to the caller's list before it is replaced by the sorted
            // copy, so the caller's list gains both ends.
            insters.Add(endPoint1);
            insters.Add(endPoint2);
            insters = insters.SortByOrderByThenBy();
            List<Line> collection = new List<Line>();
            // Consecutive sorted points become segments, and pairs within 0.001 are skipped. Line
            // (0,0)-(10,0) with the point (4,0) gives (0,0)-(4,0) and (4,0)-(10,0).
            for (int j = 0; j < insters.Count; j++)
            {
                if (j.Equals(insters.Count - 1))
                {

                }
                else
                {
                    XYZ filterValue1 = insters[j];
                    XYZ filterValue2 = insters[j + 1];

                    if (filterValue1.IsEqual(filterValue2,0.001)) continue;

                    Line newLine = Line.CreateBound(filterValue1, filterValue2);
                    collection.Add(newLine);
                }

            }
            return collection;
        }

        #endregion

        #region 功能方法

        #region 合并线段方法

        /// <summary>
        /// 获取两条线除共同端点外的另外两个端点
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <returns>没有共同端点返回null</returns>
        public static List<XYZ> GetDiffPoints(this Line l1, Line l2)
        {
            XYZ l1P1 = l1.GetEndPoint(0);
            XYZ l1P2 = l1.GetEndPoint(1);
            XYZ l2P1 = l2.GetEndPoint(0);
            XYZ l2P2 = l2.GetEndPoint(1);

            // The four end pairings are tested in a fixed order. The first list item is always
            // l1's other end and the second is l2's other end. For (0,0)-(5,0) and (5,0)-(9,0)
            // this gives [(0,0),(9,0)].
            if (JtXYZ.IsEqual(l1P1, l2P1, 0.001))
            {
                return new List<XYZ> { l1P2, l2P2 };
            }
            else if (JtXYZ.IsEqual(l1P1, l2P2, 0.001))
            {
                return new List<XYZ> { l1P2, l2P1 };
            }
            else if (JtXYZ.IsEqual(l1P2, l2P1, 0.001))
            {
                return new List<XYZ> { l1P1, l2P2 };
            }
            else if (JtXYZ.IsEqual(l1P2, l2P2, 0.001))
            {
                return new List<XYZ> { l1P1, l2P1 };
            }
            return null;
        }

        /// <summary>
        /// 合并线段简易版
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static bool Merge(ref List<Line> lines)
        {
            List<Curve> sortedCurves = lines.Cast<Curve>().ToList();
            // The lines are ordered by JtCurve.LineGroupSorting, and the sorted order is written
            // back into lines through the ref parameter. The list must not be empty, since
            // lines[0] is read next.
            JtCurve.LineGroupSorting(sortedCurves);
            lines = sortedCurves.Cast<Line>().ToList();
            Line lastLine = lines[0];
            List<Line> removeLines = new List<Line>();
            for (int i = 1; i < lines.Count; i++)
            {
                // When a line has the same direction as the running line, the two are joined into
                // one line spanning their outer ends. The pair must share an end, because
                // GetDiffPoints returns null otherwise. For example, (0,0)-(5,0) followed by
                // (5,0)-(9,0) becomes (0,0)-(9,0).
                if (JtXYZ.IsVectorsEqual(lines[i].Direction, lastLine.Direction))
                {
                    List<XYZ> diffs = lastLine.GetDiffPoints(lines[i]);
                    // The absorbed predecessor is set to null and a null is queued, so the removal
                    // loop below deletes one null entry per join.
                    lines[i - 1] = null;
                    removeLines.Add(lines[i - 1]);
                    lines[i] = Line.CreateBound(diffs.First(), diffs.Last());
                }
                lastLine = lines[i];
            }

            foreach (var line in removeLines)
            {
                lines.Remove(line);
            }

            // The list is treated as a closed loop: a last line with the same direction as the
            // first is folded into the first.
            int index = lines.Count - 1;
            if (JtXYZ.IsVectorsEqual(lines[index].Direction, lines[0].Direction))
            {
                List<XYZ> diffs = lines[0].GetDiffPoints(lines[index]);
                lines[0] = Line.CreateBound(diffs.First(), diffs.Last());
                lines.RemoveAt(index);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 延整、缩短线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="value"></param>
        /// <param name="mode"> 模式0默认偏移两端,模式1左侧偏移，模式2右侧偏移 </param>
        /// <returns></returns>
        public static Line Extend(this Line line, double value, int mode = 0)
        {
            // Both extended ends are computed first, and mode then picks which to use. Mode 0
            // moves both ends, mode 1 moves only the second end, mode 2 moves only the first, and
            // any other mode returns the input line. A negative value shortens. For (0,0)-(10,0)
            // with value 2, mode 0 gives (-2,0)-(12,0) and mode 1 gives (0,0)-(12,0).
            XYZ vector = line.Direction;
            XYZ endPoint1 = line.GetEndPoint(0);
            XYZ endPoint2 = line.GetEndPoint(1);
            XYZ point1 = JtXYZ.GetExtendPoint(endPoint1, vector.Negate(), value);
            XYZ point2 = JtXYZ.GetExtendPoint(endPoint2, vector, value);
            if (mode == 0)
            {
                return Line.CreateBound(point1, point2);
            }
            else if (mode == 1)
            {
                return Line.CreateBound(endPoint1, point2);
            }
            else if (mode == 2)
            {
                return Line.CreateBound(point1, endPoint2);
            }
            else
            {
                return line;
            }
        }

        /// <summary>
        /// 线段往指定方向移动
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="vector"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static Line Move(this Line l1, XYZ vector, double distance)
        {
            XYZ l1p0 = l1.GetEndPoint(0);
            XYZ l1p1 = l1.GetEndPoint(1);

            // Both ends are shifted by the same distance along vector, so the result is parallel
            // to l1 and has its length.
            XYZ p1 = JtXYZ.GetExtendPoint(l1p0, vector, distance);
            XYZ p2 = JtXYZ.GetExtendPoint(l1p1, vector, distance);

            if (JtXYZ.IsEqual(p1, p2, 0.001))
            {
                return null;
            }

            Line newLine = Line.CreateBound(p1, p2);
            return newLine;
        }

        /// <summary>
        /// 将线旋转
        /// </summary>
        /// <param name="line"></param>
        /// <param name="angle"></param>
        /// <param name="isDirection"></param>
        /// <returns></returns>
        public static Line Rote(this Line line, XYZ origin, double angle, bool isDirection = false)
        {
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);


            XYZ resultP0, resultP1;
            // When origin coincides with an end point within 0.001, that end is kept as it is and
            // only the other end is rotated. This avoids taking a vector from origin to itself.
            if (JtXYZ.IsEqual(origin, p0, 0.001))
            {
                double distance = origin.DistanceTo(p1);
                XYZ vector = JtXYZ.GetVector(origin, p1);
                XYZ rVector = JtXYZ.GetRoteOration(vector, angle, isDirection);
                resultP1 = JtXYZ.GetExtendPoint(origin, rVector, distance);
                resultP0 = p0;
            }
            else if (JtXYZ.IsEqual(origin, p1, 0.001))
            {
                double distance = origin.DistanceTo(p0);
                XYZ vector = JtXYZ.GetVector(origin, p0);
                XYZ rVector = JtXYZ.GetRoteOration(vector, angle, isDirection);
                resultP0 = JtXYZ.GetExtendPoint(origin, rVector, distance);
                resultP1 = p1;
            }
            else
            {
                // In the general case each end is rotated about origin separately, keeping its
                // distance to origin. The sense of the turn comes from JtXYZ.GetRoteOration and
                // isDirection.
                double distance1 = origin.DistanceTo(p0);
                double distance2 = origin.DistanceTo(p1);
                XYZ vector1 = JtXYZ.GetVector(origin, p0);
                XYZ vector2 = JtXYZ.GetVector(origin, p1);
                XYZ rVector1 = JtXYZ.GetRoteOration(vector1, angle, isDirection);
                XYZ rVector2 = JtXYZ.GetRoteOration(vector2, angle, isDirection);
                resultP0 = JtXYZ.GetExtendPoint(origin, rVector1, distance1);
                resultP1 = JtXYZ.GetExtendPoint(origin, rVector2, distance2);
            }
            return Line.CreateBound(resultP0, resultP1);
        }

        /// <summary>
        /// 将线根据指定的线镜像
        /// </summary>
        /// <param name="line"></param>
        /// <param name="mirrorLine"></param>
        /// <returns></returns>
        public static Line Mirror(this Line line, Line mirrorLine)
        {
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);

            // Each end is reflected through JtXYZ.GetMirrorPoint, and the result runs from the
            // image of the first end to the image of the second.
            p0 = JtXYZ.GetMirrorPoint(p0, mirrorLine);
            p1 = JtXYZ.GetMirrorPoint(p1, mirrorLine);

            Line newLine = Line.CreateBound(p0, p1);

            return newLine;
        }

        /// <summary>
        /// 线段复制
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line Copy(this Line line)
        {
            // New Line through the same two end points, so later MakeUnbound or transform calls on
            // it leave the original alone.
            Line result = Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1));
            return result;
        }

        /// <summary>
        /// 旋转曲线
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static List<Line> RoteCurves(this List<Line> lines, XYZ origin, double angle, bool isDirection = false)
        {
            List<Line> collection = new List<Line>();
            foreach (Line line in lines)
            {
                // Every line turns about the same origin and angle, so their relative layout is
                // preserved.
                Line newLine = line.Rote(origin, angle, isDirection);
                collection.Add(newLine);
            }
            return collection;
        }

        /// <summary>
        /// 修改线段同时端点重合
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        public static XYZ UniteInsterLine(ref Line l1, ref Line l2)
        {
            XYZ p0 = l1.GetEndPoint(0);
            XYZ p1 = l1.GetEndPoint(1);
            XYZ p2 = l2.GetEndPoint(0);
            XYZ p3 = l2.GetEndPoint(1);
            // The intersection comes from GetInterPoint, so shared end points are found first and
            // other crossings are searched in plan. No intersection returns null and leaves both
            // lines unchanged.
            XYZ insterP = GetInterPoint(l1, l2);
            if (insterP == null) return null;

            //修改为交点
            if (false == p0.IsEqual(insterP, 0.001))
            {
                l1 = Line.CreateBound(p1, p0);
            }
            if (false == p2.IsEqual(insterP, 0.001))
            {
                l2 = Line.CreateBound(p3, p2);
            }
            return insterP;
        }

        /// <summary>
        /// 修复重叠线和相交线处理
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line RepairUnion(ref Line line1, ref Line line2)
        {
            //共线判断
            XYZ evPoint = JtCurve.GetEvaluate(line1);
            double angle1_Z = evPoint.Z;
            XYZ p0 = line1.GetEndPoint(0);
            XYZ p1 = line1.GetEndPoint(1);
            XYZ p2 = line2.GetEndPoint(0);
            XYZ p3 = line2.GetEndPoint(1);

            // Each end is projected onto the other line and lifted to line1's midpoint height. An
            // end whose projection falls outside the other line is kept together with its
            // projection. These pairs are the outer corners of the joined shape.
            XYZ pc0 = JtXYZ.UniteZ(JtXYZ.GetProject(p0, line2), angle1_Z);
            XYZ pc1 = JtXYZ.UniteZ(JtXYZ.GetProject(p1, line2), angle1_Z);
            XYZ pc2 = JtXYZ.UniteZ(JtXYZ.GetProject(p2, line1), angle1_Z);
            XYZ pc3 = JtXYZ.UniteZ(JtXYZ.GetProject(p3, line1), angle1_Z);

            List<XYZ> lst = new List<XYZ>();
            if (false == JtXYZ.IsInLine(pc0, line2))
            {
                lst.Add(p0);
                lst.Add(pc0);
            }
            if (false == JtXYZ.IsInLine(pc1, line2))
            {
                lst.Add(p1);
                lst.Add(pc1);
            }
            if (false == JtXYZ.IsInLine(pc2, line1))
            {
                lst.Add(p2);
                lst.Add(pc2);
            }
            if (false == JtXYZ.IsInLine(pc3, line1))
            {
                lst.Add(p3);
                lst.Add(pc3);
            }
            lst = lst.Deduplication();

            XYZ masterDirection = line1.Direction;
            XYZ vectorP0 = JtXYZ.GetVertical(masterDirection).First();
            // lst is expected to hold four corners. firstP1 is the corner reached from firstP
            // along the first perpendicular of masterDirection, lastP0 the corner reached along
            // masterDirection, and lastSecondP whatever remains.
            XYZ firstP = lst.First();
            lst.RemoveAt(0);
            //如果是要求平行线做线连接 只能生成4个点
            XYZ firstP1 = null;
            for (int i = 0; i < lst.Count; i++)
            {
                XYZ secondP = lst[i];
                Line line = Line.CreateBound(firstP, secondP);
                XYZ direction = line.Direction;
                if (JtXYZ.IsVectorsEqual(direction, JtXYZ.GetVertical(masterDirection).First()))
                {
                    firstP1 = secondP;
                    lst.RemoveAt(i);
                    break;
                }
            }
            XYZ lastP0 = null;
            for (int i = 0; i < lst.Count; i++)
            {
                XYZ firstP2 = lst[i];
                Line line = Line.CreateBound(firstP, firstP2);
                XYZ direction = line.Direction;
                if (JtXYZ.IsVectorsEqual(direction, masterDirection))
                {
                    lastP0 = firstP2;
                    lst.RemoveAt(i);
                    break;
                }
            }
            XYZ lastSecondP = lst.First();

            Line s1 = Line.CreateBound(firstP, lastP0);
            Line s2 = Line.CreateBound(firstP1, lastSecondP);

            Line newLine1;
            Line newLine2;
            // The rebuilt side that contains line1's midpoint goes to line1, and the other side
            // goes to line2.
            if (JtXYZ.IsInLine(evPoint, s1))
            {
                newLine1 = s1;
                newLine2 = s2;
            }
            else
            {
                newLine1 = s2;
                newLine2 = s1;
            }

            // Each rebuilt side is reversed when needed to follow its original line's direction,
            // as judged by JtXYZ.IsVectorsEqual with its true flag.
            if (JtXYZ.IsVectorsEqual(newLine1.Direction, line1.Direction, true))
            {
                line1 = newLine1;
            }
            else
            {
                line1 = newLine1.CreateReversed() as Line;
            }

            if (JtXYZ.IsVectorsEqual(newLine2.Direction, line2.Direction, true))
            {
                line2 = newLine2;
            }
            else
            {
                line2 = newLine2.CreateReversed() as Line;
            }

            // The returned line lies halfway between the two rebuilt sides: newLine2 is moved
            // toward newLine1 by half their gap, e.g. 1 for a gap of 2.
            XYZ result2 = newLine2.ToLineVector(newLine1);
            double minDistance = newLine1.GetDistance(newLine2);
            Line centerLine = Move(newLine2, result2, minDistance / 2);
            return centerLine;
        }

        /// <summary>
        /// 修复交集线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line RepairIntersect(ref Line line1, ref Line line2)
        {
            XYZ p1 = JtXYZ.GetProject(line1.GetEndPoint(0), line2);
            XYZ p2 = JtXYZ.GetProject(line1.GetEndPoint(1), line2);
            XYZ p3 = JtXYZ.GetProject(line2.GetEndPoint(0), line1);
            XYZ p4 = JtXYZ.GetProject(line2.GetEndPoint(1), line1);

            // vector points from line1 toward line2, and vector1 points back. Every kept
            // projection is pushed half the gap toward the other line, which places it on the
            // centre line.
            XYZ vector = line1.ToLineVector(line2);
            XYZ vector1 = vector.Negate();

            Double length = line1.GetDistance(line2);
            length /= 2;

            Dictionary<XYZ, XYZ> map1 = new Dictionary<XYZ, XYZ>();
            Dictionary<XYZ, XYZ> map2 = new Dictionary<XYZ, XYZ>();

            // map1 collects projections of first ends and map2 projections of second ends. Each
            // map gets at most one entry per direction, so the keys never clash.
            if (JtXYZ.IsInLine(p1, line2, true))
            {
                map1.Add(vector1, p1);
            }
            if (JtXYZ.IsInLine(p2, line2, true))
            {
                map2.Add(vector1, p2);
            }
            if (JtXYZ.IsInLine(p3, line1, true))
            {
                map1.Add(vector, p3);
            }
            if (JtXYZ.IsInLine(p4, line1, true))
            {
                map2.Add(vector, p4);
            }

            List<XYZ> resultPoints = new List<XYZ>();
            foreach (KeyValuePair<XYZ, XYZ> kv in map1)
            {
                resultPoints.Add(JtXYZ.GetExtendPoint(kv.Value, kv.Key, length));
            }

            foreach (KeyValuePair<XYZ, XYZ> kv in map2)
            {
                resultPoints.Add(JtXYZ.GetExtendPoint(kv.Value, kv.Key, length));
            }
            resultPoints = resultPoints.Deduplication();
            // Trace: line1 (0,0)-(10,0) and line2 (4,2)-(14,2) give vector (0,1) and half gap 1.
            // The centre points are (4,1) and (10,1). The base line becomes (4,1)-(10,1), line1
            // becomes (4,0)-(10,0), and line2 becomes (4,2)-(10,2).
            XYZ maxPoint = resultPoints.First(), minPoint = resultPoints.Last();
            Line baseLine = Line.CreateBound(maxPoint, minPoint);

            XYZ p31 = JtXYZ.GetExtendPoint(maxPoint, vector1, length);
            XYZ p32 = JtXYZ.GetExtendPoint(minPoint, vector1, length);
            XYZ p33 = JtXYZ.GetExtendPoint(maxPoint, vector, length);
            XYZ p34 = JtXYZ.GetExtendPoint(minPoint, vector, length);

            // Both lines are rebuilt from the centre span, shifted half the gap to either side, so
            // they end up trimmed to the shared span at the original spacing.
            line1 = Line.CreateBound(p31, p32);
            line2 = Line.CreateBound(p33, p34);

            return baseLine;
        }


        /// <summary>
        /// 从房间房间开口集合里面生成线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Line GetMirrorLineByRoomOpen(Line line, Autodesk.Revit.DB.Architecture.Room room)
        {
            Line line1 = line;
            XYZ direction1 = line1.Direction;
            List<XYZ> twoVertical = JtXYZ.GetVertical(direction1);
            XYZ vectorValueOne = twoVertical.First();
            XYZ vectorValueSecond = twoVertical.Last();
            XYZ pointValue = JtCurve.GetEvaluate(line1);
            double largeSize = JtUnitConversion.MmToFoot(5000);
            // Two rays of length MmToFoot(5000) are cast from the line's midpoint in the two
            // perpendicular directions from JtXYZ.GetVertical, and their hits on the room boundary
            // are gathered.
            Line line2 = Line.CreateBound(pointValue, JtXYZ.GetExtendPoint(pointValue, vectorValueOne, largeSize));
            Line line3 = Line.CreateBound(pointValue, JtXYZ.GetExtendPoint(pointValue, vectorValueSecond, largeSize));

            List<XYZ> intersectList1 = new List<XYZ>();
            List<XYZ> intersectList2 = new List<XYZ>();
            List<Curve> row_CLs = JtRoom.GetCurve(room).MergeCollection();
            foreach (Curve row_CL in row_CLs)
            {
                //弧线边界按曲线求交
                if (!(row_CL is Line))
                {
                    // Non-line boundary curves are intersected through JtCurve.GetInsterPoint, and
                    // a null result counts as no hits.
                    intersectList1.AddRange(JtCurve.GetInsterPoint(row_CL, line2) ?? new List<XYZ>());
                    intersectList2.AddRange(JtCurve.GetInsterPoint(row_CL, line3) ?? new List<XYZ>());
                    continue;
                }
                XYZ intersect1 = ((Line)row_CL).GetInterPoint(line2);
                XYZ intersect2 = ((Line)row_CL).GetInterPoint(line3);
                if (intersect1 != null)
                {
                    intersectList1.Add(intersect1);
                }
                if (intersect2 != null)
                {
                    intersectList2.Add(intersect2);
                }
            }
            // On each side the hit farthest from the midpoint is kept. Each ray must hit the
            // boundary at least once, because First is read without a check.
            XYZ point1 = intersectList1.First();
            double length1 = point1.DistanceTo(pointValue);
            intersectList1.RemoveAt(0);
            foreach (XYZ point2 in intersectList1)
            {
                double length2 = point2.DistanceTo(pointValue);
                if (length2 > length1)
                {
                    point1 = point2;
                    length1 = length2;
                }

            }

            XYZ point3 = intersectList2.First();
            double length2_1 = point3.DistanceTo(pointValue);
            intersectList2.RemoveAt(0);
            foreach (XYZ point4 in intersectList2)
            {
                double length2 = point4.DistanceTo(pointValue);
                if (length2 > length2_1)
                {
                    point3 = point4;
                    length2_1 = length2;
                }
            }

            // The result starts halfway between the two farthest hits and runs MmToFoot(1000)
            // along the original line's direction.
            XYZ point5 = JtCurve.GetEvaluate(Line.CreateBound(point1, point3));
            XYZ point6 = JtXYZ.GetExtendPoint(point5, direction1, JtUnitConversion.MmToFoot(1000));
            Line line4 = Line.CreateBound(point5, point6);
            return line4;
        }

        /// <summary>
        /// 根据线的连接类型过滤类型线
        /// </summary>
        /// <param name="lines">参考线</param>
        /// <param name="connectType"></param>
        /// <returns></returns>
        public static Dictionary<Line, List<XYZ>> GetTypeLines(this List<Line> lines, RevitEnum.ConnectType connectType = RevitEnum.ConnectType.All)
        {
            Dictionary<Line, List<XYZ>> collection = new Dictionary<Line, List<XYZ>>();
            foreach (Line masterLine in lines)
            {
                XYZ masterPoint1 = masterLine.GetEndPoint(0);
                XYZ masterPoint2 = masterLine.GetEndPoint(1);

                // An end counts as connected when it lies within 0.001 of either end of another
                // line. Lines equal to the master line under IsEqual are skipped, so a duplicate
                // of the master line never counts.
                bool isMasterPoint1Bonding = false;
                bool isMasterPoint2Bonding = false;
                foreach (Line slaveLine in lines)
                {
                    if (slaveLine.IsEqual(masterLine))
                    {
                        continue;
                    }
                    XYZ slavePoint1 = slaveLine.GetEndPoint(0);
                    XYZ slavePoint2 = slaveLine.GetEndPoint(1);

                    if (JtXYZ.IsEqual(masterPoint1, slavePoint1, 0.001) || JtXYZ.IsEqual(masterPoint1, slavePoint2, 0.001))
                    {
                        isMasterPoint1Bonding = true;
                    }
                    if (JtXYZ.IsEqual(masterPoint2, slavePoint1, 0.001) || JtXYZ.IsEqual(masterPoint2, slavePoint2, 0.001))
                    {
                        isMasterPoint2Bonding = true;
                    }
                }

                // All keeps lines connected at both ends, with an empty point list. Unilateral
                // keeps lines connected at exactly one end, listing the free end. None keeps fully
                // free lines and lists their tessellated points.
                switch (connectType)
                {
                    case RevitEnum.ConnectType.All:
                        if (isMasterPoint1Bonding && isMasterPoint2Bonding)
                            collection.Add(masterLine, new List<XYZ>());
                        break;
                    case RevitEnum.ConnectType.Unilateral:
                        if (isMasterPoint1Bonding && !isMasterPoint2Bonding)
                        {
                            collection.Add(masterLine, new List<XYZ> { masterLine.GetEndPoint(1) });
                        }
                        else if (!isMasterPoint1Bonding && isMasterPoint2Bonding)
                        {
                            collection.Add(masterLine, new List<XYZ> { masterLine.GetEndPoint(0) });
                        }
                        break;
                    case RevitEnum.ConnectType.None:
                        if (!isMasterPoint1Bonding && !isMasterPoint2Bonding)
                            collection.Add(masterLine, masterLine.Tessellate().ToList());
                        else
                            continue;
                        break;
                    default:
                        break;
                }
            }
            return collection;
        }

        #endregion
    }
}
