/*
 * Derives annotation lines for a Revit stair from its run paths and landing footprints, returned
 * either as one flat list or grouped by StairsLineType. Both methods first settle a pair of path
 * lines. Two path lines are used as found, passed through JtLine.RepairUnion when their lengths
 * differ. A single path line is paired with its mirror across a line taken from the room. They
 * then cast rays from a point on each path, along and against the first path's direction, and
 * collect where the rays cross landing edges. The crossing gaps place two tag lines across both
 * paths, and the caller's type list picks which lines come back.
 */
using ObnoRex.RevitCommon.Entity.StairsEntity;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// Holds only static extension methods with no fields, so each call rebuilds everything from
    /// the Document it is given.
    /// </summary>
    public static class JtStairs
    {
        /// <summary>
        /// Returns the requested lines in the order of stairsLineTypes, and a type listed twice
        /// adds its lines twice. RngLine and ExtendRngLine add two lines each, the two platform
        /// types one each, and other values add nothing. An empty type list gives an empty list,
        /// while a stair whose runs give other than one or two path lines gives null.
        /// </summary>
        public static List<Autodesk.Revit.DB.Line> GetPathLines(this Stairs stairs, Document Doc,Room room,List<StairsLineType> stairsLineTypes)
        {
            List<Autodesk.Revit.DB.Line> resultLines = new List<Autodesk.Revit.DB.Line>();

            // Keeps the stair's base elevation only for the landing filter below; no run elevation
            // is read.
            double stairsRunBaseTopElevation = stairs.BaseElevation;

            // Run ids are resolved through Doc; an id that is not a StairsRun becomes a null
            // entry, and calling GetStairsPath on it below would throw.
            List<StairsRun> stairsRuns = stairs.GetStairsRuns().Select<ElementId, StairsRun>((x) => Doc.GetElement(x) as StairsRun).ToList();

            List<Autodesk.Revit.DB.Line> pathLines = new List<Autodesk.Revit.DB.Line>();

            foreach (StairsRun rung in stairsRuns)
            {
                CurveLoop loop = rung.GetStairsPath();

                // The foreach casts each curve of the path loop to Line, so a path containing an
                // arc or other non-line curve throws InvalidCastException; straight path segments
                // are a precondition.
                foreach (Autodesk.Revit.DB.Line pathLine in loop)
                {
                    pathLines.Add(pathLine);
                }
            }

            Autodesk.Revit.DB.Line firstPathLine = null;
            Autodesk.Revit.DB.Line secondPathLine = null;

            // The case is chosen by the total number of path lines across all runs, not by the
            // number of runs, so one run with two segments also lands in the two-line branch.
            if (pathLines.Count == 1)
            {
                Autodesk.Revit.DB.Line firstLine = pathLines.First();

                // The mirror axis comes from JtLine.GetMirrorLineByRoomOpen using the room, and
                // the single path is reflected across it to serve as the second path.
                Autodesk.Revit.DB.Line lie = JtLine.GetMirrorLineByRoomOpen(firstLine, room);
                Autodesk.Revit.DB.Line s2_jingXiang = JtLine.Mirror(firstLine, lie);

                firstPathLine = firstLine;
                // Reversing swaps the mirrored copy's start and end points before it is used as
                // the second path.
                secondPathLine = s2_jingXiang.CreateReversed() as Autodesk.Revit.DB.Line;
            }
            else if (pathLines.Count == 2)
            {
                firstPathLine = pathLines.First();
                secondPathLine = pathLines.Last();

                // Lengths within 0.01 internal units (feet in the Revit API) are kept as they are;
                // otherwise RepairUnion may replace either line through its ref parameters before
                // anything below reads them.
                if (Math.Abs(firstPathLine.Length - secondPathLine.Length) < 0.01)
                {
                }
                else
                {
                    JtLine.RepairUnion(ref firstPathLine, ref secondPathLine);
                }
            }
            else
            {
                // Callers must check for null here, whereas GetPathTypeLines returns an empty
                // dictionary in the same case.
                return null;
            }

            List<StairsLanding> stairsLandings = stairs.GetStairsLandings().Select<ElementId, StairsLanding>((x) => Doc.GetElement(x) as StairsLanding).ToList();

            // With exactly three landings, any landing at the stair's base elevation (a landing's
            // own is relative to that base) is dropped. RemoveAt inside a forward loop skips the
            // element that moves into index i.
            if (stairsLandings.Count == 3)
            {
                for (int i = 0; i < stairsLandings.Count; i++)
                {
                    // The test uses exact double equality, so the sum matches only when the
                    // landing's relative elevation is zero or too small to change the sum.
                    if ((stairs.BaseElevation + stairsLandings[i].BaseElevation).Equals(stairsRunBaseTopElevation))
                    {
                        stairsLandings.RemoveAt(i);
                    }
                }
            }

            List<Autodesk.Revit.DB.Line> landingLines = new List<Autodesk.Revit.DB.Line>();
            foreach (StairsLanding landing in stairsLandings)
            {
                // Every edge of every remaining landing footprint goes into one pool, without
                // recording which landing it came from; these edges are also cast to Line.
                CurveLoop lanLoop = landing.GetFootprintBoundary();

                foreach (Autodesk.Revit.DB.Line landLine in lanLoop)
                {
                    landingLines.Add(landLine);
                }
            }

            // These two points are where the rays start, and they also anchor the tag lines built
            // later.
            XYZ pathEvPoint1 = firstPathLine.GetEvaluate();
            XYZ pathEvPoint2 = secondPathLine.GetEvaluate();

            // Half of the first path's length is used to offset both paths, so a second path of a
            // different length is still moved by the first path's half length.
            double pathHalfDistance = firstPathLine.Length / 2;

            // Only the first path's direction is used, so both rays and both tag offsets follow
            // the first path even if the second points another way.
            XYZ xyzPositive = firstPathLine.Direction;
            XYZ xyzNegate = xyzPositive.Negate();

            // Ray length is 10000 passed through MmToFoot; landing edges beyond that reach from
            // the start points are never found.
            double longDis = 10000.MmToFoot();

            // Four rays are cast: from each path's point, forward along the first path's direction
            // and backward against it.
            Autodesk.Revit.DB.Line longLinePositive = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint1, pathEvPoint1.GetExtendPoint(xyzPositive, longDis));
            Autodesk.Revit.DB.Line longLinePositive2 = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint2, pathEvPoint2.GetExtendPoint(xyzPositive, longDis));

            Autodesk.Revit.DB.Line longLineNegate = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint1, pathEvPoint1.GetExtendPoint(xyzNegate, longDis));
            Autodesk.Revit.DB.Line longLineNegate2 = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint2, pathEvPoint2.GetExtendPoint(xyzNegate, longDis));

            List<XYZ> positiveInterPointList = new List<XYZ>();
            List<XYZ> positive2InterPointList = new List<XYZ>();

            List<XYZ> negateInterPointList = new List<XYZ>();
            List<XYZ> negate2InterPointList = new List<XYZ>();

            foreach (Autodesk.Revit.DB.Line line in landingLines)
            {
                // Each landing edge is tested against all four rays, and a null result counts as
                // no crossing. Each list therefore holds one point per crossed edge, in pool
                // order.
                XYZ positiveInterPoint = JtLine.GetInterPoint(longLinePositive, line);
                XYZ positive2InterPoint = JtLine.GetInterPoint(longLinePositive2, line);

                XYZ negateInterPoint = JtLine.GetInterPoint(longLineNegate, line);
                XYZ negate2InterPoint = JtLine.GetInterPoint(longLineNegate2, line);

                if (positiveInterPoint != null)
                {
                    positiveInterPointList.Add(positiveInterPoint);
                }

                if (positive2InterPoint != null)
                {
                    positive2InterPointList.Add(positive2InterPoint);
                }

                if (negateInterPoint != null)
                {
                    negateInterPointList.Add(negateInterPoint);
                }

                if (negate2InterPoint != null)
                {
                    negate2InterPointList.Add(negate2InterPoint);
                }
            }

            // 9999 is only an initial value; every branch below overwrites it.
            double zhengFangXiangDistance = 9999;

            // An empty list gives a distance of 0 here, as does a list with one crossing, and
            // such a list is skipped in favour of the other.
            double positiveTwoPointDistance = positiveInterPointList.Count == 0 ? 0 : positiveInterPointList.First().DistanceTo(positiveInterPointList.Last());
            // First and Last follow pool order, not distance, so with three or more crossings the
            // gap lies between whichever crossed edges came first and last in the pool.
            double positive2TwoPointDistance = positive2InterPointList.Count == 0 ? 0 : positive2InterPointList.First().DistanceTo(positive2InterPointList.Last());

            // Example: if the first ray crosses one edge and the second crosses two edges 4 apart,
            // the gap is 4. If both cross at most one edge, the second ray's distance of 0 is
            // used. If both cross two or more, the smaller gap wins.
            if (positiveInterPointList.Count <= 1)
            {
                zhengFangXiangDistance = positive2TwoPointDistance;
            }
            else if (positive2InterPointList.Count <= 1)
            {
                zhengFangXiangDistance = positiveTwoPointDistance;
            }
            else
            {
                if (positiveTwoPointDistance < positive2TwoPointDistance)
                {
                    zhengFangXiangDistance = positiveTwoPointDistance;
                }
                else
                {
                    zhengFangXiangDistance = positive2TwoPointDistance;
                }
            }

            // The backward rays go through the same selection as the forward rays.
            double fanFangXiangDistance = 9999;

            double negateTwoPointDistance = negateInterPointList.Count == 0 ? 0 : negateInterPointList.First().DistanceTo(negateInterPointList.Last());
            double negate2TwoPointDistance = negate2InterPointList.Count == 0 ? 0 : negate2InterPointList.First().DistanceTo(negate2InterPointList.Last());

            if (negateInterPointList.Count <= 1)
            {
                fanFangXiangDistance = negate2TwoPointDistance;
            }
            else if (negate2InterPointList.Count <= 1)
            {
                fanFangXiangDistance = negateTwoPointDistance;
            }
            else
            {
                if (negateTwoPointDistance < negate2TwoPointDistance)
                {
                    fanFangXiangDistance = negateTwoPointDistance;
                }
                else
                {
                    fanFangXiangDistance = negate2TwoPointDistance;
                }
            }

            Dictionary<XYZ, double> result = new Dictionary<XYZ, double>();

            // Each direction is paired with its gap, and the loop below turns each pair into one
            // tag line.
            result.Add(xyzPositive, zhengFangXiangDistance);
            result.Add(xyzNegate, fanFangXiangDistance);

            List<Autodesk.Revit.DB.Line> resultTagList = new List<Autodesk.Revit.DB.Line>();

            foreach (KeyValuePair<XYZ, double> item in result)
            {
                // Both start points move along the direction by half the path length plus half the
                // gap. For a path of length 10 and a gap of 4, each moves 5 + 2 = 7; with a gap of
                // 0 the move is just 5.
                double distance = item.Value / 2;

                XYZ start = pathEvPoint1.GetExtendPoint(item.Key, pathHalfDistance + distance);
                XYZ end = pathEvPoint2.GetExtendPoint(item.Key, pathHalfDistance + distance);

                Autodesk.Revit.DB.Line resultTag = Autodesk.Revit.DB.Line.CreateBound(start, end);

                resultTagList.Add(resultTag);
            }

            Autodesk.Revit.DB.Line positiveTagLine = resultTagList.First();

            Autodesk.Revit.DB.Line negativeTagLine = resultTagList.Last();

            Autodesk.Revit.DB.Line firstLinediuzhiDuan = null;

            Autodesk.Revit.DB.Line finalDuan = null;

            XYZ firstLinediuzhi = firstPathLine.Direction;

            // firstLineUp runs from the first path's start to longDis beyond its end along its
            // direction. Whichever tag line it crosses becomes the RestingPlatformLine, and the
            // other becomes the InterlayerPlatformLine.
            Autodesk.Revit.DB.Line firstLineUp = Autodesk.Revit.DB.Line.CreateBound(firstPathLine.GetEndPoint(0), firstPathLine.GetEndPoint(1).GetExtendPoint(firstLinediuzhi, longDis));

            // A null result means no crossing, which sends control to the swapped assignment.
            XYZ interResult = JtLine.GetInterPoint(firstLineUp, positiveTagLine);

            if (interResult != null)
            {
                firstLinediuzhiDuan = positiveTagLine;

                finalDuan = negativeTagLine;
            }
            else
            {
                firstLinediuzhiDuan = negativeTagLine;

                finalDuan = positiveTagLine;
            }

            foreach (var item in stairsLineTypes)
            {
                switch (item)
                {
                    case StairsLineType.RngLine:

                        // These are the path lines as settled above, which may be a RepairUnion
                        // result or a reversed mirror.
                        Autodesk.Revit.DB.Line Duan1 = firstPathLine;
                        Autodesk.Revit.DB.Line Duan2 = secondPathLine;

                        resultLines.Add(Duan1);
                        resultLines.Add(Duan2);
                        break;

                    case StairsLineType.ExtendRngLine:

                        // Each path is intersected with both tag lines, with GetInterPoint's third
                        // argument set to true, so that each returned segment spans between the
                        // two tag lines.
                        XYZ inter11 = JtLine.GetInterPoint(firstPathLine, positiveTagLine, true);
                        XYZ inter22 = JtLine.GetInterPoint(firstPathLine, negativeTagLine, true);

                        XYZ inter33 = JtLine.GetInterPoint(secondPathLine, positiveTagLine, true);
                        XYZ inter44 = JtLine.GetInterPoint(secondPathLine, negativeTagLine, true);

                        // The first segment runs from the backward-tag crossing to the forward
                        // one, and the second from forward to backward, so the two segments point
                        // in opposite directions.
                        Autodesk.Revit.DB.Line extendDuan1 = Autodesk.Revit.DB.Line.CreateBound(inter22, inter11);
                        Autodesk.Revit.DB.Line extendDuan2 = Autodesk.Revit.DB.Line.CreateBound(inter33, inter44);

                        resultLines.Add(extendDuan1);
                        resultLines.Add(extendDuan2);
                        break;

                    case StairsLineType.RestingPlatformLine:
                        // Each platform type adds the single tag line picked by the firstLineUp
                        // test.
                        resultLines.Add(firstLinediuzhiDuan);
                        break;

                    case StairsLineType.InterlayerPlatformLine:
                        resultLines.Add(finalDuan);
                        break;

                    default:
                        break;

                }
            }

            return resultLines;
        }

        /// <summary>
        /// Works the same as GetPathLines, but groups the lines under each requested type. It
        /// returns an empty dictionary when there are not one or two path lines, or when neither
        /// ray in the positive or negative direction crosses two or more landing edges.
        /// </summary>
        public static Dictionary<StairsLineType, List<Autodesk.Revit.DB.Line>> GetPathTypeLines(this Stairs stairs, Document Doc, Room room, List<StairsLineType> stairsLineTypes)
        {
            // The dictionary stays empty on every early return, so callers should test Count
            // rather than null.
            Dictionary<StairsLineType, List<Autodesk.Revit.DB.Line>> resultTest = new Dictionary<StairsLineType, List<Autodesk.Revit.DB.Line>>();

            double stairsRunBaseTopElevation = stairs.BaseElevation;

            List<StairsRun> stairsRuns = stairs.GetStairsRuns().Select<ElementId, StairsRun>((x) => Doc.GetElement(x) as StairsRun).ToList();

            List<Autodesk.Revit.DB.Line> pathLines = new List<Autodesk.Revit.DB.Line>();

            foreach (StairsRun rung in stairsRuns)
            {
                CurveLoop loop = rung.GetStairsPath();

                foreach (Autodesk.Revit.DB.Line pathLine in loop)
                {
                    pathLines.Add(pathLine);
                }
            }

            Autodesk.Revit.DB.Line firstPathLine = null;
            Autodesk.Revit.DB.Line secondPathLine = null;

            if (pathLines.Count == 1)
            {
                Autodesk.Revit.DB.Line firstLine = pathLines.First();

                Autodesk.Revit.DB.Line lie = JtLine.GetMirrorLineByRoomOpen(firstLine, room);
                Autodesk.Revit.DB.Line s2_jingXiang = JtLine.Mirror(firstLine, lie);

                firstPathLine = firstLine;
                secondPathLine = s2_jingXiang.CreateReversed() as Autodesk.Revit.DB.Line;
            }
            else if (pathLines.Count == 2)
            {
                firstPathLine = pathLines.First();
                secondPathLine = pathLines.Last();

                if (Math.Abs(firstPathLine.Length - secondPathLine.Length) < 0.01)
                {
                }
                else
                {
                    JtLine.RepairUnion(ref firstPathLine, ref secondPathLine);
                }
            }
            else
            {
                return resultTest;
            }

            List<StairsLanding> stairsLandings = stairs.GetStairsLandings().Select<ElementId, StairsLanding>((x) => Doc.GetElement(x) as StairsLanding).ToList();

            // With three landings, those at the stair's base elevation (a landing's own is relative
            // to that base) are removed. Removing during a forward index loop skips the next element.
            if (stairsLandings.Count == 3)
            {
                for (int i = 0; i < stairsLandings.Count; i++)
                {
                    // This is the same exact-equality filter as in GetPathLines, and it keeps a
                    // landing whose relative elevation is even slightly off zero.
                    if ((stairs.BaseElevation + stairsLandings[i].BaseElevation).Equals(stairsRunBaseTopElevation))
                    {
                        stairsLandings.RemoveAt(i);
                    }
                }
            }

            List<Autodesk.Revit.DB.Line> landingLines = new List<Autodesk.Revit.DB.Line>();
            foreach (StairsLanding landing in stairsLandings)
            {
                CurveLoop lanLoop = landing.GetFootprintBoundary();

                foreach (Autodesk.Revit.DB.Line landLine in lanLoop)
                {
                    landingLines.Add(landLine);
                }
            }

            // 路径、平台、限定面已获取到->开始计算并验证限定面是否与路径线圈在一起了，通过是否有交点判断
            XYZ pathEvPoint1 = firstPathLine.GetEvaluate();
            XYZ pathEvPoint2 = secondPathLine.GetEvaluate();

            double pathHalfDistance = firstPathLine.Length / 2;

            XYZ xyzPositive = firstPathLine.Direction;
            XYZ xyzNegate = xyzPositive.Negate();

            double longDis = 10000.MmToFoot();

            Autodesk.Revit.DB.Line longLinePositive = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint1, pathEvPoint1.GetExtendPoint(xyzPositive, longDis));
            Autodesk.Revit.DB.Line longLinePositive2 = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint2, pathEvPoint2.GetExtendPoint(xyzPositive, longDis));

            Autodesk.Revit.DB.Line longLineNegate = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint1, pathEvPoint1.GetExtendPoint(xyzNegate, longDis));
            Autodesk.Revit.DB.Line longLineNegate2 = Autodesk.Revit.DB.Line.CreateBound(pathEvPoint2, pathEvPoint2.GetExtendPoint(xyzNegate, longDis));

            List<XYZ> positiveInterPointList = new List<XYZ>();
            List<XYZ> positive2InterPointList = new List<XYZ>();

            List<XYZ> negateInterPointList = new List<XYZ>();
            List<XYZ> negate2InterPointList = new List<XYZ>();

            foreach (Autodesk.Revit.DB.Line line in landingLines)
            {
                XYZ positiveInterPoint = JtLine.GetInterPoint(longLinePositive, line);
                XYZ positive2InterPoint = JtLine.GetInterPoint(longLinePositive2, line);

                XYZ negateInterPoint = JtLine.GetInterPoint(longLineNegate, line);
                XYZ negate2InterPoint = JtLine.GetInterPoint(longLineNegate2, line);

                if (positiveInterPoint != null)
                {
                    positiveInterPointList.Add(positiveInterPoint);
                }

                if (positive2InterPoint != null)
                {
                    positive2InterPointList.Add(positive2InterPoint);
                }

                if (negateInterPoint != null)
                {
                    negateInterPointList.Add(negateInterPoint);
                }

                if (negate2InterPoint != null)
                {
                    negate2InterPointList.Add(negate2InterPoint);
                }
            }

            // The result is returned early when neither ray in one direction crosses two or more
            // landing edges. Later steps read crossing points from these lists.
            if (positiveInterPointList.Count < 2 && positive2InterPointList.Count < 2)
            {
                return resultTest;
            }

            // Both directions must pass this check, so if only the backward rays fall short, the
            // forward result is discarded too.
            if (negate2InterPointList.Count < 2 && negateInterPointList.Count < 2)
            {
                return resultTest;
            }

            //排序
            positiveInterPointList = positiveInterPointList.OrderByDescending(x => x.DistanceTo(pathEvPoint1)).ToList();
            // Each list is sorted farthest-first from its own ray's start, so indexes [0] and [1]
            // below are the two crossings farthest out.
            positive2InterPointList = positive2InterPointList.OrderByDescending(x => x.DistanceTo(pathEvPoint2)).ToList();

            negateInterPointList = negateInterPointList.OrderByDescending(x => x.DistanceTo(pathEvPoint1)).ToList();
            negate2InterPointList = negate2InterPointList.OrderByDescending(x => x.DistanceTo(pathEvPoint2)).ToList();

            double zhengFangXiangDistance = 9999;

            // A list with fewer than two crossings is passed over for the other list, and indexing
            // [1] needs that list to hold at least two points, which the check above ensures.
            if (positiveInterPointList.Count < 2)
            {
                // Example: crossings at distances 9, 5 and 3 along a ray sort to 9, 5, 3, so the
                // gap is 9 − 5 = 4 and the nearest crossing is ignored.
                zhengFangXiangDistance = positive2InterPointList[0].DistanceTo(positive2InterPointList[1]);
            }
            else if (positive2InterPointList.Count < 2)
            {
                zhengFangXiangDistance = positiveInterPointList[0].DistanceTo(positiveInterPointList[1]);
            }
            else
            {
                double positiveTwoPointDistance = positiveInterPointList[0].DistanceTo(positiveInterPointList[1]);
                double positive2TwoPointDistance = positive2InterPointList[0].DistanceTo(positive2InterPointList[1]);

                // When both rays qualify, the smaller gap is used; when the gaps are equal, the
                // second ray's value is taken, which gives the same number.
                if (positiveTwoPointDistance < positive2TwoPointDistance)
                {
                    zhengFangXiangDistance = positiveTwoPointDistance;
                }
                else
                {
                    zhengFangXiangDistance = positive2TwoPointDistance;
                }
            }

            double fanFangXiangDistance = 9999;

            if (negateInterPointList.Count < 2)
            {
                fanFangXiangDistance = negate2InterPointList[0].DistanceTo(negate2InterPointList[1]);
            }
            else if (negate2InterPointList.Count < 2)
            {
                fanFangXiangDistance = negateInterPointList[0].DistanceTo(negateInterPointList[1]);
            }
            else
            {
                double negateTwoPointDistance = negateInterPointList[0].DistanceTo(negateInterPointList[1]);
                double negate2TwoPointDistance = negate2InterPointList[0].DistanceTo(negate2InterPointList[1]);

                if (negateTwoPointDistance < negate2TwoPointDistance)
                {
                    fanFangXiangDistance = negateTwoPointDistance;
                }
                else
                {
                    fanFangXiangDistance = negate2TwoPointDistance;
                }
            }

            Dictionary<XYZ, double> result = new Dictionary<XYZ, double>();

            result.Add(xyzPositive, zhengFangXiangDistance);
            result.Add(xyzNegate, fanFangXiangDistance);

            List<Autodesk.Revit.DB.Line> resultTagList = new List<Autodesk.Revit.DB.Line>();

            foreach (KeyValuePair<XYZ, double> item in result)
            {
                double distance = item.Value / 2;

                // The offset rule is the same as in GetPathLines: half the first path's length
                // plus half the chosen gap, from each path's point.
                XYZ start = pathEvPoint1.GetExtendPoint(item.Key, pathHalfDistance + distance);
                XYZ end = pathEvPoint2.GetExtendPoint(item.Key, pathHalfDistance + distance);

                Autodesk.Revit.DB.Line resultTag = Autodesk.Revit.DB.Line.CreateBound(start, end);

                resultTagList.Add(resultTag);
            }

            Autodesk.Revit.DB.Line positiveTagLine = resultTagList.First();

            Autodesk.Revit.DB.Line negativeTagLine = resultTagList.Last();

            Autodesk.Revit.DB.Line firstLinediuzhiDuan = null;
            Autodesk.Revit.DB.Line finalDuan = null;

            XYZ firstLinediuzhi = firstPathLine.Direction;
            Autodesk.Revit.DB.Line firstLineUp = Autodesk.Revit.DB.Line.CreateBound(firstPathLine.GetEndPoint(0), firstPathLine.GetEndPoint(1).GetExtendPoint(firstLinediuzhi, longDis));
            // If this test crosses the forward tag line, that line becomes the
            // RestingPlatformLine; otherwise the backward one does.
            XYZ interResult = JtLine.GetInterPoint(firstLineUp, positiveTagLine);

            if (interResult != null)
            {
                firstLinediuzhiDuan = positiveTagLine;
                finalDuan = negativeTagLine;
            }
            else
            {
                firstLinediuzhiDuan = negativeTagLine;
                finalDuan = positiveTagLine;
            }

            foreach (var item in stairsLineTypes)
            {
                // A fresh list is made for each type, so each key gets only its own lines, and an
                // unknown type maps to an empty list.
                List<Autodesk.Revit.DB.Line> resultLines = new List<Autodesk.Revit.DB.Line>();

                switch (item)
                {
                    case StairsLineType.RngLine:

                        Autodesk.Revit.DB.Line Duan1 = firstPathLine;
                        Autodesk.Revit.DB.Line Duan2 = secondPathLine;

                        resultLines.Add(Duan1);
                        resultLines.Add(Duan2);
                        break;

                    case StairsLineType.ExtendRngLine:

                        XYZ inter11 = JtLine.GetInterPoint(firstPathLine, positiveTagLine, true);
                        XYZ inter22 = JtLine.GetInterPoint(firstPathLine, negativeTagLine, true);

                        XYZ inter33 = JtLine.GetInterPoint(secondPathLine, positiveTagLine, true);
                        XYZ inter44 = JtLine.GetInterPoint(secondPathLine, negativeTagLine, true);

                        Autodesk.Revit.DB.Line extendDuan1 = Autodesk.Revit.DB.Line.CreateBound(inter22, inter11);
                        Autodesk.Revit.DB.Line extendDuan2 = Autodesk.Revit.DB.Line.CreateBound(inter33, inter44);

                        resultLines.Add(extendDuan1);
                        resultLines.Add(extendDuan2);
                        break;

                    case StairsLineType.RestingPlatformLine:
                        resultLines.Add(firstLinediuzhiDuan);
                        break;

                    case StairsLineType.InterlayerPlatformLine:
                        resultLines.Add(finalDuan);
                        break;

                    default:
                        break;
                }

                // Dictionary.Add throws ArgumentException if stairsLineTypes repeats a type.
                resultTest.Add(item, resultLines);
            }

            return resultTest;

        }
    }
}
