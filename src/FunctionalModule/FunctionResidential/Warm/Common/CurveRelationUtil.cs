/*
 * Geometric helpers for Revit curves, mostly lines: direction tests (collinear, parallel,
 * axis-aligned), intersection queries, pairing of endpoints by distance, merging of collinear
 * lines, bridging gaps in open outlines, ordering and orienting chains of curves, and finding
 * which side of a curve faces into a room or polygon. Every member is static, and most are
 * extension methods. Where a curve must be extended, the method works on a Clone that is made
 * unbound, so the caller's curve keeps its bounds. SortCurves and ClosureCurves are different:
 * they change the list they are given. CollinearJudgment is used by IsParallelJudgment and
 * MergeCollinear, MergeCollinear relies on GetNearestPoint and GetIntersectLines, and
 * IntersectCurve does the work behind IsIntersectCurves and IntersectCurves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// 两条曲线之间关系工具类
    /// </summary>
    public static class CurveRelationUtil
    {
        //// <summary>
        /// 判定两条线是否共线
        /// </summary>
        /// <param name="curve">直线</param>
        /// <param name="curve2">直线2</param>
        /// <returns></returns>
        public static bool CollinearJudgment( Line curve, Line curve2)
        {
            // Position is tested only after the directions pass. The direction test uses
            // XYZ.IsAlmostEqualTo with a 0.1 tolerance, against both the other direction and its
            // negation. Example: (1,0,0) and (-1,0,0) pass through the negated check.
            if (curve.Direction.IsAlmostEqualTo(curve2.Direction, 0.1) || curve.Direction.IsAlmostEqualTo(-curve2.Direction, 0.1))
            {
                // The clones are made unbound so that the comparison is between infinite lines
                // rather than segments. Two segments on one line that don't overlap, such as
                // (0,0)-(1,0) and (5,0)-(6,0), can still come out as collinear.
                Curve c1 = curve.Clone();
                Curve c2 = curve2.Clone();
                c1.MakeUnbound();
                c2.MakeUnbound();
                var r = c1.Intersect(c2);
                // Once the directions match, infinite lines that coincide (Equal) return true;
                // parallel ones apart (Disjoint) go on to the distance check.
                if (r == SetComparisonResult.Equal)
                {
                    return true;
                }
                else
                {
                    // This handles the case where the lines are not reported Equal. The start of
                    // the first line is projected onto the infinite second line and accepted
                    // within 0.01. Example: a start of (0,0,0) against a line along X through
                    // y=0.005 gives a distance of 0.005, so the result is true.
                    XYZ pro = c2.Project(curve.GetEndPoint(0)).XYZPoint;
                    if (pro.DistanceTo(curve.GetEndPoint(0)) <= 0.01)
                    {
                        return true;
                    }
                }
            }
            // This is reached when the directions differ by more than the tolerance, or when the
            // lines are parallel but more than 0.01 apart.
            return false;
        }

        //// <summary>
        /// 判定两条线是否共线
        /// </summary>
        /// <param name="_curve1">曲线1</param>
        /// <param name="_curve2">曲线2</param>
        /// <param name="unbound">如果为True，那么_curve1和_curve2的不设置为无界的</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        public static bool IsParallelJudgment(this Curve _curve1, Curve _curve2, bool unbound = true)
        {
            // When unbound is false, the original bounded curves go straight into Intersect.
            // Otherwise unbound clones are compared, and the originals are left unchanged.
            Curve _curve1New = _curve1;
            Curve _curve2New = _curve2;
            if (unbound)
            {
                _curve1New = _curve1.Clone();
                _curve2New = _curve2.Clone();
                _curve1New.MakeUnbound();
                _curve2New.MakeUnbound();
            }
            IntersectionResultArray res;
            // res receives the intersection points; it is read only by the guard near the end of
            // the method.
            SetComparisonResult interRes = _curve1New.Intersect(_curve2New, out res);


            // Lines on one infinite line (Equal) return true; crossing and parallel lines go on
            // to the checks below.
            if (interRes == SetComparisonResult.Equal)
                return true;
            else
            {
                // Both curves are treated as Line here. Every case that CollinearJudgment accepts
                // returns true, and so does any pair that is merely parallel and offset.
                if (!CollinearJudgment(_curve1 as Line, _curve2 as Line))
                {
                    var _curveline1 = _curve1 as Line;
                    var _curveline2 = _curve2 as Line;
                    // The lines are not collinear, but their directions agree within 0.1 either
                    // way round. They count as parallel, so this method returns true for lines
                    // that are apart as well as for lines on one axis.
                    if (_curveline1.Direction.IsAlmostEqualTo(_curveline2.Direction, 0.1) || _curveline1.Direction.IsAlmostEqualTo(-_curveline2.Direction, 0.1))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
                // This is reached only when the lines are neither collinear nor within the 0.1
                // direction tolerance; bounded lines that do not touch (Disjoint) are simply not parallel.
                if (interRes != SetComparisonResult.Disjoint && (res == null || res.Size != 1))
                    throw new InvalidOperationException("Could not extract intersection point for lines.");

                return false;
            }
        }

        /// <summary>
        /// 是否平行于Z轴
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsVCurve(this Line line)
        {
            // True for lines within 0.1 of +Z or -Z, so a vertical segment qualifies whichever way
            // it was drawn. IsZ below gives the same answer.
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisZ, 0.1) || line.Direction.IsAlmostEqualTo(-XYZ.BasisZ, 0.1))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 两条线是否平行
        /// </summary>
        /// <param name="_curve1"></param>
        /// <param name="_curve2"></param>
        /// <param name="unbound"></param>
        /// <returns></returns>
        public static bool IsParallel(Curve _curve1, Curve _curve2, bool unbound = true)
        {
            // The curves are cloned and made unbound only when unbound is true, so that parallel
            // segments far apart are still compared as infinite lines.
            Curve _curve1New = _curve1;
            Curve _curve2New = _curve2;
            if (unbound)
            {
                _curve1New = _curve1.Clone();
                _curve2New = _curve2.Clone();
                _curve1New.MakeUnbound();
                _curve2New.MakeUnbound();
            }
            IntersectionResultArray res;
            SetComparisonResult interRes = _curve1New.Intersect(_curve2New, out res);


            // Lines on one infinite line (Equal) are parallel; any other pair counts when the
            // directions agree within 0.1 either way round.
            if (interRes == SetComparisonResult.Equal)
                return true;
            else
            {
                // Both curves are read as Line for their Direction. The test matches the direction
                // fallback in IsParallelJudgment, without its separate collinearity step.
                var _curveline1 = _curve1 as Line;
                var _curveline2 = _curve2 as Line;
                if (_curveline1.Direction.IsAlmostEqualTo(_curveline2.Direction, 0.1) || _curveline1.Direction.IsAlmostEqualTo(-_curveline2.Direction, 0.1))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 合并共线的线
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<Line> MergeCollinear(this List<Line> lines)
        {
            // selectedIndex holds every index that has already been placed in a group, either as a
            // seed or as a member. Each group starts from the first index not yet placed and takes
            // every later line that CollinearJudgment finds collinear with that seed. Lines are
            // compared with the seed only, not with each other.
            List<int> selectedIndex = new List<int>();
            List<List<Line>> linesGroup = new List<List<Line>>();
            for (var index = 0; index < lines.Count; index++)
            {
                if (selectedIndex.Contains(index))
                {
                    continue;
                }
                selectedIndex.Add(index);
                //遍历所有的线
                var linelist = new List<Line>();
                linelist.Add(lines[index]);
                // Only indexes after the seed are scanned. Every earlier index was already
                // handled, either as a seed or skipped because it was selected.
                for (var cacheIndex = index + 1; cacheIndex < lines.Count; cacheIndex++)
                {
                    if (CollinearJudgment(lines[index], lines[cacheIndex]))
                    {
                        selectedIndex.Add(cacheIndex);
                        linelist.Add(lines[cacheIndex]);
                    }
                }
                // Only a group of exactly two lines goes through the gap check. A single line, or
                // three or more collinear lines, go straight on to be merged.
                if (linelist.Count == 2)
                {
                    var line1 = linelist[0];
                    var line2 = linelist[1];
                    // nearXyzs holds the closest pair of endpoints: index 0 on line1 and index 1
                    // on line2, as returned by GetNearestPoint.
                    var nearXyzs = GetNearestPoint(line1, line2);
                    // When the nearest endpoints are IsEqual, the two lines touch and are merged
                    // as one group. Otherwise the gap decides, depending on whether anything else
                    // meets there.
                    if (!nearXyzs[0].IsEqual(nearXyzs[1]))
                    {
                        // Any other line in the full input with an endpoint at line1's near end is
                        // joined there. The two collinear lines are then kept as separate one-line
                        // groups, so they are not bridged across that junction.
                        var linelist1 = GetIntersectLines(line1, lines, nearXyzs[0]);
                        if (linelist1.Count > 0)
                        {

                            linesGroup.Add(new List<Line>() { line1 });
                            linesGroup.Add(new List<Line>() { line2 });
                        }
                        else
                        {
                            // The same junction check is made at line2's near end, and a hit again
                            // keeps the pair apart.
                            linelist1 = GetIntersectLines(line2, lines, nearXyzs[1]);
                            if (linelist1.Count > 0)
                            {
                                linesGroup.Add(new List<Line>() { line1 });
                                linesGroup.Add(new List<Line>() { line2 });
                            }
                            else
                            {
                                // Nothing else meets the gap, so the pair is bridged into one line.
                                linesGroup.Add(linelist);
                            }
                        }
                    }
                    else
                    {
                        // The endpoints coincide, so the pair forms one continuous run and merges.
                        linesGroup.Add(linelist);
                    }
                }
                else
                {
                    linesGroup.Add(linelist);
                }
            }
            // Each group is collapsed into one line that spans the two endpoints lying farthest
            // apart. Those endpoints must come from different lines in the group.
            List<Line> res = new List<Line>();
            foreach (var group in linesGroup)
            {
                var linelist1 = group.ToList();
                XYZ maxstart = null;
                XYZ maxend = null;
                // maxlen starts at double.MinValue, so the first pair that is compared is always
                // recorded as the current longest.
                double maxlen = double.MinValue;
                //多条线的情况
                for (var i = 0; i < linelist1.Count; i++)
                {
                    var xyzstart = linelist1[i].GetEndPoint(0);
                    var xyzend = linelist1[i].GetEndPoint(1);
                    // Only pairs of distinct lines are compared, using endpoints across the two
                    // lines. In a one-line group this loop never runs, maxstart stays null, and
                    // the line passes through unchanged below.
                    for (var cacheIndex = i + 1; cacheIndex < linelist1.Count; cacheIndex++)
                    {
                        var xyzstart1 = linelist1[cacheIndex].GetEndPoint(0);
                        var xyzend1 = linelist1[cacheIndex].GetEndPoint(1);
                        // For each endpoint of line i, the farther endpoint of line j is taken,
                        // and it replaces the best so far if it is longer. Example: (0,0)-(2,0)
                        // and (3,0)-(5,0) give 5 from (0,0) and 3 from (2,0), so the merged line
                        // runs from (0,0) to (5,0).
                        if (xyzstart.DistanceTo(xyzstart1) > xyzstart.DistanceTo(xyzend1))
                        {
                            if (xyzstart.DistanceTo(xyzstart1) > maxlen)
                            {
                                maxlen = xyzstart.DistanceTo(xyzstart1);
                                maxstart = xyzstart;
                                maxend = xyzstart1;
                            }
                        }
                        else
                        {
                            if (xyzstart.DistanceTo(xyzend1) > maxlen)
                            {
                                maxlen = xyzstart.DistanceTo(xyzend1);
                                maxstart = xyzstart;
                                maxend = xyzend1;
                            }
                        }
                        if (xyzend.DistanceTo(xyzstart1) > xyzend.DistanceTo(xyzend1))
                        {
                            if (xyzend.DistanceTo(xyzstart1) > maxlen)
                            {
                                maxlen = xyzend.DistanceTo(xyzstart1);
                                maxstart = xyzend;
                                maxend = xyzstart1;
                            }
                        }
                        else
                        {
                            if (xyzend.DistanceTo(xyzend1) > maxlen)
                            {
                                maxlen = xyzend.DistanceTo(xyzend1);
                                maxstart = xyzend;
                                maxend = xyzend1;
                            }
                        }
                    }
                }
                if (maxstart != null && maxend != null)
                {
                    var l = (Line)null;
                    // The end point takes the start point's Z, so the merged line is flat at the
                    // height of maxstart.
                    maxend = new XYZ(maxend.X, maxend.Y, maxstart.Z);
                    // Orientation: the line runs from maxstart to maxend only when maxstart has
                    // the smaller X and the two points are at least 0.001 apart. In every other
                    // case it runs from maxend to maxstart, and that includes lines running along
                    // Y with equal X.
                    if (maxstart.X < maxend.X && maxstart.DistanceTo(maxend) >= 0.001)
                    {
                        l = Line.CreateBound(maxstart, maxend);
                    }
                    else
                    {
                        l = Line.CreateBound(maxend, maxstart);
                    }
                    res.Add(l);
                }
                else
                {
                    // Groups without a recorded span (single lines) are copied through as they
                    // are.
                    res.AddRange(linelist1);
                }
            }
            return res;
        }


        /// <summary>
        /// 轮廓线的逻辑处理
        /// </summary>
        /// <param name="curves"></param>
        public static T ClosedTreatment2<T>(this List<T> curves) where T : Curve
        {
            List<Curve> cs = curves as List<Curve>;

            // cs is the input list viewed through an as-cast to List<Curve>, and it is handed to
            // JtCurve.LineGroupSorting.
            JtCurve.LineGroupSorting(cs);

            // Callers receive null for every input.
            return null;
        }

        /// <summary>
        /// 轮廓线的逻辑处理
        /// </summary>
        /// <param name="curves"></param>
        [Obsolete("停用")]
        public static void ClosedTreatment<T>(this List<T> curves, Document Doc) where T : Curve
        {
            try
            {
                // CurveLoop.Create throws when the curves do not form a contiguous chain. Any
                // exception from here or from IsCounterclockwise is treated as an open outline and
                // sends the code into the catch.
                CurveLoop curveLoop = CurveLoop.Create(curves as List<Curve>);
                curveLoop.IsCounterclockwise(XYZ.BasisZ);
            }
            catch (Exception)//不闭合
            {
                // Endpoints are keyed by the string of their exact X,Y,Z values. Each key collects
                // every curve that has an endpoint there, so a key that has been used once marks a
                // free end.
                Dictionary<string, List<Curve>> cacheMethod = new Dictionary<string, List<Curve>>();
                foreach (var cur in curves)
                {
                    var line = cur as Curve;
                    var xyz1 = line.GetEndPoint(0);
                    var key1 = xyz1.X + "," + xyz1.Y + "," + xyz1.Z;
                    var xyz2 = line.GetEndPoint(1);
                    var key2 = xyz2.X + "," + xyz2.Y + "," + xyz2.Z;
                    if (!cacheMethod.ContainsKey(key1))
                    {
                        cacheMethod.Add(key1, new List<Curve>() { (Curve)cur });
                    }
                    else
                    {
                        cacheMethod[key1].Add((Curve)cur);
                    }
                    if (!cacheMethod.ContainsKey(key2))
                    {
                        cacheMethod.Add(key2, new List<Curve>() { (Curve)cur });
                    }
                    else
                    {
                        cacheMethod[key2].Add((Curve)cur);
                    }


                }
                Dictionary<XYZ, Curve> cacheMethod2 = new Dictionary<XYZ, Curve>();
                foreach (var item in cacheMethod)
                {
                    // A key that maps to exactly one curve is an end of the open chain. That key
                    // is parsed back into an XYZ and stored with the curve that owns it.
                    if (item.Value.Count == 1)
                    {
                        var keys = item.Key.Split(',');
                        XYZ xyz3 = new XYZ(double.Parse(keys[0]), double.Parse(keys[1]), double.Parse(keys[2]));
                        cacheMethod2.Add(xyz3, item.Value[0]);
                    }
                }
                // Only the case of exactly two free ends is handled, that is, an outline with a
                // single gap.
                if (cacheMethod2.Count == 2)
                {
                    var cache1 = cacheMethod2.FirstOrDefault();
                    var line1 = cache1.Value;
                    var cache2 = cacheMethod2.LastOrDefault();
                    var line2 = cache2.Value;
                    if (line1 != null && line2 != null)
                    {
                        var l1 = line1 as Line;
                        var l2 = line2 as Line;
                        var cacheL1 = l1.Clone();
                        // Both end lines are made unbound so that their extensions can meet even
                        // when the segments themselves don't reach each other.
                        cacheL1.MakeUnbound();
                        var cacheL2 = l2.Clone();
                        cacheL2.MakeUnbound();
                        IntersectionResultArray results = null;
                        SetComparisonResult result = cacheL1.Intersect(cacheL2, out results);

                        // results[0] is the crossing point of the two infinite lines.
                        if (results != null)
                        {
                            var inresult = results[0].XYZPoint;
                            // The line whose free end is nearer the crossing is left as it is. The
                            // other line has its endpoint nearer the crossing moved onto it.
                            // Example: free ends 3 and 1 away from the crossing mean that line1 is
                            // the one rebuilt.
                            if (inresult.DistanceTo(cache1.Key) > inresult.DistanceTo(cache2.Key))
                            {
                                //嵌套修逻辑
                                if (l1.GetEndPoint(0).DistanceTo(inresult) < l1.GetEndPoint(1).DistanceTo(inresult))
                                {
                                    line1 = Line.CreateBound(inresult, l1.GetEndPoint(1));
                                }
                                else
                                {
                                    line1 = Line.CreateBound(l1.GetEndPoint(0), inresult);
                                }
                            }
                            else
                            {
                                //嵌套修逻辑
                                if (l2.GetEndPoint(0).DistanceTo(inresult) < l2.GetEndPoint(1).DistanceTo(inresult))
                                {
                                    // This is the same endpoint replacement as above, applied to
                                    // l2.
                                    line2 = Line.CreateBound(inresult, l2.GetEndPoint(1));
                                }
                                else
                                {
                                    line2 = Line.CreateBound(l2.GetEndPoint(0), inresult);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 是否是X轴方向或者等于-X方向
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsXOrNegateX(this Line line, double tolerance = 0.1)
        {
            // True within the tolerance (default 0.1) for +X or -X, so the direction of travel
            // along the axis does not matter.
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisX, tolerance) || line.Direction.IsAlmostEqualTo(-XYZ.BasisX, tolerance))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Matches only -X; a line running +X returns false.
        /// </summary>
        public static bool IsNegateX(this Line line, double tolerance = 0.1)
        {
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisX.Negate(), tolerance))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Matches only +X; a line running -X returns false.
        /// </summary>
        public static bool IsX(this Line line, double tolerance = 0.1)
        {
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisX, tolerance))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Matches only +Y within the tolerance.
        /// </summary>
        public static bool IsY(this Line line, double tolerance = 0.1)
        {
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisY, tolerance))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Matches only -Y within the tolerance.
        /// </summary>
        public static bool IsNegateY(this Line line, double tolerance = 0.1)
        {
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisY.Negate(), tolerance))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 是否是Y轴方向或者等于-Y方向
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsYOrNegateY(this Line line, double tolerance = 0.1)
        {
            // True for +Y or -Y within the tolerance, in either direction of travel.
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisY, tolerance) || line.Direction.IsAlmostEqualTo(-XYZ.BasisY, tolerance))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 是否是Z轴方向或者等于-Z方向
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsZ(this Line line)
        {
            // True within a fixed tolerance of 0.1 to +Z or -Z; there is no tolerance parameter.
            if (line.Direction.IsAlmostEqualTo(XYZ.BasisZ, 0.1) || line.Direction.IsAlmostEqualTo(-XYZ.BasisZ, 0.1))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 两条曲线是否形成交叉点
        /// </summary>
        /// <param name="curve">被求交直线</param>
        /// <param name="curve2">求交直线</param>
        /// <returns></returns>
        public static XYZ IntersectionXyz(this Curve curve, Curve curve2)
        {
            // The curves are intersected as given, with their bounds, so the segments must
            // actually touch. The first point reported is returned, and null when there is none.
            IntersectionResultArray _iras = null;
            curve.Intersect(curve2, out _iras);
            if (_iras != null && _iras.Size > 0)
            {
                return _iras[0].XYZPoint;
            }
            return null;
        }

        /// <summary>
        /// 获取封闭矩形内部方向
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static XYZ GetLookRoomInsideDirection(this Curve curve, Room room)
        {
            XYZ direction = null;
            // The midpoint comes from the normalized parameter 0.5. Offsetting the curve by 1 with
            // BasisZ as the reference and projecting the midpoint onto the offset gives a point
            // one unit to one side.
            XYZ mid = curve.Evaluate(0.5, true);
            Curve _curveOffset = curve.CreateOffset(1, XYZ.BasisZ);
            XYZ res = null;
            // The candidate is assigned and tested in one expression. Its Z is set through
            // Unite_ZByRoom before JtRoom.IsPointInRoomZ checks it against the room.
            if (JtRoom.IsPointInRoomZ(room, res = _curveOffset.Project(mid).XYZPoint.Unite_ZByRoom(room)))
            {
                // The result is the unit vector from the curve's midpoint towards the side inside
                // the room.
                direction = res.Subtract(mid).Normalize();
            }
            else
            {
                // The opposite offset is used without testing it against the room, so this side is
                // taken whenever the first side is not inside.
                Curve _curveOffset2 = curve.CreateOffset(1, XYZ.BasisZ.Negate());
                res = _curveOffset2.Project(mid).XYZPoint.Unite_ZByRoom(room);
                direction = res.Subtract(mid).Normalize();
            }
            return direction;
        }

        public static XYZ GetPolygonInternalDirection<T>(this T curve, List<T> curves) where T : Curve
        {
            XYZ direction = null;
            XYZ mid = curve.Evaluate(0.5, true);
            // This works the same way as the room version, with a smaller offset of 0.1, and a
            // polygon made of the given curves takes the place of the room.
            Curve _curveOffset = curve.CreateOffset(0.1, XYZ.BasisZ);
            XYZ res = null;
            var cs = new List<Curve>();
            // When T is Line, the list is converted element by element into a new List<Curve>,
            // because a List<Line> is not a List<Curve> and an as-cast would give null. Other T
            // use the as-cast.
            if (typeof(T) == typeof(Line))
            {
                cs = curves.ConvertAll<Curve>(x => x as Curve);
            }
            else
            {
                cs = curves as List<Curve>;
            }
            // The probe point is brought to the midpoint's Z through UniteZ before IsInPolygon
            // tests it against cs.
            if ((res = _curveOffset.Project(mid).XYZPoint.UniteZ(mid.Z)).IsInPolygon(cs))
            {
                direction = res.Subtract(mid).Normalize();
            }
            else
            {
                // The opposite side is taken without testing it against the polygon.
                Curve _curveOffset2 = curve.CreateOffset(0.1, XYZ.BasisZ.Negate());
                res = _curveOffset2.Project(mid).XYZPoint.UniteZ(mid.Z);
                direction = res.Subtract(mid).Normalize();
            }
            return direction;
        }

        public static List<Curve> ClosedArea(List<Curve> curves)
        {
            List<Curve> cacheCures = new List<Curve>();
            List<XYZ> noClosedPoints = new List<XYZ>();
            // Each key is the first endpoint seen at a location. Its list collects every endpoint
            // within 0.01 of it, so the list size counts how many curve ends meet there.
            Dictionary<XYZ, List<XYZ>> cacheMethod = new Dictionary<XYZ, List<XYZ>>();
            foreach (Curve cur in curves)
            {
                XYZ xyz1 = cur.GetEndPoint(0);
                XYZ xyz2 = cur.GetEndPoint(1);
                bool state1 = true;
                bool state2 = true;
                // The first key within 0.01 wins. The flags record whether the endpoint joined an
                // existing key or has to start a new one.
                foreach (var item in cacheMethod)
                {
                    if (item.Key.DistanceTo(xyz1) < 0.01)
                    {
                        item.Value.Add(xyz1);
                        state2 = false;
                        break;
                    }
                }
                if (state2)
                {
                    var xyz1list = new List<XYZ>();
                    xyz1list.Add(xyz1);
                    cacheMethod.Add(xyz1, xyz1list);
                }
                foreach (var item in cacheMethod)
                {
                    if (item.Key.DistanceTo(xyz2) < 0.01)
                    {
                        item.Value.Add(xyz2);
                        state1 = false;
                        break;
                    }
                }
                if (state1)
                {
                    var xyz2list = new List<XYZ>();
                    xyz2list.Add(xyz2);
                    cacheMethod.Add(xyz2, xyz2list);
                }

            }
            foreach (var item in cacheMethod)
            {
                // A location touched by only one curve end is an open end of the outline.
                if (item.Value.Count == 1)
                {
                    noClosedPoints.Add(item.Key);
                }
            }
            List<XYZ> treeds = new List<XYZ>();
            // Each open end is bridged to its nearest other open end, skipping points within 0.01
            // of itself. treeds records partners that have already been used, so a pair gives only
            // one bridge. Example: with A(0,0,0) and B(1,0,0), A bridges to B and B is then
            // skipped.
            foreach (XYZ xyz1 in noClosedPoints)
            {
                if (treeds.Contains(xyz1))
                {
                    continue;
                }
                XYZ minXyz = new XYZ();
                double mindis = double.MaxValue;
                foreach (XYZ xyz2 in noClosedPoints)
                {
                    if (xyz1.DistanceTo(xyz2) < 0.01)
                    {
                        continue;
                    }
                    if (xyz1.DistanceTo(xyz2) < mindis)
                    {
                        mindis = xyz1.DistanceTo(xyz2);
                        minXyz = xyz2;
                    }
                }
                Line l1 = Line.CreateBound(xyz1, minXyz);
                // Bridges of length 5 or more are dropped, so only short gaps are closed.
                if (l1.Length < 5)
                {
                    treeds.Add(minXyz);
                    cacheCures.Add(l1);
                }
            }
            // The bridging lines come first in the result, followed by all the original curves in
            // their input order.
            cacheCures.AddRange(curves);
            return cacheCures;
        }


        /// <summary>
        /// 获取彼此靠近的点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static List<XYZ> GetNearestPoint(this Curve curve,Curve curve2)
        {
            // Four endpoint-to-endpoint distances are computed. The smallest is found by sorting
            // and then matched back by exact equality. Ties resolve in the order start-start,
            // start-end, end-start, end-end.
            List<XYZ> xyzs = new List<XYZ>();
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            var start1 = curve2.GetEndPoint(0);
            var end1 = curve2.GetEndPoint(1);
            var dis1 = start.DistanceTo(start1);
            var dis2 = start.DistanceTo(end1);
            var dis3 = end.DistanceTo(start1);
            var dis4 = end.DistanceTo(end1);
            var tmpdis = new List<double>() { dis1, dis2, dis3, dis4 };
            tmpdis.Sort();
            // Example: curve (0,0)-(2,0) and curve2 (3,0)-(5,0) give 3, 5, 1 and 3. The minimum is
            // 1, so the result is [(2,0), (3,0)]. Index 0 is always on curve and index 1 on
            // curve2.
            var mindis = tmpdis[0];
            if (mindis == dis1)
            {
                xyzs.Add(start);
                xyzs.Add(start1);
            }
            else if (mindis == dis2)
            {
                xyzs.Add(start);
                xyzs.Add(end1);
            }
            else if (mindis == dis3)
            {
                xyzs.Add(end);
                xyzs.Add(start1);
            }
            else if (mindis == dis4)
            {
                xyzs.Add(end);
                xyzs.Add(end1);
            }
            return xyzs;
        }

        /// <summary>
        /// 获取彼此远离的点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static List<XYZ> GetFarPoint(this Curve curve, Curve curve2)
        {
            List<XYZ> xyzs = new List<XYZ>();
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            var start1 = curve2.GetEndPoint(0);
            var end1 = curve2.GetEndPoint(1);
            var dis1 = start.DistanceTo(start1);
            var dis2 = start.DistanceTo(end1);
            var dis3 = end.DistanceTo(start1);
            var dis4 = end.DistanceTo(end1);
            var tmpdis = new List<double>() { dis1, dis2, dis3, dis4 };
            // Sorting descending makes tmpdis[0] the largest distance, despite the variable's
            // name. For the example pair above it is 5, which gives [(0,0), (5,0)].
            tmpdis = tmpdis.OrderByDescending(x => x).ToList();
            var mindis = tmpdis[0];
            if (mindis == dis1)
            {
                xyzs.Add(start);
                xyzs.Add(start1);
            }
            else if (mindis == dis2)
            {
                xyzs.Add(start);
                xyzs.Add(end1);
            }
            else if (mindis == dis3)
            {
                xyzs.Add(end);
                xyzs.Add(start1);
            }
            else if (mindis == dis4)
            {
                xyzs.Add(end);
                xyzs.Add(end1);
            }
            return xyzs;
        }

        /// <summary>
        /// 获取彼此靠近点的距离
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static double GetNearestPointDistance(this Curve curve, Curve curve2)
        {
            List<XYZ> xyzs = new List<XYZ>();
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            var start1 = curve2.GetEndPoint(0);
            var end1 = curve2.GetEndPoint(1);
            var dis1 = start.DistanceTo(start1);
            var dis2 = start.DistanceTo(end1);
            var dis3 = end.DistanceTo(start1);
            var dis4 = end.DistanceTo(end1);
            var tmpdis = new List<double>() { dis1, dis2, dis3, dis4 };
            tmpdis.Sort();
            // The pair is chosen the same way as in GetNearestPoint, and the distance between the
            // two chosen points is returned, which is the smallest of the four endpoint distances.
            var mindis = tmpdis[0];
            if (mindis == dis1)
            {
                xyzs.Add(start);
                xyzs.Add(start1);
            }
            else if (mindis == dis2)
            {
                xyzs.Add(start);
                xyzs.Add(end1);
            }
            else if (mindis == dis3)
            {
                xyzs.Add(end);
                xyzs.Add(start1);
            }
            else if (mindis == dis4)
            {
                xyzs.Add(end);
                xyzs.Add(end1);
            }
            return xyzs[0].DistanceTo(xyzs[1]);
        }

        /// <summary>
        /// 获取相交线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
		public static List<Line> GetIntersectLines(this Line line, List<Line> curves, XYZ specifyIntersectXyz)
        {
            // start and end identify the line itself inside the list, so that it is not reported
            // as meeting itself.
            List<Line> res = new List<Line>();
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);

            foreach (var item in curves)
            {
                // An item whose start and end match the line in the same order is skipped. A
                // reversed copy of the line is not skipped by this test.
                if (item.GetEndPoint(0).IsEqual(start) && item.GetEndPoint(1).IsEqual(end))
                {

                }
                else if (item.GetEndPoint(0).IsEqual(specifyIntersectXyz) || item.GetEndPoint(1).IsEqual(specifyIntersectXyz))
                {
                    res.Add(item);
                }
            }
            return res;
        }

        /// <summary>
        /// 是否相交
        /// </summary>
        /// <param name="line"></param>
        /// <param name="curves"></param>
        /// <param name="unitZ">是否Z轴归为一致</param>
        /// <returns></returns>
        public static bool IsIntersectCurves(this Curve line, List<Curve> curves, bool unifyZ = true)
        {
            Line line1 = null;
            if (unifyZ)
            {
                // With unifyZ, the line is rebuilt at the Z of the first curve's start point. This
                // requires curves to be non-empty.
                double Z = curves[0].GetEndPoint(0).Z;
                Curve cacheCurve = line.Clone();
                cacheCurve = Line.CreateBound(line.GetEndPoint(0).Unite_Z(Z), line.GetEndPoint(1).Unite_Z(Z));
                line1 = cacheCurve.GetLine();
            }
            else
            {
                line1 = line as Line;
            }
            foreach (var item in curves)
            {
                XYZ xyz1 = null;
                // curve1MakeUnbound is false, so the bounded segment itself has to touch an item.
                // unitZ moves each item to line1's Z, and the loop stops at the first hit.
                var state = IntersectCurve(line1, item, out xyz1, unifyZ, false);
                if (state)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 两曲线是否相交,相交点，Z轴是否归为一致
        /// </summary>
        /// <param name="curve1">曲线1</param>
        /// <param name="curve2">曲线2</param>
        /// <param name="unitZ">是否进行Z轴归为一致</param>
        /// <returns></returns>
        public static bool IntersectCurve(this Curve curve1, Curve curve2, out XYZ intersectXYZ, bool unitZ = false, bool curve1MakeUnbound = true, bool curve2MakeUnbound = false)
        {
            // Work is done on clones; the caller's curves keep their bounds and position.
            Curve curveClone1 = curve1.Clone();
            Curve curveClone2 = curve2.Clone();
            if (unitZ)
            {
                var z = curve1.GetEndPoint(0).Z;
                // curve2 is rebuilt as a straight Line between its two endpoints at the Z of
                // curve1's start.
                curveClone2 = Line.CreateBound(curveClone2.GetEndPoint(0).Unite_Z(z), curveClone2.GetEndPoint(1).Unite_Z(z));
            }
            // By default curve1 is infinite and curve2 is bounded. The question is then whether
            // curve1's extension reaches the segment curve2.
            if (curve1MakeUnbound)
            {
                curveClone1.MakeUnbound();
            }

            if (curve2MakeUnbound)
            {
                curveClone2.MakeUnbound();
            }
            IntersectionResultArray resultArray = null;
            curveClone1.Intersect(curveClone2, out resultArray);
            if (resultArray != null && resultArray.Size > 0)
            {
                // When the curves meet more than once, only the first reported point is returned.
                intersectXYZ = resultArray[0].XYZPoint;
                return true;
            }
            intersectXYZ = null;
            return false;
        }


        /// <summary>
        /// 是否相交
        /// </summary>
        /// <param name="line"></param>
        /// <param name="curves"></param>
        /// <param name="unitZ">是否Z轴归为一致</param>
        /// <returns></returns>
        public static bool IntersectCurves(this List<Curve> curves, List<Curve> curves2)
        {
            foreach (var item in curves)
            {
                foreach (var item2 in curves2)
                {
                    XYZ xyz1 = null;
                    // curve1MakeUnbound is passed as false, and curve2MakeUnbound keeps its
                    // default of false. Both curves stay bounded, so only pairs that actually
                    // touch count. Either list being empty gives false.
                    var state = IntersectCurve(item, item2, out xyz1, false, false);
                    if (state)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 曲线是否能形成环
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsLoop(this List<Curve> curves)
        {
            try
            {
                // The curves must be given in chain order for CurveLoop.Create. Any exception from
                // either call means the result is false. The value from IsCounterclockwise is not
                // used.
                CurveLoop curveLoop = CurveLoop.Create(curves);
                var res = curveLoop.IsCounterclockwise(XYZ.BasisZ);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 详图线是否能形成环
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsLoop(this List<DetailCurve> detailCurve)
        {
            // The detail curves are turned into curves through DetailCurveHelp.GetCurves and then
            // checked by the List<Curve> overload.
            return DetailCurveHelp.GetCurves(detailCurve).IsLoop();
        }


        /// <summary>
        /// get direction by specified double line  用平行双线判定方向
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static XYZ GetDirectionByParallelDoubleLine(this Line line1, Line line2, out double distance)
        {
            XYZ res = null;
            var curve = line1.Clone();
            // line1 is extended without bounds so that line2's start projects onto its infinite
            // line, even past the end of the segment.
            curve.MakeUnbound();
            var xyz = line2.GetEndPoint(0);
            var xyz1 = curve.Project(xyz).XYZPoint.Unite_Z(xyz.Z);
            // distance is measured from line2's start to the projected point, after that point has
            // been set to the start's Z. Example: line1 along X at y=0 and a start at (1,3,0) give
            // a projected point of (1,0,0) and a distance of 3.
            distance = xyz1.DistanceTo(xyz);
            // The direction runs from the projected point on line1 towards line2, as computed by
            // ToXyzDirection.
            return xyz1.ToXyzDirection(xyz);
        }

        /// <summary>
        /// 根据最近的点排序线段
        /// </summary>
        /// <param name="curves"></param>
        public static List<Curve> SortCurves(this List<Curve> curves, XYZ nearestPoint = null)
        {
            // Greedy chaining: from the current point, the curve with the closest endpoint is
            // taken next, and its other endpoint becomes the new current point. With no
            // nearestPoint given, the list must be non-empty.
            List<Curve> res = new List<Curve>();
            if (nearestPoint == null)
            {
                nearestPoint = curves[0].GetEndPoint(0);
            }
            while (curves.Count > 0)
            {
                double dmin = double.MaxValue;
                Curve minline = null;
                XYZ nearestpoint = null;
                for (var i = 0; i < curves.Count; i++)
                {
                    var cacheline = curves[i];
                    // Both endpoints are tried, so a curve can be reached through either end. The
                    // curves themselves are never reversed here; ClosureCurves does that.
                    var d1 = cacheline.GetEndPoint(0).DistanceTo(nearestPoint);
                    if (d1 < dmin)
                    {
                        dmin = d1;
                        minline = curves[i];
                        nearestpoint = cacheline.GetEndPoint(1);
                    }
                    var d2 = cacheline.GetEndPoint(1).DistanceTo(nearestPoint);
                    if (d2 < dmin)
                    {
                        dmin = d2;
                        minline = curves[i];
                        nearestpoint = cacheline.GetEndPoint(0);
                    }
                }
                if (minline != null && nearestpoint != null)
                {
                    nearestPoint = nearestpoint;
                    res.Add(minline);
                    // The chosen curve is removed from the caller's list, so the input ends up
                    // empty and the result holds all the curves in chain order.
                    curves.Remove(minline);
                }
            }
            return res;
        }

        /// <summary>
        /// 使线段首尾相连、方向一致
        /// </summary>
        /// <param name="curves"></param>
        public static void ClosureCurves(this List<Curve> curves)
        {
            // The list should already be in chain order, for example from SortCurves, and must
            // hold at least two curves. The first curve is reversed when its end is not the point
            // nearest curves[1].
            var nearxyz = curves[0].GetEndPoint(1);
            var nearxyz2 = curves[0].GetNearestPoint(curves[1])[0];
            if (!nearxyz.IsEqual(nearxyz2))
            {
                curves[0] = Line.CreateBound(curves[0].GetEndPoint(1), curves[0].GetEndPoint(0));
                nearxyz = curves[0].GetEndPoint(1);
            }
            for (var i = 1; i < curves.Count; i++)
            {
                var cacheline = curves[i];
                // Each following curve is reversed when its start is farther than its end from the
                // previous curve's end. Example: after (0,0)-(1,0), the curve (1,1)-(1,0) is
                // rebuilt as (1,0)-(1,1).
                if (cacheline.GetEndPoint(0).DistanceTo(nearxyz) > cacheline.GetEndPoint(1).DistanceTo(nearxyz))
                {
                    // Reversed entries are rebuilt with Line.CreateBound, so a reversed arc
                    // becomes a straight line between its endpoints.
                    var cacheline1 = Line.CreateBound(cacheline.GetEndPoint(1), cacheline.GetEndPoint(0));
                    curves[i] = cacheline1;
                    // After the reversal, the old start is the end of the new line, and the next
                    // curve is matched against it.
                    nearxyz = cacheline.GetEndPoint(0);
                }
                else
                {
                    nearxyz = cacheline.GetEndPoint(1);
                }

            }
        }

        /// <summary>
        /// 获取XYZ的投影点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="xyz"></param>
        /// <param name="uniteZ">是否Z轴归一起来</param>
        /// <param name="makeUnbound">是否设置为无界</param>
        /// <returns></returns>
        public static XYZ GetProXyz(this Curve curve, XYZ xyz, bool uniteZ = true, bool makeUnbound = true)
        {
            Curve _curve = curve.Clone();
            // With uniteZ, the point is first moved to the Z of the curve's start, so that the
            // projection is effectively made in plan.
            if (uniteZ)
            {
                var z = curve.GetEndPoint(0).Z;
                xyz = new XYZ(xyz.X, xyz.Y, z);
            }

            if (makeUnbound)
            {
                // When the curve is unbound, the projected point can lie beyond the segment. When
                // it stays bounded, the result is the nearest point on the segment.
                _curve.MakeUnbound();
            }

            return _curve.Project(xyz).XYZPoint;
        }

        /// <summary>
        /// 通过点创建线
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static Line CreateLine(XYZ xyz1, XYZ xyz2)
        {
            Line line = null;
            try
            {
                // Line.CreateBound throws for invalid input such as coincident points. Here that
                // failure is returned as null.
                line = Line.CreateBound(xyz1, xyz2);
            }
            catch (Exception)
            {
                return line;
            }
            return line;
        }

        /// <summary>
        /// 曲线移至指定高度：返回竖向移动后起点位于高度z的曲线副本（直线和圆弧），原曲线不变
        /// </summary>
        /// <param name="curves">曲线</param>
        /// <param name="z">目标高度（绝对标高）</param>
        /// <returns></returns>
        public static List<Curve> CurvesOffset(List<Curve> curves, double z)
        {
            List<Curve> result = new List<Curve>();
            foreach (Curve curve in curves)
            {
                // The offset is the gap between z and the start's Z, and every point of the curve
                // moves by it. Example: a start Z of 3 and a target of 10 give a move of (0,0,7).
                XYZ move = new XYZ(0, 0, z - curve.GetEndPoint(0).Z);
                if (curve is Arc)
                {
                    // An arc is rebuilt through its moved endpoints and moved midpoint, at the
                    // normalized parameter 0.5, which keeps its radius and its bulge.
                    result.Add(Arc.Create(curve.GetEndPoint(0) + move, curve.GetEndPoint(1) + move, curve.Evaluate(0.5, true) + move));
                }
                else
                {
                    // Any curve that is not an Arc is rebuilt as a straight line between its moved
                    // endpoints.
                    result.Add(Line.CreateBound(curve.GetEndPoint(0) + move, curve.GetEndPoint(1) + move));
                }
            }
            return result;
        }
    }
}
