using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Core;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm
{
    /// <summary>
    /// 网格（A*）寻路：边界线按 spacing 毫米见方的格子栅格化，碰到边界线的格子不可走，
    /// 边界线围合区域以外的格子（不越过不可走格子即与地图边缘相连的格子）也不可走。
    /// 路线在格子中心之间只作横竖移动，以直段返回，各段平行于X轴或Y轴；起点、终点由其附近两格内的
    /// 可走格子接入（在地图外时取其进入地图处），路线始于起点、止于终点。
    /// 状态存于静态成员，调用不可重叠。
    /// </summary>
    public static class AstaitCore
    {
        /// <summary>
        /// 直行一格的代价
        /// </summary>
        private const int StraightCost = 10;
        /// <summary>
        /// 格子与线相碰、点与线对齐的容差（英尺）
        /// </summary>
        private const double Tolerance = 1e-6;
        /// <summary>
        /// 最短线长度（英尺），比 Revit 的最短线长度略长
        /// </summary>
        private const double ShortLength = 0.003;

        /// <summary>
        /// 8个方向的U、V步长，以 CompassDirections 为序号（0 为 NotSet）
        /// </summary>
        private static readonly int[] StepU = { 0, 0, 1, 1, 1, 0, -1, -1, -1 };
        private static readonly int[] StepV = { 0, 1, 1, 0, -1, -1, -1, 0, 1 };

        /// <summary>
        /// 当前地图（由 MapData、UpdateMapData 设置）
        /// </summary>
        private static MapDataInfo activeMap;

        /// <summary>
        /// 当前文档
        /// </summary>
        public static Document Doc { get; set; }

        #region 地图

        /// <summary>
        /// 在边界线自身的范围内栅格化，高度取第一条线的高度，只有边界线围合的区域可走，并设为当前地图。
        /// </summary>
        public static MapDataInfo MapData(List<Curve> curves, ViewPlan plan, int spacing)
        {
            List<XYZ[]> segments = GetSegments(curves);
            if (segments.Count == 0)
            {
                MapDataInfo empty = new MapDataInfo();
                UpdateMapData(empty);
                return empty;
            }
            List<XYZ> points = segments.SelectMany(x => x).ToList();
            double z = points[0].Z;
            XYZ min = new XYZ(points.Min(x => x.X), points.Min(x => x.Y), z);
            XYZ max = new XYZ(points.Max(x => x.X), points.Max(x => x.Y), z);
            return Rasterise(segments, spacing, min, max, z);
        }

        /// <summary>
        /// 在给定范围（MIN 至 MIN + WIDTH/HEIGHT）内栅格化边界线，高度取第一条线的高度（无线时取 MIN.Z），
        /// 只有边界线围合的区域可走，并设为当前地图。
        /// </summary>
        public static MapDataInfo MapData(List<Curve> curves, int spacing, BoundData boundData)
        {
            List<XYZ[]> segments = GetSegments(curves);
            double z = segments.Count > 0 ? segments[0][0].Z : boundData.MIN.Z;
            XYZ max = new XYZ(boundData.MIN.X + boundData.WIDTH, boundData.MIN.Y + boundData.HEIGHT, z);
            return Rasterise(segments, spacing, boundData.MIN, max, z);
        }

        /// <summary>
        /// 设置当前地图
        /// </summary>
        public static void UpdateMapData(MapDataInfo mapDataInfo)
        {
            activeMap = mapDataInfo;
        }

        /// <summary>
        /// 将 min 至 max 的范围逐行（先 V 后 U）划成格子：线段碰到格子（含边界）或格子在线段围合区域以外时不可走。
        /// </summary>
        private static MapDataInfo Rasterise(List<XYZ[]> segments, int spacing, XYZ min, XYZ max, double z)
        {
            double cellSize = spacing / 304.8;
            int columns = Math.Max(1, (int)Math.Ceiling((max.X - min.X) / cellSize - Tolerance));
            int rows = Math.Max(1, (int)Math.Ceiling((max.Y - min.Y) / cellSize - Tolerance));
            bool[,] blocked = new bool[columns, rows];

            foreach (XYZ[] seg in segments)
            {
                double startX = seg[0].X, startY = seg[0].Y, endX = seg[1].X, endY = seg[1].Y;
                int u0 = Clamp((int)Math.Floor((Math.Min(startX, endX) - min.X) / cellSize) - 1, columns);
                int u1 = Clamp((int)Math.Floor((Math.Max(startX, endX) - min.X) / cellSize) + 1, columns);
                int v0 = Clamp((int)Math.Floor((Math.Min(startY, endY) - min.Y) / cellSize) - 1, rows);
                int v1 = Clamp((int)Math.Floor((Math.Max(startY, endY) - min.Y) / cellSize) + 1, rows);
                for (int u = u0; u <= u1; u++)
                {
                    for (int v = v0; v <= v1; v++)
                    {
                        if (blocked[u, v])
                        {
                            continue;
                        }
                        double x0 = min.X + u * cellSize, y0 = min.Y + v * cellSize;
                        blocked[u, v] = SegmentTouchesBox(startX, startY, endX, endY,
                            x0 - Tolerance, y0 - Tolerance, x0 + cellSize + Tolerance, y0 + cellSize + Tolerance);
                    }
                }
            }

            BlockOutside(blocked);

            MapDataInfo map = new MapDataInfo();
            map.Row = rows;
            map.Column = columns;
            for (int v = 0; v < rows; v++)
            {
                for (int u = 0; u < columns; u++)
                {
                    XYZ real = new XYZ(min.X + (u + 0.5) * cellSize, min.Y + (v + 0.5) * cellSize, z);
                    map.PointGroups.Add(new PointGroup(!blocked[u, v], real, new AstairUV(u, v)));
                    if (blocked[u, v])
                    {
                        map.AstairUVs.Add(new AstairUV(u, v));
                    }
                }
            }
            UpdateMapData(map);
            return map;
        }

        /// <summary>
        /// 经可走格子（只计上下左右相邻，路线只能直行经过不可走格子的角）与地图边缘相连的可走格子设为不可走。
        /// </summary>
        private static void BlockOutside(bool[,] blocked)
        {
            int columns = blocked.GetLength(0), rows = blocked.GetLength(1);
            Queue<int[]> queue = new Queue<int[]>();
            for (int u = 0; u < columns; u++)
            {
                for (int v = 0; v < rows; v++)
                {
                    if ((u == 0 || v == 0 || u == columns - 1 || v == rows - 1) && !blocked[u, v])
                    {
                        blocked[u, v] = true;
                        queue.Enqueue(new[] { u, v });
                    }
                }
            }
            while (queue.Count > 0)
            {
                int[] cell = queue.Dequeue();
                for (int dir = 1; dir <= 8; dir += 2)
                {
                    int nu = cell[0] + StepU[dir], nv = cell[1] + StepV[dir];
                    if (nu >= 0 && nv >= 0 && nu < columns && nv < rows && !blocked[nu, nv])
                    {
                        blocked[nu, nv] = true;
                        queue.Enqueue(new[] { nu, nv });
                    }
                }
            }
        }

        private static int Clamp(int value, int count)
        {
            return Math.Max(0, Math.Min(count - 1, value));
        }

        /// <summary>
        /// 线段与闭合矩形是否有公共点（Liang-Barsky 裁剪）
        /// </summary>
        private static bool SegmentTouchesBox(double startX, double startY, double endX, double endY,
            double minX, double minY, double maxX, double maxY)
        {
            double t0 = 0, t1 = 1;
            double dx = endX - startX, dy = endY - startY;
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { startX - minX, maxX - startX, startY - minY, maxY - startY };
            for (int i = 0; i < 4; i++)
            {
                if (Math.Abs(p[i]) < 1e-12)
                {
                    if (q[i] < 0)
                    {
                        return false;
                    }
                    continue;
                }
                double t = q[i] / p[i];
                if (p[i] < 0)
                {
                    t0 = Math.Max(t0, t);
                }
                else
                {
                    t1 = Math.Min(t1, t);
                }
                if (t0 > t1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 曲线的直段：直线取两端点，其他曲线取其细分点
        /// </summary>
        private static List<XYZ[]> GetSegments(List<Curve> curves)
        {
            List<XYZ[]> segments = new List<XYZ[]>();
            if (curves == null)
            {
                return segments;
            }
            foreach (Curve curve in curves)
            {
                if (curve == null)
                {
                    continue;
                }
                IList<XYZ> points = curve is Line
                    ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) }
                    : curve.Tessellate();
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    segments.Add(new[] { points[i], points[i + 1] });
                }
            }
            return segments;
        }

        #endregion 地图

        #region 寻路

        /// <summary>
        /// 在由 boundCurves 生成的地图上由起点寻路到 oldPath 最近的可达处；endPoint 为路线接上 oldPath 的点（无路时为 null）。
        /// </summary>
        public static List<AstirsLine> Core(Document doc, ViewPlan plan, XYZ startPoint, List<Curve> oldPath,
            List<Curve> boundCurves, int unit, out XYZ endPoint, SearchType searchType)
        {
            List<XYZ> points = GetSegments(oldPath).SelectMany(x => x).ToList();
            points.Add(startPoint);
            MapDataInfo map = BuildSearchMap(boundCurves, points, unit, startPoint.Z);
            return Core(doc, startPoint, oldPath, map.PointGroups, unit, out endPoint, searchType);
        }

        /// <summary>
        /// 在给定格子上由起点寻路到 oldPath 最近的可达处；endPoint 为路线接上 oldPath 的点（无路时为 null）。
        /// </summary>
        public static List<AstirsLine> Core(Document doc, XYZ startPoint, List<Curve> oldPath,
            List<PointGroup> pointGroups, int unit, out XYZ endPoint, SearchType searchType)
        {
            endPoint = null;
            List<XYZ[]> pathSegments = GetSegments(oldPath);
            if (pathSegments.Count == 0)
            {
                return new List<AstirsLine>();
            }
            PointGroup[,] grid = GetGrid(pointGroups);
            double cellSize = unit / 304.8;
            Dictionary<PointGroup, double> starts = GetNearCells(grid, cellSize, p => p.UniteZ(startPoint.Z).DistanceTo(startPoint),
                OffMap(grid, cellSize, startPoint));
            Dictionary<PointGroup, double> targets = GetNearCells(grid, cellSize,
                p => pathSegments.Min(x => ProjectOnSegment(p, x).UniteZ(p.Z).DistanceTo(p)),
                pathSegments.SelectMany(x => x).Min(x => OffMap(grid, cellSize, x)));

            List<PointGroup> cells = Search(grid, starts, targets.Keys.ToList(), cellSize, searchType);
            if (cells == null)
            {
                return new List<AstirsLine>();
            }
            XYZ reached = cells.Last().Real;
            endPoint = pathSegments.Select(x => ProjectOnSegment(reached, x))
                .OrderBy(x => x.UniteZ(reached.Z).DistanceTo(reached)).First();
            return ToRoute(cells, startPoint, endPoint, cellSize);
        }

        /// <summary>
        /// 在由 boundCurves 生成的地图上由起点寻路到终点
        /// </summary>
        public static List<AstirsLine> Core(Document doc, ViewPlan plan, XYZ startPoint, XYZ endPoint,
            List<Curve> boundCurves, int unit, SearchType searchType)
        {
            List<XYZ> points = new List<XYZ> { startPoint, endPoint };
            MapDataInfo map = BuildSearchMap(boundCurves, points, unit, startPoint.Z);
            List<AstirsLine> lines = Core(doc, startPoint, endPoint, map.PointGroups, unit, searchType);
            // 门洞等窄处与网格错开时可能无路可走：以半格再找一次，宽度不小于一格的开口都能通过
            if (lines.Count == 0 && unit > 1)
            {
                map = BuildSearchMap(boundCurves, points, unit / 2, startPoint.Z);
                lines = Core(doc, startPoint, endPoint, map.PointGroups, unit / 2, searchType);
            }
            return lines;
        }

        /// <summary>
        /// 在给定格子上由起点寻路到终点：起点、终点由其附近的可走格子接入（所在格子不可走时取旁边的格子），
        /// 路线由起点经格子中心到终点（见 ToRoute）；无路可走时为空。
        /// </summary>
        public static List<AstirsLine> Core(Document doc, XYZ startPoint, XYZ endPoint,
            List<PointGroup> pointGroups, int unit, SearchType searchType)
        {
            PointGroup[,] grid = GetGrid(pointGroups);
            double cellSize = unit / 304.8;
            Dictionary<PointGroup, double> starts = GetNearCells(grid, cellSize, p => p.UniteZ(startPoint.Z).DistanceTo(startPoint),
                OffMap(grid, cellSize, startPoint));
            Dictionary<PointGroup, double> targets = GetNearCells(grid, cellSize, p => p.UniteZ(endPoint.Z).DistanceTo(endPoint),
                OffMap(grid, cellSize, endPoint));

            List<PointGroup> cells = Search(grid, starts, targets.Keys.ToList(), cellSize, searchType);
            return cells == null ? new List<AstirsLine>() : ToRoute(cells, startPoint, endPoint, cellSize);
        }

        /// <summary>
        /// 边界线与给定点的范围各边外扩一格、高度 z 的地图，只有边界线围合的区域可走，并设为当前地图。
        /// </summary>
        private static MapDataInfo BuildSearchMap(List<Curve> bounds, List<XYZ> points, int unit, double z)
        {
            List<XYZ[]> segments = GetSegments(bounds);
            List<XYZ> all = segments.SelectMany(x => x).Concat(points).ToList();
            double cellSize = unit / 304.8;
            XYZ min = new XYZ(all.Min(x => x.X) - cellSize, all.Min(x => x.Y) - cellSize, z);
            XYZ max = new XYZ(all.Max(x => x.X) + cellSize, all.Max(x => x.Y) + cellSize, z);
            return Rasterise(segments, unit, min, max, z);
        }

        /// <summary>
        /// 按虚拟坐标排列格子：格子属于当前地图时用其行列数，否则由最大的 U、V 得出。
        /// </summary>
        private static PointGroup[,] GetGrid(List<PointGroup> pointGroups)
        {
            int columns, rows;
            if (activeMap != null && ReferenceEquals(activeMap.PointGroups, pointGroups))
            {
                columns = activeMap.Column;
                rows = activeMap.Row;
            }
            else
            {
                columns = pointGroups.Count == 0 ? 0 : pointGroups.Max(x => x.Virtual.U) + 1;
                rows = pointGroups.Count == 0 ? 0 : pointGroups.Max(x => x.Virtual.V) + 1;
            }
            PointGroup[,] grid = new PointGroup[columns, rows];
            foreach (PointGroup pg in pointGroups)
            {
                grid[pg.Virtual.U, pg.Virtual.V] = pg;
            }
            return grid;
        }

        /// <summary>
        /// 中心到目标的距离不超过 max(d + 半格, 格宽/√2) 的可走格子及其距离，d 为最近的可走格子中心的距离；
        /// d 比目标离地图的距离 offMap 多出两格以上时为空（目标被墙或已有路线隔开）。
        /// </summary>
        private static Dictionary<PointGroup, double> GetNearCells(PointGroup[,] grid, double cellSize, Func<XYZ, double> distance,
            double offMap)
        {
            Dictionary<PointGroup, double> all = new Dictionary<PointGroup, double>();
            foreach (PointGroup pg in grid)
            {
                if (pg != null && pg.IsWalk)
                {
                    all[pg] = distance(pg.Real);
                }
            }
            if (all.Count == 0 || all.Values.Min() > offMap + 2 * cellSize + Tolerance)
            {
                return new Dictionary<PointGroup, double>();
            }
            double radius = Math.Max(all.Values.Min() + cellSize / 2, cellSize / Math.Sqrt(2)) + Tolerance;
            return all.Where(x => x.Value <= radius).ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// 点到地图范围（格子外边缘）的平面距离，在范围内为 0
        /// </summary>
        private static double OffMap(PointGroup[,] grid, double cellSize, XYZ point)
        {
            List<XYZ> centres = grid.Cast<PointGroup>().Where(x => x != null).Select(x => x.Real).ToList();
            if (centres.Count == 0)
            {
                return 0;
            }
            double dx = Math.Max(0, Math.Max(centres.Min(x => x.X) - cellSize / 2 - point.X, point.X - centres.Max(x => x.X) - cellSize / 2));
            double dy = Math.Max(0, Math.Max(centres.Min(x => x.Y) - cellSize / 2 - point.Y, point.Y - centres.Max(x => x.Y) - cellSize / 2));
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// 以（格子，进入方向）为状态的 A* 搜索，由起点格子（代价为其到起点的距离）到任一目标格子。
        /// Default：最短，其次拐弯最少；LeastInflection：拐弯最少，其次最短。无法到达时为 null。
        /// </summary>
        private static List<PointGroup> Search(PointGroup[,] grid, Dictionary<PointGroup, double> starts,
            List<PointGroup> targets, double cellSize, SearchType searchType)
        {
            if (starts.Count == 0 || targets.Count == 0)
            {
                return null;
            }
            int columns = grid.GetLength(0), rows = grid.GetLength(1);
            HashSet<long> targetKeys = new HashSet<long>(targets.Select(x => (long)x.Virtual.U * rows + x.Virtual.V));
            // Many targets (an old path) make the heuristic costly: plain Dijkstra then.
            bool useHeuristic = targets.Count <= 64;

            Func<int, int, int> heuristic = (u, v) =>
            {
                if (!useHeuristic)
                {
                    return 0;
                }
                int best = int.MaxValue;
                foreach (PointGroup t in targets)
                {
                    int du = Math.Abs(t.Virtual.U - u), dv = Math.Abs(t.Virtual.V - v);
                    best = Math.Min(best, StraightCost * (du + dv));
                }
                return best;
            };
            Func<AStarNode, long> key = n =>
            {
                long f = n.Cost + heuristic(n.Location.U, n.Location.V);
                return searchType == SearchType.LeastInflection
                    ? ((long)n.Turns << 36) + f
                    : (f << 20) + n.Turns;
            };

            Dictionary<long, long> best = new Dictionary<long, long>();
            HashSet<long> closed = new HashSet<long>();
            // 待查节点按（键，加入次序）排序，键相同时先进先出
            SortedDictionary<(long, long), AStarNode> open = new SortedDictionary<(long, long), AStarNode>();
            long sequence = 0;
            foreach (KeyValuePair<PointGroup, double> st in starts)
            {
                int cost = (int)Math.Round(st.Value / cellSize * StraightCost);
                AStarNode node = new AStarNode(st.Key.Virtual, CompassDirections.NotSet, null, cost, 0);
                long state = StateKey(node.Location.U, node.Location.V, 0, rows);
                long k = key(node);
                if (!best.ContainsKey(state) || k < best[state])
                {
                    best[state] = k;
                    open.Add((k, sequence++), node);
                }
            }

            while (open.Count > 0)
            {
                KeyValuePair<(long, long), AStarNode> first = open.First();
                open.Remove(first.Key);
                AStarNode node = first.Value;
                int u = node.Location.U, v = node.Location.V, d = (int)node.Direction;
                long state = StateKey(u, v, d, rows);
                if (!closed.Add(state))
                {
                    continue;
                }
                if (targetKeys.Contains((long)u * rows + v))
                {
                    List<PointGroup> cells = new List<PointGroup>();
                    for (AStarNode n = node; n != null; n = n.Parent)
                    {
                        cells.Add(grid[n.Location.U, n.Location.V]);
                    }
                    cells.Reverse();
                    return cells;
                }
                for (int dir = 1; dir <= 8; dir += 2)
                {
                    int nu = u + StepU[dir], nv = v + StepV[dir];
                    if (!IsWalk(grid, nu, nv))
                    {
                        continue;
                    }
                    long nextState = StateKey(nu, nv, dir, rows);
                    if (closed.Contains(nextState))
                    {
                        continue;
                    }
                    int turns = node.Turns + (d != 0 && d != dir ? 1 : 0);
                    AStarNode next = new AStarNode(grid[nu, nv].Virtual, (CompassDirections)dir, node,
                        node.Cost + StraightCost, turns);
                    long k = key(next);
                    if (!best.TryGetValue(nextState, out long known) || k < known)
                    {
                        best[nextState] = k;
                        open.Add((k, sequence++), next);
                    }
                }
            }
            return null;
        }

        private static long StateKey(int u, int v, int direction, int rows)
        {
            return ((long)u * rows + v) * 9 + direction;
        }

        private static bool IsWalk(PointGroup[,] grid, int u, int v)
        {
            return u >= 0 && v >= 0 && u < grid.GetLength(0) && v < grid.GetLength(1)
                && grid[u, v] != null && grid[u, v].IsWalk;
        }

        /// <summary>
        /// 由格子路径生成路线：各段平行于X轴或Y轴，路线始于起点、止于终点（高度取格子中心的高度）。
        /// 首段接到起点、末段接到终点（见 AttachPoint）；只有一段时该段随起点，终点由其垂足接上。
        /// </summary>
        private static List<AstirsLine> ToRoute(List<PointGroup> cells, XYZ startPoint, XYZ endPoint, double cellSize)
        {
            List<XYZ> corners = new List<XYZ> { cells[0].Real };
            for (int i = 1; i < cells.Count; i++)
            {
                bool last = i == cells.Count - 1;
                if (last || Step(cells[i - 1], cells[i]) != Step(cells[i], cells[i + 1]))
                {
                    corners.Add(cells[i].Real);
                }
            }
            double z = corners[0].Z;
            XYZ start = new XYZ(startPoint.X, startPoint.Y, z);
            XYZ end = new XYZ(endPoint.X, endPoint.Y, z);
            if (corners.Count == 1)
            {
                // 起点与终点在同一格：不在一条直线上时经过靠近格子中心的拐点
                XYZ turnA = new XYZ(start.X, end.Y, z);
                XYZ turnB = new XYZ(end.X, start.Y, z);
                XYZ turn = turnA.DistanceTo(corners[0]) <= turnB.DistanceTo(corners[0]) ? turnA : turnB;
                corners = new List<XYZ> { start, turn, end };
            }
            else
            {
                bool oneRun = corners.Count == 2;
                AttachPoint(corners, start, cellSize, true);
                corners.Reverse();
                AttachPoint(corners, end, cellSize, !oneRun);
                corners.Reverse();
            }

            List<XYZ> points = new List<XYZ>();
            foreach (XYZ corner in corners)
            {
                // 去掉过短的段（Revit 的最短线长度以下）
                if (points.Count == 0 || corner.DistanceTo(points.Last()) > ShortLength)
                {
                    points.Add(corner);
                }
            }
            List<AstirsLine> lines = new List<AstirsLine>();
            for (int i = 1; i < points.Count; i++)
            {
                AstirsLine line = new AstirsLine(points[i - 1], points[i]);
                // 同向相连的两段合为一段
                if (lines.Count > 0 && lines.Last().Direction.IsAlmostEqualTo(line.Direction))
                {
                    lines.Last().End = points[i];
                }
                else
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        /// <summary>
        /// 将路线的首段接到点上：点在首段所在直线上时首段从该点开始；允许平移且点离该直线不过半格时，
        /// 首段平移过该点（仍在其格子内，第二段随之伸缩）；否则由该点作一段垂直于首段的线接到首段所在直线上。
        /// </summary>
        private static void AttachPoint(List<XYZ> corners, XYZ point, double cellSize, bool canMove)
        {
            XYZ first = corners[0];
            XYZ direction = (corners[1] - first).Normalize();
            XYZ along = direction * (point - first).DotProduct(direction);
            XYZ across = point - first - along;
            if (across.GetLength() <= ShortLength)
            {
                corners[0] = point;
            }
            else if (canMove && across.GetLength() <= cellSize / 2 + Tolerance)
            {
                corners[1] = corners[1] + across;
                corners[0] = point;
            }
            else
            {
                corners[0] = first + along;
                corners.Insert(0, point);
            }
        }

        private static int Step(PointGroup current, PointGroup next)
        {
            return (next.Virtual.U - current.Virtual.U) * 3 + (next.Virtual.V - current.Virtual.V);
        }

        /// <summary>
        /// 线段上离点最近的点（按平面计），高度取线段在该处的高度
        /// </summary>
        private static XYZ ProjectOnSegment(XYZ point, XYZ[] segment)
        {
            XYZ start = segment[0], end = segment[1];
            double dx = end.X - start.X, dy = end.Y - start.Y;
            double lengthSquared = dx * dx + dy * dy;
            double t = lengthSquared < 1e-12 ? 0 : Math.Max(0, Math.Min(1, ((point.X - start.X) * dx + (point.Y - start.Y) * dy) / lengthSquared));
            return new XYZ(start.X + t * dx, start.Y + t * dy, start.Z + t * (end.Z - start.Z));
        }

        #endregion 寻路
    }
}
