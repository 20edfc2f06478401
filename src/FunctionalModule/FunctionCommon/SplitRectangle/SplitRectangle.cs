/*
 * Splits a room outline, or a given outline of straight edges, into rectangles and then combines
 * those into larger rectangles. Both entry points follow the same path. Edges are gathered and
 * collinear pieces merged. Inner right-angle corners are found and their two legs extended across
 * the interior to the nearest edge, and every edge is cut where an extension crosses it. Rays cast
 * from each cut segment's midpoint then collect the nearest edges, which become a base rectangle
 * when they close into a loop. GetAllPossibility merges, level by level, any two rectangles
 * sharing exactly one whole edge and records the two parts in curvesList;
 * GetMaxCurvesAndMatchingCurves then picks the largest rectangle plus others that share no base
 * rectangle with it, comparing rectangles by id rather than geometry. The remaining methods test
 * walls against the room, rebuild a room outline without chosen walls through temporary elements,
 * and draw detail curves, each document change in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle.Enity;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle
{
    /// <summary>
    /// 自动分割矩形算法
    /// </summary>
    public static class SplitRectangle
    {
        /// <summary>
        /// 获取所有矩形可能性通过传入Room
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>

        public static List<RectangleCurves> GetAllPossibilityByRoom(Room room)
        {
            List<Curve> originCurves = new List<Curve>();

            var roomCurves = JtRoom.GetCurve(room);

            // The room boundary arrives as nested lists; they are flattened so every edge takes
            // part in the extension, splitting and ray searches together.
            var curves = new List<Curve>();
            roomCurves.ForEach(x =>
            {
                x.ForEach(y => {
                    curves.Add(y);
                });
            });
            // Merges, in place, collinear edges that meet end to end, so a straight side split
            // into several boundary segments becomes one line before extensions are intersected
            // with it.
            HandleCurves(curves);

            // Keys are pairs of edges meeting at a right angle whose continuations past the
            // meeting point both run into the room, each edge oriented to end at that point;
            // values are the meeting points. GetDegreeLines reads the room boundary itself,
            // without the merge above.
            Dictionary<List<Curve>, XYZ> pl = GetDegreeLines(room);

            List<Curve> extensionCurves = new List<Curve>();

            foreach (KeyValuePair<List<Curve>, XYZ> p in pl)
            {
                List<Curve> k = p.Key;
                XYZ v = p.Value;

                // Each leg is continued from the corner to the nearest edge it hits: a corner at
                // (0,0) whose leg continues along +X and meets edges at x = 3 and x = 8 yields the
                // extension (0,0)-(3,0).
                List<Curve> extensionCurveList = GetExtensionLineSet(k, curves, v);//延长线

                // originCurves receives the extensions as curves to be cut, while extensionCurves
                // keeps them apart to serve as the split lines.
                originCurves.AddRange(extensionCurveList);
                extensionCurves.AddRange(extensionCurveList);
            }

            originCurves.AddRange(curves);

            // Split lines are applied one per call and each result feeds the next call. One call
            // cuts a crossed curve into two pieces per split line, each running from the crossing
            // to an end of the original curve, so passing several lines at once would leave
            // overlapping pieces.
            foreach (Curve extensionCurve in extensionCurves)
            {
                originCurves = DisconnectLineBySplitLine(originCurves, new List<Curve>() { extensionCurve });
            }

            List<RectangleCurves> rectangleCurves = new List<RectangleCurves>();

            // Every curve is rebuilt as a bound line once, so arcs become chords even when no
            // extension line splits them.
            originCurves = DisconnectLineBySplitLine(originCurves, new List<Curve>());

            // Base rectangles are numbered from 1 in the order found; GetAllPossibility continues
            // this numbering for merged rectangles.
            int i = 0;
            foreach (var originCurve in originCurves)
            {
                // Rays start next to the midpoint of each cut segment, once on each side of it.
                XYZ startPoint = originCurve.Evaluate(0.5, true);

                // Every curve is a Line after the rebuild above, so GetCurveDirection does not
                // return null here.
                XYZ curveDir = GetCurveDirection(originCurve);

                // With these arguments RoteOration turns (1,0,0) into (0,-1,0), the side to the
                // right when looking along the segment; its negation gives the left side.
                XYZ roteRightAngleDir = RoteOration(curveDir, Math.PI / 2, false);

                XYZ roteLeftAngleDir = roteRightAngleDir.Negate();

                // For each side, four rays are built from a point just off the midpoint: away from
                // the segment, both ways along it, and back across it.
                List<Line> horLinesRight = CreateLinesByPointAndDir(startPoint, curveDir, roteRightAngleDir);
                List<Line> horLinesLeft = CreateLinesByPointAndDir(startPoint, curveDir, roteLeftAngleDir);

                List<List<Line>> horLinesList = new List<List<Line>>() { horLinesRight, horLinesLeft };

                List<List<Curve>> horIntersectionCurves = new List<List<Curve>>();

                // One list per side, holding the nearest curve hit by each ray; rays that hit
                // nothing add nothing, so a list may hold fewer than four curves.
                horIntersectionCurves.AddRange(GetIntersectionCurves(horLinesList, originCurves));

                foreach (List<Curve> horIntersectionCurve in horIntersectionCurves)
                {
                    // A side whose curves close into a loop bounds a base rectangle; an open set
                    // is dropped.
                    bool isClose = IsCloseCurves(horIntersectionCurve);
                    if (isClose)
                    {
                        // The same rectangle is found from each of its edges and from both sides
                        // of shared edges, so it is kept only the first time, regardless of curve
                        // order or direction.
                        if (!IsCurvesListFullyContainedCurves(rectangleCurves, horIntersectionCurve))
                        {
                            i++;
                            RectangleCurves rc = new RectangleCurves(i, horIntersectionCurve);
                            rectangleCurves.Add(rc);
                        }
                    }
                }

            }

            // Merges rectangles into larger ones; the base rectangles are passed as both lists.
            List<RectangleCurves> all_rcs = GetAllPossibility(rectangleCurves, rectangleCurves);

            //合并

            foreach (RectangleCurves _rc in rectangleCurves)
            {
                // Base rectangles are appended after the merged ones unless a merged rectangle
                // already has the same edges, so merged rectangles come first in the result.
                if (!IsCurvesListFullyContainedCurves(all_rcs, _rc.curves))
                {
                    all_rcs.Add(_rc);
                }
            }

            List<RectangleCurves> result = all_rcs;

            return result;
        }

        /// <summary>
        /// 获取分割好的矩形中最大值和不包含的矩形
        /// </summary>
        /// <param name="allRc"></param>
        /// <param name="max"></param>
        /// <param name="matching"></param>
        public static void GetMaxCurvesAndMatchingCurves(List<RectangleCurves> allRc, out RectangleCurves max, out List<RectangleCurves> matching)
        {
            List<RectangleCurves> ic = GetAllBasicUnitCurves(allRc);

            // Computes each rectangle's area and also stores it in its area field, which the
            // ordering of vrc below relies on.
            Dictionary<RectangleCurves, double> di = GetRectangleAreaAndLines(allRc);

            // Edge sets with more than two distinct lengths get area -1 and sort last; an empty
            // allRc makes First throw.
            Dictionary<RectangleCurves, double> sorted_di = di.OrderByDescending(x => x.Value)
                .ToDictionary(p => p.Key, o => o.Value);

            max = sorted_di.First().Key;

            // The base rectangles that make up max; any rectangle that contains one of them
            // overlaps max.
            List<RectangleCurves> max_rcs = GetAllBasicUnitCurvesByBigCurves(max);

            List<RectangleCurves> matchingRcs = new List<RectangleCurves>();

            foreach (RectangleCurves rc in allRc)
            {
                // True when rc, or one of its base rectangles, has the id of one of max's base
                // rectangles.
                bool isThereAreComponents = IsThereAreComponents(max_rcs, rc);
                if (!isThereAreComponents)
                {
                    matchingRcs.Add(rc);
                }
            }

            matching = new List<RectangleCurves>();

            // A single rectangle disjoint from max needs no further choice.
            if (matchingRcs.Count == 1)
            {
                matching.Add(matchingRcs.First());
            }
            else
            {
                // vrc takes merged rectangles and virc base ones.
                List<RectangleCurves> vrc = new List<RectangleCurves>();
                List<RectangleCurves> virc = new List<RectangleCurves>();

                foreach (RectangleCurves rc in matchingRcs)
                {
                    if (rc.curvesList.Count > 0)
                    {
                        vrc.Add(rc);
                    }
                    else
                    {
                        virc.Add(rc);
                    }
                }
                // Larger merged rectangles are chosen first, greedily.
                vrc = vrc.OrderByDescending(x => x.area).ToList();

                List<RectangleCurves> temp = new List<RectangleCurves>();

                foreach (RectangleCurves rc in vrc)
                {
                    // temp holds every chosen rectangle and the parts listed for it, so a
                    // rectangle already inside a chosen one is skipped.
                    var r = temp.Where(x => x.id == rc.id).ToList();
                    if (r.Count == 0)
                    {
                        // Returns its direct parts and their base rectangles; if any of these is
                        // already taken, choosing rc would overlap an earlier choice. For A made
                        // of B and C, with B made of D and E, this gives B, D, E, C and C again.
                        List<RectangleCurves> newRcs = GetAllCurvesByCurves(rc);

                        bool isContain = false;

                        foreach (RectangleCurves _rc in newRcs)
                        {
                            var r2 = temp.Where(x => x.id == _rc.id).ToList();
                            if (r2.Count != 0)
                            {
                                isContain = true;
                                break;
                            }
                        }
                        if (!isContain)
                        {
                            // Recording rc together with its parts blocks every later rectangle
                            // that shares one of them.
                            matching.Add(rc);
                            temp.Add(rc);
                            temp.AddRange(newRcs);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

                // Base rectangles not inside a chosen merged rectangle fill the remaining space.
                foreach (RectangleCurves rc in virc)
                {
                    var a = temp.Where(x => x.id == rc.id).ToList();
                    if (a.Count == 0)
                    {
                        matching.Add(rc);
                    }
                }
            }
        }

        /// <summary>
        /// 获取矩形分割通过传入外轮廓线,在算法精读较高的情况下可作为方法使用
        /// </summary>
        /// <param name="roomCurves"></param>
        /// <returns></returns>
        public static List<RectangleCurves> GetAllPossibilityByCurves(List<Curve> roomCurves)
        {
            List<Curve> originCurves = new List<Curve>();

            // Any two intersecting, non-collinear straight edges must meet at a right angle;
            // otherwise null is returned instead of a list.
            if (!IsPerpendicularByCurves(roomCurves))
            {
                return null;
            }

            // Same corner search as for a room, with the inside test done against this outline;
            // unlike the room path, the input edges are not merged first.
            Dictionary<List<Curve>, XYZ> pl = GetDegreeLines(roomCurves);

            List<Curve> extensionCurves = new List<Curve>();

            foreach (KeyValuePair<List<Curve>, XYZ> p in pl)
            {
                List<Curve> k = p.Key;
                XYZ v = p.Value;

                // Extensions stop at the nearest input edge.
                List<Curve> extensionCurveList = GetExtensionLineSet(k, roomCurves, v);//延长线

                originCurves.AddRange(extensionCurveList);
                extensionCurves.AddRange(extensionCurveList);
            }

            originCurves.AddRange(roomCurves);

            foreach (Curve extensionCurve in extensionCurves)
            {
                // Fed back one extension at a time, so a curve crossed by several extensions is
                // cut at each crossing.
                originCurves = DisconnectLineBySplitLine(originCurves, new List<Curve>() { extensionCurve });
            }

            List<RectangleCurves> rectangleCurves = new List<RectangleCurves>();

            // Rebuilds every curve as a bound line, even where nothing was cut.
            originCurves = DisconnectLineBySplitLine(originCurves, new List<Curve>());

            int i = 0;
            // Same ray casting as in GetAllPossibilityByRoom: rays from beside each segment's
            // midpoint on both sides, and a side whose nearest hits close into a loop gives a new
            // base rectangle.
            foreach (var originCurve in originCurves)
            {
                XYZ startPoint = originCurve.Evaluate(0.5, true);

                XYZ curveDir = GetCurveDirection(originCurve);

                XYZ roteRightAngleDir = RoteOration(curveDir, Math.PI / 2, false);

                XYZ roteLeftAngleDir = roteRightAngleDir.Negate();

                List<Line> horLinesRight = CreateLinesByPointAndDir(startPoint, curveDir, roteRightAngleDir);
                List<Line> horLinesLeft = CreateLinesByPointAndDir(startPoint, curveDir, roteLeftAngleDir);

                List<List<Line>> horLinesList = new List<List<Line>>() { horLinesRight, horLinesLeft };

                List<List<Curve>> horIntersectionCurves = new List<List<Curve>>();

                horIntersectionCurves.AddRange(GetIntersectionCurves(horLinesList, originCurves));

                foreach (List<Curve> horIntersectionCurve in horIntersectionCurves)
                {
                    bool isClose = IsCloseCurves(horIntersectionCurve);
                    if (isClose)
                    {
                        if (!IsCurvesListFullyContainedCurves(rectangleCurves, horIntersectionCurve))
                        {
                            i++;
                            RectangleCurves rc = new RectangleCurves(i, horIntersectionCurve);
                            rectangleCurves.Add(rc);
                        }
                    }
                }

            }

            // Merged rectangles come first in the result, followed by base rectangles not equal to
            // any of them.
            List<RectangleCurves> all_rcs = GetAllPossibility(rectangleCurves, rectangleCurves);

            foreach (RectangleCurves _rc in rectangleCurves)
            {
                if (!IsCurvesListFullyContainedCurves(all_rcs, _rc.curves))
                {
                    all_rcs.Add(_rc);
                }
            }

            return all_rcs;
        }


        /// <summary>
        /// 是否有存在关系
        /// </summary>
        /// <param name="rcs"></param>
        /// <param name="rc"></param>
        /// <returns></returns>
        public static bool IsThereAreComponents(List<RectangleCurves> rcs, RectangleCurves rc)
        {
            bool isThereAre = false;

            // Without a parts list, rc can only be matched by id, searching rcs and then,
            // recursively, the parts of each entry.
            if (rc.curvesList == null)
            {
                foreach (RectangleCurves _rc in rcs)
                {
                    if (_rc.id == rc.id)
                    {
                        isThereAre = true;
                        break;
                    }
                    else
                    {
                        if (_rc.curvesList.Count > 0)
                        {
                            isThereAre = IsThereAreComponents(_rc.curvesList, rc);
                            if (isThereAre)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // With a parts list, rc is broken down into its base rectangles, and true is
                // returned as soon as one of them has the id of an entry of rcs. When an entry
                // does not match and has parts, those parts are searched with rc in turn.
                List<RectangleCurves> basicUnit_rcs = GetAllBasicUnitCurvesByBigCurves(rc);
                foreach (RectangleCurves _rc_rcs in rcs)
                {
                    foreach (RectangleCurves rc_rcs in basicUnit_rcs)
                    {
                        if (_rc_rcs.id == rc_rcs.id)
                        {
                            isThereAre = true;
                            break;
                        }
                        else
                        {
                            if (_rc_rcs.curvesList.Count > 0)
                            {
                                isThereAre = IsThereAreComponents(_rc_rcs.curvesList, rc);
                                if (isThereAre)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // Stops the outer loop once the inner one has found a match.
                    if (isThereAre)
                    {
                        break;
                    }
                }
            }

            return isThereAre;
        }

        /// <summary>
        /// 获取所有基础单元
        /// </summary>
        /// <param name="rectangleCurves"></param>
        /// <returns></returns>
        public static List<RectangleCurves> GetAllBasicUnitCurves(List<RectangleCurves> rectangleCurves)
        {
            // Keeps only entries with an empty parts list, which are the base rectangles, in input
            // order.
            List<RectangleCurves> basicUnitCurves = new List<RectangleCurves>();

            foreach (RectangleCurves rc in rectangleCurves)
            {
                if (rc.curvesList.Count == 0)
                {
                    basicUnitCurves.Add(rc);
                }
            }

            return basicUnitCurves;
        }

        /// <summary>
        /// 通过最大的分割单元，获取最大范围内的分割方式
        /// </summary>
        /// <param name="rectangleCurves"></param>
        /// <returns></returns>
        public static List<RectangleCurves> GetAllCurvesByCurves(RectangleCurves rectangleCurves)
        {
            // For a base rectangle the result is the rectangle itself. For a merged one it is each
            // direct part followed by that part's base rectangles, without the rectangle itself,
            // so a base part appears twice.
            List<RectangleCurves> rectangleCurvesList = new List<RectangleCurves>();

            if (rectangleCurves.curvesList.Count == 0)
            {
                rectangleCurvesList.Add(rectangleCurves);
            }
            else
            {
                foreach (RectangleCurves rc_rcs in rectangleCurves.curvesList)
                {
                    rectangleCurvesList.Add(rc_rcs);
                    rectangleCurvesList.AddRange(GetAllBasicUnitCurvesByBigCurves(rc_rcs));
                }
            }

            return rectangleCurvesList;
        }

        /// <summary>
        /// Walks the parts tree recursively and returns its leaves, the rectangles with an empty
        /// parts list. A base rectangle returns itself; for A made of B and C, with B made of D and
        /// E, the result is D, E, C.
        /// </summary>
        public static List<RectangleCurves> GetAllBasicUnitCurvesByBigCurves(RectangleCurves rectangleCurves)
        {
            List<RectangleCurves> basicUnitCurves = new List<RectangleCurves>();
            if (rectangleCurves.curvesList.Count == 0)
            {
                basicUnitCurves.Add(rectangleCurves);
            }
            else
            {
                foreach (RectangleCurves rc_rcs in rectangleCurves.curvesList)
                {
                    basicUnitCurves.AddRange(GetAllBasicUnitCurvesByBigCurves(rc_rcs));
                }
            }

            return basicUnitCurves;
        }

        /// <summary>
        /// 获取组成分割块所有可能均可以组成完整矩形
        /// </summary>
        /// <param name="curvesList"></param>
        /// <returns></returns>
        public static Dictionary<List<Curve>, double> GetRectangleAreaAndLines(List<List<Curve>> curvesList)
        {
            // Keyed by list reference, so two distinct lists holding the same curves get two
            // entries, while adding the same list twice throws.
            Dictionary<List<Curve>, double> rcAndArea = new Dictionary<List<Curve>, double>();

            foreach (List<Curve> rc in curvesList)
            {
                var area = GetRectangleArea(rc);
                rcAndArea.Add(rc, area);
            }

            return rcAndArea;
        }

        /// <summary>
        /// Same as the overload above, but also writes each area into the rectangle's area field,
        /// which GetMaxCurvesAndMatchingCurves later sorts by.
        /// </summary>
        public static Dictionary<RectangleCurves, double> GetRectangleAreaAndLines(List<RectangleCurves> curvesList)
        {
            Dictionary<RectangleCurves, double> rcAndArea = new Dictionary<RectangleCurves, double>();

            foreach (RectangleCurves rc in curvesList)
            {
                var area = GetRectangleArea(rc.curves);
                rc.area = area;
                rcAndArea.Add(rc, area);
            }

            return rcAndArea;
        }

        /// <summary>
        /// 获取完整的组合分割块
        /// </summary>
        /// <param name="curvesList1"></param>
        /// <param name="curvesList2"></param>
        /// <returns></returns>
        public static List<List<Curve>> GetAllPossibility(List<List<Curve>> curvesList1, List<List<Curve>> curvesList2)
        {
            List<List<Curve>> result = new List<List<Curve>>();

            int no = 0;

            foreach (List<Curve> curves1 in curvesList1)
            {
                foreach (List<Curve> curves2 in curvesList2)
                {
                    // A rectangle is not merged with itself or with a copy that has the same
                    // edges.
                    bool b = IsCurvesEqualsCurves(curves1, curves2);
                    if (b)
                    {
                        continue;
                    }

                    // sharedLine holds the edges of curves1 that equal an edge of curves2;
                    // realSharedLines holds edges lying partly on an edge of the other set without
                    // being equal to it.
                    List<Curve> sharedLine = GetSharedLine(curves1, curves2);
                    List<Curve> realSharedLines = IsCurvesContainCurves(curves1, curves2, false);

                    // Exactly one whole shared edge and no partial overlap means the two
                    // rectangles sit side by side with matching sides, so their union is again a
                    // rectangle.
                    if (sharedLine.Count != 1)
                    {
                        continue;
                    }

                    if (realSharedLines.Count > 0)
                    {
                        continue;
                    }
                    else
                    {
                        no++;

                        Curve shareLine = sharedLine.First();

                        // The union is built from both edge sets minus the shared edge, then
                        // HandleCurves joins collinear pieces. Two 2-by-3 rectangles sharing a
                        // 3-long edge leave six edges; the two pairs of 2-long edges merge into
                        // 4-long ones, giving a 4-by-3 rectangle of four edges.
                        List<Curve> unitCurves = GetDiffirentCurves(curves1, new List<Curve>() { shareLine });
                        unitCurves.AddRange(GetDiffirentCurves(curves2, new List<Curve>() { shareLine }));

                        HandleCurves(unitCurves);

                        // Pairs are visited in both orders, so each union would otherwise be added
                        // twice.
                        if (!IsCurvesListFullyContainedCurves(result, unitCurves))
                        {
                            result.Add(unitCurves);
                        }
                    }

                }
            }

            // When nothing merged at this level, the recursion ends.
            if (no == 0)
            {
                return result;
            }

            List<List<Curve>> actuallyCurvesList = new List<List<Curve>>();

            foreach (var unitCurves in result)
            {
                bool isTrueUnitCurves = IsCurvesListFullyContainedCurves(actuallyCurvesList, unitCurves);
                if (isTrueUnitCurves)
                {
                    continue;
                }
                actuallyCurvesList.Add(unitCurves);
            }

            // The new unions are merged with each other on the next level and those results
            // appended, so the returned list holds every level.
            result.AddRange(GetAllPossibility(actuallyCurvesList, actuallyCurvesList));
            return result;
        }

        /// <summary>
        /// Same merging as the overload above, but each union becomes a RectangleCurves with a
        /// fresh id and its two sources as parts. Each level also pairs the new unions with the
        /// rectangles given in curvesList1.
        /// </summary>
        public static List<RectangleCurves> GetAllPossibility(List<RectangleCurves> curvesList1, List<RectangleCurves> curvesList2)
        {
            List<RectangleCurves> result = new List<RectangleCurves>();

            int no = 0;

            List<int> curveList1Ids = curvesList1.Select(x => x.id).ToList();

            // Numbering continues from the size of curvesList1. With base rectangles 1 to 4 the
            // first union gets id 5, and because the recursive call passes the unions plus
            // curvesList1, the next level starts after the last id issued here.
            int id = curveList1Ids.Count;

            foreach (RectangleCurves rc1 in curvesList1)
            {
                foreach (RectangleCurves rc2 in curvesList2)
                {
                    bool b = IsCurvesEqualsCurves(rc1.curves, rc2.curves);
                    if (b)
                    {
                        continue;
                    }

                    List<Curve> sharedLine = GetSharedLine(rc1.curves, rc2.curves);
                    List<Curve> realSharedLines = IsCurvesContainCurves(rc1.curves, rc2.curves, false);

                    if (sharedLine.Count != 1)
                    {
                        continue;
                    }

                    if (realSharedLines.Count > 0)
                    {
                        continue;
                    }
                    else
                    {
                        no++;

                        Curve shareLine = sharedLine.First();

                        List<Curve> unitCurves = GetDiffirentCurves(rc1.curves, new List<Curve>() { shareLine });
                        unitCurves.AddRange(GetDiffirentCurves(rc2.curves, new List<Curve>() { shareLine }));

                        HandleCurves(unitCurves);

                        if (!IsCurvesListFullyContainedCurves(result, unitCurves))
                        {
                            id++;

                            // rc1 and rc2 become the parts of the union; the id searches in
                            // GetMaxCurvesAndMatchingCurves walk these parts.
                            RectangleCurves resultRc = new RectangleCurves(id, unitCurves, new List<RectangleCurves>() { rc1, rc2 });
                            result.Add(resultRc);
                        }
                    }

                }
            }

            if (no == 0)
            {
                return result;
            }
            else
            {
                List<RectangleCurves> actuallyCurvesList = new List<RectangleCurves>();

                int temp_rc = 0;
                foreach (RectangleCurves unitCurves in result)
                {
                    // Drops unions whose edges equal those of an earlier one.
                    if (!IsCurvesListFullyContainedCurves(actuallyCurvesList, unitCurves.curves))
                    {
                        temp_rc++;
                        actuallyCurvesList.Add(unitCurves);
                    }
                }

                if (temp_rc == 0)
                {
                    return result;
                }

                // The unions are copied with the same id, edges and parts and placed before the
                // rectangles of curvesList1. Pairing this list with the unions lets a union merge
                // next with another union or with any earlier rectangle.
                List<RectangleCurves> newAllRcIc = new List<RectangleCurves>();

                foreach (RectangleCurves ic in actuallyCurvesList)
                {
                    RectangleCurves rc = new RectangleCurves(ic.id, ic.curves, ic.curvesList);
                    newAllRcIc.Add(rc);
                }

                newAllRcIc.AddRange(curvesList1);

                // Deeper results are appended after this level's unions.
                result.AddRange(GetAllPossibility(newAllRcIc, actuallyCurvesList));

                return result;
            }
        }

        /// <summary>
        /// 得到矩形的面积通过组合的线（为了防止转角问题，需要对矩形的判断再进行一级判断）
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static double GetRectangleArea(List<Curve> curves)
        {
            // -1 marks a set with no edges or with more than two distinct edge lengths.
            double area = -1;

            Dictionary<double, List<Curve>> lengthAndCurves = new Dictionary<double, List<Curve>>();
            foreach (var curve in curves)
            {
                // Lengths are rounded to three decimals so opposite sides differing only slightly
                // fall into one group.
                var length = Math.Round(curve.Length, 3);
                if (lengthAndCurves.ContainsKey(length))
                {
                    lengthAndCurves[length].Add(curve);
                }
                else
                {
                    lengthAndCurves.Add(length, new List<Curve>() { curve });
                }
            }

            if (lengthAndCurves.Count > 0)
            {
                List<double> length = lengthAndCurves.Keys.ToList<double>();

                // One distinct length means a square: four 2-long edges give 4. Two lengths give
                // their product: edges 4, 3, 4, 3 give 12. Only distinct lengths are counted, not
                // how many edges there are.
                if (length.Count == 1)
                {
                    area = Math.Pow(length.First(), 2);
                }
                else if (length.Count == 2)
                {
                    area = length.First() * length.Last();
                }
            }

            return area;
        }

        /// <summary>
        /// 获取两个列表的相交线
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        /// <returns></returns>
        public static List<Curve> GetSharedLine(List<Curve> curves1, List<Curve> curves2)
        {
            // Keeps each edge of curves1 that matches some edge of curves2 by IsCurveEqualsCurve,
            // in curves1's order.
            List<Curve> sharedLines = new List<Curve>();

            foreach (Curve curve in curves1)
            {
                if (IsCurvesContainCurve(curves2, curve))
                {
                    sharedLines.Add(curve);
                }
            }
            return sharedLines;
        }

        /// <summary>
        /// True if any curve in curves matches curve within 0.01; an empty list gives false.
        /// </summary>
        public static bool IsCurvesContainCurve(List<Curve> curves, Curve curve)
        {
            foreach (Curve curr_c in curves)
            {
                if (IsCurveEqualsCurve(curve, curr_c))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Two curves are equal when both ends of each lie within 0.01 of the other curve, so
        /// direction is ignored. (0,0)-(5,0) equals (5,0)-(0,0) but not (0,0)-(4,0), because (5,0)
        /// is 1 away from the shorter curve.
        /// </summary>
        public static bool IsCurveEqualsCurve(Curve curve1, Curve curve2)
        {
            XYZ curveST1 = curve1.GetEndPoint(0);
            XYZ curveET1 = curve1.GetEndPoint(1);
            XYZ curveST2 = curve2.GetEndPoint(0);
            XYZ curveET2 = curve2.GetEndPoint(1);

            double distanceET1ToST2 = curve1.Distance(curveST2);
            double distanceET1ToET2 = curve1.Distance(curveET2);

            double distanceST2ToST1 = curve2.Distance(curveST1);
            double distanceST2ToET1 = curve2.Distance(curveET1);

            if (distanceET1ToST2 < 0.01 && distanceET1ToET2 < 0.01 && distanceST2ToST1 < 0.01 && distanceST2ToET1 < 0.01)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  5位
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsPerpendicularByCurves(List<Curve> curves)
        {
            // Starts true, so an empty list, or one without two crossing straight edges, passes.
            bool isPerpendicularByCurves = true;

            foreach (Curve curve in curves)
            {
                // Arcs are not checked, neither as the first nor as the second curve of a pair.
                if (curve is Arc)
                {
                    continue;
                }

                Line lineA = curve as Line;

                foreach (Curve curve1 in curves)
                {
                    if (curve1 is Arc)
                    {
                        continue;
                    }

                    Line lineB = curve1 as Line;

                    // Pairs that are collinear within the given tolerance, or that share start and
                    // end points (including a curve paired with itself), are not angle-checked.
                    if (JtLine.IsCollinear(lineA, lineB, 0.0022965879265091863) || curve.GetEndPoint(0).DistanceTo(curve1.GetEndPoint(0)) < 0.01 && curve.GetEndPoint(1).DistanceTo(curve1.GetEndPoint(1)) < 0.01)
                    {
                        continue;
                    }

                    IntersectionResultArray irm;

                    // Only pairs that actually meet or cross, such as edges meeting at a corner,
                    // are checked.
                    curve.Intersect(curve1, out irm);

                    if (irm == null || irm.Size == 0)
                    {
                        continue;
                    }

                    double radian = lineA.Direction.AngleTo(lineB.Direction);

                    // The angle must be within about 0.01 radians of a right angle, the same test
                    // as IsRightAngle; the first failure ends both loops.
                    if (Math.Abs(Math.Round(radian - Math.PI / 2, 5)) > 0.01 && Math.Abs(Math.Round(radian - Math.PI * 3 / 2, 5)) > 0.01)
                    {
                        isPerpendicularByCurves = false;
                        break;
                    }
                }
                if (!isPerpendicularByCurves)
                {
                    break;
                }
            }

            return isPerpendicularByCurves;
        }

        /// <summary>
        /// 获取房间内部线
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Dictionary<List<Curve>, XYZ> GetDegreeLines(Room room)
        {
            // Reads and flattens the room boundary without merging collinear pieces.
            var roomCurves = JtRoom.GetCurve(room);

            var curves = new List<Curve>();
            roomCurves.ForEach(x =>
            {
                x.ForEach(y => {
                    curves.Add(y);
                });
            });

            Dictionary<List<Curve>, XYZ> matchingCurvesList = new Dictionary<List<Curve>, XYZ>();

            Dictionary<List<Curve>, XYZ> matchingCurvesList2 = new Dictionary<List<Curve>, XYZ>();

            List<List<Curve>> temp = new List<List<Curve>>();

            foreach (Curve curve in curves)
            {
                if (curve is Arc)
                {
                    continue;
                }

                Line lineA = curve as Line;

                foreach (Curve curve1 in curves)
                {
                    if (curve1 is Arc)
                    {
                        continue;
                    }

                    Line lineB = curve1 as Line;

                    // Skips a curve paired with itself or with a duplicate running in the same
                    // direction.
                    if (curve.GetEndPoint(0).DistanceTo(curve1.GetEndPoint(0)) < 0.01 && curve.GetEndPoint(1).DistanceTo(curve1.GetEndPoint(1)) < 0.01)
                    {
                        continue;
                    }

                    IntersectionResultArray irm;

                    curve.Intersect(curve1, out irm);

                    // Only pairs that meet or cross are candidates.
                    if (irm == null || irm.Size == 0)
                    {
                        continue;
                    }

                    double radian = lineA.Direction.AngleTo(lineB.Direction);

                    // Pairs not at a right angle are skipped.
                    if (Math.Abs(Math.Round(radian - Math.PI / 2, 5)) > 0.01 && Math.Abs(Math.Round(radian - Math.PI * 3 / 2, 5)) > 0.01)
                    {
                        continue;
                    }

                    // Each pair is met twice, as (a, b) and (b, a); temp compares its lists as
                    // sets, so the second visit is skipped.
                    bool b = IsCurvesListFullyContainedCurves(temp, new List<Curve>() { curve, curve1 });

                    if (b)
                    {
                        continue;
                    }

                    // The first intersection point is taken as the corner.
                    XYZ interSectPoint = irm[0].XYZPoint;

                    XYZ curveST = curve.GetEndPoint(0);
                    XYZ curveET = curve.GetEndPoint(1);

                    XYZ curve1ST = curve1.GetEndPoint(0);
                    XYZ curve1ET = curve1.GetEndPoint(1);

                    // A leg that starts at the corner is reversed so that every leg ends there;
                    // GetCurveDirection then points toward the corner and on past it.
                    Curve c1 = curve;
                    if (curveST.DistanceTo(interSectPoint) < 0.01)
                    {
                        c1 = Line.CreateBound(curveET, curveST);
                    }

                    Curve c2 = curve1;
                    if (curve1ST.DistanceTo(interSectPoint) < 0.01)
                    {
                        c2 = Line.CreateBound(curve1ET, curve1ST);
                    }

                    temp.Add(new List<Curve>() { curve, curve1 });

                    // Keys are fresh lists, so Add never meets an existing key.
                    matchingCurvesList2.Add(new List<Curve>() { c1, c2 }, interSectPoint);
                }
            }

            foreach (KeyValuePair<List<Curve>, XYZ> p in matchingCurvesList2)
            {
                List<Curve> k = p.Key;
                XYZ v = p.Value;

                Curve c1 = k.First();
                Curve c2 = k.Last();

                XYZ dir1 = GetCurveDirection(c1);
                XYZ dir2 = GetCurveDirection(c2);

                Line newCurve1 = null;
                Line newCurve2 = null;

                // A 0.05-long stub is drawn from the corner past the end of each leg, continuing
                // the leg beyond the corner.
                if (v.DistanceTo(c1.GetEndPoint(0)) < 0.01)
                {
                    newCurve1 = Line.CreateBound(v, v + dir1.Negate() * 0.05);
                }
                else if (v.DistanceTo(c1.GetEndPoint(1)) < 0.01)
                {
                    newCurve1 = Line.CreateBound(v, v + dir1 * 0.05);
                }

                if (v.DistanceTo(c2.GetEndPoint(0)) < 0.01)
                {
                    newCurve2 = Line.CreateBound(v, v + dir2.Negate() * 0.05);
                }
                else if (v.DistanceTo(c2.GetEndPoint(1)) < 0.01)
                {
                    newCurve2 = Line.CreateBound(v, v + dir2 * 0.05);
                }

                // Both stub midpoints, 0.025 past the corner, must be inside the room. In an
                // L-shaped room this holds at the inner corner, where the continued walls run into
                // the room, and fails at the outer corners, where they leave it.
                if (room.IsPointInRoom(newCurve1.Evaluate(0.5, true)) && room.IsPointInRoom(newCurve2.Evaluate(0.5, true)))
                {
                    matchingCurvesList.Add(k, v);
                }
                else
                {
                    continue;
                }
            }

            return matchingCurvesList;
        }

        /// <summary>
        /// 获取房间内部线(外轮廓线)
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static Dictionary<List<Curve>, XYZ> GetDegreeLines(List<Curve> curves)
        {
            // Same corner search as the room overload, with the endpoint tolerance set to 0.001
            // and the inside test done by JtXYZ.IsInPolygon against these curves.
            Dictionary<List<Curve>, XYZ> matchingCurvesList = new Dictionary<List<Curve>, XYZ>();

            Dictionary<List<Curve>, XYZ> matchingCurvesList2 = new Dictionary<List<Curve>, XYZ>();

            List<List<Curve>> temp = new List<List<Curve>>();

            foreach (Curve curve in curves)
            {
                if (curve is Arc)
                {
                    continue;
                }

                Line lineA = curve as Line;

                foreach (Curve curve1 in curves)
                {
                    if (curve1 is Arc)
                    {
                        continue;
                    }

                    Line lineB = curve1 as Line;

                    if (curve.GetEndPoint(0).DistanceTo(curve1.GetEndPoint(0)) < 0.01 && curve.GetEndPoint(1).DistanceTo(curve1.GetEndPoint(1)) < 0.01)
                    {
                        continue;
                    }

                    IntersectionResultArray irm;

                    curve.Intersect(curve1, out irm);

                    if (irm == null || irm.Size == 0)
                    {
                        continue;
                    }

                    double radian = lineA.Direction.AngleTo(lineB.Direction);

                    if (Math.Abs(Math.Round(radian - Math.PI / 2, 5)) > 0.01 && Math.Abs(Math.Round(radian - Math.PI * 3 / 2, 5)) > 0.01)
                    {
                        continue;
                    }

                    bool b = IsCurvesListFullyContainedCurves(temp, new List<Curve>() { curve, curve1 });

                    if (b)
                    {
                        continue;
                    }

                    XYZ interSectPoint = irm[0].XYZPoint;

                    XYZ curveST = curve.GetEndPoint(0);
                    XYZ curveET = curve.GetEndPoint(1);

                    XYZ curve1ST = curve1.GetEndPoint(0);
                    XYZ curve1ET = curve1.GetEndPoint(1);

                    Curve c1 = curve;
                    if (curveST.DistanceTo(interSectPoint) < 0.001)
                    {
                        c1 = Line.CreateBound(curveET, curveST);
                    }

                    Curve c2 = curve1;
                    if (curve1ST.DistanceTo(interSectPoint) < 0.001)
                    {
                        c2 = Line.CreateBound(curve1ET, curve1ST);
                    }

                    temp.Add(new List<Curve>() { curve, curve1 });

                    matchingCurvesList2.Add(new List<Curve>() { c1, c2 }, interSectPoint);
                }
            }

            foreach (KeyValuePair<List<Curve>, XYZ> p in matchingCurvesList2)
            {
                List<Curve> k = p.Key;
                XYZ v = p.Value;

                Curve c1 = k.First();
                Curve c2 = k.Last();

                XYZ dir1 = GetCurveDirection(c1);
                XYZ dir2 = GetCurveDirection(c2);

                Line newCurve1 = null;
                Line newCurve2 = null;

                if (v.DistanceTo(c1.GetEndPoint(0)) < 0.001)
                {
                    newCurve1 = Line.CreateBound(v, v + dir1.Negate() * 0.05);
                }
                else if (v.DistanceTo(c1.GetEndPoint(1)) < 0.001)
                {
                    newCurve1 = Line.CreateBound(v, v + dir1 * 0.05);
                }

                if (v.DistanceTo(c2.GetEndPoint(0)) < 0.001)
                {
                    newCurve2 = Line.CreateBound(v, v + dir2.Negate() * 0.05);
                }
                else if (v.DistanceTo(c2.GetEndPoint(1)) < 0.001)
                {
                    newCurve2 = Line.CreateBound(v, v + dir2 * 0.05);
                }

                // The stubs pick out inner corners exactly as in the room overload.
                if (JtXYZ.IsInPolygon(newCurve1.Evaluate(0.5, true), curves, false) && JtXYZ.IsInPolygon(newCurve2.Evaluate(0.5, true), curves, false))
                {
                    matchingCurvesList.Add(k, v);
                }
                else
                {
                    continue;
                }
            }

            return matchingCurvesList;
        }

        /// <summary>
        /// 判断列表是否包含列表
        /// </summary>
        /// <param name="curvesList"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsCurvesListFullyContainedCurves(List<List<Curve>> curvesList, List<Curve> curves)
        {
            // True as soon as one stored list has the same curves as curves by
            // IsCurvesEqualsCurves; an empty curvesList gives false.
            bool newb = false;
            foreach (var curr_curves in curvesList)
            {
                newb = IsCurvesEqualsCurves(curr_curves, curves);

                if (newb)
                {
                    return true;
                }
            }
            return newb;
        }

        /// <summary>
        /// 判断列表是否包含列表
        /// </summary>
        /// <param name="curvesList"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsCurvesListFullyContainedCurves(List<RectangleCurves> curvesList, List<Curve> curves)
        {
            // Same test, run against the edges of each RectangleCurves.
            bool newb = false;
            foreach (RectangleCurves rc in curvesList)
            {
                newb = IsCurvesEqualsCurves(rc.curves, curves);

                if (newb)
                {
                    return true;
                }
            }
            return newb;
        }


        /// <summary>
        /// 判断两个列表是否相同
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        /// <returns></returns>
        public static bool IsCurvesEqualsCurves(List<Curve> curves1, List<Curve> curves2)
        {
            // Lists of different lengths never match. With equal lengths, every curve of curves1
            // must match some curve of curves2, in any order and either direction.
            if (curves1.Count == curves2.Count)
            {
                int no = 0;
                foreach (Curve curve in curves1)
                {
                    XYZ st = curve.GetEndPoint(0);
                    XYZ et = curve.GetEndPoint(1);

                    bool b = IsCurvesContainCurve(curves2, curve);
                    if (b)
                    {
                        no++;
                    }
                }

                if (no == curves1.Count)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// For each leg, a 100-long line from start along the leg's direction is cut back to the
        /// nearest point where it meets curves2. Legs from GetDegreeLines end at the corner, so the
        /// direction runs past the corner into the interior.
        /// </summary>
        public static List<Curve> GetExtensionLineSet(List<Curve> curves1, List<Curve> curves2, XYZ start)
        {
            List<Curve> lines = new List<Curve>();

            foreach (Curve curve in curves1)
            {
                XYZ dir = GetCurveDirection(curve);
                Line newCurve = Line.CreateBound(start, start + dir * 100);
                XYZ interSect = GetIntersection(newCurve, curves2);
                // A result at the start point means there was no usable hit, and that leg gets no
                // extension.
                if (interSect.DistanceTo(start) < 0.0001)
                {
                    continue;
                }
                newCurve = Line.CreateBound(start, interSect);
                lines.Add(newCurve);
            }

            return lines;
        }

        /// <summary>
        /// Returns the unit direction of a Line, and null for any other curve, such as an arc.
        /// </summary>
        public static XYZ GetCurveDirection(Curve curve)
        {
            if (curve is Line)
            {
                return (curve as Line).Direction;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 获得最近的交点
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static XYZ GetIntersection(Curve curve, List<Curve> curves)
        {
            // Hits within 0.01 of either end of curve are ignored, which skips the edges meeting
            // at the corner where an extension starts; of the rest, the hit closest to the start
            // wins.
            XYZ result = null;

            XYZ startPoint = curve.GetEndPoint(0);
            XYZ endPoint = curve.GetEndPoint(1);

            List<XYZ> interSect = new List<XYZ>();
            foreach (Curve c in curves)
            {
                IntersectionResultArray irm = null;
                curve.Intersect(c, out irm);
                if (irm != null && irm.Size > 0)
                {
                    result = irm[0].XYZPoint;
                    if (result.DistanceTo(startPoint) < 0.01 || result.DistanceTo(endPoint) < 0.01)
                    {

                    }
                    else
                    {
                        interSect.Add(result);
                    }
                }
            }

            // Points 9999 or more from the start are never chosen.
            double minDistance = 9999;
            foreach (XYZ point in interSect)
            {
                var distance = point.DistanceTo(startPoint);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = point;
                }
            }
            return result;
        }

        /// <summary>
        /// 线断线通过截直线
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="splitLines"></param>
        /// <returns></returns>
        public static List<Curve> DisconnectLineBySplitLine(List<Curve> curves, List<Curve> splitLines)
        {
            // Works on bound-line copies, so the input list itself is not changed.
            List<Curve> newCurves = new List<Curve>();

            foreach (Curve tempCurve in curves)
            {
                newCurves.Add(Line.CreateBound(tempCurve.GetEndPoint(0), tempCurve.GetEndPoint(1)));
            }

            Dictionary<XYZ, List<XYZ>> createCurves = new Dictionary<XYZ, List<XYZ>>();
            List<Curve> removeCurves = new List<Curve>();

            foreach (Curve newCurve in newCurves)
            {
                XYZ newCurveST = newCurve.GetEndPoint(0);
                XYZ newCurveET = newCurve.GetEndPoint(1);

                // Each split line is moved to the height of the curve's start, so curves at
                // another elevation can still be cut.
                double curveUnifyZ = newCurveST.Z;
                foreach (Curve splitLine in splitLines)
                {
                    XYZ splitLineST = splitLine.GetEndPoint(0);
                    XYZ splitLineET = splitLine.GetEndPoint(1);
                    splitLineST = new XYZ(splitLineST.X, splitLineST.Y, curveUnifyZ);
                    splitLineET = new XYZ(splitLineET.X, splitLineET.Y, curveUnifyZ);

                    // A curve that is the split line itself, in either direction, is left whole.
                    if ((newCurveST.DistanceTo(splitLineST) < 0.001 && newCurveET.DistanceTo(splitLineET) < 0.001) || (newCurveST.DistanceTo(splitLineET) < 0.001 && newCurveET.DistanceTo(splitLineST) < 0.001))
                    {

                    }
                    else
                    {
                        // The split line is lengthened by one unit at each end, since its
                        // direction is a unit vector, so it still reaches a curve it touches only
                        // with an end.
                        XYZ splitLineDir = GetCurveDirection(splitLine);
                        XYZ rePointST = splitLineST + splitLineDir.Negate();
                        XYZ rePointET = splitLineET + splitLineDir;
                        Curve splitLine2 = Line.CreateBound(rePointST, rePointET);

                        IntersectionResultArray irm;
                        SetComparisonResult src = newCurve.Intersect(splitLine2, out irm);

                        if (irm != null && irm.Size > 0)
                        {
                            XYZ point = irm[0].XYZPoint;
                            // A crossing at an end of the curve needs no cut.
                            if (newCurveST.DistanceTo(point) < 0.001 || newCurveET.DistanceTo(point) < 0.001)
                            {
                                continue;
                            }
                            else
                            {
                                // The curve is marked for removal, and the crossing point is
                                // stored together with the curve's two ends.
                                removeCurves.Add(newCurve);
                                createCurves.Add(point, new List<XYZ>() { newCurveST, newCurveET });
                            }
                        }
                    }
                }
            }

            foreach (Curve removeCurve in removeCurves)
            {
                newCurves.Remove(removeCurve);
            }

            // Each crossing becomes two lines from the point out to the ends: (0,0)-(10,0) cut at
            // (4,0) gives (4,0)-(0,0) and (4,0)-(10,0). A curve crossed by several split lines
            // gets one pair per crossing, each pair spanning to the original ends.
            foreach (KeyValuePair<XYZ, List<XYZ>> p in createCurves)
            {
                XYZ k = p.Key;
                List<XYZ> v = p.Value;

                Line newLine1 = Line.CreateBound(k, v.First());
                Line newLine2 = Line.CreateBound(k, v.Last());

                newCurves.Add(newLine1);
                newCurves.Add(newLine2);
            }

            return newCurves;
        }

        /// <summary>
        /// 通过坐标点，创建上下左右坐标系的线
        /// </summary>
        /// <param name="point"></param>
        /// <param name="dir1"></param>
        /// <param name="dir2"></param>
        /// <returns></returns>
        public static List<Line> CreateLinesByPointAndDir(XYZ point, XYZ dir1, XYZ dir2)
        {
            List<Line> result = new List<Line>();

            // The rays start at the midpoint of a 0.003-long line, 0.0015 from point along dir2.
            // The ray back along -dir2 therefore crosses the source segment at 0.0015, just beyond
            // the 0.001 that GetIntersectionCurve ignores, so the segment itself is found as that
            // ray's nearest curve.
            Line newLine2 = Line.CreateBound(point, point + dir2 * 0.003);
            XYZ midPoint2 = newLine2.Evaluate(0.5, true);

            // 999-long rays along the segment, in both directions, find the nearest side edges.
            Line resultLine = Line.CreateBound(midPoint2, midPoint2 + dir1 * 999);
            Line resultLine2 = Line.CreateBound(midPoint2, midPoint2 + dir1.Negate() * 999);

            Line resultLine3 = Line.CreateBound(midPoint2, midPoint2 + dir2.Negate() * 999);
            Line resultLine4 = Line.CreateBound(midPoint2, midPoint2 + dir2 * 999);

            // Order: away from the segment, forward, backward, back across.
            result = new List<Line>() { resultLine4, resultLine, resultLine2, resultLine3 };

            return result;
        }

        /// <summary>
        /// 向量按照Z轴旋转
        /// </summary>
        /// <param name="ora"></param>
        /// <param name="angle"></param>
        /// <param name="Clockwise"></param>
        /// <returns></returns>
        public static XYZ RoteOration(XYZ ora, double angle, bool Clockwise = false)
        {
            // Clockwise true negates the angle, turning the vector the other way.
            if (Clockwise)
            {
                angle = -angle;
            }

            // Computes (cos·X + sin·Y, cos·Y − sin·X, 0). With Clockwise false and π/2, (1,0,0)
            // gives (0,-1,0) and (0,1,0) gives (1,0,0), up to rounding; Z is dropped to 0.
            double dy = Math.Sin(angle) * ora.Y + Math.Cos(angle) * ora.X;
            double dx = Math.Cos(angle) * ora.Y - Math.Sin(angle) * ora.X;

            XYZ result = new XYZ(dy, dx, 0);

            return result;
        }

        /// <summary>
        /// 得到相交的线
        /// </summary>
        /// <param name="linesList"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<List<Curve>> GetIntersectionCurves(List<List<Line>> linesList, List<Curve> curves)
        {
            List<List<Curve>> result = new List<List<Curve>>();

            // Each list of rays yields one list of curves, one per ray that hits something, in ray
            // order.
            foreach (var lines in linesList)
            {
                List<Curve> temp = new List<Curve>();
                foreach (var line in lines)
                {
                    Curve curve = GetIntersectionCurve(line, curves);
                    if (curve != null)
                    {
                        temp.Add(curve);
                    }
                }

                result.Add(temp);
            }
            return result;
        }

        /// <summary>
        /// 最近的相交线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static Curve GetIntersectionCurve(Curve curve, List<Curve> curves)
        {
            Curve resultCurve = null;

            XYZ startPoint = curve.GetEndPoint(0);
            XYZ endPoint = curve.GetEndPoint(1);

            // Hits are keyed by their distance from the start; at an equal distance, the curve met
            // first in curves is kept.
            Dictionary<double, Curve> result = new Dictionary<double, Curve>();

            List<XYZ> interSect = new List<XYZ>();
            foreach (Curve c in curves)
            {
                IntersectionResultArray irm = null;
                curve.Intersect(c, out irm);
                if (irm != null && irm.Size > 0)
                {
                    XYZ point = irm[0].XYZPoint;
                    var length = point.DistanceTo(startPoint);
                    // Hits within 0.001 of the ray's start or end are ignored, so a ray does not
                    // report a curve at its own origin.
                    if (point.DistanceTo(startPoint) < 0.001 || point.DistanceTo(endPoint) < 0.001)
                    {
                        continue;
                    }
                    else
                    {
                        if (!result.ContainsKey(length))
                        {
                            result.Add(point.DistanceTo(startPoint), c);
                        }
                    }
                }
            }

            // The nearest hit wins; the result is null when no curve is hit.
            if (result.Count > 0)
            {
                resultCurve = result[result.Keys.Min()];
            }
            return resultCurve;
        }

        /// <summary>
        /// 是否是近似的线段
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool IsCloseCurves(List<Curve> curves)
        {
            // Endpoints are grouped by proximity: each one joins the group of an existing key
            // within 0.01, or starts a new group of its own.
            Dictionary<XYZ, List<XYZ>> result = new Dictionary<XYZ, List<XYZ>>();
            foreach (Curve c in curves)
            {
                XYZ cst = c.GetEndPoint(0);
                XYZ cet = c.GetEndPoint(1);

                XYZ newResult = null;
                XYZ newResult1 = null;
                foreach (XYZ k in result.Keys)
                {
                    if (cst.DistanceTo(k) < 0.01)
                    {
                        newResult = k;
                    }

                    if (cet.DistanceTo(k) < 0.01)
                    {
                        newResult1 = k;
                    }
                }

                if (newResult == null)
                {
                    result.Add(cst, new List<XYZ>() { cst });
                }
                else
                {
                    result[newResult].Add(cst);
                }

                if (newResult1 == null)
                {
                    result.Add(cet, new List<XYZ>() { cet });
                }
                else
                {
                    result[newResult1].Add(cet);
                }
            }

            // A group holding a single endpoint is an open end, so the set is not closed; the four
            // edges of a rectangle form four groups of two. An empty list counts as closed.
            foreach (var values in result.Values)
            {
                if (values.Count < 2)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 是否相交（isSame为true为完整相对应，false为两条线相交即可）3位
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        /// <param name="isSame"></param>
        /// <returns></returns>
        public static List<Curve> IsCurvesContainCurves(List<Curve> curves1, List<Curve> curves2, bool isSame)
        {
            // For each pair, the curve lying within the other is collected. With isSame false,
            // equal curves are not collected, so only partial overlaps, such as (2,0)-(5,0) lying
            // on (0,0)-(10,0), are returned.
            List<Curve> lines = new List<Curve>();
            foreach (Curve curve1 in curves1)
            {
                foreach (Curve curve2 in curves2)
                {
                    var b = IsCurveContainCurve(curve1, curve2, isSame);
                    var b2 = IsCurveContainCurve(curve2, curve1, isSame);
                    if (b)
                    {
                        lines.Add(curve2);
                    }
                    else if (b2)
                    {
                        lines.Add(curve1);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// 两条线是否相交（isSame为true为完整相对应，false为两条线相交即可，只会判断有一个方向为完全重合，两线互相判断）
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <param name="isSame"></param>
        /// <returns></returns>
        public static bool IsCurveContainCurve(Curve curve1, Curve curve2, bool isSame)
        {
            XYZ curveST1 = curve1.GetEndPoint(0);
            XYZ curveET1 = curve1.GetEndPoint(1);
            XYZ curveST2 = curve2.GetEndPoint(0);
            XYZ curveET2 = curve2.GetEndPoint(1);

            // The ends of curve2 are measured to curve1, and the ends of curve1 to curve2.
            double distanceET1ToST2 = curve1.Distance(curveST2);
            double distanceET1ToET2 = curve1.Distance(curveET2);

            double distanceST2ToST1 = curve2.Distance(curveST1);
            double distanceST2ToET1 = curve2.Distance(curveET1);

            // All four within 0.01 means the curves are equal, which is reported only when isSame
            // is true.
            if (distanceET1ToST2 < 0.01 && distanceET1ToET2 < 0.01 && distanceST2ToST1 < 0.01 && distanceST2ToET1 < 0.01)
            {
                if (isSame)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (distanceET1ToST2 < 0.01 && distanceET1ToET2 < 0.01)
            {
                // Otherwise the result is true when both ends of curve2 lie on curve1, so curve2
                // lies within it. (2,0)-(5,0) inside (0,0)-(10,0) gives true; the reverse call
                // gives false.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 得到curves1相比curves2的不同曲线
        /// </summary>
        /// <param name="curves1"></param>
        /// <param name="curves2"></param>
        /// <returns></returns>
        public static List<Curve> GetDiffirentCurves(List<Curve> curves1, List<Curve> curves2)
        {
            // Keeps the curves of curves1 that have no equal in curves2, in order;
            // GetAllPossibility uses this to drop the shared edge before two rectangles are
            // joined.
            List<Curve> diffirentCurves = new List<Curve>();
            foreach (Curve curve1 in curves1)
            {
                XYZ curveST1 = curve1.GetEndPoint(0);
                XYZ curveET1 = curve1.GetEndPoint(1);

                bool flag = false;

                foreach (Curve curve2 in curves2)
                {
                    XYZ curveST2 = curve2.GetEndPoint(0);
                    XYZ curveET2 = curve2.GetEndPoint(1);

                    if (IsCurveEqualsCurve(curve1, curve2))
                    {
                        flag = true;
                        break;
                    }
                }

                if (!flag)
                {
                    diffirentCurves.Add(curve1);
                }
            }
            return diffirentCurves;
        }

        /// <summary>
        /// 处理线列表
        /// </summary>
        /// <param name="collinearCurveList"></param>
        public static void HandleCurves(List<Curve> collinearCurveList)
        {
            List<Curve> curves = new List<Curve>();

            try
            {
                // The list is changed in place. The outer loop repeats the full j and k pair scan
                // while i is below the current count.
                for (int i = 0; i < collinearCurveList.Count; i++)
                {
                    for (int j = 0; j < collinearCurveList.Count; j++)
                    {
                        for (int k = 0; k < collinearCurveList.Count; k++)
                        {
                            if (j == k)
                            {
                                continue;
                            }
                            Line line1 = collinearCurveList[j] as Line;
                            Line line2 = collinearCurveList[k] as Line;

                            // Only pairs that are collinear within the tolerance are joined.
                            if (JtLine.IsCollinear(line1, line2, 0.0022965879265091863))
                            {
                                XYZ point1 = null;
                                XYZ point2 = null;
                                XYZ point3 = null;

                                XYZ lineStartPoint = line1.GetEndPoint(0);
                                XYZ lineEndPoint = line1.GetEndPoint(1);

                                XYZ line2StartPoint = line2.GetEndPoint(0);
                                XYZ line2EndPoint = line2.GetEndPoint(1);

                                var disA = lineStartPoint.DistanceTo(line2StartPoint);
                                var disB = lineStartPoint.DistanceTo(line2EndPoint);
                                var disC = lineEndPoint.DistanceTo(line2StartPoint);
                                var disD = lineEndPoint.DistanceTo(line2EndPoint);

                                // point1 is the end of line1 that lies within 0.1 of an end of
                                // line2 in plan (Z ignored), point2 is line1's other end, and
                                // point3 is the end of line2 away from point1.
                                if (UnifyZ(line1.GetEndPoint(0), 0).DistanceTo(UnifyZ(line2.GetEndPoint(0), 0)) < 0.1 || UnifyZ(line1.GetEndPoint(0), 0).DistanceTo(UnifyZ(line2.GetEndPoint(1), 0)) < 0.1)
                                {
                                    point1 = line1.GetEndPoint(0);
                                    point2 = line1.GetEndPoint(1);

                                    if (point1.DistanceTo(line2.GetEndPoint(0)) < 0.1)
                                    {
                                        point3 = line2.GetEndPoint(1);
                                    }
                                    else
                                    {
                                        point3 = line2.GetEndPoint(0);
                                    }
                                }
                                else if (UnifyZ(line1.GetEndPoint(1), 0).DistanceTo(UnifyZ(line2.GetEndPoint(0), 0)) < 0.1 || UnifyZ(line1.GetEndPoint(1), 0).DistanceTo(UnifyZ(line2.GetEndPoint(1), 0)) < 0.1)
                                {
                                    point1 = line1.GetEndPoint(1);
                                    point2 = line1.GetEndPoint(0);

                                    if (point1.DistanceTo(line2.GetEndPoint(0)) < 0.1)
                                    {
                                        point3 = line2.GetEndPoint(1);
                                    }
                                    else
                                    {
                                        point3 = line2.GetEndPoint(0);
                                    }
                                }

                                if (point2 != null && point3 != null)
                                {
                                    // The catch below swallows exceptions raised while joining,
                                    // and the pair is left as it is.
                                    try
                                    {
                                        // If the far ends coincide, the lines cover the same
                                        // segment. Only the longer one stays, or line2 when both
                                        // have equal length.
                                        if (point2.DistanceTo(point3) < 0.001)
                                        {
                                            if (line1.Length > line2.Length)
                                            {
                                                collinearCurveList.Remove(line2);
                                            }
                                            else
                                            {
                                                collinearCurveList.Remove(line1);
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise both are replaced by one line between the
                                            // far ends: (0,0)-(2,0) and (2,0)-(5,0) become
                                            // (0,0)-(5,0).
                                            Line newLine = Line.CreateBound(point2, point3);

                                            collinearCurveList.Remove(line1);
                                            collinearCurveList.Remove(line2);

                                            collinearCurveList.Add(newLine);

                                            // Setting j to -1 and breaking restarts the j scan at
                                            // 0 after the loop increment, because the indices have
                                            // shifted.
                                            j = -1;

                                            break;
                                        }

                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any other exception is reported through ShowExceptionMessage, and the list keeps
                // the merges made so far.
                ex.ShowExceptionMessage();
            }
        }

        /// <summary>
        /// Returns a copy of the point with its Z set to elevation.
        /// </summary>
        public static XYZ UnifyZ(XYZ xyz, double elevation)
        {
            return xyz = new XYZ(xyz.X, xyz.Y, elevation);
        }

        /// <summary>
        /// 获取不符合的墙
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Wall> GetNoQualifiedWall(Document doc, Room room)
        {
            List<Wall> result = new List<Wall>();

            // Walls bounding the room, flattened from nested lists.
            var roomCurves = JtRoom.GetBoundsIsWall(room, doc);

            var walls = new List<Wall>();
            roomCurves.ForEach(x =>
            {
                foreach (var w in x)
                {
                    walls.Add(w);
                }
            });

            foreach (Wall wall in walls)
            {
                // The wall's location curve, sampled at its midpoint.
                Curve line = (wall.Location as LocationCurve).Curve;

                XYZ curvePoint = line.Evaluate(0.5, true);

                // The chord's direction: a line's own, and for an arc that of its tangent at the
                // midpoint evaluated above.
                XYZ direction = (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();

                var width = wall.Width;

                // Right and left of the location line in plan; see RoteOration.
                XYZ roteRightAngleDir = RoteOration(direction, Math.PI / 2, false);

                XYZ roteLeftAngleDir = roteRightAngleDir.Negate();

                // Each probe lies one wall width plus one unit from the location line, so for a
                // width of 0.5 it lies 1.5 away on each side.
                XYZ rightPoint = curvePoint + roteRightAngleDir * width + roteRightAngleDir;

                XYZ leftPoint = curvePoint + roteLeftAngleDir * width + roteLeftAngleDir;

                // A wall with room space on both sides stands inside the room rather than on its
                // edge, and is returned.
                if (room.IsPointInRoom(rightPoint) && room.IsPointInRoom(leftPoint))
                {
                    result.Add(wall);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取合格的房间线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="room"></param>
        /// <param name="noQualifiedWalls"></param>
        /// <returns></returns>
        public static List<Curve> GetQualifiedRoomCurves(Document doc, Room room, List<Wall> noQualifiedWalls)
        {
            List<Curve> curves = new List<Curve>();

            // With no walls to leave out, the room's own boundary is merged and returned.
            if (noQualifiedWalls == null || noQualifiedWalls.Count == 0)
            {
                var roomCurves = JtRoom.GetCurve(room);

                var TempCurves = JtElementId.MergeCollection(roomCurves);
                HandleCurves(TempCurves);

                foreach (Curve curve in TempCurves)
                {
                    curves.Add(curve);
                }
            }
            else
            {
                var roomModelCurves = JtRoom.GetModelCurve(room, doc);//得到模型线，如果不是模型线,那画出来的线也不是模型线
                // Walls bounding the room, minus those in noQualifiedWalls, matched by integer id.
                var roomWalls = JtRoom.GetBoundsIsWall(room, doc);//得到墙类型的线

                var walls = new List<Wall>();
                roomWalls.ForEach(x =>
                {
                    foreach (var z in x)
                    {
                        bool flag = false;
                        foreach (var y in noQualifiedWalls)
                        {
                            if (z.Id.IntegerValue == y.Id.IntegerValue)
                            {
                                flag = true;
                                break;
                            }
                        }

                        if (!flag)
                        {
                            walls.Add(z);
                        }
                    }
                });

                // Everything temporary is built shifted by 10000 along X, and the resulting
                // outline is shifted back at the end.
                XYZ offSet = new XYZ(10000, 0, 0);

                Level level = room.Level;
                // The temporary room is placed at the room's point shifted the same way, so it
                // falls inside the copied outline.
                XYZ normalRoomPoint = JtElement.GetPoint(room) + offSet;//获取房间创建点

                List<ElementId> eids = new List<ElementId>();

                // The first transaction creates copies of the kept walls, on the room's level and
                // with the original wall types, plus copies of the room's model boundary lines as
                // room boundary lines in the active view; every new id is collected for deletion.
                using (Transaction transaction = new Transaction(doc, "Create Wall"))
                {
                    transaction.Start();

                    foreach (var wall in walls)
                    {
                        Curve line = (wall.Location as LocationCurve).Curve;//墙新建的线的起终点

                        Curve newLine = line.CreateTransformed(Transform.CreateTranslation(offSet));

                        Wall newWall = Wall.Create(doc, newLine, level.Id, false);

                        newWall.WallType = wall.WallType;

                        eids.Add(newWall.Id);
                    }

                    roomModelCurves.ForEach(x =>
                    {
                        x.ForEach(y =>
                        {
                            Curve curve = JtElement.GetCurve(y);

                            XYZ curveST = curve.GetEndPoint(0);
                            XYZ curveET = curve.GetEndPoint(1);

                            curveST += offSet;
                            curveET += offSet;

                            Line newLine = Line.CreateBound(curveST, curveET);

                            SketchPlane sketchPlane = doc.ActiveView.SketchPlane;
                            CurveArray ca = new CurveArray();
                            ca.Append(newLine);

                            ModelCurveArray mca = doc.Create.NewRoomBoundaryLines(sketchPlane, ca, doc.ActiveView);

                            foreach (ModelCurve aa in mca)
                            {
                                eids.Add(aa.Id);
                            }
                        });
                    });

                    transaction.Commit();
                }

                Room room_temp = null;

                // The second transaction creates the room at the shifted point, after the copies
                // are committed; its id joins the others for deletion.
                using (Transaction transaction = new Transaction(doc, "事务"))
                {
                    transaction.Start();

                    room_temp = doc.Create.NewRoom(level, new UV(normalRoomPoint.X, normalRoomPoint.Y));

                    eids.Add(room_temp.Id);

                    transaction.Commit();
                }

                if (room_temp != null)
                {
                    // The temporary room's boundary, merged, shifted back and rebuilt as lines, is
                    // the outline without the left-out walls.
                    var x = JtRoom.GetCurve(room_temp);

                    var ys = new List<Curve>();

                    x.ForEach(_x =>
                    {
                        _x.ForEach(y =>
                        {
                            ys.Add(y);
                        });
                    });

                    HandleCurves(ys);

                    foreach (Curve y in ys)
                    {
                        XYZ yStartPoint = y.GetEndPoint(0) - offSet;
                        XYZ yEndPoint = y.GetEndPoint(1) - offSet;
                        Curve c = Line.CreateBound(yStartPoint, yEndPoint);
                        curves.Add(c);
                    }

                }
                // The third transaction deletes every wall, boundary line and room created above.
                using (Transaction transaction = new Transaction(doc, "事务"))
                {
                    transaction.Start();

                    doc.Delete(eids);

                    transaction.Commit();
                }

                // Merges collinear pieces again after the shift back.
                HandleCurves(curves);
            }

            return curves;
        }

        /// <summary>
        /// 创建detailCurve
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static ElementId CreateDetailCurveByCurve(Document Doc, Curve curve)
        {
            // Each call commits its own transaction and draws the curve in the active view.
            DetailCurve result = null;
            using (Transaction transaction = new Transaction(Doc, "事务"))
            {
                transaction.Start();

                result = Doc.Create.NewDetailCurve(Doc.ActiveView, curve);

                transaction.Commit();
            }

            return result.Id;
        }

        /// <summary>
        /// 创建detailCurves
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<ElementId> CreateDetailCurveByCurves(Document Doc, List<Curve> curves)
        {
            List<ElementId> eids = new List<ElementId>();

            // One transaction per curve, so curves already drawn stay committed if a later one
            // fails; ids come back in input order.
            foreach (Curve curve in curves)
            {
                eids.Add(CreateDetailCurveByCurve(Doc, curve));
            }

            return eids;
        }

        public static bool IsRightAngle(double radian)
        {
            // True when the angle is within 0.01 of π/2 or 3π/2, with the difference rounded to
            // five decimals. 1.58 passes (about 0.0092 off π/2); 1.59 fails (about 0.0192 off).
            if (Math.Abs(Math.Round(radian - Math.PI / 2, 5)) > 0.01 && Math.Abs(Math.Round(radian - Math.PI * 3 / 2, 5)) > 0.01)
            {
                return false;
            }

            return true;
        }
    }

}
