/*
 * Cleans up room and wall boundary lines in Revit so they form connected outlines. Duplicates and
 * overlapping collinear segments are merged, near-equal coordinates are snapped, near-coincident
 * parallel lines are moved onto each other, open ends are extended or trimmed to meet, and lines
 * still open at an end are pruned. Most routines edit a List<Curve> in place through repeated
 * pairwise passes, replacing members with new bound Lines and moving neighbours' endpoints to
 * follow. GetUnitTypeCurves builds RoomBoundingEntity records, and the ref GetCloseCurves overload
 * edits their WallAndCurves in step with a flat list of all curves. Lengths are Revit feet;
 * millimetre limits are divided by 304.8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric.entity;
using System.Text;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using ObnoRex.RevitCommon.Entity;
using System.Data;
using RevitEnum = ObnoRex.RevitCommon.Entity.RevitEnum;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    /// <summary>
    /// The class holds no state. Every method works only on its arguments, and several change the
    /// list they receive instead of returning a copy, so a caller that needs the original must copy
    /// it first.
    /// </summary>
    public static class ElectricLine
    {

        /// <summary>
        /// 生成偏移曲线
        /// </summary>
        /// <param name="loop"></param>
        /// <param name="offset"></param>
        /// <param name="outside"></param>
        /// <param name="newLoop"></param>
        /// <returns></returns>
        public static bool CreateViaOffset(this CurveLoop loop, double offset, bool outside, out CurveLoop newLoop)
        {
            // The out value is cleared first so it is defined on every path, including when the
            // Revit call throws.
            newLoop = null;
            try
            {
                // The normal is chosen from the loop's winding about +Z. A positive offset
                // therefore goes to the same side of the loop whether it runs counterclockwise or
                // clockwise, and outside == false flips the normal to put the result on the other
                // side without changing the sign of offset.
                XYZ normal = loop.IsCounterclockwise(XYZ.BasisZ) ? XYZ.BasisZ : -XYZ.BasisZ;
                if (!outside) normal = -normal;
                newLoop = CurveLoop.CreateViaOffset(loop, offset, normal);
            }
            catch (Exception)
            {
                // Any exception from the offset is reported as false, with newLoop left null,
                // rather than thrown to the caller.
                return false;
            }
            // Success also needs the Revit call to have produced a non-null loop.
            return newLoop != null;
        }

        /// <summary>
        /// 获取距离相近的边
        /// </summary>
        /// <param name="roomCurveList"></param>
        /// <returns></returns>
        public static List<Curve> GetCloseCurves(this List<Curve> roomCurveList)
        {
            // Works on roomCurveList itself through a fixed series of stages. It removes
            // duplicates, drops the shorter of overlapping collinear lines, merges collinear
            // overlaps, merges collinear lines with nearly touching ends, snaps coordinates and
            // merges again. It then joins end-to-end collinear lines, repeats the first clean-ups
            // and prunes lines with a free end. On success the returned list is roomCurveList
            // itself. If any step throws, the empty list made here is returned instead, and the
            // caller's list keeps the edits made before the exception.
            List<Curve> lisCurve = new List<Curve>();
            try
            {
                // lists is a second name for roomCurveList, not a copy. The Remove below therefore
                // shrinks the very list the inner loops are walking, and their bounds follow the
                // new Count.
                var lists = roomCurveList;
                int count = roomCurveList.Count;
                // Stage 1 removes later copies of a line whose start and end match an earlier
                // line's start and end in X and Y within 0.0001 ft. Z is ignored, and a reversed
                // copy (start matching end) does not count. The outer loop repeats the whole scan
                // once per original member, because each Remove shifts the next element into slot
                // b, which this pass has already passed.
                for (int x = 0; x < count; x++)
                {
                    // Count is read afresh on every iteration, so removals made during the pass
                    // shorten it at once.
                    for (int a = 0; a < lists.Count; a++)
                    {
                        XYZ point0A = lists[a].GetEndPoint(0);
                        XYZ point1A = lists[a].GetEndPoint(1);
                        for (int b = a + 1; b < lists.Count; b++)
                        {
                            XYZ point0B = lists[b].GetEndPoint(0);
                            XYZ point1B = lists[b].GetEndPoint(1);
                            if (Math.Abs(lists[a].GetEndPoint(0).X - lists[b].GetEndPoint(0).X) < 0.0001
                                && Math.Abs(lists[a].GetEndPoint(0).Y - lists[b].GetEndPoint(0).Y) < 0.0001
                                && Math.Abs(lists[a].GetEndPoint(1).X - lists[b].GetEndPoint(1).X) < 0.0001
                                && Math.Abs(lists[a].GetEndPoint(1).Y - lists[b].GetEndPoint(1).Y) < 0.0001)
                            {
                                roomCurveList.Remove(lists[b]);
                            }
                        }
                    }
                }
                int count1 = roomCurveList.Count;
                // Stage 2 groups each line with the later lines that Intersect reports as Overlap
                // and that IsCollinear accepts. When the group holds more than the line itself,
                // its shortest member is removed, which may be the line itself. Example: if A
                // (0,0)-(10,0) and B (2,0)-(5,0) pass both tests, the group is {A, B} and B, with
                // length 3, goes.
                for (int H = 0; H < count1; H++)
                {
                    for (int S = 0; S < roomCurveList.Count; S++)
                    {
                        var kawee = roomCurveList[S];
                        var tempList = new List<Curve> { kawee };
                        for (int i = S + 1; i < roomCurveList.Count; i++)
                        {
                            var wowk = roomCurveList[i];
                            // Both tests must pass. Lines that merely cross are kept out by the
                            // collinear test, and parallel lines that do not meet are kept out by
                            // the intersection test.
                            if (kawee.Intersect(wowk) == SetComparisonResult.Overlap && JtLine.IsCollinear(kawee.GetLine(), wowk.GetLine()))
                                tempList.Add(wowk);
                        }
                        // Only one line is removed per outer index. The count1 repetitions let the
                        // remaining members of a larger group be thinned out in later passes.
                        if (tempList.Count > 1)
                            roomCurveList.Remove(tempList.OrderBy(x => x.Length).First());
                    }
                }
                // Stage 3 merges collinear pairs that Intersect reports as Overlap into one line
                // covering both. Collinearity is checked with the arguments in both orders. A pair
                // is still refused when the offsets collected below have a minimum above 500 mm
                // (500 / 304.8, about 1.64 ft).
                int count2 = roomCurveList.Count;
                for (int Y = 0; Y < count2; Y++)
                {
                    for (int M = 0; M < roomCurveList.Count; M++)
                    {
                        var asd = roomCurveList[M];
                        Line asd1 = Line.CreateBound(asd.GetEndPoint(0), asd.GetEndPoint(1));
                        XYZ asdE = asd.GetEndPoint(0);
                        XYZ asdE1 = asd.GetEndPoint(1);
                        for (int i = M + 1; i < roomCurveList.Count; i++)
                        {
                            var wowk = roomCurveList[i];
                            Line line = Line.CreateBound(wowk.GetEndPoint(0), wowk.GetEndPoint(1));
                            XYZ asdE2 = wowk.GetEndPoint(0);
                            XYZ asdE3 = wowk.GetEndPoint(1);
                            // Pairs that do not intersect are skipped before any distances are
                            // built.
                            if (asd.Intersect(wowk) != SetComparisonResult.Overlap) continue;
                            List<double> lenghtList = new List<double>(); 
                            bool firCheck = JtLine.IsCollinear(asd1, line);
                            bool secCheck = JtLine.IsCollinear(line, asd1);
                            var way01 = asd1.GetEndPoint(0) - line.GetEndPoint(0);
                            var way02 = asd1.GetEndPoint(0) - line.GetEndPoint(1);
                            var way03 = asd1.GetEndPoint(1) - line.GetEndPoint(0);
                            var way04 = asd1.GetEndPoint(1) - line.GetEndPoint(1);
                            var way05 = asd1.GetEndPoint(0) - asd1.GetEndPoint(1);
                            var way06 = line.GetEndPoint(0) - line.GetEndPoint(1);
                            // An offset is collected only when its X and Y components both exceed
                            // 0.001. For collinear lines along the X or Y axis no vector
                            // qualifies, lenghtList stays empty and the 500 mm limit does not
                            // apply.
                            if (way01.X > 0.001 && way01.Y > 0.001 && way01.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), line.GetEndPoint(0)).Length);
                            if (way02.X > 0.001 && way02.Y > 0.001 && way02.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), line.GetEndPoint(1)).Length);
                            if (way03.X > 0.001 && way03.Y > 0.001 && way03.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(1), line.GetEndPoint(0)).Length);
                            if (way04.X > 0.001 && way04.Y > 0.001 && way04.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(1), line.GetEndPoint(1)).Length);
                            if (way05.X > 0.001 && way05.Y > 0.001 && way05.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), asd1.GetEndPoint(1)).Length);
                            if (way06.X > 0.001 && way06.Y > 0.001 && way06.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1)).Length);
                            // With an empty list the collinear results decide alone. With entries,
                            // only the smallest collected distance is compared with the limit.
                            if (lenghtList.Count > 0)
                            {
                                if (lenghtList.Min() > 500 / 304.8)
                                {
                                    firCheck = false;
                                    secCheck = false;
                                }
                            }
                            // The merged line spans the two endpoints that are farthest apart
                            // among six distances: the four cross distances and each line's own
                            // length. Example: asd (0,0)-(4,0) and wowk (3,0)-(10,0) give aa 3, bb
                            // 10, cc 1, dd 6, ee 4 and ff 7, so the largest, 10, picks (0,0) and
                            // (10,0).
                            if (firCheck && secCheck)
                            {
                                var aa = asd.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(0));
                                var bb = asd.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(1));
                                var cc = asd.GetEndPoint(1).DistanceTo(wowk.GetEndPoint(0));
                                var dd = asd.GetEndPoint(1).DistanceTo(wowk.GetEndPoint(1));
                                var ee = asd.GetEndPoint(0).DistanceTo(asd.GetEndPoint(1));
                                var ff = wowk.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(1));
                                List<double> list = new List<double> { aa, bb, cc, dd, ee, ff };
                                // Distances are the keys. When two are exactly equal, the first
                                // endpoint pair added is kept and the later Add is skipped, so a
                                // repeated distance cannot make Add throw. list.Max() is always
                                // one of the keys, so the lookup below cannot miss.
                                Dictionary<double, List<XYZ>> keyValues = new Dictionary<double, List<XYZ>>();
                                if (!keyValues.Keys.ToList().Exists(x => x == aa))
                                    keyValues.Add(aa, new List<XYZ> { asd.GetEndPoint(0), wowk.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == bb))
                                    keyValues.Add(bb, new List<XYZ> { asd.GetEndPoint(0), wowk.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == cc))
                                    keyValues.Add(cc, new List<XYZ> { asd.GetEndPoint(1), wowk.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == dd))
                                    keyValues.Add(dd, new List<XYZ> { asd.GetEndPoint(1), wowk.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == ee))
                                    keyValues.Add(ee, new List<XYZ> { asd.GetEndPoint(0), asd.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == ff))
                                    keyValues.Add(ff, new List<XYZ> { wowk.GetEndPoint(0), wowk.GetEndPoint(1) });
                                List<XYZ> points = keyValues[list.Max()];
                                Line newCurve = Line.CreateBound(points[0], points[1]);
                                // Both originals are removed and the union is appended at the end,
                                // so later indices shift and the inner loops see the new length.
                                // Repeating the stage count2 times lets later passes reach the
                                // appended line and any line that moved into a freed slot.
                                roomCurveList.Remove(asd);
                                roomCurveList.Remove(wowk);
                                roomCurveList.Add(newCurve);
                            }
                        }
                    }
                }
                // Stage 4 merges collinear lines that need not intersect. A pair qualifies when
                // some endpoint of one lies within 1 ft of an endpoint of the other, so short gaps
                // are closed. Only the four cross distances are candidates. Example: (0,0)-(4,0)
                // and (4.5,0)-(8,0) have a 0.5 ft gap, and their cross distances are 4.5, 8, 0.5
                // and 4, so the result is (0,0)-(8,0).
                int count3 = roomCurveList.Count;
                for (int Q = 0; Q < count3; Q++)
                {
                    for (int W = 0; W < roomCurveList.Count; W++)
                    {
                        var asd = roomCurveList[W];
                        Line asd1 = Line.CreateBound(asd.GetEndPoint(0), asd.GetEndPoint(1));
                        XYZ asdE = asd.GetEndPoint(0);
                        XYZ asdE1 = asd.GetEndPoint(1);
                        for (int i = W + 1; i < roomCurveList.Count; i++)
                        {
                            var wowk = roomCurveList[i];
                            Line line = Line.CreateBound(wowk.GetEndPoint(0), wowk.GetEndPoint(1));
                            XYZ asdE2 = wowk.GetEndPoint(0);
                            XYZ asdE3 = wowk.GetEndPoint(1);
                            var aa1 = asd.Clone();
                            aa1.MakeUnbound();
                            var aa2 = wowk.Clone();
                            aa2.MakeUnbound();
                            // Unlike Stage 3, no Intersect test is made here. The collinear test
                            // and the endpoint gap test below decide alone whether the pair can
                            // merge.
                            if (!JtLine.IsCollinear(asd1, line)) continue;
                            // The pair is skipped only when all four endpoint distances exceed 1
                            // ft; one close pair of ends is enough.
                            if (asdE.DistanceTo(asdE2) > 1 && asdE.DistanceTo(asdE3) > 1 && asdE1.DistanceTo(asdE2) > 1 && asdE1.DistanceTo(asdE3) > 1)
                                continue;
                            List<double> lenghtList = new List<double>(); 
                            bool firCheck = JtLine.IsCollinear(asd1, line);
                            bool secCheck = JtLine.IsCollinear(line, asd1);
                            var way01 = asd1.GetEndPoint(0) - line.GetEndPoint(0);
                            var way02 = asd1.GetEndPoint(0) - line.GetEndPoint(1);
                            var way03 = asd1.GetEndPoint(1) - line.GetEndPoint(0);
                            var way04 = asd1.GetEndPoint(1) - line.GetEndPoint(1);
                            if (way01.X > 0.001 && way01.Y > 0.001 && way01.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), line.GetEndPoint(0)).Length);
                            if (way02.X > 0.001 && way02.Y > 0.001 && way02.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), line.GetEndPoint(1)).Length);
                            if (way03.X > 0.001 && way03.Y > 0.001 && way03.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(1), line.GetEndPoint(0)).Length);
                            if (way04.X > 0.001 && way04.Y > 0.001 && way04.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(1), line.GetEndPoint(1)).Length);
                            if (lenghtList.Count > 0)
                            {
                                // The same 500 mm limit as in Stage 3 applies. It is only reached
                                // when some offset between the ends has both X and Y components
                                // above 0.001.
                                if (lenghtList.Min() > 500 / 304.8)
                                {
                                    firCheck = false;
                                    secCheck = false;
                                }
                            }
                            if (firCheck && secCheck)
                            {
                                var aa = asd.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(0));
                                var bb = asd.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(1));
                                var cc = asd.GetEndPoint(1).DistanceTo(wowk.GetEndPoint(0));
                                var dd = asd.GetEndPoint(1).DistanceTo(wowk.GetEndPoint(1));
                                List<double> list = new List<double> { aa, bb, cc, dd };
                                Dictionary<double, List<XYZ>> keyValues = new Dictionary<double, List<XYZ>>();
                                if (!keyValues.Keys.ToList().Exists(x => x == aa))
                                    keyValues.Add(aa, new List<XYZ> { asd.GetEndPoint(0), wowk.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == bb))
                                    keyValues.Add(bb, new List<XYZ> { asd.GetEndPoint(0), wowk.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == cc))
                                    keyValues.Add(cc, new List<XYZ> { asd.GetEndPoint(1), wowk.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == dd))
                                    keyValues.Add(dd, new List<XYZ> { asd.GetEndPoint(1), wowk.GetEndPoint(1) });
                                // The two endpoints behind the largest cross distance become the
                                // new line, so the gap between the two lines is filled in.
                                List<XYZ> points = keyValues[list.Max()];
                                Line newCurve = Line.CreateBound(points[0], points[1]);
                                roomCurveList.Remove(asd);
                                roomCurveList.Remove(wowk);
                                roomCurveList.Add(newCurve);
                            }
                        }
                    }
                }

                // Stage 5 snaps coordinates so that corners match exactly. A line whose end X is
                // within 0.001 of its start X gets the start X copied to its end, and likewise for
                // Y. Each later line j is straightened the same way and then has its start and end
                // X and Y set to line i's values where they differ by less than 0.001. Example: i
                // (0,0)-(0.0005,5) becomes (0,0)-(0,5), and a j starting at (0.0003,5) has its
                // start moved to (0,5).
                for (int i = 0; i < roomCurveList.Count; i++)
                {
                    var line = roomCurveList[i];
                    var point00 = line.GetEndPoint(0);
                    var point01 = line.GetEndPoint(1);
                    if (Math.Abs(point00.X - point01.X) < 0.001)
                        roomCurveList[i] = Line.CreateBound(point00, new XYZ(point00.X, point01.Y, point01.Z));
                    if (Math.Abs(point00.Y - point01.Y) < 0.001)
                        roomCurveList[i] = Line.CreateBound(point00, new XYZ(point01.X, point00.Y, point01.Z));
                    // Line i is only read from here on. All the snapping in this loop changes line
                    // j, taking line i's coordinates as the reference.
                    for (int j = i + 1; j < roomCurveList.Count; j++)
                    {
                        var line2 = roomCurveList[j];
                        var point10 = line2.GetEndPoint(0);
                        var point11 = line2.GetEndPoint(1);
                        if (Math.Abs(point10.X - point11.X) < 0.001)
                            roomCurveList[j] = Line.CreateBound(point10, new XYZ(point10.X, point11.Y, point11.Z));
                        if (Math.Abs(point10.Y - point11.Y) < 0.001)
                            roomCurveList[j] = Line.CreateBound(point10, new XYZ(point11.X, point10.Y, point11.Z));
                        var point20 = roomCurveList[j].GetEndPoint(0);
                        var point21 = roomCurveList[j].GetEndPoint(1);
                        // Each test reads roomCurveList[j] afresh, so a snap made by one test is
                        // seen by the next. Start is compared with start and end with end first;
                        // then j's end is compared with i's start, and j's start with i's end.
                        if (Math.Abs(roomCurveList[j].GetEndPoint(0).X - roomCurveList[i].GetEndPoint(0).X) < 0.001)
                        {
                            roomCurveList[j] = Line.CreateBound(new XYZ(roomCurveList[i].GetEndPoint(0).X,
                                roomCurveList[j].GetEndPoint(0).Y, roomCurveList[j].GetEndPoint(0).Z), roomCurveList[j].GetEndPoint(1));
                        }
                        if (Math.Abs(roomCurveList[j].GetEndPoint(0).Y - roomCurveList[i].GetEndPoint(0).Y) < 0.001)
                        {
                            roomCurveList[j] = Line.CreateBound(new XYZ(roomCurveList[j].GetEndPoint(0).X,
                                roomCurveList[i].GetEndPoint(0).Y, roomCurveList[j].GetEndPoint(0).Z), roomCurveList[j].GetEndPoint(1));
                        }
                        var point30 = roomCurveList[j].GetEndPoint(0);
                        var point31 = roomCurveList[j].GetEndPoint(1);
                        if (Math.Abs(roomCurveList[j].GetEndPoint(1).X - roomCurveList[i].GetEndPoint(1).X) < 0.001)
                        {
                            roomCurveList[j] = Line.CreateBound(roomCurveList[j].GetEndPoint(0),
                                new XYZ(roomCurveList[i].GetEndPoint(1).X, roomCurveList[j].GetEndPoint(1).Y, roomCurveList[j].GetEndPoint(1).Z));
                        }
                        if (Math.Abs(roomCurveList[j].GetEndPoint(1).Y - roomCurveList[i].GetEndPoint(1).Y) < 0.001)
                        {
                            roomCurveList[j] = Line.CreateBound(roomCurveList[j].GetEndPoint(0), new XYZ(roomCurveList[j].GetEndPoint(1).X,
                                roomCurveList[i].GetEndPoint(1).Y, roomCurveList[j].GetEndPoint(1).Z));
                        }
                        var point40 = roomCurveList[j].GetEndPoint(0);
                        var point41 = roomCurveList[j].GetEndPoint(1);
                        if (Math.Abs(roomCurveList[j].GetEndPoint(1).X - roomCurveList[i].GetEndPoint(0).X) < 0.001)
                        {
                            roomCurveList[j] = Line.CreateBound(roomCurveList[j].GetEndPoint(0),
                                new XYZ(roomCurveList[i].GetEndPoint(0).X, roomCurveList[j].GetEndPoint(1).Y, roomCurveList[j].GetEndPoint(1).Z));
                        }
                        if (Math.Abs(roomCurveList[j].GetEndPoint(1).Y - roomCurveList[i].GetEndPoint(0).Y) < 0.001)
                        {
                            roomCurveList[j] = Line.CreateBound(roomCurveList[j].GetEndPoint(0), new XYZ(roomCurveList[j].GetEndPoint(1).X,
                                roomCurveList[i].GetEndPoint(0).Y, roomCurveList[j].GetEndPoint(1).Z));
                        }
                        var point50 = roomCurveList[j].GetEndPoint(0);
                        var point51 = roomCurveList[j].GetEndPoint(1);
                        // This last pair of snaps rebuilds the line only when the moved start
                        // would not coincide with the end within 0.001, because Line.CreateBound
                        // needs two distinct points.
                        if (Math.Abs(roomCurveList[j].GetEndPoint(0).X - roomCurveList[i].GetEndPoint(1).X) < 0.001)
                        {
                            var nePoint = new XYZ(roomCurveList[i].GetEndPoint(1).X, roomCurveList[j].GetEndPoint(0).Y, roomCurveList[j].GetEndPoint(0).Z);
                            var focusPoint = roomCurveList[j].GetEndPoint(1);
                            if (!JtXYZ.IsEqual(nePoint,focusPoint, 0.001))
                            roomCurveList[j] = Line.CreateBound(nePoint, focusPoint);
                        }
                        if (Math.Abs(roomCurveList[j].GetEndPoint(0).Y - roomCurveList[i].GetEndPoint(1).Y) < 0.001)
                        {
                            var nePoint = new XYZ(roomCurveList[j].GetEndPoint(0).X, roomCurveList[i].GetEndPoint(1).Y, roomCurveList[j].GetEndPoint(0).Z);
                            var focusPoint = roomCurveList[j].GetEndPoint(1);
                            if (!JtXYZ.IsEqual(nePoint, focusPoint, 0.001))
                                roomCurveList[j] = Line.CreateBound(nePoint, focusPoint);
                        }
                        var point60 = roomCurveList[j].GetEndPoint(0);
                        var point61 = roomCurveList[j].GetEndPoint(1);
                    }
                }
                // Stage 6 runs the Stage 3 merge again on the snapped lines, so pairs straightened
                // by the snapping are tested once more. Here d is advanced by hand, both in the
                // non-overlap branch and at the bottom of the loop.
                count2 = roomCurveList.Count;
                for (int i = 0; i < count2; i++)
                { 
                    for (int j = 0; j < roomCurveList.Count; j++)
                    {
                        var curve01 = roomCurveList[j];
                        Line line01 = Line.CreateBound(curve01.GetEndPoint(0), curve01.GetEndPoint(1));
                        XYZ a01 = curve01.GetEndPoint(0);
                        XYZ a02 = curve01.GetEndPoint(1);
                        for (int d = j + 1; d < roomCurveList.Count;)
                        {
                            var curve02 = roomCurveList[d];
                            Line line02 = Line.CreateBound(curve02.GetEndPoint(0), curve02.GetEndPoint(1));
                            XYZ b01 = curve02.GetEndPoint(0);
                            XYZ b02 = curve02.GetEndPoint(1);
                            // For pairs that do not intersect, d is stepped before continue,
                            // because the increment sits at the bottom of the loop body.
                            if (curve01.Intersect(curve02) != SetComparisonResult.Overlap) { d++; continue; }
                            List<double> lenghtList = new List<double>();
                            var firCheck = JtLine.IsCollinear(line01, line02);
                            var secCheck = JtLine.IsCollinear(line02, line01);
                            var way01 = line01.GetEndPoint(0) - line02.GetEndPoint(0);
                            var way02 = line01.GetEndPoint(0) - line02.GetEndPoint(1);
                            var way03 = line01.GetEndPoint(1) - line02.GetEndPoint(0);
                            var way04 = line01.GetEndPoint(1) - line02.GetEndPoint(1);
                            var way05 = line01.GetEndPoint(0) - line01.GetEndPoint(1);
                            var way06 = line02.GetEndPoint(0) - line02.GetEndPoint(1);
                            if (way01.X > 0.001 && way01.Y > 0.001 && way01.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line01.GetEndPoint(0), line02.GetEndPoint(0)).Length);
                            if (way02.X > 0.001 && way02.Y > 0.001 && way02.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line01.GetEndPoint(0), line02.GetEndPoint(1)).Length);
                            if (way03.X > 0.001 && way03.Y > 0.001 && way03.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line01.GetEndPoint(1), line02.GetEndPoint(0)).Length);
                            if (way04.X > 0.001 && way04.Y > 0.001 && way04.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line01.GetEndPoint(1), line02.GetEndPoint(1)).Length);
                            if (way05.X > 0.001 && way05.Y > 0.001 && way05.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line01.GetEndPoint(0), line01.GetEndPoint(1)).Length);
                            if (way06.X > 0.001 && way06.Y > 0.001 && way06.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line02.GetEndPoint(0), line02.GetEndPoint(1)).Length);
                            if (lenghtList.Count > 0)
                            {
                                if (lenghtList.Min() > 500 / 304.8)
                                {
                                    firCheck = false;
                                    secCheck = false;
                                }
                            }
                            if (firCheck && secCheck)
                            {
                                var aa = curve01.GetEndPoint(0).DistanceTo(curve02.GetEndPoint(0));
                                var bb = curve01.GetEndPoint(0).DistanceTo(curve02.GetEndPoint(1));
                                var cc = curve01.GetEndPoint(1).DistanceTo(curve02.GetEndPoint(0));
                                var dd = curve01.GetEndPoint(1).DistanceTo(curve02.GetEndPoint(1));
                                var ee = curve01.GetEndPoint(0).DistanceTo(curve01.GetEndPoint(1));
                                var ff = curve02.GetEndPoint(0).DistanceTo(curve02.GetEndPoint(1));
                                List<double> list = new List<double> { aa, bb, cc, dd, ee, ff };
                                Dictionary<double, List<XYZ>> keyValues = new Dictionary<double, List<XYZ>>();
                                if (!keyValues.Keys.ToList().Exists(x => x == aa))
                                    keyValues.Add(aa, new List<XYZ> { curve01.GetEndPoint(0), curve02.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == bb))
                                    keyValues.Add(bb, new List<XYZ> { curve01.GetEndPoint(0), curve02.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == cc))
                                    keyValues.Add(cc, new List<XYZ> { curve01.GetEndPoint(1), curve02.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == dd))
                                    keyValues.Add(dd, new List<XYZ> { curve01.GetEndPoint(1), curve02.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == ee))
                                    keyValues.Add(ee, new List<XYZ> { curve01.GetEndPoint(0), curve01.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == ff))
                                    keyValues.Add(ff, new List<XYZ> { curve02.GetEndPoint(0), curve02.GetEndPoint(1) });
                                List<XYZ> points = keyValues[list.Max()];
                                Line newCurve = Line.CreateBound(points[0], points[1]);
                                roomCurveList.Remove(curve01);
                                roomCurveList.Remove(curve02);
                                roomCurveList.Add(newCurve);
                            }
                            d++;
                        }
                    }
                }
                // Stage 7 joins collinear lines that share an endpoint, using JtXYZ.IsEqual's
                // default tolerance. Line j is replaced by a line between the two ends that are
                // not shared, and line d is removed. Example: t (0,0)-(3,0) and p (3,0)-(7,0)
                // share a02 = b01, giving (0,0)-(7,0). t (3,0)-(0,0) with the same p shares a01 =
                // b01, giving (0,0)-(7,0) from a02 and b02.
                lisCurve = new List<Curve>();
                List<Curve> dele = new List<Curve>();
                count = roomCurveList.Count;
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < roomCurveList.Count; j++)
                    {
                        int d = 0;
                        while (d < roomCurveList.Count)
                        {
                            // The j == d test keeps a line from being joined with itself. The
                            // Count check stops j from reading past the end once removals have
                            // shortened the list.
                            if (j == d || !(roomCurveList.Count > j))
                            {
                                d++; continue;
                            }

                            var t = roomCurveList[j];
                            var p = roomCurveList[d];
                            XYZ a01 = t.GetEndPoint(0);
                            XYZ a02 = t.GetEndPoint(1);
                            XYZ b01 = p.GetEndPoint(0);
                            XYZ b02 = p.GetEndPoint(1);
                            // Only collinear pairs are joined. Lines meeting at a corner share an
                            // endpoint too, but they fail this test and stay separate.
                            if (!JtLine.IsCollinear(t.GetLine(), p.GetLine())) { d++; continue; }
                            if (JtXYZ.IsEqual(a01, b01))
                            {
                                Line line = Line.CreateBound(a02, b02);
                                roomCurveList[j] = line;
                                roomCurveList.Remove(roomCurveList[d]);
                            }
                            else if (JtXYZ.IsEqual(a02, b01))
                            {
                                Line line = Line.CreateBound(a01, b02);
                                roomCurveList[j] = line;
                                roomCurveList.Remove(roomCurveList[d]);
                            }
                            else if (JtXYZ.IsEqual(a01, b02))
                            {
                                Line line = Line.CreateBound(a02, b01);
                                roomCurveList[j] = line;
                                roomCurveList.Remove(roomCurveList[d]);
                            }
                            else if (JtXYZ.IsEqual(a02, b02))
                            {
                                Line line = Line.CreateBound(a01, b01);
                                roomCurveList[j] = line;
                                roomCurveList.Remove(roomCurveList[d]);
                            }
                            d++;
                        }
                    }
                }
                // Stage 8 repeats Stage 1's duplicate removal on the joined lines. lists ends up
                // pointing at roomCurveList itself, so it is again not a copy.
                lists = new List<Curve>();
                lists = roomCurveList;
                int count4 = roomCurveList.Count;
                for (int I = 0; I < count4; I++)
                {
                    for (int U = 0; U < lists.Count; U++)
                    {
                        XYZ point0A = lists[U].GetEndPoint(0);
                        XYZ point1A = lists[U].GetEndPoint(1);
                        for (int i = U + 1; i < lists.Count; i++)
                        {
                            XYZ point0B = lists[i].GetEndPoint(0);
                            XYZ point1B = lists[i].GetEndPoint(1);
                            if (Math.Abs(lists[U].GetEndPoint(0).X - lists[i].GetEndPoint(0).X) < 0.0001
                                && Math.Abs(lists[U].GetEndPoint(0).Y - lists[i].GetEndPoint(0).Y) < 0.0001
                                && Math.Abs(lists[U].GetEndPoint(1).X - lists[i].GetEndPoint(1).X) < 0.0001
                                && Math.Abs(lists[U].GetEndPoint(1).Y - lists[i].GetEndPoint(1).Y) < 0.0001)
                            {
                                roomCurveList.Remove(lists[i]);
                            }
                        }
                    }
                }
                // Stage 9 repeats Stage 2, dropping the shortest member of each overlapping
                // collinear group.
                int count5 = roomCurveList.Count;
                for (int Y = 0; Y < count5; Y++)
                {
                    for (int A = 0; A < roomCurveList.Count; A++)
                    {
                        var s = roomCurveList[A];
                        var tempList = new List<Curve> { s };
                        for (int S = A + 1; S < roomCurveList.Count; S++)
                        {
                            var w = roomCurveList[S];
                            if (s.Intersect(w) == SetComparisonResult.Overlap && JtLine.IsCollinear(s.GetLine(), w.GetLine()))
                                tempList.Add(w);
                        }
                        if (tempList.Count > 1)
                            roomCurveList.Remove(tempList.OrderBy(x => x.Length).First());
                    }
                }
                // Stage 10 repeats the Stage 3 merge once more on the result of the joins and
                // removals.
                int count6 = roomCurveList.Count;
                for (int R = 0; R < count6; R++)
                {
                    for (int E = 0; E < roomCurveList.Count; E++)
                    {
                        var asd = roomCurveList[E];
                        Line asd1 = Line.CreateBound(asd.GetEndPoint(0), asd.GetEndPoint(1));
                        XYZ asdE = asd.GetEndPoint(0);
                        XYZ asdE1 = asd.GetEndPoint(1);
                        for (int i = E + 1; i < roomCurveList.Count; i++)
                        {
                            var wowk = roomCurveList[i];
                            Line line = Line.CreateBound(wowk.GetEndPoint(0), wowk.GetEndPoint(1));
                            XYZ asdE2 = wowk.GetEndPoint(0);
                            XYZ asdE3 = wowk.GetEndPoint(1);
                            if (asd.Intersect(wowk) != SetComparisonResult.Overlap) continue;
                            List<double> lenghtList = new List<double>(); 
                            bool firCheck = JtLine.IsCollinear(asd1, line);
                            bool secCheck = JtLine.IsCollinear(line, asd1);
                            var way01 = asd1.GetEndPoint(0) - line.GetEndPoint(0);
                            var way02 = asd1.GetEndPoint(0) - line.GetEndPoint(1);
                            var way03 = asd1.GetEndPoint(1) - line.GetEndPoint(0);
                            var way04 = asd1.GetEndPoint(1) - line.GetEndPoint(1);
                            var way05 = asd1.GetEndPoint(0) - asd1.GetEndPoint(1);
                            var way06 = line.GetEndPoint(0) - line.GetEndPoint(1);
                            if (way01.X > 0.001 && way01.Y > 0.001 && way01.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), line.GetEndPoint(0)).Length);
                            if (way02.X > 0.001 && way02.Y > 0.001 && way02.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), line.GetEndPoint(1)).Length);
                            if (way03.X > 0.001 && way03.Y > 0.001 && way03.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(1), line.GetEndPoint(0)).Length);
                            if (way04.X > 0.001 && way04.Y > 0.001 && way04.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(1), line.GetEndPoint(1)).Length);
                            if (way05.X > 0.001 && way05.Y > 0.001 && way05.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(asd1.GetEndPoint(0), asd1.GetEndPoint(1)).Length);
                            if (way06.X > 0.001 && way06.Y > 0.001 && way06.Y > 0.001)
                                lenghtList.Add(Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1)).Length);
                            if (lenghtList.Count > 0)
                            {
                                if (lenghtList.Min() > 500 / 304.8)
                                {
                                    firCheck = false;
                                    secCheck = false;
                                }
                            }
                            if (firCheck && secCheck)
                            {
                                var aa = asd.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(0));
                                var bb = asd.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(1));
                                var cc = asd.GetEndPoint(1).DistanceTo(wowk.GetEndPoint(0));
                                var dd = asd.GetEndPoint(1).DistanceTo(wowk.GetEndPoint(1));
                                var ee = asd.GetEndPoint(0).DistanceTo(asd.GetEndPoint(1));
                                var ff = wowk.GetEndPoint(0).DistanceTo(wowk.GetEndPoint(1));
                                List<double> list = new List<double> { aa, bb, cc, dd, ee, ff };
                                Dictionary<double, List<XYZ>> keyValues = new Dictionary<double, List<XYZ>>();
                                if (!keyValues.Keys.ToList().Exists(x => x == aa))
                                    keyValues.Add(aa, new List<XYZ> { asd.GetEndPoint(0), wowk.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == bb))
                                    keyValues.Add(bb, new List<XYZ> { asd.GetEndPoint(0), wowk.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == cc))
                                    keyValues.Add(cc, new List<XYZ> { asd.GetEndPoint(1), wowk.GetEndPoint(0) });
                                if (!keyValues.Keys.ToList().Exists(x => x == dd))
                                    keyValues.Add(dd, new List<XYZ> { asd.GetEndPoint(1), wowk.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == ee))
                                    keyValues.Add(ee, new List<XYZ> { asd.GetEndPoint(0), asd.GetEndPoint(1) });
                                if (!keyValues.Keys.ToList().Exists(x => x == ff))
                                    keyValues.Add(ff, new List<XYZ> { wowk.GetEndPoint(0), wowk.GetEndPoint(1) });
                                List<XYZ> points = keyValues[list.Max()];
                                Line newCurve = Line.CreateBound(points[0], points[1]);
                                roomCurveList.Remove(asd);
                                roomCurveList.Remove(wowk);
                                roomCurveList.Add(newCurve);
                            }
                        }
                    }
                }
                // Stage 11 removes lines with a free end. firCode counts the other lines that have
                // an endpoint within 0.001 of this line's start, and secCode counts those touching
                // its end; a line needs at least one neighbour at each end to stay. Example: a
                // spur (5,0)-(5,2) whose start meets the ends of two bottom-edge pieces at (5,0)
                // but whose top touches nothing has secCode 0 and is removed.
                if (roomCurveList.Count != 0)
                {
                    for (int i = 0; i < roomCurveList.Count; i++)
                    {
                        int firCode = 0, secCode = 0;
                        var curve = roomCurveList[i];
                        XYZ startPoint = curve.GetEndPoint(0);
                        XYZ endPoint = curve.GetEndPoint(1);
                        Curve otherCurve = null;
                        // Only endpoints are compared, so a line that ends in the middle of
                        // another line, rather than at one of its endpoints, counts as unconnected
                        // at that end.
                        for (int j = 0; j < roomCurveList.Count; j++)
                        {
                            if (i == j) continue;
                            otherCurve = roomCurveList[j];
                            XYZ otherStartPoint = otherCurve.GetEndPoint(0);
                            XYZ otherEndPoint = otherCurve.GetEndPoint(1);
                            if (JtXYZ.IsEqual(startPoint, otherStartPoint, 0.001) || JtXYZ.IsEqual(startPoint, otherEndPoint, 0.001))
                            {
                                firCode++;
                            }
                            if (JtXYZ.IsEqual(endPoint, otherStartPoint, 0.001) || JtXYZ.IsEqual(endPoint, otherEndPoint, 0.001))
                            {
                                secCode++;
                            }
                        }
                        if (firCode < 1 || secCode < 1)
                        {
                            roomCurveList.Remove(roomCurveList[i]);
                        }
                    }
                }
                lisCurve = new List<Curve>();
                lisCurve = roomCurveList;
            }
            catch (Exception)
            {
                return lisCurve;
            }
            return lisCurve;
        }




        /// <summary>
        ///排序，删除重复线
        /// </summary>
        /// <param name="collinearCurveList"></param>
        public static void HandleCurves(this List<Curve> collinearCurveList, out StringBuilder outErrorMessage)
        {
            // Errors are appended to outErrorMessage instead of thrown, so an empty builder after
            // the call means no exception was caught. The list is edited in place. Collinear lines
            // that meet end to end are replaced by one line between their far ends, and of two
            // lines covering the same span only the longer is kept.
            outErrorMessage = new StringBuilder();
            try
            {
                // The outer i loop only repeats the whole scan Count times. The work is done by
                // the j and r loops, which compare every ordered pair of distinct indices.
                for (int i = 0; i < collinearCurveList.Count; i++)
                {
                    for (int j = 0; j < collinearCurveList.Count; j++)
                    {
                        var r = 0;
                        while (r < collinearCurveList.Count)
                        {
                            if (j == r)
                            {
                                r++; continue;
                            }

                            var l = collinearCurveList[j] as Line;
                            var h = collinearCurveList[r] as Line;
                            // Collinearity is judged on copies passed through JtLine.UniteZ with
                            // 0. The intersection below, however, uses l and h as they are.
                            if (!JtLine.IsCollinear(JtLine.UniteZ(l, 0), JtLine.UniteZ(h, 0))) {
                                r++; continue;
                            }
                            XYZ point = null, otherL = null, otherH = null;
                            // A null result array is treated as no intersection, and the pair is
                            // skipped. Only the first reported point is used.
                            l.Intersect(h, out var arrays);
                            if (arrays == null) { r++; continue; }
                            point = arrays[0].XYZPoint;
                            var curLineStart = l.GetEndPoint(0);
                            var curLineEnd = l.GetEndPoint(1);
                            var nexLineStart = h.GetEndPoint(0);
                            var nexLineEnd = h.GetEndPoint(1);
                            // otherL and otherH are the far ends. Both are set only when the
                            // shared point is an endpoint of l and also an endpoint of h, that is,
                            // when the lines meet end to end. If one line is crossed at an
                            // interior point, one of them stays null and nothing changes.
                            if (JtXYZ.IsEqual(point, curLineStart))
                            {
                                otherL = curLineEnd;
                                if (JtXYZ.IsEqual(point, nexLineStart))
                                {
                                    otherH = nexLineEnd;
                                }
                                else if (JtXYZ.IsEqual(point, nexLineEnd))
                                {
                                    otherH = nexLineStart;
                                }
                            }
                            else if (JtXYZ.IsEqual(point, curLineEnd))
                            {
                                otherL = curLineStart;
                                if (JtXYZ.IsEqual(point, nexLineStart))
                                {
                                    otherH = nexLineEnd;
                                }
                                else if (JtXYZ.IsEqual(point, nexLineEnd))
                                {
                                    otherH = nexLineStart;
                                }
                            }
                            // When the far ends lie within 0.001 of each other, the two lines
                            // cover the same span, so one is removed: h if l is longer, otherwise
                            // l. Otherwise both are replaced by the joined line. Example: l
                            // (0,0)-(3,0) and h (3,0)-(8,0) meet at (3,0), so otherL (0,0) and
                            // otherH (8,0) give (0,0)-(8,0).
                            if (otherL != null && otherH != null)
                            {
                                try
                                {
                                    if (otherL.DistanceTo(otherH) < 0.001)
                                    {
                                        if (l.Length > h.Length)
                                        {
                                            collinearCurveList.Remove(h);
                                        }
                                        else
                                        {
                                            collinearCurveList.Remove(l);
                                        }
                                    }
                                    else
                                    {
                                        Line newCurve = Line.CreateBound(otherL, otherH);
                                        collinearCurveList.Remove(l);
                                        collinearCurveList.Remove(h);
                                        collinearCurveList.Add(newCurve);
                                        // After a join, l and h are gone and the new line sits at
                                        // the end. j = -1 with break abandons the r scan and
                                        // restarts j from 0 against the changed list. Without it,
                                        // the scan would go on with indices that now hold
                                        // different lines.
                                        j = -1; break;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // A failure at this step, such as from CreateBound, is
                                    // recorded and the scan goes on with the next r.
                                    outErrorMessage.AppendLine(exception.ExceptionMessage());
                                }
                            }
                            r++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception outside the inner try ends the whole pass; the list keeps the
                // changes made before it.
                outErrorMessage.AppendLine(e.ExceptionMessage());
            }
        }

        /// <summary>
        /// 线远离交点线
        /// </summary>
        /// <param name="roomCurveList"></param>
        /// <param name="moveLength"></param>
        public static List<Curve> MoveLineDisNearLine(this List<Curve> roomCurveList, double moveLength)
        {
            // For every ordered pair of distinct lines, a line i is moved sideways onto line j
            // when the two are parallel and i's midpoint lies closer than moveLength to j's
            // unbound line but not on it. Every line that ended on the old i is then trimmed or
            // extended to end on the moved line. The list is edited in place and the same object
            // is returned.
            for (int i = 0; i < roomCurveList.Count; i++)
            {
                for (int j = 0; j <roomCurveList.Count; j++)
                {
                    if (i == j) continue;
                    Curve iCurve = roomCurveList[i];
                    XYZ nI0 = iCurve.GetEndPoint(0);
                    XYZ nI1 = iCurve.GetEndPoint(1);
                    Curve jCurve = roomCurveList[j];
                    XYZ nJ0 = jCurve.GetEndPoint(0);
                    XYZ nJ1 = jCurve.GetEndPoint(1);
                    bool check = false;
                    Line movedLine = null;
                    // The midpoint of i is projected onto an unbound copy of j, so the distance is
                    // to j's infinite line, and a short j beside the end of i still counts.
                    if (JtLine.IsParallel(iCurve.GetLine(), jCurve.GetLine()))
                    {
                        XYZ iCenterPoint = iCurve.GetEvaluate();
                        Curve newJCurve = jCurve.Clone();
                        newJCurve.MakeUnbound();
                        XYZ intoPoint = newJCurve.Project(iCenterPoint).XYZPoint.UniteZ(iCenterPoint.Z);
                        // A midpoint already on j's line, within 0.001, is left alone, so lines
                        // that already coincide are not rebuilt.
                        if (iCenterPoint.DistanceTo(intoPoint) < moveLength && !JtXYZ.IsEqual(iCenterPoint, intoPoint, 0.001))
                        {
                            // A line whose direction X component has a magnitude of at least 0.9
                            // is treated as running along X and takes j's start Y; any other line
                            // takes j's start X. Example: i (0,0.05)-(5,0.05), j (0,0)-(8,0),
                            // moveLength 0.1: the midpoint (2.5,0.05) is 0.05 from j, so i becomes
                            // (0,0)-(5,0).
                            if ((iCurve as Line).Direction.X >= 0.9 && (iCurve as Line).Direction.X <= 1.0 ||
                                ((iCurve as Line).Direction.X <= -0.9 && (iCurve as Line).Direction.X >= -1))
                            {
                                movedLine = Line.CreateBound(new XYZ(nI0.X, nJ0.Y, nI0.Z),
                                    new XYZ(nI1.X, nJ0.Y, nI1.Z));
                                check = true;
                            }
                            else
                            {
                                movedLine = Line.CreateBound(new XYZ(nJ0.X, nI0.Y, nI0.Z),
                                    new XYZ(nJ0.X, nI1.Y, nI1.Z));
                                check = true;
                            }
                        }
                    }

                    // Only after a move are neighbours adjusted. useLine is the old position of i,
                    // which the neighbours still touch.
                    if (check)
                    {
                        Dictionary<Curve, Curve> curveMovedLines = new Dictionary<Curve, Curve>();
                        curveMovedLines.Add(roomCurveList[i], movedLine);
                        Line useLine = roomCurveList[i].GetLine();
                        XYZ uePoint = useLine.GetEndPoint(0);
                        XYZ ueoPoint = useLine.GetEndPoint(1);
                        // Each line m that meets the old line at one of its own endpoints, and is
                        // not parallel to it, has that endpoint moved to where its unbound line
                        // crosses the unbound moved line. Line i itself is skipped because it is
                        // parallel to itself. Example: m (0,0.05)-(0,3), touching i at (0,0.05),
                        // becomes (0,0)-(0,3) after i moves to y = 0.
                        for (int m = 0; m < roomCurveList.Count; m++)
                        {
                            Line roomLine = roomCurveList[m] as Line;
                            roomLine.Intersect(useLine, out var roomIntersects);
                            Line newRoom = null;
                            if(roomIntersects!=null && !JtLine.IsParallel(roomLine, useLine))
                            {
                                var interPoint = roomIntersects[0].XYZPoint;
                                var l1 = roomLine.Clone() as Line;
                                l1.MakeUnbound();
                                var l2 = movedLine.Clone() as Line;
                                l2.MakeUnbound();
                                l1.Intersect(l2, out var arrays);
                                // Unbound copies that do not cross leave m as it is.
                                if (arrays == null) continue;
                                var newIntersect = arrays[0].XYZPoint;
                                // If the new crossing lands on m's other endpoint, m would have no
                                // length, so it is removed from the list instead. Otherwise the
                                // rebuilt m goes through JtLine.UniteZ with 0.
                                if (JtXYZ.IsEqual(interPoint, roomLine.GetEndPoint(0)))
                                {
                                    if (JtXYZ.IsEqual(newIntersect, roomLine.GetEndPoint(1)))
                                    {
                                        roomCurveList.Remove(roomLine);
                                    }
                                    else
                                    {
                                        newRoom = JtLine.UniteZ(Line.CreateBound(newIntersect, roomLine.GetEndPoint(1)), 0);
                                        curveMovedLines.Add(roomLine, newRoom);
                                    }
                                }
                                else if (JtXYZ.IsEqual(interPoint, roomLine.GetEndPoint(1)))
                                {
                                    if (JtXYZ.IsEqual(newIntersect, roomLine.GetEndPoint(0)))
                                    {
                                        roomCurveList.Remove(roomLine);
                                    }
                                    else
                                    {
                                        newRoom = JtLine.UniteZ(Line.CreateBound(roomLine.GetEndPoint(0), newIntersect), 0);
                                        curveMovedLines.Add(roomLine, newRoom);
                                    }
                                }
                            }
                            if (newRoom != null)
                                roomCurveList[m] = newRoom;
                        }
                        // Line i is written back at its moved position; removals above may have
                        // shifted its index.
                        roomCurveList[roomCurveList.IndexOf(iCurve)] = movedLine;
                    }
                }
            }
            return roomCurveList;
        }

        /// <summary>
        /// 开始扩展
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="commandData"></param>
        /// <param name="roomLists"></param>
        /// <returns></returns>
        public static List<RoomBoundingEntity> GetUnitTypeCurves(this Document doc, ExternalCommandData commandData,
            List<Autodesk.Revit.DB.Architecture.Room> roomLists)
        {
            //获取开间进深边框
            List<RoomBoundingEntity> returnList = new List<RoomBoundingEntity>();
            // Builds one RoomBoundingEntity per room, holding only the walls that bound that room
            // and no other room in roomLists. Any exception is swallowed and the entities built so
            // far are returned, so a partial or empty list is the only sign of failure.
            try
            {
                // mixIdLists records every wall id that some room has already claimed.
                // repeatIdLists records ids met again later, which includes walls bounding two
                // rooms.
                List<ElementId> mixIdLists = new List<ElementId>();
                List<ElementId> repeatIdLists = new List<ElementId>();
                Dictionary<ElementId, List<Wall>> roomAndWallDictionary = new Dictionary<ElementId, List<Wall>>();
                foreach (Autodesk.Revit.DB.Architecture.Room room in roomLists)
                {
                    List<Wall> wallByRoom = new List<Wall>();

                    List<List<Wall>> boundsIsWall = room.GetBoundsIsWall(doc);
                    foreach (List<Wall> boundsWall in boundsIsWall)
                    {
                        // Grouping by Id collapses repeats of one wall within a single boundary
                        // list before the claim check.
                        var enumerable = boundsWall.GroupBy(x => x.Id);
                        foreach (IGrouping<ElementId, Wall> grouping in enumerable)
                        {
                            ElementId key = grouping.Key;
                            Wall wall = doc.GetElement(key) as Wall;
                            // The first room to reach a wall claims it. Later sightings, in
                            // another room or in another boundary list of the same room, only mark
                            // it as repeated.
                            if (!mixIdLists.Contains(key))
                            {
                                wallByRoom.Add(wall);
                                mixIdLists.Add(key);
                            }
                            else
                            {
                                repeatIdLists.Add(key);
                            }
                        }
                    }
                    // Room.Id is the key, so each room in roomLists must be distinct; a room
                    // listed twice makes Add throw and ends the method through the catch.
                    roomAndWallDictionary.Add(room.Id, wallByRoom);
                }
                // Every repeated wall is then dropped from every room, including the room that
                // claimed it. Example: rooms A and B share wall W; A claims W, B marks it as
                // repeated, and this pass removes W from A, so neither room keeps W.
                foreach (var item in roomAndWallDictionary)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        if (repeatIdLists.Contains(item.Value[i].Id))
                        {
                            // After a Remove the scan restarts at index 0 (i = -1, then i++),
                            // because the list has shifted.
                            item.Value.Remove(item.Value[i]);
                            i = -1;
                            continue;
                        }
                    }
                }
                foreach (var item in roomAndWallDictionary)
                {
                    Autodesk.Revit.DB.Architecture.Room room = doc.GetElement(item.Key) as Autodesk.Revit.DB.Architecture.Room;
                    RoomBoundingEntity roomEntity = new RoomBoundingEntity();
                    roomEntity.RoomId = room.Id;
                    IList<BoundarySegment> boundarySegments = room.GetBoundarySegments(new SpatialElementBoundaryOptions()).FirstOrDefault();
                    Dictionary<ElementId, Curve> wallIdCurve = new Dictionary<ElementId, Curve>();
                    List<ElementId> wallIdList = new List<ElementId>();
                    foreach (Wall wall in item.Value)
                    {
                        // Each remaining wall contributes the curve GetInOutCurve returns for this
                        // room with InOutType.Inside, converted by GetLine and UniteZ(0) and
                        // stored under the wall's id. WallIdLists keeps the same ids in the same
                        // order.
                        Curve inOutCurve = wall.GetInOutCurve(commandData, doc, room, RevitEnum.InOutType.Inside).GetLine().UniteZ(0);
                        wallIdList.Add(wall.Id);
                        wallIdCurve.Add(wall.Id, inOutCurve);
                    }
                    roomEntity.WallAndCurves = wallIdCurve;
                    roomEntity.WallIdLists = wallIdList;
                    returnList.Add(roomEntity);
                }
            }
            catch (Exception)
            {
            }
            return returnList;
        }

        /// <summary>
        /// Edits every entity's WallAndCurves so the rooms' wall lines meet cleanly, keeping a flat
        /// working list, allCurve, in step with the dictionaries by matching endpoints. In order,
        /// it moves near-coincident parallel lines onto each other, removes duplicates, extends
        /// lines open at an end, trims collinear overlaps, cuts crossing lines back to their
        /// crossing and deletes entries still open at an end. An exception ends the run and is
        /// appended to outErrorMessage; edits made so far stay.
        /// </summary>
        public static void GetCloseCurves(ref List<RoomBoundingEntity> roomBoundings, out StringBuilder outErrorMessage)
        {
            outErrorMessage = new StringBuilder();
            try
            {
                // allCurve starts as every entity's curves, taken in entity order and then
                // dictionary order.
                List<Curve> allCurve = new List<Curve>();
                foreach (RoomBoundingEntity roomBounding in roomBoundings)
                {
                    foreach (var wallAndCurve in roomBounding.WallAndCurves)
                    {
                        allCurve.Add(wallAndCurve.Value);
                    }
                }
                // This is the same shift as MoveLineDisNearLine, with a fixed reach of 0.1 ft and
                // JtXYZ.IsEqual's default tolerance for the test that the midpoint is already on
                // the line.
                for (int i = 0; i < allCurve.Count; i++)
                {
                    for (int j = 0; j < allCurve.Count; j++)
                    {
                        if (i == j) continue;
                        Curve aCurve = allCurve[i];
                        XYZ aCurveEndPoint0 = aCurve.GetEndPoint(0);
                        XYZ aCurveEndPoint1 = aCurve.GetEndPoint(1);
                        Curve bCurve = allCurve[j];
                        XYZ bCurveEndPoint0 = bCurve.GetEndPoint(0);
                        XYZ bCurveEndPoint1 = bCurve.GetEndPoint(1);
                        bool check = false;
                        Line movedLine = null;
                        //判断是否平行
                        if (JtLine.IsParallel(aCurve.GetLine(), bCurve.GetLine()))
                        {
                            XYZ aCenterPoint = aCurve.GetEvaluate();
                            Curve newBCurve = bCurve.Clone();
                            newBCurve.MakeUnbound();
                            XYZ intoPoint = newBCurve.Project(aCenterPoint).XYZPoint.UniteZ(aCenterPoint.Z);
                            if (aCenterPoint.DistanceTo(intoPoint) < 0.1 && !JtXYZ.IsEqual(aCenterPoint,intoPoint))
                            {
                                if ((aCurve as Line).Direction.X >= 0.9 && (aCurve as Line).Direction.X <= 1.0 ||
                                    ((aCurve as Line).Direction.X <= -0.9 && (aCurve as Line).Direction.X >= -1))
                                {
                                    movedLine = Line.CreateBound(new XYZ(aCurveEndPoint0.X, bCurveEndPoint0.Y, aCurveEndPoint0.Z), 
                                        new XYZ(aCurveEndPoint1.X, bCurveEndPoint0.Y, aCurveEndPoint1.Z));
                                    check = true;
                                }
                                else
                                {
                                    movedLine = Line.CreateBound(new XYZ(bCurveEndPoint0.X, aCurveEndPoint0.Y, aCurveEndPoint0.Z), 
                                        new XYZ(bCurveEndPoint0.X, aCurveEndPoint1.Y, aCurveEndPoint1.Z));
                                    check = true;
                                }
                            }
                        }

                        // curveMovedLines maps each old line to its replacement. The moved line
                        // goes in first, followed by each trimmed neighbour.
                        if (check)
                        {
                            Dictionary<Curve, Curve> curveMovedLines = new Dictionary<Curve, Curve>();
                            curveMovedLines.Add(allCurve[i], movedLine);
                            //更新房间边框集合
                            Line useLine = allCurve[i].GetLine();
                            XYZ uePoint = useLine.GetEndPoint(0);
                            XYZ ueoPoint = useLine.GetEndPoint(1);
                            // Neighbour updates are worked out on ds, a copy of allCurve, so
                            // trimming does not touch allCurve directly. The new lines reach
                            // allCurve and the dictionaries only through curveMovedLines below. A
                            // neighbour that would collapse is dropped from ds only, so it stays
                            // in allCurve and in the dictionaries.
                            List<Curve> ds = new List<Curve>();
                            ds.AddRange(allCurve);
                            for (int m = 0; m < ds.Count; m++)
                            {
                                Line line = ds[m] as Line;
                                line.Intersect(useLine, out var roomIntersects);
                                Line newroom = null;
                                if (roomIntersects != null && !JtLine.IsParallel(line, useLine))
                                {
                                    var interPoint = roomIntersects[0].XYZPoint;
                                    var roomP0 = line.GetEndPoint(0);
                                    var roomP1 = line.GetEndPoint(1);
                                    var useP0 = useLine.GetEndPoint(0);
                                    var useP1 = useLine.GetEndPoint(1);
                                    var roomNew = line.Clone() as Line;
                                    roomNew.MakeUnbound();
                                    var movedNew = movedLine.Clone() as Line;
                                    movedNew.MakeUnbound();
                                    roomNew.Intersect(movedNew, out var arrays);
                                    // If the unbound copies do not cross, this neighbour gets no
                                    // entry in curveMovedLines and keeps its old line.
                                    if (arrays == null) continue;
                                    var newIntersect = arrays[0].XYZPoint;
                                    if (JtXYZ.IsEqual(interPoint, line.GetEndPoint(0)))
                                    {
                                        if (JtXYZ.IsEqual(newIntersect, line.GetEndPoint(1)))
                                        {
                                            ds.Remove(line);
                                            continue;
                                        }
                                        Line lineU = JtLine.UniteZ(Line.CreateBound(newIntersect, line.GetEndPoint(1)), 0);
                                        newroom = lineU;
                                        curveMovedLines.Add(line, lineU);
                                    }
                                    else if (JtXYZ.IsEqual(interPoint, line.GetEndPoint(1)))
                                    {
                                        if (JtXYZ.IsEqual(newIntersect, line.GetEndPoint(0)))
                                        {
                                            ds.Remove(line);
                                            continue;
                                        }
                                        Line lineU = JtLine.UniteZ(Line.CreateBound(line.GetEndPoint(0), newIntersect), 0);
                                        newroom = lineU;
                                        curveMovedLines.Add(line, lineU);
                                    }
                                }
                                if (newroom != null)
                                ds[m] = newroom;
                            }
                            //判断房间集合有调整边框，调整锁处对应的边框
                            foreach (RoomBoundingEntity roomBounding in roomBoundings)
                            {
                                // Each dictionary entry that is collinear with an old line in
                                // curveMovedLines, and has that line's endpoints in the same
                                // order, takes the line's replacement; at most one pair is applied
                                // per entry. An entry holding the old line reversed does not
                                // match.
                                var WallAndCurves = roomBounding.WallAndCurves;
                                List<ElementId> keys = new List<ElementId>(WallAndCurves.Keys); 
                                for (int k = 0; k < keys.Count; k++)
                                {
                                    var wallId = keys[k];
                                    var curve = WallAndCurves[wallId];
                                    foreach (KeyValuePair<Curve, Curve> pair in curveMovedLines)
                                    {
                                        if (!JtLine.IsCollinear(pair.Key.GetLine().UniteZ(0), curve.GetLine().UniteZ(0))) continue;
                                        if (JtXYZ.IsEqual(curve.GetEndPoint(0),pair.Key.GetEndPoint(0)) && JtXYZ.IsEqual(curve.GetEndPoint(1), pair.Key.GetEndPoint(1)) )
                                        {
                                            WallAndCurves[wallId] = Line.CreateBound(pair.Value.GetEndPoint(0), pair.Value.GetEndPoint(1));
                                            // The entry of allCurve that holds this room line (the
                                            // moved line or a neighbour) takes the same new line,
                                            // once.
                                            allCurve[allCurve.IndexOf(curve)] = WallAndCurves[wallId];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A curve whose endpoints equal another curve's, in either order, is removed from
                // allCurve. The first entry, in roomBoundings order, whose endpoints match it in
                // the same order is deleted from its dictionary, and i = -1 then restarts the
                // scan. One copy of each duplicate survives. Example: two rooms listing the same
                // wall line end up with one entry between them.
                for (int i = 0; i < allCurve.Count; i++)
                {
                    Curve curve = allCurve[i];
                    var check = false;
                    for (int j = 0; j < allCurve.Count; j++)
                    {
                        if (j < allCurve.Count && i == j) continue;
                        Curve otherCurve = allCurve[j];
                        XYZ curveEndPoint0 = curve.GetEndPoint(0);
                        XYZ curveEndPoint1 = curve.GetEndPoint(1);
                        XYZ otherEndPoint0 = otherCurve.GetEndPoint(0);
                        XYZ otherEndPoint1 = otherCurve.GetEndPoint(1);
                        if ((JtXYZ.IsEqual(curveEndPoint0, otherEndPoint0) && JtXYZ.IsEqual(curveEndPoint1, otherEndPoint1)) ||
                            JtXYZ.IsEqual(curveEndPoint0, otherEndPoint1) && JtXYZ.IsEqual(curveEndPoint1, otherEndPoint0))
                        {
                            check = true;
                            break;
                        }
                    }

                    // If no dictionary entry matches, the curve still leaves allCurve, but i is
                    // not reset and the scan simply continues.
                    if (check)
                    {
                        allCurve.Remove(allCurve[i]);
                        foreach (RoomBoundingEntity roomBounding in roomBoundings)
                        {
                            var wallAndCurves = roomBounding.WallAndCurves;
                            List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                            for (int j = 0; j < keys.Count; j++)
                            {
                                ElementId elementId = keys[j];
                                Curve curveValue = wallAndCurves[elementId];
                                if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), curve.GetEndPoint(0)) &&
                                    JtXYZ.IsEqual(curveValue.GetEndPoint(1), curve.GetEndPoint(1)))
                                {
                                    wallAndCurves.Remove(elementId);
                                    i = -1;
                                    break;
                                }
                            }
                            if (i == -1)
                            {
                                break;
                            }
                        }
                    }
                }
                // Free-end extension. Endpoints are passed through UniteZ() and compared within
                // 0.001; firCode counts the lines touching the start and secCode those touching
                // the end.
                List<Curve> collinearCurveA = new List<Curve>();
                if (allCurve.Count != 0)
                {
                    for (int i = 0; i < allCurve.Count; i++)
                    {
                        int firCode = 0, secCode = 0;
                        Curve aCurve = allCurve[i];
                        XYZ aCurveEndPoint = aCurve.GetEndPoint(0).UniteZ();
                        XYZ eCurveEndPoint = aCurve.GetEndPoint(1).UniteZ();
                        Curve oCurve = null;
                        for (int j = 0; j < allCurve.Count; j++)
                        {
                            if (i == j) continue;
                            oCurve = allCurve[j];
                            XYZ bCurveEndPoint = oCurve.GetEndPoint(0).UniteZ();
                            XYZ fCurveEndPoint = oCurve.GetEndPoint(1).UniteZ();

                            if (aCurveEndPoint.DistanceTo(bCurveEndPoint) < 0.001 || aCurveEndPoint.DistanceTo(fCurveEndPoint) < 0.001)
                            {
                                firCode++;
                            }
                            if (eCurveEndPoint.DistanceTo(bCurveEndPoint) < 0.001 || eCurveEndPoint.DistanceTo(fCurveEndPoint) < 0.001)
                            {
                                secCode++;
                            }
                        }
                        if (firCode < 1 || secCode < 1)
                        {
                            // Open at both ends gives mode 3, extending both ends. Open only at
                            // the start gives mode 1. Open only at the end gives mode 2. Each
                            // extension is 1 ft, as implemented in ExtendLine; a line it does not
                            // lengthen (one not along X or Y) is left as it is.
                            if (firCode < 1 && secCode < 1)
                            {
                                var extendLine = ExtendLine(allCurve[i], 3);
                                if (extendLine == null) continue;
                                foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                {
                                    var wallAndCurves = roomBounding.WallAndCurves;
                                    List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                    for (int j = 0; j < keys.Count; j++)
                                    {
                                        ElementId elementId = keys[j];
                                        Curve curveValue = wallAndCurves[elementId];
                                        // The dictionaries change only where an entry is collinear
                                        // with allCurve[i] and has its endpoints in the same
                                        // order. allCurve[i] itself is replaced at the first
                                        // match, so any later entry is compared with the extended
                                        // line instead.
                                        if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                        if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                            JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                        
                                        {
                                            wallAndCurves[elementId] = Line.CreateBound(extendLine.GetEndPoint(0), extendLine.GetEndPoint(1));
                                            allCurve[i] = Line.CreateBound(extendLine.GetEndPoint(0), extendLine.GetEndPoint(1));
                                        } 
                                    }
                                }
                            }
                            else if(firCode < 1 && !(secCode < 1))
                            {
                                var extendLine = ExtendLine(allCurve[i], 1);
                                if (extendLine == null) continue;
                                foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                {
                                    var wallAndCurves = roomBounding.WallAndCurves;
                                    List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                    for (int j = 0; j < keys.Count; j++)
                                    {
                                        ElementId elementId = keys[j];
                                        Curve curveValue = wallAndCurves[elementId];
                                        if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                        if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                            JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                        {
                                            wallAndCurves[elementId] = Line.CreateBound(extendLine.GetEndPoint(0), extendLine.GetEndPoint(1));
                                            allCurve[i] = Line.CreateBound(extendLine.GetEndPoint(0), extendLine.GetEndPoint(1));
                                        }
                                    }
                                }
                            }
                            else if(!(firCode < 1) && secCode < 1)
                            {
                                var extendLine = ExtendLine(allCurve[i], 2);
                                if (extendLine == null) continue;
                                foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                {
                                    var wallAndCurves = roomBounding.WallAndCurves;
                                    List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                    for (int j = 0; j < keys.Count; j++)
                                    {
                                        ElementId elementId = keys[j];
                                        Curve curveValue = wallAndCurves[elementId];
                                        if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                        if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                            JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                        {
                                            wallAndCurves[elementId] = Line.CreateBound(extendLine.GetEndPoint(0), extendLine.GetEndPoint(1));
                                            allCurve[i] = Line.CreateBound(extendLine.GetEndPoint(0), extendLine.GetEndPoint(1));
                                        }
                                    }
                                }
                            }

                        }
                    }

                }
                // allCurve is rebuilt from the dictionaries, so it now reflects the removals and
                // extensions and holds only the Curve objects the entities currently keep.
                allCurve = new List<Curve>();
                foreach (RoomBoundingEntity roomBounding in roomBoundings)
                {
                    foreach (var wallAndCurve in roomBounding.WallAndCurves)
                    {
                        allCurve.Add(wallAndCurve.Value);
                    }
                }
                // Overlap trimming for collinear pairs, tested with the tighter tolerance passed
                // here. When a's start lies on b and more than 0.1 ft from both of b's ends, a is
                // cut to begin at whichever end of b is nearer a's end, removing the part of a
                // that lies over b. Example: b (0,0)-(10,0), a (5,0)-(15,0): bS is 15 from aE and
                // bE is 5, so a becomes (10,0)-(15,0).
                List<Curve> newAllCurve = new List<Curve>();
                for (int i = 0; i < allCurve.Count; i++)
                {
                    for (int j = 0; j < allCurve.Count; j++)
                    {
                        if (i == j) continue;
                        Curve aCurve = allCurve[i];
                        Curve bCurve = allCurve[j];
                        var center = JtLine.GetParallelLinesPoint(aCurve.GetLine(), aCurve.GetLine());
                        if (JtLine.IsCollinear(aCurve.GetLine(), bCurve.GetLine(), 0.0022965879265091863)&&center !=null)
                        {
                            var aS =  aCurve.GetEndPoint(0).UniteZ();
                            var aE = aCurve.GetEndPoint(1).UniteZ();
                            var bS = bCurve.GetEndPoint(0).UniteZ();
                            var bE = bCurve.GetEndPoint(1).UniteZ();
                            if (JtXYZ.IsInLine(aS, bCurve) && !JtXYZ.IsEqual(aS, bS) && !JtXYZ.IsEqual(aS, bE) 
                                                           && aS.DistanceTo(bS) > 0.1 && aS.DistanceTo(bE) > 0.1)
                            {
                                if (bS.DistanceTo(aE) < bE.DistanceTo(aE))
                                {
                                    foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                    {
                                        var wallAndCurves = roomBounding.WallAndCurves;
                                        List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                        for (int k = 0; k < keys.Count; k++)
                                        {
                                            ElementId elementId = keys[k];
                                            Curve curveValue = wallAndCurves[elementId];
                                            // The cut reaches an entry only if it is collinear
                                            // with a and has a's endpoints in the same order, and
                                            // allCurve[i] changes with it. The cut line is built
                                            // from endpoints passed through UniteZ().
                                            if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                            if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                                JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                            {
                                                wallAndCurves[elementId] = Line.CreateBound(bS, aE);
                                                allCurve[i] = Line.CreateBound(bS, aE);
                                                newAllCurve.Add(allCurve[i]);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                    {
                                        var wallAndCurves = roomBounding.WallAndCurves;
                                        List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                        for (int k = 0; k < keys.Count; k++)
                                        {
                                            ElementId elementId = keys[k];
                                            Curve curveValue = wallAndCurves[elementId];
                                            if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                            if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                                JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                            {
                                                wallAndCurves[elementId] = Line.CreateBound(bE, aE);
                                                allCurve[i] = Line.CreateBound(bE, aE);
                                                newAllCurve.Add(allCurve[i]);
                                            }
                                        }
                                    }
                                }
                            }
                            else if(JtXYZ.IsInLine(aE, bCurve) && !JtXYZ.IsEqual(aE, bS) && !JtXYZ.IsEqual(aE, bE)
                                    && aE.DistanceTo(bS) > 0.1 && aE.DistanceTo(bE) > 0.1)
                            {
                                // This is the mirror case, for a's end lying inside b: a is cut to
                                // end at whichever end of b is nearer a's start. Example: b
                                // (0,0)-(10,0), a (-5,0)-(5,0): bS is 5 from aS and bE is 15, so a
                                // becomes (-5,0)-(0,0).
                                if (bS.DistanceTo(aS) < bE.DistanceTo(aS))
                                {
                                    foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                    {
                                        var wallAndCurves = roomBounding.WallAndCurves;
                                        List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                        for (int k = 0; k < keys.Count; k++)
                                        {
                                            ElementId elementId = keys[k];
                                            Curve curveValue = wallAndCurves[elementId];
                                            if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                            if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                                JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                            {
                                                wallAndCurves[elementId] = Line.CreateBound(aS, bS);
                                                allCurve[i] = Line.CreateBound(aS, bS);
                                                newAllCurve.Add(allCurve[i]);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                    {
                                        var wallAndCurves = roomBounding.WallAndCurves;
                                        List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                        for (int k = 0; k < keys.Count; k++)
                                        {
                                            ElementId elementId = keys[k];
                                            Curve curveValue = wallAndCurves[elementId];
                                            if (!JtLine.IsCollinear(allCurve[i].GetLine(), curveValue.GetLine())) continue;
                                            if (JtXYZ.IsEqual(curveValue.GetEndPoint(0), allCurve[i].GetEndPoint(0)) &&
                                                JtXYZ.IsEqual(curveValue.GetEndPoint(1), allCurve[i].GetEndPoint(1)))
                                            {
                                                wallAndCurves[elementId] = Line.CreateBound(aS, bE);
                                                allCurve[i] = Line.CreateBound(aS, bE);
                                                newAllCurve.Add(allCurve[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Corner closing for pairs that are not collinear. a and b are rebuilt from
                // endpoints passed through JtXYZ.UniteZ, and Intersect on these bound copies
                // reports a point only where the two segments actually meet. A line that passes
                // the point, rather than ending at it, is cut back to the point, keeping the end
                // farther from it.
                for (int i = 0; i < allCurve.Count; i++)
                {
                    for (int j = 0; j < allCurve.Count; j++)
                    {
                        if (i == j) continue;
                        Curve aCurve = allCurve[i];
                        XYZ aCurveEndPoint0 = aCurve.GetEndPoint(0);
                        XYZ aCurveEndPoint1 = aCurve.GetEndPoint(1);
                        aCurve = Line.CreateBound(JtXYZ.UniteZ(aCurveEndPoint0), JtXYZ.UniteZ(aCurveEndPoint1));
                        Curve bCurve = allCurve[j];
                        XYZ bCurveEndPoint0 = bCurve.GetEndPoint(0);
                        XYZ bCurveEndPoint1 = bCurve.GetEndPoint(1);
                        bCurve = Line.CreateBound(JtXYZ.UniteZ(bCurveEndPoint0), JtXYZ.UniteZ(bCurveEndPoint1));
                        if (!JtLine.IsCollinear(aCurve.GetLine(), bCurve.GetLine(), 0.0022965879265091863))
                        {
                             //判断有无相交点
                            XYZ normal = (bCurve as Line).Direction;
                            aCurve.Intersect(bCurve, out var arrays);
                            
                            // Pairs whose segments do not meet are left for the extension stage;
                            // nothing is lengthened here.
                            if (arrays != null)
                            {
                                //闭合处理
                                XYZ newPoint = arrays[0].XYZPoint;
                                if (!JtXYZ.IsEqual(aCurveEndPoint0, newPoint) &&
                                    !JtXYZ.IsEqual(aCurveEndPoint1, newPoint))
                                {
                                    // Example: a (0,0)-(10,0) and b (8,-1)-(8,3) cross at (8,0).
                                    // a's start is 8 away and its end 2, so a keeps its start and
                                    // becomes (0,0)-(8,0). b's start is 1 away and its end 3, so b
                                    // keeps its end and becomes (8,3)-(8,0).
                                    if (aCurveEndPoint0.DistanceTo(newPoint) > aCurveEndPoint1.DistanceTo(newPoint))
                                    {
                                        // Before matching, both endpoints of a are moved onto the
                                        // crossing's Y for a line along X, or onto its X
                                        // otherwise, and each collinear entry is moved the same
                                        // way. An entry counts as a when the moved copies agree
                                        // within IsEqual, within 0.01 ft, or in reverse order.
                                        if ((aCurve as Line).Direction.X >= 0.9 && (aCurve as Line).Direction.X <= 1.0 ||
                                            ((aCurve as Line).Direction.X <= -0.9 && (aCurve as Line).Direction.X >= -1))
                                        {
                                            aCurveEndPoint0 = new XYZ(aCurveEndPoint0.X, newPoint.Y, aCurveEndPoint0.Z);
                                            aCurveEndPoint1 = new XYZ(aCurveEndPoint1.X, newPoint.Y, aCurveEndPoint1.Z);
                                            
                                        }
                                        else
                                        {
                                            aCurveEndPoint0 = new XYZ(newPoint.X, aCurveEndPoint0.Y, aCurveEndPoint0.Z);
                                            aCurveEndPoint1 = new XYZ(newPoint.X, aCurveEndPoint1.Y, aCurveEndPoint1.Z);
                                        }
                                        foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                        {
                                            var wallAndCurves = roomBounding.WallAndCurves;
                                            List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                            for (int k = 0; k < keys.Count; k++)
                                            {
                                                ElementId elementId = keys[k];
                                                Curve curveValue = wallAndCurves[elementId];
                                                if (JtLine.IsCollinear(aCurve.GetLine(), curveValue.GetLine()))
                                                {
                                                    XYZ newAEndPoint0 = null, newAEndPoint1 = null;
                                                    if ((aCurve as Line).Direction.X >= 0.9 && (aCurve as Line).Direction.X <= 1.0 ||
                                                        ((aCurve as Line).Direction.X <= -0.9 && (aCurve as Line).Direction.X >= -1))
                                                    {
                                                        newAEndPoint0 = new XYZ(curveValue.GetEndPoint(0).X, newPoint.Y, curveValue.GetEndPoint(0).Z);
                                                        newAEndPoint1 = new XYZ(curveValue.GetEndPoint(1).X, newPoint.Y, curveValue.GetEndPoint(1).Z);
                                                    }
                                                    else
                                                    {
                                                        newAEndPoint0 = new XYZ(newPoint.X, curveValue.GetEndPoint(0).Y, curveValue.GetEndPoint(0).Z);
                                                        newAEndPoint1 = new XYZ(newPoint.X, curveValue.GetEndPoint(1).Y, curveValue.GetEndPoint(1).Z);
                                                    }
                                                    if (
                                                        (JtXYZ.IsEqual(newAEndPoint0, aCurveEndPoint0)
                                                        && JtXYZ.IsEqual(newAEndPoint1, aCurveEndPoint1)) ||
                                                        (newAEndPoint0.DistanceTo(aCurveEndPoint0) < 0.01
                                                         && newAEndPoint1.DistanceTo(aCurveEndPoint1) < 0.01) ||
                                                        (JtXYZ.IsEqual(newAEndPoint0, aCurveEndPoint1)
                                                        && JtXYZ.IsEqual(newAEndPoint1,aCurveEndPoint0))
                                                     )
                                                    {
                                                        // The matched entry and allCurve[i] both become the
                                                        // line from a's kept start to the crossing, at the
                                                        // start's Z.
                                                        allCurve[i] = Line.CreateBound(aCurveEndPoint0, new XYZ(newPoint.X, newPoint.Y, aCurveEndPoint0.Z));
                                                        wallAndCurves[elementId] = Line.CreateBound(aCurveEndPoint0, new XYZ(newPoint.X, newPoint.Y, aCurveEndPoint0.Z));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When a's end is the farther one, entries are matched
                                        // directly against a's original endpoints, in the same or
                                        // reverse order or within 0.01 ft, without snapping or a
                                        // collinear test. A match becomes the line from a's end to
                                        // the crossing.
                                        foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                        {
                                            var wallAndCurves = roomBounding.WallAndCurves;
                                            List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                            for (int k = 0; k < keys.Count; k++)
                                            {
                                                ElementId elementId = keys[k];
                                                Curve curveValue = wallAndCurves[elementId];
                                                XYZ curvePoint0 = curveValue.GetEndPoint(0);
                                                XYZ curvePoint1 = curveValue.GetEndPoint(1);
                                                if ((JtXYZ.IsEqual(curvePoint0, aCurveEndPoint0) 
                                                    && JtXYZ.IsEqual(curvePoint1, aCurveEndPoint1)) ||
                                                    (curvePoint0.DistanceTo(aCurveEndPoint0) < 0.01
                                                     && curvePoint1.DistanceTo(aCurveEndPoint1) < 0.01) ||
                                                    (JtXYZ.IsEqual(curvePoint0, aCurveEndPoint1) 
                                                    && JtXYZ.IsEqual(curvePoint1,aCurveEndPoint0)))
                                                {
                                                    allCurve[i] = Line.CreateBound(aCurveEndPoint1, new XYZ(newPoint.X, newPoint.Y, aCurveEndPoint1.Z));
                                                    wallAndCurves[elementId] = Line.CreateBound(aCurveEndPoint1, new XYZ(newPoint.X, newPoint.Y, aCurveEndPoint1.Z));
                                                }
                                            }
                                        }
                                    }
                                }
                                // b is handled the same way, with a closeness test of 0.001 ft,
                                // and allCurve[j] follows the matched entry.
                                if (!JtXYZ.IsEqual(bCurveEndPoint0, newPoint) &&
                                    !JtXYZ.IsEqual(bCurveEndPoint1, newPoint))
                                {
                                    if (bCurveEndPoint0.DistanceTo(newPoint) > bCurveEndPoint1.DistanceTo(newPoint))
                                    {
                                        foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                        {
                                            var wallAndCurves = roomBounding.WallAndCurves;
                                            List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                            for (int k = 0; k < keys.Count; k++)
                                            {
                                                ElementId elementId = keys[k];
                                                Curve curveValue = wallAndCurves[elementId];
                                                XYZ curvePoint0 = curveValue.GetEndPoint(0);
                                                XYZ curvePoint1 = curveValue.GetEndPoint(1);
                                                if ((JtXYZ.IsEqual(curvePoint0, bCurveEndPoint0)
                                                     && JtXYZ.IsEqual(curvePoint1, bCurveEndPoint1)) ||
                                                    (curvePoint0.DistanceTo(bCurveEndPoint0) < 0.001
                                                     && curvePoint1.DistanceTo(bCurveEndPoint1) < 0.001) ||
                                                    (JtXYZ.IsEqual(curvePoint0, bCurveEndPoint1)
                                                     && JtXYZ.IsEqual(curvePoint1, bCurveEndPoint0)))
                                                {
                                                    allCurve[j] = Line.CreateBound(bCurveEndPoint0, new XYZ(newPoint.X, newPoint.Y, bCurveEndPoint0.Z));
                                                    wallAndCurves[elementId] = Line.CreateBound(bCurveEndPoint0, new XYZ(newPoint.X, newPoint.Y, bCurveEndPoint0.Z));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (RoomBoundingEntity roomBounding in roomBoundings)
                                        {
                                            var wallAndCurves = roomBounding.WallAndCurves;
                                            List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                                            for (int k = 0; k < keys.Count; k++)
                                            {
                                                ElementId elementId = keys[k];
                                                Curve curveValue = wallAndCurves[elementId];
                                                XYZ curvePoint0 = curveValue.GetEndPoint(0);
                                                XYZ curvePoint1 = curveValue.GetEndPoint(1);
                                                if ((JtXYZ.IsEqual(curvePoint0, bCurveEndPoint0)
                                                     && JtXYZ.IsEqual(curvePoint1, bCurveEndPoint1)) ||
                                                    (curvePoint0.DistanceTo(bCurveEndPoint0) < 0.001
                                                     && curvePoint1.DistanceTo(bCurveEndPoint1) < 0.001) ||
                                                    (JtXYZ.IsEqual(curvePoint0, bCurveEndPoint1)
                                                     && JtXYZ.IsEqual(curvePoint1, bCurveEndPoint0)))
                                                {
                                                    allCurve[j] = Line.CreateBound(bCurveEndPoint1, new XYZ(newPoint.X, newPoint.Y, bCurveEndPoint1.Z));
                                                    wallAndCurves[elementId] = Line.CreateBound(bCurveEndPoint1, new XYZ(newPoint.X, newPoint.Y, bCurveEndPoint1.Z));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Final prune. Any curve in allCurve with an end that touches no other curve's
                // endpoint within 0.001 is collected; here the points are compared as they are,
                // without UniteZ.
                collinearCurveA = new List<Curve>();
                if (allCurve.Count != 0)
                {
                    for (int i = 0; i < allCurve.Count; i++)
                    {
                        int firCode = 0, secCode = 0;
                        Curve aCurve = allCurve[i];
                        XYZ aCurveEndPoint = aCurve.GetEndPoint(0);
                        XYZ eCurveEndPoint = aCurve.GetEndPoint(1);
                        for (int j = 0; j < allCurve.Count; j++)
                        {
                            if (i == j) continue;
                            Curve oCurve = null;
                            oCurve = allCurve[j];
                            XYZ bCurveEndPoint = oCurve.GetEndPoint(0);
                            XYZ fCurveEndPoint = oCurve.GetEndPoint(1);

                            if (aCurveEndPoint.DistanceTo(bCurveEndPoint) < 0.001 || aCurveEndPoint.DistanceTo(fCurveEndPoint) < 0.001)
                            {
                                firCode++;
                            }
                            if (eCurveEndPoint.DistanceTo(bCurveEndPoint) < 0.001 || eCurveEndPoint.DistanceTo(fCurveEndPoint) < 0.001)
                            {
                                secCode++;
                            }
                        }
                        if (firCode < 1 || secCode < 1)
                        {
                            collinearCurveA.Add(allCurve[i]);
                        }
                    }
                }
                // For each collected curve, every entity loses the first entry whose endpoints
                // match it in the same order, so every room holding it drops it. allCurve itself
                // is left unchanged.
                foreach (Curve curve in collinearCurveA)
                {
                    foreach (RoomBoundingEntity roomBounding in roomBoundings)
                    {
                        var wallAndCurves = roomBounding.WallAndCurves;
                        List<ElementId> keys = new List<ElementId>(wallAndCurves.Keys);
                        for (int j = 0; j < keys.Count; j++)
                        {
                            ElementId elementId = keys[j];
                            Curve curveValue = wallAndCurves[elementId];
                            if (curveValue.GetEndPoint(0).DistanceTo(curve.GetEndPoint(0))<0.001 
                                && curveValue.GetEndPoint(1).DistanceTo(curve.GetEndPoint(1))<0.001 )
                            {
                                wallAndCurves.Remove(elementId);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception ends the remaining stages; the entities keep every change made
                // before it.
                outErrorMessage.AddLine(exception.ExceptionMessage());
            }
        }

        /// <summary>
        /// 延长一定的距离
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="num">1:起点，2终点，3两端</param>
        /// <returns></returns>
        public static Line ExtendLine(Curve curve, int num)
        {
            // curve must be a Line, since the cast gives null for any other curve type. Null is
            // returned when the direction is near neither axis. A bound Line's Direction is a unit
            // vector, so the 0.9 bounds accept lines within about 25.8 degrees of the Y axis
            // (first test) or the X axis (second test).
            Line ext = null;
            Line line = curve as Line;
            var point0 = line.GetEndPoint(0);
            var point1 = line.GetEndPoint(1);
            if ((line.Direction.Y >= 0.9 && line.Direction.Y <= 1.0) || (line.Direction.Y <= -0.9 && line.Direction.Y >= -1))
            {
                if (num == 1)
                {
                    // Each extended end moves 1 ft along the line, away from the line's middle:
                    // the start steps back against Direction and the end steps forward along it.
                    // Example: (0,0)-(5,0) with num 3 becomes (-1,0)-(6,0), and with num 1 it
                    // becomes (-1,0)-(5,0).
                    point0 += -line.Direction * 1;
                }
                else if (num == 2)
                {
                    point1 += line.Direction * 1;
                }
                else if (num == 3)
                {
                    point0 += -line.Direction * 1;
                    point1 += line.Direction * 1;
                }
                // Any num other than 1, 2 or 3 returns an unchanged copy of the line.
                ext = Line.CreateBound(point0, point1);
            }
            else if ((line.Direction.X >= 0.9 && line.Direction.X <= 1.0) || (line.Direction.X <= -0.9 && line.Direction.X >= -1))
            {
                if (num == 1)
                {
                    point0 += -line.Direction * 1;
                }
                else if (num == 2)
                {
                    point1 += line.Direction * 1;
                }
                else if (num == 3)
                {
                    point0 += -line.Direction * 1;
                    point1 += line.Direction * 1;
                }
                ext = Line.CreateBound(point0, point1);
            }
            return ext;
        }

        /// <summary>
        /// 避墙
        /// </summary>
        /// <param name="theCurve"></param>
        /// <param name="roomLines"></param>
        /// <param name="moveLength"></param>
        /// <returns></returns>
        public static List<Curve> AvoidWall(List<Curve> theCurve, List<Curve> roomLines, double moveLength)
        {
            // Works on newCurve, a new list holding the same curves as theCurve, so the membership
            // of theCurve is not changed. On an exception a message is shown through
            // ShowExceptionMessage and the partly edited list is returned.
            List<Curve> newCurve = new List<Curve>();
            try
            {
                newCurve.AddRange(theCurve);
                var offset = moveLength;
                // Each line is checked against the room lines in order. It is moved at most once,
                // by the first parallel room line that qualifies.
                for (int i = 0; i < newCurve.Count; i++)
                {
                    Line theLine = newCurve[i].GetLine();
                    XYZ endPoint0 = theLine.GetEndPoint(0);
                    XYZ endPoint1 = theLine.GetEndPoint(1);
                    bool changed = false;
                    Curve moveCurve = null;
                    for (int j = 0; j < roomLines.Count; j++)
                    {
                        Line line = roomLines[j].GetLine();
                        XYZ neVector = line.Direction;
                        XYZ roomLinePoint0 = line.GetEndPoint(0);
                        XYZ roomLinePoint1 = line.GetEndPoint(1);
                        if (JtLine.IsParallel(theLine, line))
                        {
                            //投影到墙一条线上
                            Line theNewLine = (theLine.Clone() as Line);
                            theNewLine.MakeUnbound();
                            // The room line's midpoint is projected onto an unbound copy of the
                            // line, and poject runs from that midpoint to its projection. Only
                            // room lines closer than 300 mm (300 / 304.8, about 0.98 ft) by this
                            // measure are considered.
                            var pojPoint = theNewLine.Project(line.GetEvaluate()).XYZPoint;
                            Line poject = Line.CreateBound(line.GetEvaluate(), pojPoint);
                            if (poject.Length < 300 / 304.8)
                            {
                                // The room line is shifted across onto the line and must overlap
                                // it, so a parallel wall that lies beside the line but not
                                // alongside it causes no move. Example: for wall (0,0)-(10,0) and
                                // line (2,0.5)-(8,0.5), the wall's midpoint (5,0) projects to
                                // (5,0.5), 0.5 ft away, so the line is moved by JtLine.Move along
                                // +Y with distance moveLength.
                                var moveLine = JtLine.Move(line, poject.Direction, line.GetEvaluate().UniteZ(0).DistanceTo(pojPoint.UniteZ(0)));
                                var overLap = JtLine.GetOverlappingLine(moveLine, theLine);
                                if (overLap != null && overLap.Length != 0)
                                {
                                    var newMove = poject.Direction;
                                    var newDistince = offset;
                                    moveCurve = JtCurve.GetLine(JtLine.Move(theLine, newMove, newDistince));
                                }
                                // The break stops the room-line scan at the first move, so later
                                // walls never push the same line again.
                                if (moveCurve != null)
                                {
                                    changed = true;
                                    newCurve[i] = moveCurve;
                                    break;
                                }
                            }
                        }
                    }

                    //获取相交的墙，调整墙的端点
                    if (changed)
                    {
                        // The other lines that met the old line at an endpoint are then reattached
                        // to the moved line, as in MoveLineDisNearLine. The touching end is moved
                        // to where the neighbour's unbound line crosses the unbound moved line, or
                        // the neighbour is removed if that would leave it with no length.
                        for (int m = 0; m < newCurve.Count; m++)
                        {
                            if (m == i) continue;
                            var rSoom = newCurve[m] as Line;
                            rSoom.Intersect(theLine, out var itSetcResultArray);
                            if (itSetcResultArray != null && !JtLine.IsParallel(rSoom, theLine))
                            {
                                var soomMove = itSetcResultArray[0].XYZPoint;
                                var roomLine = rSoom.Clone() as Line;
                                roomLine.MakeUnbound();
                                var theNewLine = moveCurve.Clone() as Line;
                                theNewLine.MakeUnbound();
                                roomLine.Intersect(theNewLine, out var itSetcResultArra1);
                                if (itSetcResultArra1 == null) continue;
                                var newsoomMove = itSetcResultArra1[0].XYZPoint;
                                if (JtXYZ.IsEqual(soomMove, rSoom.GetEndPoint(0)))
                                {
                                    if (JtXYZ.IsEqual(newsoomMove, rSoom.GetEndPoint(1)))
                                    {
                                        newCurve.Remove(rSoom);
                                        continue;
                                    }
                                    Line lineUnify = Line.CreateBound(newsoomMove, rSoom.GetEndPoint(1));
                                    newCurve[m] = lineUnify;
                                }
                                else if (JtXYZ.IsEqual(soomMove, rSoom.GetEndPoint(1)))
                                {
                                    if (JtXYZ.IsEqual(newsoomMove, rSoom.GetEndPoint(0)))
                                    {
                                        newCurve.Remove(rSoom); continue;
                                    }
                                    Line lineUnify = Line.CreateBound(rSoom.GetEndPoint(0), newsoomMove);
                                    newCurve[m] = lineUnify;
                                }

                            }
                            else if (itSetcResultArray != null && JtLine.IsCollinear(rSoom, theLine))
                            {
                                // A collinear neighbour that shared an endpoint with the old line
                                // is left with a step where the line moved away. A connector from
                                // that shared endpoint to the moved line's end 1 (or end 0 in the
                                // second case) is inserted right after the neighbour, so the next
                                // m visits it.
                                var roomEndPoint0 = rSoom.GetEndPoint(0);
                                var roomEndPoint1 = rSoom.GetEndPoint(1);
                                var moveEndPoint0 = moveCurve.GetEndPoint(0);
                                var moveEndPoint1 = moveCurve.GetEndPoint(1);
                                if (JtXYZ.IsEqual(roomEndPoint0, endPoint0) || JtXYZ.IsEqual(roomEndPoint0, endPoint1))
                                {
                                    Line connectLine = Line.CreateBound(roomEndPoint0, moveEndPoint1);
                                    newCurve.Insert(m + 1, connectLine);
                                }
                                else if (JtXYZ.IsEqual(roomEndPoint1, endPoint0) || JtXYZ.IsEqual(roomEndPoint1, endPoint1))
                                {
                                    Line connectLine = Line.CreateBound(roomEndPoint1, moveEndPoint0);
                                    newCurve.Insert(m + 1, connectLine);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                exception.ShowExceptionMessage();
            }

            return newCurve;
        }

        /// <summary>
        /// 房间边框精度处理
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static List<Line> LinePrecision(this List<Line> lines, int precision)
        {
            // Returns new Lines built from each line's X and Y after JtMath.SubDouble with
            // precision, with Z set to 0; the input list is not changed. Two endpoints that come
            // out equal make Line.CreateBound throw, and nothing here catches it.
            List<Line> returenLine = new List<Line>();
            for (int i = 0; i < lines.Count; i++)
            {
                var startPoint = lines[i].GetEndPoint(0);
                var endPoint = lines[i].GetEndPoint(1);
                var pointStart = new XYZ(JtMath.SubDouble(startPoint.X, precision),
                    JtMath.SubDouble(startPoint.Y, precision), 0);
                var pointEnd = new XYZ(JtMath.SubDouble(endPoint.X, precision),
                    JtMath.SubDouble(endPoint.Y, precision), 0);
                Line line = Line.CreateBound(pointStart, pointEnd);
                returenLine.Add(line);
            }

            return returenLine;
        }

        public static List<Curve> LinePrecision(this List<Curve> curves, int precision = 3)
        {
            // This overload takes precision 3 by default. Only endpoints are used, so an arc comes
            // back as the straight Line between its ends.
            List<Curve> returenLine = new List<Curve>();
            for (int i = 0; i < curves.Count; i++)
            {
                var startPoint = curves[i].GetEndPoint(0);
                var endPoint = curves[i].GetEndPoint(1);
                var pointStart = new XYZ(JtMath.SubDouble(startPoint.X, precision),
                    JtMath.SubDouble(startPoint.Y, precision), 0);
                var pointEnd = new XYZ(JtMath.SubDouble(endPoint.X, precision),
                    JtMath.SubDouble(endPoint.Y, precision), 0);
                Line line = Line.CreateBound(pointStart, pointEnd);
                returenLine.Add(line);
            }

            return returenLine;
        }

        public static void HandLineRemainsConnected(ref List<Line> roomCurveList)
        {
            // Walks neighbouring pairs (i, i+1) in list order, with no pair formed from the last
            // line back to the first, and makes each non-parallel pair meet where their unbound
            // lines cross. For each line that does not already end at the crossing within 0.001,
            // the end nearer the crossing is moved there, and the far end keeps its position and
            // Z. Lists of zero or one line are left unchanged.
            for (int i = 0; i < roomCurveList.Count;)
            {
                if (i + 1 == roomCurveList.Count) { i++; continue; }
                var lineFirst = JtLine.UniteZ(roomCurveList[i], 0);
                // lineNext is read before this pair's update. The line written at i + 1 becomes
                // lineFirst in the next pair, so a line changed at its start here can be changed
                // at its end next.
                var lineNext = JtLine.UniteZ(roomCurveList[i + 1], 0);
                if(JtLine.IsParallel(lineFirst, lineNext)){ i++; continue; }
                var tempFirst = JtCurve.GetLine(lineFirst.Clone());
                var tempNext = JtCurve.GetLine(lineNext.Clone());
                tempFirst.MakeUnbound();
                tempNext.MakeUnbound();
                // The unbound copies make the crossing available even when neither segment reaches
                // it yet, so gaps are closed as well as overshoots trimmed.
                tempFirst.Intersect(tempNext, out var arrays);
                if (arrays != null)
                {
                    // Example: first (0,0)-(4.9,0) and next (5,0.1)-(5,6) cross at (5,0). first's
                    // end is nearer, so it becomes (0,0)-(5,0); next's start is nearer, so it
                    // becomes (5,0)-(5,6).
                    XYZ intersectXYZ = JtXYZ.UniteZ(arrays[0].XYZPoint, 0);
                    //获取交点，判断哪端是相连的，离交点近的端点移动到交点位置
                    if (!JtXYZ.IsEqual(lineFirst.GetEndPoint(0),intersectXYZ,0.001) &&
                        !JtXYZ.IsEqual(lineFirst.GetEndPoint(1),intersectXYZ, 0.001))
                    {
                        if (lineFirst.GetEndPoint(0).DistanceTo(intersectXYZ) > lineFirst.GetEndPoint(1).DistanceTo(intersectXYZ))
                        {
                            roomCurveList[i] = Line.CreateBound(lineFirst.GetEndPoint(0), intersectXYZ.UniteZ(lineFirst.GetEndPoint(0).Z));
                        }
                        else
                        {
                            roomCurveList[i] = Line.CreateBound(intersectXYZ.UniteZ(lineFirst.GetEndPoint(1).Z), lineFirst.GetEndPoint(1));
                        }
                    }
                    if (!JtXYZ.IsEqual(lineNext.GetEndPoint(0), intersectXYZ, 0.001) &&
                        !JtXYZ.IsEqual(lineNext.GetEndPoint(1), intersectXYZ, 0.001))
                    {
                        if (lineNext.GetEndPoint(0).DistanceTo(intersectXYZ) > lineNext.GetEndPoint(1).DistanceTo(intersectXYZ))
                        {
                            roomCurveList[i + 1] = Line.CreateBound(lineNext.GetEndPoint(0), intersectXYZ.UniteZ(lineNext.GetEndPoint(0).Z));
                        }
                        else
                        {
                            roomCurveList[i + 1] = Line.CreateBound(intersectXYZ.UniteZ(lineNext.GetEndPoint(1).Z), lineNext.GetEndPoint(1));
                        }
                    }
                }
                i++;
            }
        }

        public static bool AuditLineIfDeviation(this List<Curve> getNewCurves, bool expansionMethod, out StringBuilder userMessage)
        {
            //判定重合率
            userMessage = new StringBuilder();
            // Lines are grouped by direction with JtLine.VectorGroup. Within a group, pairs that
            // are equal within 0.01 or collinear are skipped, leaving separated parallel lines.
            var groupLine02 = JtLine.VectorGroup(getNewCurves.GetLinesByCurves());
            List<Line> checkedLines = new List<Line>();
            var isCheck = true;

            foreach (KeyValuePair<XYZ, List<Line>> ke in groupLine02)
            {
                List<Line> lineList01 = ke.Value;
                var lineCount = lineList01.Count;
                for (int i = 0; i < lineCount; i++)
                {
                    var theLine = lineList01[i];
                    if (JtLine.IsContains(checkedLines, theLine)) continue;
                    for (int j = 0; j < lineCount; j++)
                    {
                        var otherLine = lineList01[j];
                        if (theLine.IsEqual(otherLine, 0.01)) continue;
                        if (JtLine.IsContains(checkedLines, otherLine)) continue;
                        if (JtLine.IsCollinear(theLine, otherLine)) continue;
                        var vectorD = JtLine.ToLineVector(theLine, otherLine);
                        var distanceD = JtLine.GetDistance(theLine, otherLine);

                        // theLine is moved by JtLine.Move along the vector from ToLineVector, by
                        // the GetDistance value, and tested for overlap with otherLine. An
                        // overlapping pair no more than 250 mm apart fails the check unless
                        // expansionMethod is true, so with expansionMethod true the result is
                        // always true. Example: a pair 200 mm apart whose moved copy overlaps
                        // fails; at 300 mm it passes.
                        var theMoved = JtLine.Move(theLine, vectorD, distanceD);
                        var overL = JtLine.GetOverlappingLine(theMoved, otherLine);
                        if(overL!=null  && distanceD <= JtUnitConversion.MmToFoot(250)&& !expansionMethod)
                        {
                            isCheck = false;
                            // The break leaves only the inner loop, but isCheck is already false
                            // and nothing sets it back, so the result is settled.
                            break;
                        }
                    }
                }
            }
            if (!isCheck)
            {
                // The returned false comes with a user message asking for the model's walls to be
                // checked.
                userMessage.AddLine("线不满足内扩条件，请检查模型的墙是否有问题。");
                return false;
            }
            return true;
            
        }

        public static Dictionary<List<Line>, bool> GetLineExpansionMethod(this List<List<Line>> lineLists, bool oldMethod)
        {
            // Decides per line loop whether to keep or flip oldMethod. A loop whose test line
            // crosses no line of any other loop keeps oldMethod, and one whose test line crosses
            // at least one gets its opposite. With fewer than two loops nothing is tested and the
            // dictionary comes back empty. The keys are the list objects themselves.
            Dictionary<List<Line>, bool> returnResult = new Dictionary<List<Line>, bool>();
            if (lineLists.Count > 1)
            {
                for (int i = 0; i < lineLists.Count; i++)
                {
                    //获取当前的线集合
                    var curLineList = lineLists[i];
                    //获取当前线集合的第一条线
                    var curLine = curLineList.FirstOrDefault();
                    //获取当前线对应的中点
                    XYZ middPoint = curLine.GetEvaluate();
                    //获取当前线对应的垂线
                    var verticalsDir = curLine.Direction.GetVertical().FirstOrDefault();
                    //获取垂线延长一定的距离点
                    var forPoint = middPoint.GetExtendPoint(verticalsDir, 0.1);
                    // The two probe points lie 0.1 on either side of the first line's midpoint,
                    // along the first vector GetVertical returns.
                    var behinPoint = middPoint.GetExtendPoint(-verticalsDir, 0.1);
                    XYZ point00 = null;
                    XYZ point01 = null;
                    // The probe that IsInPolygon accepts for this loop becomes point00, the start
                    // of the test line. The other probe, point01, is the point the test line is
                    // extended from.
                    if (forPoint.IsInPolygon(curLineList.GetCurvesByLines()))
                    {
                        point00 = forPoint;
                        point01 = behinPoint;
                    }
                    else
                    {
                        point00 = behinPoint;
                        point01 = forPoint;
                    }
                    //向量
                    var theV = point00.GetVector(point01);
                    // The test line runs from point00 to the point 20 from point01 along the
                    // vector GetVector gives for the two probes.
                    var theEndPoint = point01.GetExtendPoint(theV, 20);
                    var line = Line.CreateBound(point00, theEndPoint);
                    var encount = 0;
                    // Every line of every other loop is tested with GetIntersectionPoint. encount
                    // counts the hits, and only whether it is zero matters.
                    for (int j = 0; j < lineLists.Count; j++)
                    {
                        if (i == j) continue;
                        var otherLines = lineLists[j];
                        foreach (var l in otherLines)
                        {
                            XYZ point = JtLine.GetIntersectionPoint(line, l);
                            if (point != null)
                            {
                                encount++;
                            }
                        }
                    }

                    if (encount == 0)
                    {
                        returnResult.Add(curLineList, oldMethod);
                    }
                    else if (encount > 0)
                    {
                        // Example: with oldMethod true, a loop whose test line hits one line of a
                        // neighbouring loop is stored with false, while a loop with no hits is
                        // stored with true.
                        if (oldMethod)
                        {
                            returnResult.Add(curLineList, false);
                        }
                        else
                        {
                            returnResult.Add(curLineList, true);
                        }
                    }
                }
            }
            return returnResult;
        }

        /// <summary>
        /// 构件是否是矩形
        /// </summary>
        /// <param name="wallCurves"></param>
        /// <returns></returns>
        public static bool IsRertangul(this List<Curve> wallCurves)
        {
            // Works on a copy, and any count other than exactly four curves is not rectangular.
            // For the first curve, the test counts the other curves that touch it (Intersect not
            // Disjoint), are not collinear with it and meet it at a right angle. It does the same
            // for the second curve, skipping curves with the same midpoint, and both counts must
            // be 2.
            List<Curve> test = wallCurves.ToList();
            if (test.Count == 4)
            {
                Curve c1 = test[0];
                Curve c2 = test[1];
                int n1 = 0;
                foreach (Curve c11 in test)
                {
                    // The first curve is skipped as collinear with itself, and so is any edge
                    // along the same line.
                    if (JtLine.IsCollinear(c1.GetLine(), c11.GetLine())) continue;
                    if (c11.Intersect(c1) != SetComparisonResult.Disjoint)
                    {
                        var u = (c1 as Line).Direction.AngleTo((c11 as Line).Direction);
                        // Angles are compared after rounding to five decimals, so a corner is
                        // accepted only when its angle and π/2 round to the same value. Example:
                        // for the edges of a 4 × 3 rectangle listed in order, the bottom edge
                        // meets the left and right edges at π/2 (n1 = 2), and the right edge meets
                        // the bottom and top edges (n2 = 2), so the result is true.
                        if (Math.Round(u, 5) == Math.Round(Math.PI / 2, 5) || Math.Round(u, 5) == Math.Round(Math.PI * 3 / 2, 5))
                        {
                            n1++;
                        }

                    }
                }

                int n2 = 0;
                foreach (Curve c22 in test)
                {
                    // For the second curve, the curve itself is excluded by its midpoint rather
                    // than by a collinear test, so another curve with the same midpoint is skipped
                    // too.
                    if (c22.GetEvaluate().IsAlmostEqualTo(c2.GetEvaluate())) continue;
                    if (c22.Intersect(c2) != SetComparisonResult.Disjoint)
                    {
                        var u = (c2 as Line).Direction.AngleTo((c22 as Line).Direction);
                        if (Math.Round(u, 5) == Math.Round(Math.PI / 2, 5) || Math.Round(u, 5) == Math.Round(Math.PI * 3 / 2, 5))
                        {
                            n2++;
                        }

                    }
                }

                if (n1 == 2 && n2 == 2)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        ///获取两条线的开口
        /// </summary>
        /// <param name="refLine1"></param>
        /// <param name="refLine2"></param>
        /// <param name="outErrorMessage"></param>
        /// <returns></returns>
        public static List<Curve> GetNoOverlap(Line refLine1, Line refLine2, out StringBuilder outErrorMessage)
        {
            // Returns the parts of refLine1 not covered by refLine2's projection onto it.
            // refLine2's endpoints are projected onto the bound refLine1, and the piece from each
            // projected point to the refLine1 end it faces is kept when longer than 0.0001 ft. All
            // points are passed through UniteZ with 0. Errors go to outErrorMessage, and the
            // pieces made so far are returned.
            outErrorMessage=new StringBuilder();
            List<Curve> curves = new List<Curve>();
            try
            {
                XYZ asFir = JtXYZ.UniteZ(refLine1.Project(refLine2.GetEndPoint(0)).XYZPoint, 0);
                XYZ asSec = JtXYZ.UniteZ(refLine1.Project(refLine2.GetEndPoint(1)).XYZPoint, 0);
                XYZ firRe = JtXYZ.UniteZ(refLine1.GetEndPoint(0), 0);
                XYZ secRe = JtXYZ.UniteZ(refLine1.GetEndPoint(1), 0);

                // The projection of refLine2's start pairs with refLine1's start when it is nearer
                // to it than the projection of refLine2's end is. Example: refLine1 (0,0)-(10,0),
                // refLine2 (3,1)-(7,1) project to (3,0) and (7,0), giving (3,0)-(0,0) and
                // (7,0)-(10,0). Reversed, refLine2 (7,1)-(3,1) takes the else branch and gives the
                // same two pieces.
                if (asFir.DistanceTo(firRe) < asSec.DistanceTo(firRe))
                {
                    // A projection that lands on refLine1's end itself adds no piece, since a
                    // projection onto a bound line gives a point on the segment.
                    if (asFir.DistanceTo(firRe) > 0.0001)
                    {
                        Line newCurve = Line.CreateBound(asFir, firRe);
                        curves.Add(newCurve);
                    }
                    if (asSec.DistanceTo(secRe) > 0.0001)
                    {
                        Line newCurve2 = Line.CreateBound(asSec, secRe);
                        curves.Add(newCurve2);
                    }
                }
                else
                {
                    if (asFir.DistanceTo(secRe) > 0.0001)
                    {
                        Line newCurve3 = Line.CreateBound(asFir, secRe);
                        curves.Add(newCurve3);
                    }
                    if (asSec.DistanceTo(firRe) > 0.0001)
                    {
                        Line newCurve4 = Line.CreateBound(asSec, firRe);
                        curves.Add(newCurve4);
                    }
                }
            }
            catch (Exception exception)
            {
                outErrorMessage.AddLine(exception.ExceptionMessage());
            }
            return curves;
        }
    }
}
