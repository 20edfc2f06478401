/*
 * Extension helpers for Revit Line and Curve lists used when laying out residential water pipe
 * routes. They merge chained collinear segments into one line, find the nearest line or its index,
 * flatten lists to one Z, and cut a base line down to the parts outside another line.
 * SetLinesByLast and SetLinesByFirst rework a path so that its last or first segment runs through
 * a drain point. Every method works only on the lists and geometry passed in; the class keeps no
 * state between calls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water
{


    public static class WaterLine
    {
        /// <summary>
        /// 将连续的线处理为一条线
        /// 
        /// </summary>
        /// <param name="collinearCurveList1"></param>
        /// <returns></returns>
        public static Line HandleCurves(this List<Curve> collinearCurveList1)
        {
            // Works on a copy, so the caller's list is not changed by the removals and additions
            // below.
            List<Curve> collinearCurveList = new List<Curve>();
            try
            {
                collinearCurveList.AddRange(collinearCurveList1);
                // The outer i loop only repeats the whole pair scan Count times; all merging is
                // done by the j/k loops.
                for (int i = 0; i < collinearCurveList.Count; i++)
                {
                    for (int j = 0; j < collinearCurveList.Count; j++)
                    {
                        // k walks every other segment as a merge partner for segment j. After a
                        // merge, j is reset to -1 and the while loop is left, so j++ restarts the
                        // scan at 0 over the changed list.
                        int k = 0; while (k < collinearCurveList.Count)
                        {
                            if (j == k) { k++; continue; }
                            Line curve1 = collinearCurveList[j] as Line;
                            Line curve2 = collinearCurveList[k] as Line;
                            // The 0.7 / 304.8 tolerance is 0.7 mm written in Revit's internal
                            // feet.
                            if (curve1.IsCollinear(curve2, 0.7 / 304.8))
                            {
                                XYZ p1 = null;
                                XYZ p2 = null;
                                XYZ p3 = null;
                                // Segments are joined only when they share an endpoint within
                                // 0.0001. p1 is that shared point, p2 is curve1's far end and p3
                                // is curve2's far end. Collinear segments with a gap or a partial
                                // overlap leave p2 and p3 null and are not merged.
                                if (curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(0)) < 0.0001 || curve1.GetEndPoint(0).DistanceTo(curve2.GetEndPoint(1)) < 0.0001)
                                {
                                    p1 = curve1.GetEndPoint(0);
                                    p2 = curve1.GetEndPoint(1);
                                    if (p1.DistanceTo(curve2.GetEndPoint(0)) < 0.0001)
                                    {
                                        p3 = curve2.GetEndPoint(1);
                                    }
                                    else
                                    {
                                        p3 = curve2.GetEndPoint(0);
                                    }
                                }
                                else if (curve1.GetEndPoint(1).DistanceTo(curve2.GetEndPoint(0)) < 0.0001 || curve1.GetEndPoint(1).DistanceTo(curve2.GetEndPoint(1)) < 0.0001)
                                {
                                    p1 = curve1.GetEndPoint(1);
                                    p2 = curve1.GetEndPoint(0);
                                    if (p1.DistanceTo(curve2.GetEndPoint(0)) < 0.0001)
                                    {
                                        p3 = curve2.GetEndPoint(1);
                                    }
                                    else
                                    {
                                        p3 = curve2.GetEndPoint(0);
                                    }
                                }

                                if (p2 != null && p3 != null)
                                {
                                    try
                                    {
                                        // Far ends that coincide mean the two segments cover the
                                        // same span. The longer one is kept, or curve2 when the
                                        // lengths are equal, and the pair is not rebuilt.
                                        if (p2.DistanceTo(p3) < 0.001)
                                        {
                                            if (curve1.Length > curve2.Length)
                                            {
                                                collinearCurveList.Remove(curve2);
                                            }
                                            else
                                            {
                                                collinearCurveList.Remove(curve1);
                                            }
                                        }
                                        else
                                        {
                                            // Example: (0,0)-(5,0) and (5,0)-(9,0) share (5,0), so
                                            // they become (0,0)-(9,0).
                                            Line line = Line.CreateBound(p2, p3);
                                            collinearCurveList.Remove(curve1);
                                            collinearCurveList.Remove(curve2);
                                            collinearCurveList.Add(line);
                                            j = -1; break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                            }
                            k++; continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // Only the first segment left after merging is returned, so separate runs in the input
            // are dropped.
            return collinearCurveList.FirstOrDefault().GetLine();
        }


        /// <summary>
        /// 通过房间获取与线垂直的向量
        /// </summary>
        /// <param name="line"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static XYZ GetVectorByRoom(this Line line, Room room)
        {
            // Picks whichever of the two perpendiculars points into the room.
            XYZ realityPoint = null;
            XYZ lineVector = line.Direction;
            XYZ vector1 = lineVector.RoteOration(90);
            XYZ vector2 = lineVector.RoteOration(-90);
            // The probes sit at the line's GetEvaluate point, moved to the room point's Z, so the
            // room test runs at the room's height.
            XYZ curveMidXYZ = line.GetEvaluate().UniteZ(room.GetPoint().Z);
            XYZ pin1 = curveMidXYZ + vector1 * 1;
            XYZ pin2 = curveMidXYZ + vector2 * 1;
            // Only pin1 is tested: vector2 is returned whenever pin1, one internal unit along
            // vector1, is outside the room, even if pin2 is outside too.
            if (room.IsPointInRoom(pin1))
            {
                realityPoint = vector1;
            }
            else
            {
                realityPoint = vector2;
            }
            return realityPoint;
        }

        /// <summary>
        /// 获取一个点距离最近的线
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Line GetNearLine(this XYZ point, List<Autodesk.Revit.DB.Line> lines)
        {
            Line nearLine = null;
            // Linear scan with a strict less-than, so the first of equally near lines wins. An
            // empty list returns null.
            double distance = Double.MaxValue;
            foreach (var line in lines)
            {
                if (line.Distance(point) < distance)
                {
                    nearLine = line;
                    distance = line.Distance(point);
                }
            }
            return nearLine;
        }

        /// <summary>
        /// 获取线的index
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static int GetLineIndex(this Line line, List<Autodesk.Revit.DB.Line> lines)
        {
            // Returns the first line equal within 0.01, or -1 when none matches.
            int index = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                var line1 = lines[i];
                if (line1.IsEqual(line, 0.01))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// 获取一个点距离最近的线
        /// </summary>
        /// <param name="point"></param>
        /// <param name="lines"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Line GetNearLine(this XYZ point, List<Autodesk.Revit.DB.Line> lines, out int index)
        {
            // Same scan as the overload above, but also reports the position found. An empty list
            // gives null and index -1.
            index = -1;
            Line nearLine = null;
            double distance = Double.MaxValue;
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                if (line.Distance(point) < distance)
                {
                    nearLine = line;
                    index = i;
                    distance = line.Distance(point);
                }
            }
            return nearLine;
        }

        /// <summary>
        /// 更改线的Z
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="Z"></param>
        public static void SetCurvesZ(this List<Curve> curves, double Z)
        {
            // Each element is replaced in place by GetLine().UniteZ(Z), so the caller's list
            // object is kept and now holds only lines.
            for (int i = 0; i < curves.Count; i++)
            {
                curves[i] = curves[i].GetLine().UniteZ(Z);
            }
        }

        /// <summary>
        /// 更改线的Z
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="Z"></param>
        public static void SetCurvesZ(this List<Line> lines, double Z)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i] = lines[i].GetLine().UniteZ(Z);
            }
        }

        /// <summary>
        /// 设置地漏对管网的影响，影响最后的线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="getLines"></param>
        /// <param name="placeXyz"></param>
        public static void SetLinesByLast(this Line line, List<Line> getLines, XYZ placeXyz)
        {
            // line is treated as the last segment of the path in getLines. point1 is the drain
            // projected onto it, and point1→placeXyz is the offset used to slide the segment
            // sideways.
            XYZ point1 = placeXyz.GetProject(line).UniteZ(placeXyz.Z);
            XYZ point3 = line.GetEndPoint(0);
            XYZ point4 = null;
            XYZ point5 = null;
            // When the drain lies on the line (within about 1 mm) there is no offset, and CreateBound
            // would fail on so short a line, so the start point is kept as it is.
            if (point1.IsEqual(placeXyz, 0.003))
            {
                point4 = point3;
                point5 = placeXyz.UniteZ(point3.Z);
            }
            else
            {
                Line line1 = Line.CreateBound(point1, placeXyz);
                // Example: line (0,0)-(10,0) and drain (8,2) give point1 (8,0), offset (0,2),
                // point4 (0,2) and point5 (8,2).
                point4 = point3 + line1.Direction * line1.Length;
                point5 = placeXyz.UniteZ(point3.Z);
            }
            Line lastLine = null;
            foreach (var line1 in getLines)
            {
                // The previous segment is the one ending at line's start. In the example it is
                // rebuilt from its own start to (0,2), so the path stays joined to the shifted
                // segment.
                if (line1.GetEndPoint(1).IsAlmostEqualTo(point3))
                {
                    lastLine = line1;
                    break;
                }
            }
            if (lastLine != null)
            {
                getLines.Remove(lastLine);
                Line line2 = Line.CreateBound(lastLine.GetEndPoint(0), point4);
                getLines.Add(line2);
            }
            // The old last segment is replaced by point4→point5, which ends at the drain. The
            // rebuilt previous segment is appended just before it.
            getLines.Remove(line);
            Line line3 = Line.CreateBound(point4, point5);
            getLines.Add(line3);
        }

        /// <summary>
        /// Mirror of SetLinesByLast for the first segment: it slides the first segment by the
        /// drain's perpendicular offset and makes the path start at the drain. Example: line
        /// (0,0)-(10,0) and drain (2,2) give point4 (10,2) and new first segment (2,2)-(10,2). A
        /// next segment (10,0)-(10,5) becomes (10,2)-(10,5). The new first segment is inserted at
        /// index 0, and the rebuilt next segment, when one is found, is inserted at index 1.
        /// </summary>
        public static void SetLinesByFirst(this Line line, List<Line> getLines, XYZ placeXyz)
        {
            XYZ point1 = placeXyz.GetProject(line).UniteZ(placeXyz.Z);
            XYZ point3 = line.GetEndPoint(1);
            XYZ point5 = placeXyz.UniteZ(point3.Z);
            XYZ point4 = null;
            if (point1.IsEqual(placeXyz, 0.003))
            {
                point4 = point3;
            }
            else
            {
                Line line1 = Line.CreateBound(point1, placeXyz);
                point4 = point3 + line1.Direction * line1.Length;
            }
            Line lastLine = null;
            foreach (var line1 in getLines)
            {
                // The next segment is found by its start point matching line's end within 0.001.
                var point2 = line1.GetEndPoint(0);
                if (point2.IsEqual(point3, 0.001))
                {
                    lastLine = line1;
                    break;
                }
            }
            getLines.Remove(line);
            Line line3 = Line.CreateBound(point5, point4);
            getLines.Insert(0, line3);
            if (lastLine != null)
            {
                getLines.Remove(lastLine);
                Line line2 = Line.CreateBound(point4, lastLine.GetEndPoint(1));
                getLines.Insert(1, line2);
            }
        }

        /// <summary>
        /// 获取线集合
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Line> GetLinesByCurves(this List<Autodesk.Revit.DB.Curve> curves)
        {
            List<Autodesk.Revit.DB.Line> lines = new List<Autodesk.Revit.DB.Line>();
            foreach (var line in curves)
            {
                // Each curve goes through GetLine, so the result always has the same count and
                // order as the input.
                lines.Add(line.GetLine());
            }
            return lines;
        }

        /// <summary>
        /// 获取线集合
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Curve> GetCurvesByLines(this List<Autodesk.Revit.DB.Line> lines)
        {
            List<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();
            foreach (var line in lines)
            {
                // Adds the same Line instances, upcast to Curve, to a new list.
                curves.Add(line);
            }
            return curves;
        }


        /// <summary>
        /// 获取一段线与一组线相交的点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        public static List<XYZ> GetLineIntersePoints(this Line line, List<Line> lines)
        {
            List<XYZ> xyzs = new List<XYZ>();
            foreach (var line1 in lines)
            {
                XYZ point;
                // Lines for which IntersectCurve reports no hit add nothing, so the result can be
                // shorter than lines and follows their order.
                if (line.IntersectCurve(line1, out point, true, false, false))
                {
                    xyzs.Add(point);
                }
            }
            return xyzs;
        }

        public static Line GetNearLineByLine(this Line line, List<Line> lines, ref double lineDis)
        {
            Line nearLine = null;
            // lineDis is always overwritten; with an empty list it becomes double.MaxValue and
            // null is returned.
            double dis = double.MaxValue;
            foreach (var line1 in lines)
            {
                var dis1 = line1.GetDistance(line);
                if (dis1 < dis)
                {
                    dis = dis1;
                    nearLine = line1;
                }
            }
            lineDis = dis;
            return nearLine;
        }


        /// <summary>
        /// 合并多条直线
        /// </summary>
        /// <param name="lines"></param>
        public static void MergeLine(ref List<Line> lines)
        {
            // Needs at least one line, since lines[0] on an empty list throws
            // ArgumentOutOfRangeException. Only neighbouring lines are compared, in list order.
            var baseline = lines[0];
            for (int i = 1; i < lines.Count; i++)
            {
                // When lines[i] runs the same way as the previous line, it is replaced by the span
                // from the first to the last of their GetDiffPoints, and the previous slot is
                // marked null. baseline then takes the merged line, so a run of three
                // same-direction lines ends up as one.
                if (lines[i].Direction.IsVectorsEqual(baseline.Direction, false))
                {
                    var xyzs = baseline.GetDiffPoints(lines[i]);
                    lines[i - 1] = null;
                    var first = xyzs.First();
                    var last = xyzs.Last();
                    lines[i] = Line.CreateBound(first, last);
                }
                baseline = lines[i];
            }
            // Null markers are removed afterwards, so the indexes used in the merge pass stay
            // valid; i-- rechecks the slot that has just shifted down.
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    lines.RemoveAt(i);
                    i--;
                }
            }
        }


        /// <summary>
        /// 获取两条直线的相交线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Line GetOverlappingLine2(this Line line1, Line line2)
        {
            Line newLine = null;
            // Collinear lines within 0.7 mm are overlapped directly. Otherwise line1 is first
            // moved along ToLineVector by GetDistance onto line2, and the overlap is taken there.
            if (line1.IsCollinear(line2, 0.7 / 304.8))
            {
                newLine = line1.GetOverlappingLine(line2);
            }
            else
            {
                var vector = line1.ToLineVector(line2);
                var distance = line1.GetDistance(line2);
                var newline1 = line1.Move(vector, distance);
                newLine = newline1.GetOverlappingLine(line2);
            }
            return newLine;
        }


        /// <summary>
        /// 獲取baseline線上的line没有相交部分
        /// </summary>
        /// <param name="baseLine"></param>
        /// <param name="line"></param>
        /// <param name="outErrorMessage"></param>
        /// <returns></returns>
        public static List<Curve> GetNointersectLines(this Line baseLine,Line line,out StringBuilder outErrorMessage)
        {
            outErrorMessage = new StringBuilder();
            List<Curve> curves = new List<Curve>();
            try
            {
                // Both ends of line are projected onto baseLine and all four points are flattened
                // to Z = 0, so the pieces returned always lie at Z = 0 whatever the input heights.
                XYZ p0 = baseLine.Project(line.GetEndPoint(0)).XYZPoint.UniteZ(0);
                XYZ p1 = baseLine.Project(line.GetEndPoint(1)).XYZPoint.UniteZ(0);
                XYZ p2 = baseLine.GetEndPoint(0).UniteZ(0);
                XYZ p3 = baseLine.GetEndPoint(1).UniteZ(0);
                // Pairs each projection with the nearer baseLine end. Example: baseLine
                // (0,0)-(10,0) and line (3,1)-(7,1) give p0 (3,0) and p1 (7,0), so the pieces are
                // (3,0)-(0,0) and (7,0)-(10,0).
                if (p0.DistanceTo(p2) < p1.DistanceTo(p2))
                {
                    // Pieces of 0.0001 or less are skipped, since CreateBound rejects so short a
                    // line. A line that covers baseLine fully therefore gives an empty list.
                    if (p0.DistanceTo(p2) > 0.0001)
                    {
                        Line line1 = Line.CreateBound(p0, p2);
                        curves.Add(line1);
                    }
                    if (p1.DistanceTo(p3) > 0.0001)
                    {
                        Line line1 = Line.CreateBound(p1, p3);
                        curves.Add(line1);
                    }
                }
                else
                {
                    if (p0.DistanceTo(p3) > 0.0001)
                    {
                        Line line1 = Line.CreateBound(p0, p3);
                        curves.Add(line1);
                    }
                    if (p1.DistanceTo(p2) > 0.0001)
                    {
                        Line line1 = Line.CreateBound(p1, p2);
                        curves.Add(line1);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are written to outErrorMessage rather than thrown, and any pieces built
                // before the error are still returned.
                outErrorMessage.AddLine(ex.ExceptionMessage());
            }
            return curves;
        }


        public static bool IsInterset(List<Line> lines1,List<Line> lines2)
        {
             // Returns true at the first pair whose GetInterPoint is not null; both loops stop
             // there. An empty list on either side gives false.
             bool f = false;
            foreach (var newLine in lines2)
            {
                foreach (var l in lines1)
                {
                    var inspoint = newLine.GetInterPoint(l);
                    if (inspoint != null)
                    {
                        f = true;
                        break;
                    }
                }
                if (f)
                {
                    break;
                }
            }
            return f;
        }
    }
}
