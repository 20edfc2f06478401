/*
 * Builds walkable grid data from boundary curves and finds evacuation paths through it. Grid
 * building and path search are delegated to AstaitCore, and the segments it returns are then
 * adjusted. Map data is built from copied boundary lines, and SetMapData can block grid points
 * that fall outside a polygon before passing the result back to AstaitCore. The single-path
 * GetPath overloads hand their inputs straight to AstaitCore.Core, getting boundaries from rooms
 * through SafeArea when rooms are given. The multi-path overload tries every evacuation door
 * against every stair-room door, shifts each segment toward corridor or door centres or away from
 * a wall via SetLineLocation, rejoins neighbouring shifted segments at new corners, and keeps the
 * shortest route per evacuation door.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm
{
    /// <summary>
    /// 疏散路径
    /// </summary>
    public static class SafePath
    {
        #region 新版

        #region 获取地图数据

        /// <summary>
        /// Builds map data for a plan view from boundary curves at the given grid spacing.
        /// AstaitCore.Doc is assigned on AstaitCore before MapData runs, so the document is in
        /// place when the map is built, and it stays set after this call returns.
        /// </summary>
        public static MapDataInfo GetMapData(
            Document Doc, ViewPlan plan, List<Curve> bounds, int spaceing)
        {
            AstaitCore.Doc = Doc as Document;
            // MapData works on a private copy, so the caller's bounds list is never handed to it.
            List<Curve> curves = CopyCurves(bounds);

            MapDataInfo mapdata = AstaitCore.MapData(curves, plan, spaceing);

            // Only the copied list is emptied once the map exists; the caller's bounds keep their
            // contents.
            curves.Clear();

            return mapdata;
        }

        /// <summary>
        /// 地图取 boundData 的范围，边界线围合的区域可行走
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="bounds"></param>
        /// <param name="spaceing"></param>
        /// <returns></returns>
        public static MapDataInfo GetMapData(
            Document Doc, List<Curve> bounds, int spaceing, BoundData boundData)
        {
            // Same sequence as the plan-based overload, except that the grid extent comes from
            // boundData rather than from a view; the document is again assigned to AstaitCore
            // before MapData is called.
            AstaitCore.Doc = Doc as Document;
            List<Curve> curves = CopyCurves(bounds);

            MapDataInfo mapDataInfo = AstaitCore.MapData(curves, spaceing, boundData);

            curves.Clear();

            return mapDataInfo;
        }

        /// <summary>
        /// 根据封闭边界更新或者修改PointGroup的属性
        /// </summary>
        /// <param name="mapDataInfo"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static MapDataInfo SetMapData(MapDataInfo mapDataInfo, List<Curve> curve = null)
        {
            // The UV list is copied as well, so the blocked points added below do not grow the
            // input's AstairUVs list.
            List<AstairUV> uvs = CopyAstairUV(mapDataInfo.AstairUVs);
            // 防止修改原始文件中的PointGroup
            List<PointGroup> pointfs = CopyPointGroup(mapDataInfo.PointGroups);
            // With a null curve nothing is blocked: the result is a copy of the input with the
            // same Row and Column, and it is still passed to UpdateMapData.
            if (curve != null)
            {
                // 查询每一个点，判断是否在房间内
                foreach (PointGroup pg in pointfs)
                {
                    // Points that are already blocked are skipped, so their UVs are not added to
                    // uvs a second time.
                    if (pg.IsWalk == false)
                    { continue; }

                    // A walkable point whose Real position lies outside the polygon becomes
                    // blocked: its Virtual grid coordinate joins uvs and IsWalk is cleared, which
                    // keeps the list and the flags consistent with each other.
                    if (JtXYZ.IsInPolygon(pg.Real, curve, false) == false)
                    {
                        uvs.Add(pg.Virtual);
                        pg.IsWalk = false;
                    }
                }
            }

            MapDataInfo data = new MapDataInfo();
            data.Row = mapDataInfo.Row;
            data.Column = mapDataInfo.Column;
            data.AstairUVs = uvs;
            data.PointGroups = pointfs;

            // The new data is handed to AstaitCore only after it is fully built, so the copied
            // lists, not the input's, are what AstaitCore receives.
            AstaitCore.UpdateMapData(data);

            return data;
        }

        /// <summary>
        /// 复制一个新的UVs
        /// </summary>
        /// <param name="astairUVs"></param>
        /// <returns></returns>
        public static List<AstairUV> CopyAstairUV(List<AstairUV> astairUVs)
        {
            // Each entry is rebuilt from its U and V, so the returned list can be changed without
            // touching the source list; an empty input gives an empty list.
            List<AstairUV> uvs = new List<AstairUV>();
            foreach (AstairUV aiut in astairUVs)
            {
                AstairUV uv = new AstairUV(aiut.U, aiut.V);
                uvs.Add(uv);
            }
            return uvs;
        }

        /// <summary>
        /// 复制一个新代码
        /// </summary>
        /// <param name="pointGroups"></param>
        /// <returns></returns>
        public static List<PointGroup> CopyPointGroup(List<PointGroup> pointGroups)
        {
            // Each group is rebuilt from IsWalk, Real and Virtual, so setting IsWalk on a copy
            // leaves the source group's flag unchanged.
            List<PointGroup> pointfs = new List<PointGroup>();
            foreach (PointGroup piut in pointGroups)
            {
                PointGroup pf = new PointGroup(piut.IsWalk, piut.Real, piut.Virtual);
                pointfs.Add(pf);
            }
            return pointfs;
        }

        #endregion 获取地图数据

        #region 获取路径

        /// <summary>
        /// Searches from startPoint inside boundCurves on the plan, passing oldPath along;
        /// AstaitCore.Core chooses the end point and returns it through endPoint. unit defaults to
        /// 600 and searchType to Default.
        /// </summary>
        public static List<AstirsLine> GetPath(
            Document Doc, ViewPlan plan, XYZ startPoint, List<Curve> oldPath,
            List<Curve> boundCurves, out XYZ endPoint, int unit = 600,
            SearchType searchType = SearchType.Default)
        {
            List<AstirsLine> lines = AstaitCore.Core(Doc, plan, startPoint, oldPath,
                boundCurves, unit, out endPoint, searchType);
            return lines;
        }

        /// <summary>
        /// Same search as above but on prebuilt map data: only mapDataInfo.PointGroups is passed,
        /// so its Row, Column and AstairUVs are not read here.
        /// </summary>
        public static List<AstirsLine> GetPath(
            Document Doc, XYZ startPoint, List<Curve> oldPath, MapDataInfo mapDataInfo,
            out XYZ endPoint, int unit = 600, SearchType searchType = SearchType.Default)
        {
            List<AstirsLine> lines = AstaitCore.Core(Doc, startPoint, oldPath, mapDataInfo.PointGroups,
                unit, out endPoint, searchType);
            return lines;
        }
        /// <summary>
        /// Searches between two fixed points inside boundCurves on the plan and returns the
        /// segments AstaitCore.Core produces, unchanged.
        /// </summary>
        public static List<AstirsLine> GetPath(
            Document Doc, ViewPlan plan,
            XYZ startPoint, XYZ endPoint, List<Curve> boundCurves, int unit = 600,
            SearchType searchType = SearchType.Default)
        {
            List<AstirsLine> lines = AstaitCore.Core(Doc, plan, startPoint, endPoint, boundCurves,
                 unit, searchType);
            return lines;
        }

        /// <summary>
        /// Fixed start and end on prebuilt map data; as in the other map-based overload, only
        /// PointGroups is passed on.
        /// </summary>
        public static List<AstirsLine> GetPath(
            Document Doc, XYZ startPoint, XYZ endPoint, MapDataInfo mapDataInfo, int unit = 600,
            SearchType searchType = SearchType.Default)
        {
            List<AstirsLine> lines = AstaitCore.Core(Doc, startPoint, endPoint, mapDataInfo.PointGroups, unit,
                searchType);
            return lines;
        }

        public static List<AstirsLine> GetPath(
            Document Doc, ViewPlan plan,
            XYZ startPoint, XYZ endPoint, List<Room> safeRooms, int unit = 600,
            SearchType searchType = SearchType.Default)
        {
            List<AstirsLine> lines = new List<AstirsLine>();

            // SafeArea derives boundary curves from the given rooms on this plan, and those curves
            // bound the search between the two points.
            SafeArea safeArea = new SafeArea(Doc, plan, safeRooms);
            List<FamilyInstance> boundDoors = safeArea.Doors;
            List<Element> boundWalls = safeArea.BoundWalls;
            List<Curve> curves = safeArea.BoundCurves;

            lines = AstaitCore.Core(Doc, plan, startPoint, endPoint, curves,
                 unit, searchType);
            return lines;
        }

        public static List<AstirsLine> GetPath(
            Document Doc, ViewPlan plan,
            FamilyInstance evacuationDoor, FamilyInstance safetyDoor, List<Room> safeRooms = null, int unit = 600,
            SearchType searchType = SearchType.Default)
        {
            List<AstirsLine> lines = new List<AstirsLine>();

            SafeArea safeArea = new SafeArea(Doc, plan, safeRooms);
            List<FamilyInstance> boundDoors = safeArea.Doors;
            List<Curve> curves = safeArea.BoundCurves;

            // Start and end come from each door's GetPoint; safeRooms defaults to null and is
            // handed to SafeArea unchanged.
            lines = AstaitCore.Core(Doc, plan, evacuationDoor.GetPoint(), safetyDoor.GetPoint(), curves,
                unit, searchType);
            return lines;
        }
        #endregion 获取路径

        #region 多路径
        /// <summary>
        /// 多路径
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="plan"></param>
        /// <param name="safeRooms"></param>
        /// <returns></returns>
        public static List<List<AstirsLine>> GetPath(
        Document Doc, ViewPlan plan, List<Room> safeRooms = null, SearchType searchType = SearchType.Default)
        {
            // Holds one inner list per evacuation door, in the order GetEvacuationDoors returns
            // them.
            List<List<AstirsLine>> result = new List<List<AstirsLine>>();

            SafeArea safeArea = new SafeArea(Doc, plan, safeRooms);

            List<FamilyInstance> boundDoors = safeArea.Doors;
            List<Element> boundWalls = safeArea.BoundWalls;
            List<Curve> boundCurves = safeArea.BoundCurves;

            // Safety doors are the doors of stair rooms. Evacuation doors are plan doors whose 疏散门
            // parameter is 是 and whose 安全出口 parameter has no value. Every evacuation door is tried
            // against every safety door, so the work grows with the product of the two counts.
            List<FamilyInstance> safetyDoor = GetExitDoors(Doc, plan);
            List<FamilyInstance> evacuationDoor = GetEvacuationDoors(Doc, plan);

            foreach (FamilyInstance ed in evacuationDoor)
            {
                List<AstirsLine> results = new List<AstirsLine>();

                // Starting at double.MaxValue means the first successful route is always kept; if
                // every pair fails, results stays an empty list and is still added for this door.
                double length = double.MaxValue;
                // 找到该疏散门的所有路径中最短的路线 
                foreach (FamilyInstance sd in safetyDoor)
                {
                    // Each pair runs in its own try, so a failure for one safety door is reported
                    // with both door ids and the loop moves on to the next safety door.
                    try
                    {
                        // 通过路径算法获取到多条最短路线
                        List<AstirsLine> lines = AstaitCore.Core(Doc, plan, ed.GetPoint(), sd.GetPoint(),
                            boundCurves, 600, searchType);
                        //根据碰撞情况重置变换路径
                        List<LineE> oldNew = SetLineLocation(lines, boundCurves.Select(x => x.GetLine()).ToList(), boundDoors);

                        // Walks neighbouring pairs of shifted segments. GetIntersectingData
                        // returns null when the two original segments do not meet, and such pairs
                        // stay as shifted; otherwise both entries are replaced by trimmed lines
                        // that meet at one corner. Because entry i+1 is overwritten here, the next
                        // pass starts from its trimmed version.
                        for (int i = 0; i < oldNew.Count; i++)
                        {
                            LineE lE = oldNew[i];
                            Line ol = lE.oldL;
                            Line nL = lE.newL;
                            // The last entry has no successor, so pairing stops at index Count-2.
                            if (i != oldNew.Count - 1)
                            {
                                LineE ld1 = oldNew[i + 1];
                                Line ol1 = ld1.oldL;
                                // The plan's level elevation is passed as the z at which the
                                // intersections are taken.
                                var intersectData = GetIntersectingData(lE, ld1, plan.GenLevel.Elevation);
                                if (intersectData == null)
                                { continue; }
                                oldNew[i] = intersectData.First();
                                oldNew[i + 1] = intersectData.Last();
                            }
                        }

                        //设置的路径
                        for (int i = 0; i < lines.Count; i++)
                        {
                            // Each AstirsLine is matched to its pair by building a line through
                            // its ends and comparing it, within 0.01, with the stored old line.
                            // The first match copies the new line's end points into the segment;
                            // segments with no match keep their original ends.
                            AstirsLine al = lines[i];
                            Line l = Line.CreateBound(al.Start, al.End);

                            for (int j = 0; j < oldNew.Count; j++)
                            {
                                if (oldNew[j].oldL.IsEqual(l, 0.01))
                                {
                                    Line ll = oldNew[j].newL;
                                    lines[i].Start = ll.GetEndPoint(0);
                                    lines[i].End = ll.GetEndPoint(1);
                                    break;
                                }
                            }
                        }

                        // Removes interior segments that are not joined to other segments at both
                        // ends, before the length is measured.
                        DeleteLines(ref lines);

                        // The route is kept only when strictly shorter, so among equal lengths the
                        // first safety door tried wins.
                        double l1 = MathLength(lines);
                        if (l1 < length)
                        {
                            results = lines;
                            length = l1;
                        }
                    }
                    catch (Exception ex)
                    {
                        JtException.ExceptionMessage(ex, ed.Id.ToString() + ":::" + sd.Id.ToString());
                    }
                }
                result.Add(results);
            }
            return result;
        }
        #endregion 多路径

        #endregion 新版

        #region 方法

        /// <summary>
        /// Sums the Length of every segment; an empty route sums to 0.
        /// </summary>
        private static double MathLength(List<AstirsLine> lines)
        {
            double length = 0;
            foreach (AstirsLine al in lines)
            {
                length = length + al.Length;
            }
            return length;
        }

        /// <summary>
        /// 将线段调整到符合要求的位置
        ///   1、不与边界线相交
        ///   2、不阻碍门交通
        /// </summary>
        /// <param name="paths">原始的路径的每段线</param>
        /// <param name="boundsCurvesLine">防火单元的边界线</param>
        /// <returns></returns>
        private static List<LineE> SetLineLocation(
            List<AstirsLine> paths, List<Line> boundsLine, List<FamilyInstance> winDoors)
        {
            List<LineE> resultsPath = new List<LineE>();
            // Length of each sideways probe in the model's internal length units; a boundary
            // farther than this from the probe's base point is not detected.
            double distance2D = 7.874015748031495;

            // 当前阶段不用考虑 boundsCurves 的组合情况
            // 理论上当轮廓线是封闭的时候，那么与其相交的线段应该是成对出现的
            // 那么可以思考，创建数据模型来进行约束修正凸轮廓线的线段调整的问题

            // 防火分区的轮廓线是否有两两相交，如果没有，那么当前暂不考虑优先解决
            // 门需要特殊处理
            // 获取所有的门实例范围
            List<Line> lineD = new List<Line>();
            // Each door is reduced to the line from GetWinDoorLine; a path segment crossing one of
            // these lines is treated as passing through that door.
            foreach (FamilyInstance d in winDoors)
            {
                lineD.Add(d.GetWinDoorLine());
            }

            List<ObData> obDatas = new List<ObData>();
            // 只考虑当前一层存在一个门的情况，有时候可能存在门叠在一起的情况
            foreach (AstirsLine pl in paths)
            {
                XYZ midp = pl.Midpoint;

                // 主方向的垂直方向
                XYZ dir = pl.Direction;
                // The first and last vectors from GetVertical serve as the two sideways directions
                // probed on either side of the segment.
                var list = dir.GetVertical();
                XYZ dir1 = list.First();
                XYZ dir2 = list.Last();
                // 原始线
                Line pathLine = Line.CreateBound(pl.Start, pl.End);

                ObData obData = new ObData();

                // The door test comes first: a segment crossing any door line is classified
                // InTheDoor and no wall probes are made for it. Only the first door crossed is
                // recorded.
                bool isInTheDoor = false;
                foreach (Line dL in lineD)
                {
                    if (dL.GetIntersectionPoint(pathLine, 0, false) != null)
                    {
                        obData.ObstacleType = ObstacleType.InTheDoor;
                        obData.Obstacle = new Obstacle(
                            new InTheDoorData(pathLine, dL), null, null, null);
                        isInTheDoor = true;
                        break;
                    }
                }

                // 在门的情况下无法进行判断，下一步需要半径来控制门的情况
                if (isInTheDoor == false)
                {
                    // 向两侧偏移判断
                    // 都向外扩展distance2D长度
                    Line l1 = Line.CreateBound(
                        midp, midp.GetExtendPoint(dir1, distance2D));
                    Line l2 = Line.CreateBound(
                        midp, midp.GetExtendPoint(dir2, distance2D));

                    // Probes are tried at up to five stations in turn: the midpoint, a quarter
                    // length forward, a quarter length back, the start and the end. The first
                    // station where boundaries are hit on both sides (more than one entry) makes
                    // the segment a Corridor. Example: for a segment of length 20, the middle
                    // three stations lie 5 apart.
                    List<CorridorData> c1 = ReviewSetLiner(
                        boundsLine, dir1, dir2, l1, l2, pathLine);
                    if (c1.Count > 1)
                    {
                        obData.ObstacleType = ObstacleType.Corridor;
                        obData.Obstacle = new Obstacle(
                            null, c1, null, null);
                    }
                    else
                    {
                        // 都向路径轴向往后移动四分之一
                        var l = pl.Length / 4;
                        // midp1 is a quarter of the length ahead of the midpoint along the segment
                        // direction, halfway between the midpoint and the end.
                        XYZ midp1 = midp.GetExtendPoint(dir, l);

                        // 都再向外扩展distance2D长度
                        Line l3 = Line.CreateBound(
                            midp1, midp1.GetExtendPoint(dir1, distance2D));
                        Line l4 = Line.CreateBound(
                            midp1, midp1.GetExtendPoint(dir2, distance2D));

                        List<CorridorData> c2 = ReviewSetLiner(
                            boundsLine, dir1, dir2, l3, l4, pathLine);
                        if (c2.Count > 1)
                        {
                            obData.ObstacleType = ObstacleType.Corridor;
                            obData.Obstacle = new Obstacle(
                                null, c2, null, null);
                        }
                        else
                        {
                            // 都向路径轴向往后移动四分之一
                            XYZ midp2 = midp.GetExtendPoint(dir.Negate(), l);

                            // 都再向外扩展distance2D长度
                            Line l5 = Line.CreateBound(
                                midp2, midp2.GetExtendPoint(dir1, distance2D));
                            Line l6 = Line.CreateBound(
                                midp2, midp2.GetExtendPoint(dir2, distance2D));

                            List<CorridorData> c3 = ReviewSetLiner(
                                boundsLine, dir1, dir2, l5, l6, pathLine);
                            if (c3.Count > 1)
                            {
                                obData.ObstacleType = ObstacleType.Corridor;
                                obData.Obstacle = new Obstacle(
                                    null, c3, null, null);
                            }
                            else
                            {
                                // 以pl轴的起点，构建向外的距离值
                                XYZ P0 = pl.Start;
                                Line l7 = Line.CreateBound(
                                    P0, P0.GetExtendPoint(dir1, distance2D));
                                Line l8 = Line.CreateBound(
                                    P0, P0.GetExtendPoint(dir2, distance2D));
                                List<CorridorData> c4 = ReviewSetLiner(
                                    boundsLine, dir1, dir2, l7, l8, pathLine);
                                if (c4.Count > 1)
                                {
                                    obData.ObstacleType = ObstacleType.Corridor;
                                    obData.Obstacle = new Obstacle(
                                        null, c4, null, null);
                                }
                                else
                                {
                                    // 以pl轴的终点，构建向外的距离值
                                    XYZ P1 = pl.End;
                                    Line l9 = Line.CreateBound(
                                        P1, P1.GetExtendPoint(dir1, distance2D));
                                    Line l10 = Line.CreateBound(
                                        P1, P1.GetExtendPoint(dir2, distance2D));
                                    List<CorridorData> c5 = ReviewSetLiner(
                                        boundsLine, dir1, dir2, l9, l10, pathLine);
                                    if (c5.Count > 1)
                                    {
                                        obData.ObstacleType = ObstacleType.Corridor;
                                        obData.Obstacle = new Obstacle(
                                            null, c5, null, null);
                                    }
                                    else
                                    {
                                        // No station found walls on both sides. A one-sided hit
                                        // makes the segment AwayFromTheWall, taking the first such
                                        // hit in the order end, forward quarter, back quarter,
                                        // start; the midpoint probe is not part of this fallback.
                                        if (c5.Count == 1)
                                        {
                                            obData.ObstacleType = ObstacleType.AwayFromTheWall;
                                            CorridorData cd = c5.First();
                                            obData.Obstacle = new Obstacle(
                                                null, null, null, new AwayTheWall(cd.PathLine, cd.BoundLine));
                                        }
                                        else if (c2.Count == 1)
                                        {
                                            obData.ObstacleType = ObstacleType.AwayFromTheWall;
                                            CorridorData cd = c2.First();
                                            obData.Obstacle = new Obstacle(
                                                null, null, null, new AwayTheWall(cd.PathLine, cd.BoundLine));
                                        }
                                        else if (c3.Count == 1)
                                        {
                                            obData.ObstacleType = ObstacleType.AwayFromTheWall;
                                            CorridorData cd = c3.First();
                                            obData.Obstacle = new Obstacle(
                                                null, null, null, new AwayTheWall(cd.PathLine, cd.BoundLine));
                                        }
                                        else if (c4.Count == 1)
                                        {
                                            obData.ObstacleType = ObstacleType.AwayFromTheWall;
                                            CorridorData cd = c4.First();
                                            obData.Obstacle = new Obstacle(
                                                null, null, null, new AwayTheWall(cd.PathLine, cd.BoundLine));
                                        }
                                        else
                                        {
                                            // With no wall found at any station, the segment is
                                            // kept as a pair of its own line with itself.
                                            obData.ObstacleType = ObstacleType.Null;
                                            obData.Obstacle = new Obstacle(null, null,
                                                new LineE(pathLine, pathLine), null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // One ObData is added per input segment, in path order.
                obDatas.Add(obData);
            }

            // 当前只考虑走廊日常的避障
            foreach (ObData od in obDatas)
            {
                // The four cases are separate ifs, each keyed on the single type set above, so
                // each ObData adds at most one pair.
                if (od.ObstacleType == ObstacleType.Null)
                {
                    resultsPath.Add(new LineE(od.Obstacle.LineEs.oldL, od.Obstacle.LineEs.oldL));
                }
                // 走廊的情况下需要进行判断走廊的形式
                // 如果只有一个，那么将该数据增加到总线中，并返回
                if (od.ObstacleType == ObstacleType.Corridor)
                {
                    // 可能存在只有一根的情况，还有可能存在角落的情况
                    CorridorData min = od.Obstacle.CorridorDatas.First();
                    CorridorData max = od.Obstacle.CorridorDatas.Last();
                    //轴线
                    Line path = min.PathLine;
                    // min and max are the first and last entries ReviewSetLiner returned, taken by
                    // position and not sorted by length; their boundary lines are the two corridor
                    // walls.
                    Line up = min.BoundLine;
                    Line down = max.BoundLine;

                    // Centres the segment between the two walls: T is half their spacing and p is
                    // the distance to the first wall. Example: with walls 10 apart and p = 3, T =
                    // 5, so the line moves 2 along the second entry's direction; with p = 7 it
                    // moves 2 along the first entry's direction. When p equals T exactly, a dialog
                    // is shown and no pair is recorded for this segment.
                    double d = up.GetDistance(down);
                    double T = d / 2;
                    double p = min.Length;
                    // 原始方向
                    XYZ dir = min.Direction;
                    XYZ dir1 = max.Direction;
                    if (p < T)
                    {
                        double d1 = T - p;
                        Line l1 = path.Move(dir1, d1);
                        resultsPath.Add(new LineE(path, l1));
                    }
                    else if (p > T)
                    {
                        double d1 = p - T;
                        Line l1 = path.Move(dir, d1);
                        resultsPath.Add(new LineE(path, l1));
                    }
                    else
                    {
                        TaskDialog.Show("R", "走廊线失败");
                    }
                }
                if (od.ObstacleType == ObstacleType.InTheDoor)
                {
                    InTheDoorData data = od.Obstacle.InTheDoorDatas;
                    Line basel = data.BaseLine;
                    Line doorl = data.DoorLine;
                    XYZ doorDir = doorl.Direction;
                    // W is half the door line's length, the distance from either end to its
                    // centre.
                    double W = doorl.Length / 2;
                    XYZ point = basel.GetIntersectionPoint(doorl, 0, false);
                    // This is the distance from the path to the door's first end point. Comparing
                    // it with the half width tells which way to move. If it equals the half width,
                    // the line stays where it is.
                    double d = basel.Distance(doorl.GetEndPoint(0));

                    // 门中位置为主路线的轴线
                    // 在正轴方向上必然不会越过边界线，主要因为主线产生的逻辑有问题
                    if (d > W)
                    {
                        // Example: a door line of length 4 gives W = 2. A path 3 from end 0 is
                        // moved 1 against doorDir, toward end 0. A path 1 from end 0 is moved 1
                        // along doorDir. Both land at the door's centre.
                        double H = d - W;
                        Line doorlH = basel.Move(doorDir.Negate(), H);

                        resultsPath.Add(new LineE(basel, doorlH));
                    }
                    else if (d < W)
                    {
                        // 需要偏移
                        double H = W - d;
                        Line doorlH = basel.Move(doorDir, H);
                        resultsPath.Add(new LineE(basel, doorlH));
                    }
                    else
                    {
                        resultsPath.Add(new LineE(basel, basel));
                    }
                }
                // 一般无用
                if (od.ObstacleType == ObstacleType.AwayFromTheWall)
                {
                    Line path = od.Obstacle.AwayTheWalls.pathline;
                    Line wall = od.Obstacle.AwayTheWalls.wallline;

                    // Moves the segment along the vector from ToLineVector by its distance to the
                    // wall minus the fixed 1.9685039370078738. Example: at a distance of 5 the
                    // line moves about 3.03.
                    double d = path.GetDistance(wall);

                    XYZ dir = path.ToLineVector(wall);
                    double d1 = d - 1.9685039370078738;

                    Line nL = path.Move(dir, d1);
                    resultsPath.Add(new LineE(path, nL));
                }
            }

            // Each pair holds an original segment line and its shifted version; the caller matches
            // on the original to update the path.
            return resultsPath;
        }

        /// <summary>
        /// 走廊配置线
        /// </summary>
        /// <param name="boundsLine"></param>
        /// <param name="ver1"></param>
        /// <param name="ver2"></param>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="pathLine"></param>
        /// <returns></returns>
        private static List<CorridorData> ReviewSetLiner(
            List<Line> boundsLine, XYZ ver1, XYZ ver2, Line l1, Line l2, Line pathLine)
        {
            // Collects, for the two sideways probes l1 and l2, the nearest boundary each one
            // crosses. Entries are keyed by direction through vers: the first hit for a direction
            // adds an entry, and a later hit replaces it only when its boundary is closer to
            // pathLine. With distinct directions, Count 2 means boundaries on both sides, 1 means
            // one side and 0 means none.
            List<CorridorData> results = new List<CorridorData>();
            List<XYZ> vers = new List<XYZ>();

            // 循环每条防火规划边界线，当生成的线段中出现与防火规划边界线相交的情况时
            // 或者与房间线形成绝对交点的情况时，可以认为寻找的线和房间线是一致的
            // 但还需要添加类型区分条件修复检查
            // 当前只输入所需的边界线
            foreach (Line bounLine in boundsLine)
            {
                // 当两条线存在交点的时候
                if (bounLine.GetIntersectionPoint(l1, 0, false) != null)
                {
                    // 测量两条平行线的距离 【该距离指两条线的卡位距离，非同向线段的距离】
                    double dis1 = bounLine.GetDistance(pathLine.GetLine());
                    if (JtXYZ.IsContains(ver1, vers))
                    {
                        CorridorData lineE = results.Where(
                            x => JtXYZ.IsVectorsEqual(x.Direction, ver1, true)).FirstOrDefault();
                        // Length holds the distance measured when the entry was created, so this
                        // comparison keeps the smaller distance for the direction.
                        if (lineE.Length > dis1)
                        {
                            results.Remove(lineE);
                            results.Add(new CorridorData(ver1, pathLine, bounLine, dis1));
                        }
                    }
                    else
                    { vers.Add(ver1); results.Add(new CorridorData(ver1, pathLine, bounLine, dis1)); }
                }
                if (bounLine.GetIntersectionPoint(l2, 0, false) != null)
                {
                    double dis2 = bounLine.GetDistance(pathLine.GetLine());
                    if (JtXYZ.IsContains(ver2, vers))
                    {
                        CorridorData lineE = results.Where(
                            x => JtXYZ.IsVectorsEqual(x.Direction, ver2, true)).FirstOrDefault();
                        if (lineE.Length > dis2)
                        {
                            results.Remove(lineE);
                            results.Add(new CorridorData(ver2, pathLine, bounLine, dis2));
                        }
                    }
                    else
                    { vers.Add(ver2); results.Add(new CorridorData(ver2, pathLine, bounLine, dis2)); }
                }
            }
            vers.Clear();
            return results;
        }

        /// <summary>
        /// 不能出现一个路径中的两个相邻路径为同一路径
        /// </summary>
        /// <param name="astirsLines"></param>
        private static void DeleteLines(ref List<AstirsLine> astirsLines)
        {
            // Scans interior segments only: i starts at 1 and the last index is skipped, so the
            // first and last segments are never removed. A segment survives when both its start
            // and its end coincide, within 0.001, with an end of some other segment; otherwise it
            // is removed from the caller's list in place.
            for (int i = 1; i < astirsLines.Count; i++)
            {
                if (i == astirsLines.Count - 1)
                { continue; }

                XYZ nS = astirsLines[i].Start;
                XYZ nE = astirsLines[i].End;

                bool xc1 = false;
                bool xc2 = false;
                foreach (AstirsLine line in astirsLines)
                {
                    // Segments are told apart by midpoint, so the segment itself, and any other
                    // with the same midpoint, is not counted as a neighbour.
                    if (line.Midpoint.IsEqual(astirsLines[i].Midpoint, 0.001))
                    { continue; }
                    // 需要注意的是，要考虑到不在同一直线上的情况
                    XYZ ox = line.Start;
                    XYZ oy = line.End;
                    if (nS.IsEqual(ox, 0.001) || nS.IsEqual(oy, 0.001))
                    {
                        xc1 = true;
                    }
                    if (nE.IsEqual(ox, 0.001) || nE.IsEqual(oy, 0.001))
                    {
                        xc2 = true;
                    }
                    if (xc1 && xc2)
                    {
                        break;
                    }
                }
                if (xc1 && xc2)
                { continue; }

                astirsLines.RemoveAt(i);
            }
        }

        /// <summary>
        /// 存在交点的修正
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        private static List<LineE> GetIntersectingData(LineE l1, LineE l2, double z)
        {
            // Returns null when the two original segments do not meet at z; the caller then leaves
            // both shifted lines unchanged.
            Line cl1 = l1.oldL;
            Line cl2 = l2.oldL;

            Line ncl1 = l1.newL;
            Line ncl2 = l2.newL;
            XYZ ncl1p0 = ncl1.GetEndPoint(0);
            XYZ ncl1p1 = ncl1.GetEndPoint(1);
            XYZ ncl2p0 = ncl2.GetEndPoint(0);
            XYZ ncl2p1 = ncl2.GetEndPoint(1);

            XYZ intersectionP = cl1.GetIntersectionPoint(cl2, z, false);
            if (intersectionP == null)
            { return null; }

            List<LineE> data = new List<LineE>();

            // The shifted lines are intersected with the last argument true, unlike the check on
            // the originals above, to get the point where the two new lines now meet.
            XYZ yj = ncl1.GetIntersectionPoint(ncl2, z, true);

            XYZ endP;

            // For each shifted line, the end farther from yj is kept, and the new segment runs
            // from that end to yj. Example: a shifted line from (0,0) to (10,0) with yj at (12,0)
            // keeps (0,0) and becomes (0,0)-(12,0); with yj at (8,0) it is trimmed to (0,0)-(8,0).
            if (ncl1p0.DistanceTo(yj) < ncl1p1.DistanceTo(yj))
            {
                endP = ncl1p1;
            }
            else
            {
                endP = ncl1p0;
            }

            XYZ endP1;

            if (ncl2p0.DistanceTo(yj) < ncl2p1.DistanceTo(yj))
            {
                endP1 = ncl2p1;
            }
            else
            {
                endP1 = ncl2p0;
            }
            // Each result pairs the original line with its trimmed replacement, so the caller can
            // still match it by the original.
            data.Add(new LineE(cl1, Line.CreateBound(endP, yj)));
            data.Add(new LineE(cl2, Line.CreateBound(endP1, yj)));

            return data;
        }

        /// <summary>
        /// 求两个线的交点
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        private static XYZ GettersectionPoint(Line c1, Line c2)
        {
            XYZ intersectionP = null;
            IntersectionResultArray results;
            // Returns the point only when Intersect reports Overlap with exactly one intersection
            // result; any other comparison result, or a different number of results, gives null.
            SetComparisonResult result = c1.Intersect(c2, out results);

            if (result != SetComparisonResult.Overlap)
            { return intersectionP; }

            if (results == null || results.Size != 1)
            {
                return intersectionP;
            }
            IntersectionResult iResult = results[0];
            intersectionP = iResult.XYZPoint;
            return intersectionP;
        }

        /// <summary>
        /// 获取逃生门
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        private static List<FamilyInstance> GetEvacuationDoors(Document Doc, ViewPlan viewPlan)
        {
            // Only doors visible in the given plan view are considered.
            var list_fi = new FilteredElementCollector(Doc, viewPlan.Id)
                .OfClass(typeof(FamilyInstance)).
                OfCategory(BuiltInCategory.OST_Doors).
                Cast<FamilyInstance>().ToList();

            // The 疏散门 value is compared with 是 by exact, case-sensitive string equality.
            List<FamilyInstance> evacuationDoor = list_fi.
                Where(x => !x.GetParameter("安全出口").HasValue &&
                x.GetParameter("疏散门").HasValue &&
                x.GetParameter("疏散门").AsString().Equals("是")).ToList();

            return evacuationDoor;
        }

        /// <summary>
        /// 获取安全出口
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        private static List<FamilyInstance> GetExitDoors(Document Doc, ViewPlan viewPlan)
        {
            // Safety doors are the doors of rooms named "楼梯间" that are visible in the plan. Only
            // the Room elements of the SpatialElement class are kept.
            List<Room> wlw_rooms = new FilteredElementCollector(Doc, viewPlan.Id)
                .OfClass(typeof(SpatialElement)).
                OfType<Room>().Where(x => x.GetName().Equals("楼梯间")).ToList();

            List<FamilyInstance> famlist = new List<FamilyInstance>();
            // Doors of every matching room are appended, so a door shared by two such rooms
            // appears once per room.
            foreach (Room wlw in wlw_rooms)
            {
                List<FamilyInstance> list2 = GetDoors(Doc, wlw);
                famlist.AddRange(list2);
            }
            return famlist;
        }

        /// <summary>
        /// 检查同该房间相关联的所有门
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        private static List<FamilyInstance> GetDoors(Document Doc, Room room)
        {
            List<FamilyInstance> list1 = new List<FamilyInstance>();
            ElementId roomId = room.Id;
            // Doors are collected from the plan view that GetViewPlan returns for this room, not
            // from the caller's view.
            ViewPlan view = room.GetViewPlan(Doc, null, "建筑建模");

            BuiltInCategory[] bc0 = { BuiltInCategory.OST_Doors };
            List<FamilyInstance> famlist = JtFilter.GetFilter(Doc, bc0, view.Id).Cast<FamilyInstance>().ToList();
            foreach (FamilyInstance fam in famlist)
            {
                // A door matches when either ToRoom or FromRoom is this room; the continue after
                // the first match keeps a door whose two sides are both this room from being added
                // twice.
                Element fromRoom = fam.ToRoom;

                if (fromRoom != null)
                {
                    if (fromRoom.Id.Equals(roomId))
                    {
                        list1.Add(fam);
                        continue;
                    }
                }

                Element toRoom = fam.FromRoom;

                if (toRoom != null)
                {
                    if (toRoom.Id.Equals(roomId))
                    {
                        list1.Add(fam);
                    }
                }
            }
            return list1;
        }

        /// <summary>
        /// 复制一个新的曲线，原始
        /// </summary>
        /// <param name="boundCurves"></param>
        /// <returns></returns>
        private static List<Curve> CopyCurves(List<Curve> boundCurves)
        {
            List<Curve> curves = new List<Curve>();
            foreach (Curve curve in boundCurves)
            {
                // Each curve becomes a straight bound line between its two end points, so an arc
                // is replaced by its chord.
                curves.Add(Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1)));
            }
            return curves;
        }
        #endregion 方法
    }
}
