/*
 * Divides the bounding rectangle of a set of rooms into a grid of Cell objects keyed "row-column",
 * marks cells outside the boundary or under fixtures and selected furniture as unusable, and then
 * walks pipe paths through that grid. PublicRoomsCellDivide builds the grid and uses Scopes to
 * turn an edge length into strip widths. ToRightDirectionPath and ToLeftDirectionPath step cell by
 * cell from a start cell to an end cell, choosing each step through GetWalkableCell or
 * GetLeftWalkableCell and their avoidance checks. Path state lives on the shared Cell objects
 * (CellType, CellUser, WalkingDirection), so every walk changes the grid that later walks and
 * CellReduction see. The two walkers also keep their first-pass start, end and direction in static
 * fields, so only one walk may be in progress at a time.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using CellType = ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity.CellType;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp
{
    public static class CellUtil
    {

        /// <summary>
        /// Hold the direction and the cells saved through Cell.Clone from a walk's first pass, so
        /// that its retry pass can restart from them. They are set only while still null, and they
        /// are cleared to null when a walk ends, either at the end cell or stuck on its retry.
        /// </summary>
        static XYZ forwardDirectionOne = null;
        static Cell startCellOne = null;
        static Cell endCellOne = null;
        /// <summary>
        /// 公共区域切割
        /// </summary>
        /// <param name="allRooms">全部房间</param>
        /// <param name="boundaryCurves">边界</param>
        /// <param name="publicRooms">公共区域</param>
        /// <param name="pipeDistanceWall">管道距墙距离</param>
        /// <param name="pipeSpacing">管道间距</param>
        /// <param name="view">视图</param>
        /// <param name="showCells">是否显示格子</param>
        /// <returns></returns>
        public static Dictionary<string, Cell> PublicRoomsCellDivide( List<Room> allRooms, List<Curve> boundaryCurves, List<Room> publicRooms, double pipeDistanceWall, double pipeSpacing, View view, bool showCells = false)
        {
            var result = new Dictionary<string, Cell>();
            var boundCurves = RoomUtil.GetMaxBoundingBoxByRooms(allRooms,view);
            // Unless the rooms' bounding box comes back as exactly four curves, the dictionary
            // stays empty and is returned as it is.
            if (boundCurves.Count == 4)
            {
                // Needs allRooms to hold at least one room; that room's document is used for
                // drawing and for the element search.
                var doc =allRooms[0].Document;
                // curve1 serves as the top edge along X, and its lower-X end is the grid's
                // top-left corner; curve2 is the edge along Y whose length gives the row heights.
                var curve1 = boundCurves[0] as Line;
                var curve2 = boundCurves[3] as Line;
                var curve3 = boundCurves[2] as Line;
                var curve4 = boundCurves[1] as Line;
                // When showCells is set, grid lines are drawn as detail curves in the active view,
                // so a Revit transaction must be open. detailCurve11 holds copies of curve1
                // stepped down -Y by the row heights, and detailCurve22 holds copies of curve2
                // stepped along +X by the column widths.
                if (showCells)
                {
                    var detailCurve11 = new List<Line>();
                    var detailCurve22 = new List<Line>();
                    detailCurve11 = CalculationRowOrColumns(curve2, curve1, pipeSpacing, pipeDistanceWall, -XYZ.BasisY);
                    detailCurve22 = CalculationRowOrColumns(curve1, curve2, pipeSpacing, pipeDistanceWall, XYZ.BasisX);
                    var textNoteGraphicsStyle = TagHelp.GetOrCreateGraphicsStyle(doc, "AXIS_NUM");
                    foreach (var linee in detailCurve11)
                    {
                        //绘制线格
                        DetailCurve dcurve = doc.Create.NewDetailCurve(doc.ActiveView, linee);
                        dcurve.LineStyle = textNoteGraphicsStyle;
                    }
                    foreach (var linee in detailCurve22)
                    {
                        //绘制线格
                        DetailCurve dcurve = doc.Create.NewDetailCurve(doc.ActiveView, linee);
                        dcurve.LineStyle = textNoteGraphicsStyle;
                    }
                }
                // Row heights come from the length of curve2 and column widths from the length of
                // curve1. Both follow the Scopes layout, so the outermost rows and columns are the
                // wall-side strips of width pipeDistanceWall − pipeSpacing/2.
                List<double> dingdanjuli = Scopes(curve2, pipeSpacing, pipeDistanceWall);
                List<double> celiangJuli = Scopes(curve1, pipeSpacing, pipeDistanceWall);
                //画点
                var row = new XYZ();
                // `row` starts at whichever end of curve1 has the smaller X. It moves right by one
                // column width per cell, and after each row it jumps back to xyz.
                row = ( curve1.GetEndPoint(0).X < curve1.GetEndPoint(1).X) ? curve1.GetEndPoint(0) : curve1.GetEndPoint(1);
                for (int i = 0; i < dingdanjuli.Count; i++)
                {
                    var juli1 = dingdanjuli[i];

                    // xyz is computed before the column loop changes `row`, so it holds this row's
                    // left end moved down by the row height, which is where the next row starts.
                    var xyz = row + -XYZ.BasisY*juli1;
                    for (int j = 0; j < celiangJuli.Count; j++)
                    {
                        Cell cell = new Cell();

                        // Corners come from the running top-left point. The lines run left, top,
                        // right, bottom, each from one corner to the next, so Lines forms the
                        // closed outline that ShowCell and ShowCellPath draw.
                        cell.leftUp = row;
                        cell.RightUp = row + XYZ.BasisX * celiangJuli[j];
                        cell.LeftDown = cell.leftUp + -XYZ.BasisY * juli1;
                        cell.RightDown = cell.RightUp + -XYZ.BasisY * juli1;
                        // Center is the midpoint of the diagonal, and it is the point used by the
                        // boundary, obstacle and nearest-cell tests.
                        cell.Center = (cell.leftUp + cell.RightDown) / 2;
                        cell.UpCenter = (cell.leftUp + cell.RightUp) / 2;
                        cell.DownCenter = (cell.LeftDown + cell.RightDown) / 2;
                        cell.LeftCenter = (cell.leftUp + cell.LeftDown) / 2;
                        cell.RightCenter = (cell.RightUp + cell.RightDown) / 2;
                        cell.Lines = new List<Line>();
                        cell.Lines.Add(Line.CreateBound(cell.LeftDown, cell.leftUp));
                        cell.Lines.Add(Line.CreateBound(cell.leftUp, cell.RightUp));
                        cell.Lines.Add(Line.CreateBound(cell.RightUp, cell.RightDown));
                        cell.Lines.Add(Line.CreateBound(cell.RightDown, cell.LeftDown));
                        //掉头X,Y
                        cell.RowNum = i+1;
                        cell.ColumnNum = j+1;
                        cell.Num = cell.RowNum + "-" + cell.ColumnNum;

                        // Each Basis field set here names a direction that this layout opens from
                        // the cell; the others are left unset. Border cells get the directions
                        // along their border that stay inside the grid, plus the inward one. The
                        // four cells just diagonal inside the grid corners get only the two
                        // directions pointing away from their corner. All other inner cells get
                        // all four directions. Example: with 6 rows, cell 5-2 gets BasisX and
                        // BasisY.
                        if (cell.RowNum != 1 && cell.RowNum !=dingdanjuli.Count && cell.ColumnNum != 1 && cell.ColumnNum != celiangJuli.Count)
                        {
                            //内部元素
                            //只是个角落
                            bool isXiaoma = false;
                            // Row 2 is tested before the second-to-last row. In a three-row grid,
                            // where both are row 2, the top-corner settings win; likewise column 2
                            // wins over the second-to-last column in a three-column grid.
                            if (cell.RowNum == 2)
                            {
                                //第二排
                                if (cell.ColumnNum == 2)
                                {
                                    //左上marker点
                                    cell.BasisX = XYZ.BasisX;
                                    cell.BasisNegateY = -XYZ.BasisY;
                                }
                                else if (cell.ColumnNum == celiangJuli.Count - 1)
                                {
                                    //右上marker点
                                    cell.BasisNegateX = -XYZ.BasisX;
                                    cell.BasisNegateY = -XYZ.BasisY;

                                }
                                else
                                {
                                    //啥都不是只是小马哥
                                    isXiaoma = true;
                                }
                            }
                            else if (cell.RowNum == dingdanjuli.Count - 1)
                            {  //最后一排
                                if (cell.ColumnNum == 2)
                                {
                                    //左下marker点
                                    cell.BasisX = XYZ.BasisX;
                                    cell.BasisY = XYZ.BasisY;
                                }
                                else if (cell.ColumnNum == celiangJuli.Count - 1)
                                {
                                    //右下marker点
                                    cell.BasisNegateX = -XYZ.BasisX;
                                    cell.BasisY = XYZ.BasisY;
                                }
                                else
                                {
                                    //啥都不是只是小马哥
                                    isXiaoma = true;
                                }
                            }
                            else
                            {
                                isXiaoma = true;
                            }
                            if (isXiaoma)
                            {
                                //小马哥
                                cell.BasisX = XYZ.BasisX;
                                cell.BasisY = XYZ.BasisY;
                                cell.BasisNegateX = -XYZ.BasisX;
                                cell.BasisNegateY = -XYZ.BasisY;

                            }
                        }
                        else if (cell.RowNum == 1)
                        {
                            //第一排
                            cell.BasisNegateY = -XYZ.BasisY;
                            if (cell.ColumnNum == 1)
                            {
                                //在第一个
                                cell.BasisX = XYZ.BasisX;
                            }
                            else if (cell.ColumnNum == celiangJuli.Count)
                            {
                                //在最后一个
                                cell.BasisNegateX = -XYZ.BasisX;
                            }
                            else
                            {
                                //在中间
                                //旋转180
                                cell.BasisNegateX = -XYZ.BasisX;
                                cell.BasisX = XYZ.BasisX;
                            }
                        }
                        else if (cell.RowNum == dingdanjuli.Count)
                        {
                            //最后一排
                            cell.BasisY = XYZ.BasisY;
                            if (cell.ColumnNum == 1)
                            {
                                //在第一个
                                cell.BasisX = XYZ.BasisX;
                            }
                            else if (cell.ColumnNum == celiangJuli.Count)
                            {
                                //在最后一个
                                cell.BasisNegateX = -XYZ.BasisX;
                            }
                            else
                            {
                                //在中间 
                                cell.BasisNegateX = -XYZ.BasisX;
                                cell.BasisX = XYZ.BasisX;
                            }
                        }
                        else if (cell.ColumnNum == 1 && cell.RowNum != 1 && cell.RowNum != dingdanjuli.Count)
                        {
                            //第一列
                            cell.BasisY = XYZ.BasisY;
                            cell.BasisNegateY = -XYZ.BasisY;
                            cell.BasisX = XYZ.BasisX;
                        }
                        else if (cell.ColumnNum == celiangJuli.Count && cell.RowNum != 1 && cell.RowNum != dingdanjuli.Count)
                        {
                            //最后一列
                            cell.BasisY = XYZ.BasisY;
                            cell.BasisNegateY = -XYZ.BasisY;
                            cell.BasisNegateX = -XYZ.BasisX;
                        }
                        // Add throws on a duplicate key, but each (i, j) pair gives a distinct
                        // Num.
                        result.Add(cell.Num, cell);
                        row = cell.RightUp;
                    }
                    row = xyz;
                }
                //目前只是画的正常布局的
                //如何区分出来  在范围之外的
                //出口判断
                foreach (var item in result)
                {
                    var cell = item.Value;
                    // Only cells that are still Available are tested. A cell whose Center lies
                    // outside boundaryCurves becomes ScopeOuter, so a cell that only partly
                    // overlaps the boundary is kept or dropped by its centre alone.
                    if (cell.CellType == CellType.Available)
                    {
                        var isScope = JtXYZ.IsInPolygon(cell.Center, boundaryCurves, false);
                        if (!isScope)
                        {
                            cell.CellType = CellType.ScopeOuter;
                        }
                    }
                }
                // Obstacles are gathered from the elements BoundingBoxHelp finds for each public
                // room. Because && binds tighter than ||, every plumbing fixture qualifies, while
                // furniture qualifies only if its family name contains one of the three listed
                // characters.
                var fis = new List<FamilyInstance>();
                foreach (var item in publicRooms)
                {
                    var el = BoundingBoxHelp.GetBoundingBoxIntersects(item, doc, view:view);
                    foreach (var element in el)
                    {
                        if (element is FamilyInstance)
                        {
                            var instance = element as FamilyInstance;
                            if (instance.Category.Id.IntegerValue == (int)(BuiltInCategory.OST_PlumbingFixtures) ||
                                instance.Category.Id.IntegerValue == (int)(BuiltInCategory.OST_Furniture) &&
                                (instance.Symbol.FamilyName.Contains("鞋") || instance.Symbol.FamilyName.Contains("衣") ||
                                 instance.Symbol.FamilyName.Contains("柜")))
                            {
                                fis.Add(element as FamilyInstance);
                            }
                        }
                    }
                }
                // Obstacle outlines are built at the Z of the first boundary curve, and cell
                // centres are moved to that Z, so the point-in-polygon test compares points in one
                // plane. boundaryCurves must not be empty.
                var z = boundaryCurves.FirstOrDefault().GetEndPoint(0).Z;

                foreach (var item in fis)
                {
                    var cs = BoundingBoxHelp.GetBoundingBoxCurves<Curve>(item,view,z);

                    foreach (var c in result)
                    {
                        // Cells that are already ScopeOuter keep that type; only Available cells
                        // under an obstacle outline become Obstacle.
                        if (c.Value.CellType == CellType.Available)
                        {
                            if (JtXYZ.IsInPolygon(c.Value.Center.Unite_Z(z), cs, false))
                            {
                                c.Value.CellType = CellType.Obstacle;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns startCurve followed by one copy of it for each entry of Scopes(calculationLine).
        /// Each copy is shifted along calculationDirection by the running sum of the entries, so
        /// the result has one more line than there are strips. Example: strips [0, 2, 2, 0] with
        /// direction +X put the copies 0, 2, 4 and 4 units from startCurve. calculationDirection is
        /// not normalised, so its length scales every step.
        /// </summary>
        public static List<Line> CalculationRowOrColumns(Line calculationLine, Line startCurve, double pipeSpacing,
            double pipeDistanceWall, XYZ calculationDirection)
        {
            var allCurves = new List<Line>();
            var cDistanceList = Scopes(calculationLine, pipeSpacing, pipeDistanceWall);

            allCurves.Add(startCurve);
            var leftCenter = startCurve.GetEndPoint(0);
            var rightCenter = startCurve.GetEndPoint(1);
            for (int i = 0; i < cDistanceList.Count; i++)
            {
                // Both ends move by the same vector, so every copy keeps startCurve's direction
                // and length.
                leftCenter += calculationDirection * cDistanceList[i];
                rightCenter += calculationDirection * cDistanceList[i];
                Line crvLine = Line.CreateBound(leftCenter, rightCenter);
                allCurves.Add(crvLine);
            }
            return allCurves;
        }

        /// <summary>
        /// Splits the length of calculationLine into strip widths that add back up to that length.
        /// At each end there is an outer strip of pipeDistanceWall − pipeSpacing/2, then one full
        /// pipeSpacing strip. Between those come floor(rest / pipeSpacing) full strips, where rest
        /// is the length minus 2 × (pipeDistanceWall + pipeSpacing/2). Any leftover shorter than
        /// pipeSpacing becomes one strip in the middle. Example: length 11, spacing 2 and wall
        /// distance 1 give rest 7, three full strips and a leftover of 1, so [0, 2, 2, 2, 1, 2, 2,
        /// 0].
        /// </summary>
        public static List<double> Scopes(Line calculationLine, double pipeSpacing, double pipeDistanceWall)
        {
            pipeDistanceWall = pipeDistanceWall + (pipeSpacing / 2);
            var deng = calculationLine.Length;
            var result = deng - 2 * pipeDistanceWall;

            var intResult = Convert.ToInt32(Math.Floor(result / pipeSpacing));
            var doubleResut = result % pipeSpacing;
            // A remainder whose default string form uses exponent notation, such as a rounding
            // residue like 1E-12 left when rest is an exact multiple of pipeSpacing, is treated as
            // zero, so that no hairline strip is added.
            if (doubleResut.ToString().Contains("E"))
            {
                doubleResut = 0;
            }
            var lineDistanceList = new List<double>();
            double pipeDis = pipeDistanceWall - pipeSpacing;
            lineDistanceList.Add(pipeDis);

            lineDistanceList.Add(pipeSpacing);
            if (doubleResut > 0)
            {
                // An even count puts equal numbers of full strips on both sides of the leftover,
                // and an odd count puts the extra one before it. Example: length 12.5, spacing 2
                // and wall distance 1 give [0, 2, 2, 2, 0.5, 2, 2, 2, 0].
                if (intResult % 2 == 0)
                {
                    for (int i = 0; i < intResult / 2; i++)
                    {
                        lineDistanceList.Add(pipeSpacing);
                    }
                    lineDistanceList.Add(doubleResut);
                    for (int i = 0; i < intResult / 2; i++)
                    {
                        lineDistanceList.Add(pipeSpacing);
                    }
                }
                else
                {
                    for (int i = 0; i < intResult / 2 + 1; i++)
                    {
                        lineDistanceList.Add(pipeSpacing);
                    }
                    lineDistanceList.Add(doubleResut);
                    for (int i = 0; i < intResult / 2; i++)
                    {
                        lineDistanceList.Add(pipeSpacing);
                    }
                }
            }
            else
            {
                // With no leftover, the middle is just the full strips. Example: length 10,
                // spacing 2 and wall distance 1 give [0, 2, 2, 2, 2, 2, 0].
                for (int i = 0; i < intResult; i++)
                {
                    lineDistanceList.Add(pipeSpacing);
                }
            }
            lineDistanceList.Add(pipeSpacing);
            lineDistanceList.Add(pipeDis);
            return lineDistanceList;
        }

        /// <summary>
        /// Returns the cell stored under cellCode only when it is Available; a missing key or any
        /// other CellType gives null. This is the same test as IsAvailableCell without its forward
        /// option.
        /// </summary>
        public static Cell Public_IsAvailableCell(Dictionary<string, Cell> num_cellls, string cellCode)
        {
            Cell result = null;
            if (num_cellls.ContainsKey(cellCode))
            {
                result = num_cellls[cellCode];
                if (result.CellType == CellType.Available)
                {
                    //可用
                    return result;
                }
            }
            else
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Scans every cell for the Available one whose Center is nearest to xyz. If beforeCell is
        /// given, that cell itself is skipped. If a direction is also given, cells in beforeCell's
        /// row or column that lie behind it along that direction are skipped, so a moving path is
        /// not sent backward. Ties keep the first cell found, because min changes only on a
        /// strictly smaller distance. Returns null when no cell qualifies.
        /// </summary>
        public static Cell GetNearestDistanceCellByXyz(Dictionary<string, Cell> num_cellls, XYZ xyz, Cell beforeCell = null, XYZ beforeCellToCurrentCellDirection = null)
        {
            double min = Double.MaxValue;
            Cell result = null;
            foreach (var num_cell in num_cellls)
            {
                var cell = num_cell.Value;

                double cellDis = 0;
                if ((cellDis = cell.Center.DistanceTo(xyz)) < min && cell.CellType == CellType.Available)
                {

                    if (beforeCell != null)
                    {
                        if (!beforeCell.Num.Equals(cell.Num))
                        {
                            if (beforeCellToCurrentCellDirection != null)
                            {
                                //如果正在移动 那么marker点距离计算要正在走
                                if (beforeCellToCurrentCellDirection.IsNegateY() && cell.ColumnNum == beforeCell.ColumnNum && cell.RowNum < beforeCell.RowNum)
                                {
                                }
                                else if (beforeCellToCurrentCellDirection.IsY() && cell.ColumnNum == beforeCell.ColumnNum && cell.RowNum > beforeCell.RowNum)
                                {
                                }
                                else if (beforeCellToCurrentCellDirection.IsX() && cell.RowNum == beforeCell.RowNum && cell.ColumnNum < beforeCell.ColumnNum)
                                {
                                }
                                else if (beforeCellToCurrentCellDirection.IsNegateX() && cell.RowNum == beforeCell.RowNum && cell.ColumnNum > beforeCell.ColumnNum)
                                {
                                }
                                else
                                {

                                    min = cellDis;
                                    result = cell;
                                }
                                //不可以进行反方向移动


                            }
                            else
                            {
                                min = cellDis;
                                result = cell;
                            }
                        }
                        else
                        {
                            //排除掉一样

                        }

                    }
                    else
                    {
                        min = cellDis;
                        result = cell;
                    }



                }
            }

            return result;
        }

        /// <summary>
        /// Makes two passes over the Available cells not listed in usedCellNums. The first pass
        /// keeps only cells whose Center passes XYZHelp.IsVerticalLine against doorLine and takes
        /// the one nearest to xyz. If no cell passes, the second pass takes the nearest cell
        /// regardless of the door line. usedCellNums may be null, in which case that filter is
        /// skipped.
        /// </summary>
        public static Cell GetNearestDistanceCellByXyz(Dictionary<string, Cell> num_cellls, XYZ xyz, Line doorLine,List<string> usedCellNums= null)
        {
            double min = Double.MaxValue;
            Cell result = null;
            foreach (var num_cell in num_cellls)
            {
                var cell = num_cell.Value;
                double cellDis = 0;
                if ((cellDis = cell.Center.DistanceTo(xyz)) < min && cell.CellType == CellType.Available)
                {
                    if (XYZHelp.IsVerticalLine(cell.Center, doorLine))
                    {
                        if (usedCellNums != null)
                        {
                            if (usedCellNums.Contains(cell.Num))
                            {
                                // A skipped cell leaves min unchanged, so a used cell never blocks
                                // a farther free one.
                                continue;
                            }
                        }
                        min = cellDis;
                        result = cell;
                    }
                }
            }
            if (result == null)
            {
                min = Double.MaxValue;
                foreach (var num_cell in num_cellls)
                {
                    var cell = num_cell.Value;
                    double cellDis = 0;
                    if ((cellDis = cell.Center.DistanceTo(xyz)) < min && cell.CellType == CellType.Available)
                    {
                        if (usedCellNums != null)
                        {
                            if (usedCellNums.Contains(cell.Num))
                            {
                                continue;
                            }
                        }
                        min = cellDis;
                        result = cell;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// xyz is projected onto doorLine, keeping xyz's Z. The point is then moved one host-wall
        /// width along the direction DoorHelp.GetDoorDictionByRoom returns for this room and door,
        /// and the nearest Available cell to it is returned. Any exception gives null, for example
        /// when the door's host is not a Wall so that wall is null.
        /// </summary>
        public static Cell GetNewXyz(XYZ xyz, Line doorLine, FamilyInstance door, Room room, Dictionary<string, Cell> num_cellls)
        {
            Cell result = null;
            try
            {
                var doorCenter = doorLine.Project(xyz).XYZPoint.Unite_Z(xyz.Z);
                var doorDirection = DoorHelp.GetDoorDictionByRoom(room, door);
                var wall = door.Host as Wall;
                var wallWidth = wall.Width;
                var distanceLeftDoor = doorCenter + doorDirection * wallWidth;
                result = CellUtil.GetNearestDistanceCellByXyz(num_cellls, distanceLeftDoor);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Walks from startCell toward endCell one grid cell per step, preferring right turns. It
        /// returns the visited cells keyed by Num, each with WalkingDirection set to the direction
        /// it was left by. Each cell is marked GoingPipe, with CellUser A or B according to isA, as
        /// the walk reaches it, so the grid itself records the path. The walk ends on reaching
        /// endCell, compared by Num, or when no neighbour qualifies. The first time it gets stuck,
        /// its marks are undone and a retry runs with right = true; the retry's result, possibly
        /// partial, is what the method returns.
        /// </summary>
        public static Dictionary<string, Cell> ToRightDirectionPath(Dictionary<string, Cell> cells, Cell startCell, Cell endCell, XYZ forwardDirection, bool isA = true, bool right = false)
        {
            // Only the first pass records its inputs; the retry passes right = true and reads them
            // back. The direction is copied into a new XYZ.
            if (!right)
            {
                if (forwardDirectionOne == null)
                {

                    forwardDirectionOne = new XYZ(forwardDirection.X, forwardDirection.Y, forwardDirection.Z);
                }
                startCellOne = startCellOne == null ? Cell.Clone(startCell) : startCellOne;
                endCellOne = endCellOne == null ? Cell.Clone(endCell) : endCellOne;
            }
            var result = new Dictionary<string, Cell>();

            var isforward = true;
            // isforward never changes. The loop ends only through the break on reaching the end,
            // the break when the retry is stuck, or the return into the retry.
            while (isforward)
            {

                // The current cell is claimed before the search, so GetWalkableCell and its checks
                // already see it as taken.
                startCell.CellType = CellType.GoingPipe;
                startCell.CellUser = isA ? CellUser.A : CellUser.B;
                XYZ diaoXiangforward;
                var cell = GetWalkableCell(startCell, forwardDirection, cells, isA, out diaoXiangforward, right);
                if (cell == null)
                {
                    // If the walk gets stuck after at least one step, the cell where it stopped
                    // joins the path with the direction it arrived in. If it gets stuck at the
                    // very start, the path stays empty.
                    if (result.Count > 0)
                    {
                        startCell.CellUser = isA ? CellUser.A : CellUser.B;
                        startCell.WalkingDirection = forwardDirection;
                        result.Add(startCell.Num, startCell);
                    }
                    if (right == false)
                    {
                        // CellReduction sets every cell of this pass's path back to Available. A
                        // start cell that got stuck with an empty path is not in the path, so it
                        // keeps its GoingPipe mark.
                        CellReduction(result, cells);
                        // The retry starts again from the saved start, as the live cell of the grid
                        // so that it is marked as used. In it, a free right cell is taken without
                        // the avoidance check.
                        return ToRightDirectionPath(cells, cells[startCellOne.Num], endCellOne, forwardDirectionOne, isA, true);
                    }
                    else
                    {
                        // A stuck retry clears the saved fields so that the next walk records its
                        // own start.
                        forwardDirectionOne = null;
                        startCellOne = null;
                        endCellOne = null;
                        break;
                    }
                }
                else
                {
                    // The direction just chosen is stored on the cell being left, replacing
                    // whatever GetWalkableCell stored on it, and that cell joins the path before
                    // the walk moves on.
                    startCell.WalkingDirection = diaoXiangforward;
                    result.Add(startCell.Num, startCell);
                    startCell = cell;
                    forwardDirection = diaoXiangforward;
                    // On reaching endCell, it is added as the last path cell and the saved fields
                    // are cleared.
                    if (cell.Num.Equals(endCell.Num))
                    {
                        //判断冲突还是成功
                        startCell.CellType = CellType.GoingPipe;
                        if (result.Count > 0)
                        {
                            startCell.CellUser = isA ? CellUser.A : CellUser.B;
                            startCell.WalkingDirection = diaoXiangforward;
                            result.Add(startCell.Num, startCell);
                        }
                        forwardDirectionOne = null;
                        startCellOne = null;
                        endCellOne = null;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the CellType of every cell named in the given paths, looked up in allCell by key,
        /// to cellType (Available by default); each key must exist in allCell. With all set, paths
        /// are ignored and every GoingPipe cell in allCell gets cellType instead, which also
        /// catches cells claimed outside any listed path. CellUser and WalkingDirection are left as
        /// they are.
        /// </summary>
        public static void CellReduction(List<Dictionary<string, Cell>> path, Dictionary<string, Cell> allCell, CellType cellType = CellType.Available, bool all = false)
        {
            if (!all)
            {
                foreach (var item in path)
                {
                    foreach (var cellPath in item)
                    {
                        allCell[cellPath.Key].CellType = cellType;
                    }
                }
            }
            else
            {
                foreach (var allCellKvp in allCell)
                {
                    if (allCellKvp.Value.CellType == CellType.GoingPipe)
                    {
                        allCellKvp.Value.CellType = cellType;
                    }
                }
            }
        }
        /// <summary>
        /// Single-path form of the overload above, with the same rules. ToRightDirectionPath and
        /// ToLeftDirectionPath call it to undo a stuck first pass.
        /// </summary>
        public static void CellReduction(Dictionary<string, Cell> paths, Dictionary<string, Cell> allCell, CellType cellType = CellType.Available, bool all = false)
        {
            if (!all)
            {
                foreach (var cellPath in paths)
                {
                    allCell[cellPath.Key].CellType = cellType;
                }
            }
            else
            {
                foreach (var allCellKvp in allCell)
                {
                    if (allCellKvp.Value.CellType == CellType.GoingPipe)
                    {
                        allCellKvp.Value.CellType = cellType;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the next cell for a right-preferring walk. It tries, in order, the neighbour
        /// toward XYZHelp.RightDirection of forwardDirection, the neighbour straight ahead, and
        /// then the neighbour toward XYZHelp.LeftDirection, considering only Available neighbours.
        /// walkingDirection returns the direction of the chosen step; when none qualifies, both it
        /// and the returned cell are null. With right set, as on the retry pass, the right
        /// neighbour is taken without its avoidance check.
        /// </summary>
        public static Cell GetWalkableCell(Cell cell, XYZ forwardDirection, Dictionary<string, Cell> num_cellls, bool isA, out XYZ walkingDirection, bool right = false)
        {
            var right180direction = XYZHelp.RightDirection(forwardDirection);
            var right180cellCode = XYZHelp.GetCellCodeByDirection(right180direction, cell.RowNum, cell.ColumnNum);
            Cell right180 = null;
            if ((right180 = IsAvailableCell(num_cellls, right180cellCode)) != null)
            {
                //右边可移动
                if (right)
                {
                    walkingDirection = right180direction;
                    return right180;
                }
                // Without the retry flag, a right step also needs RightOrBeforeAvoidCheck to pass.
                // If it fails, the straight step is tried next.
                var isRightOrBefore = RightOrBeforeAvoidCheck(right180direction, cell, num_cellls, isA);
                if (isRightOrBefore)
                {
                    walkingDirection = right180direction;
                    cell.WalkingDirection = right180direction;
                    return right180;
                }
                else
                {

                }

            }
            //正右边如果不能移动，，预设判断左边，上边，下边，果断预设会不会撞其他路径，如果撞了，那么按B预设判断 ，也查预设检查
            //右边没有，检查前面是否预设可以移动，如果可以那么移动
            var beforecellCode = XYZHelp.GetCellCodeByDirection(forwardDirection, cell.RowNum, cell.ColumnNum);
            Cell before = null;
            if ((before = IsAvailableCell(num_cellls, beforecellCode)) != null)
            {
                // For walk A the straight-ahead check runs with forward = true, so a cell already
                // used by A still counts as open within it.
                var forwardisB = false;
                if (isA)
                {
                    forwardisB = true;
                }
                //如果左右都不行，那么只是单指肉
                var isRightOrBefore = RightOrBeforeAvoidCheck(forwardDirection, cell, num_cellls, isA, forwardisB);
                if (isRightOrBefore)
                {
                    walkingDirection = forwardDirection;
                    cell.WalkingDirection = right180direction;
                    return before;
                }
                else
                {

                }
            }
            else
            {

            }
            //左边是否可以移动，如果可以移动那么移动，如果不可以否，那就没办法
            //，，，左边如果出现了A按之前的问题来，检查下一个肉体逻辑，如果另外两侧检查没有问题，可以移动
            var left180direction = XYZHelp.LeftDirection(forwardDirection);
            var left180cellCode = XYZHelp.GetCellCodeByDirection(left180direction, cell.RowNum, cell.ColumnNum);
            Cell left180 = null;
            if ((left180 = IsAvailableCell(num_cellls, left180cellCode)) != null)
            {
                //左边是否可以移动
                if (!isA)
                {
                    if (GetNineCellsExistsA(left180, num_cellls))
                    {
                        //查找周围8块是否存在A
                        walkingDirection = left180direction;
                        return left180;
                    }
                    else
                    {

                    }
                }
                else
                {
                    walkingDirection = left180direction;
                    return left180;
                }
            }

            walkingDirection = null;
            return null;
        }

        /// <summary>
        /// Takes the neighbour S of cell toward XYZHelp.LeftDirection(forwardDirection); S must
        /// exist but need not be free. The cell one step ahead of S along forwardDirection must
        /// pass IsAvailableCell with the given forward option. For walk A that is enough. Walk B
        /// also needs the cell two steps ahead of S to be Available, checked without the forward
        /// option. A missing key anywhere along the way gives false.
        /// </summary>
        public static bool RightOrBeforeAvoidCheck(XYZ forwardDirection, Cell cell, Dictionary<string, Cell> num_cellls, bool isA, bool forward = false)
        {
            var right=XYZHelp.GetCellCodeByDirection(XYZHelp.LeftDirection(forwardDirection), cell.RowNum, cell.ColumnNum);
            if (num_cellls.ContainsKey(right))
            {
                var right_cell = num_cellls[right];
                var before=XYZHelp.GetCellCodeByDirection(forwardDirection, right_cell.RowNum, right_cell.ColumnNum);
                if (IsAvailableCell(num_cellls,before, forward) != null)
                {
                    //如果左边有单指肉
                    if (isA)
                    {
                        //如果正在往左边走找A，并且可以走通
                        return true;
                    }
                    else
                    {
                        //如果正往左边走找B
                        var lastcell = num_cellls[before];
                        var last=XYZHelp.GetCellCodeByDirection(forwardDirection, lastcell.RowNum, lastcell.ColumnNum);
                        if (IsAvailableCell(num_cellls, last) != null)
                        {
                            //如果这个点左边，左前方是否存在障碍，如果存在，朝左移动
                            return true;
                        }
                    }
                }
            }
            else
            {

            }
            return false;
        }
        /// <summary>
        /// Returns the cell under cellCode when it is Available or, with forward set, when its
        /// CellUser is A whatever its CellType. A missing key or any other case gives null.
        /// </summary>
        public static Cell IsAvailableCell(Dictionary<string, Cell> num_cellls, string cellCode, bool forward = false)
        {
            Cell result = null;
            if (num_cellls.ContainsKey(cellCode))
            {
                result = num_cellls[cellCode];
                if (result.CellType == CellType.Available || (forward && result.CellUser == CellUser.A))
                {
                    //可用
                    return result;
                }
                else
                {

                }
            }
            else
            {
                return null;
            }

            return null;
        }
        /// <summary>
        /// Turns each of the eight listed vectors, four along the axes and four diagonal, into a
        /// neighbour code through XYZHelp.GetCellCodeByDirection. It returns true on the first
        /// existing neighbour whose CellUser is A; the cell itself is not checked, and codes not in
        /// the grid are skipped. CellReduction resets only CellType, so a cell reset after a walk
        /// still carries its A user and still counts here.
        /// </summary>
        public static bool GetNineCellsExistsA(Cell cell, Dictionary<string, Cell> num_cellls)
        {
            var direction = new List<XYZ>() { XYZ.BasisY, -XYZ.BasisY, -XYZ.BasisX, XYZ.BasisX, -XYZ.BasisX + XYZ.BasisY, XYZ.BasisX + XYZ.BasisY, -XYZ.BasisX + -XYZ.BasisY, XYZ.BasisX + -XYZ.BasisY };
            foreach (var xYZ in direction)
            {
                var basisY = XYZHelp.GetCellCodeByDirection(xYZ, cell.RowNum, cell.ColumnNum);
                if (num_cellls.ContainsKey(basisY))
                {
                    if (num_cellls[basisY].CellUser == CellUser.A)
                    {
                        return true;
                    }
                }
            }
            return false;

        }


        /// <summary>
        /// Draws the four outline lines of every cell in paths as detail curves in the document's
        /// active view. They use the graphics style named styleName, fetched or created with color,
        /// which defaults to red (255, 0, 0). This changes the model, so an open transaction is
        /// needed.
        /// </summary>
        public static void ShowCellPath(Dictionary<string, Cell> paths, string styleName, Document doc, Color color = null)
        {
            color = color == null ? new Color(byte.Parse("255"), byte.Parse("0"), byte.Parse("0")) : color;
            var textNoteGraphicsStyle = TagHelp.GetOrCreateGraphicsStyle(doc, styleName, color);
            foreach (var valuePair in paths)
            {
                var cell = valuePair.Value;
                var dc = cell.Lines.CreateDetailCurves(doc, doc.ActiveView, textNoteGraphicsStyle);
            }
        }
        /// <summary>
        /// Single-cell form of ShowCellPath as an extension on Cell, with the same style, colour
        /// default and transaction requirement.
        /// </summary>
        public static void ShowCell(this Cell cell, string styleName, Document doc, Color color = null)
        {
            color = color == null ? new Color(byte.Parse("255"), byte.Parse("0"), byte.Parse("0")) : color;
            var textNoteGraphicsStyle = TagHelp.GetOrCreateGraphicsStyle(doc, styleName, color);
            var dc = cell.Lines.CreateDetailCurves(doc, doc.ActiveView, textNoteGraphicsStyle);
        }
        /// <summary>
        /// 计算公共区域中政临空间的最小间距
        /// </summary>
        /// <param name="publicRoom"></param>
        /// <returns></returns>
        public static double MinCellLenCalculation(this List<Room> publicRoom)
        {
            var result = double.MaxValue;   //公共间先布置 切分格子 取最小格子长度做计算依据

            foreach (var publicZlRoom in publicRoom.Where(x=>x.IsZl()))
            {

                //政临空间的波纹管布线长度最小值
                var   maxCurveLength = publicZlRoom.GetZlMaxCurveSpacing();
                if (maxCurveLength < result)
                {
                    result = maxCurveLength;
                }
            }

            return (result != Double.MaxValue) ? result : 0;
        }

        /// <summary>
        /// Returns the spacing between the two ModelLines with the greatest total length on the
        /// room boundary, or 0. That largest total is compared with the longest merged straight run
        /// of the room's first curve loop. Only if it reaches 30% of that run are the two lines
        /// passed to CurveRelationUtil.GetDirectionByParallelDoubleLine for the spacing. Example: a
        /// longest run of 10 and a largest ModelLine total of 4 give 40% and a spacing; a total of
        /// 2.5 gives 25% and 0.
        /// </summary>
        public static double GetZlMaxCurveSpacing(this Room room)
        {
            // Only the first loop from GetCurve is used, with each curve cast to Line. Merging
            // collinear pieces makes a side split into several segments count as one run.
            var curves = room.GetCurve()[0].ConvertAll(x => x as Line);
            var mergeCollinearCurves = curves.MergeCollinear();
            var mergeMaxCurveLength = mergeCollinearCurves.Max(x => x.Length);
            var dictionary = new Dictionary<ElementId, double>();
            var doc = room.Document;
            foreach (var boundarySegmentItems in room.GetBoundarySegments(new SpatialElementBoundaryOptions()))
            {
                foreach (var boundarySegment in boundarySegmentItems)
                {
                    ModelLine line = null;
                    // Segments whose element is not a ModelLine are left out. A ModelLine that
                    // appears in several segments has their lengths added together.
                    if (boundarySegment.ElementId != null && (line = doc.GetElement(boundarySegment.ElementId) as ModelLine) != null)
                    {
                        if (dictionary.ContainsKey(boundarySegment.ElementId))
                        {
                            dictionary[boundarySegment.ElementId] += boundarySegment.GetCurve().Length;
                        }
                        else
                        {
                            dictionary.Add(boundarySegment.ElementId, boundarySegment.GetCurve().Length);
                        }
                    }
                }
            }
            // Sorting in descending order makes the first two entries the ModelLines with the
            // longest totals. disparity takes the first entry, which is the largest total.
            dictionary = dictionary.OrderByDescending(x => x.Value).ToDictionary(o => o.Key, o => o.Value);
            var start = default(ElementId);
            var end = default(ElementId);
            var disparity = 0.0;
            var control = 0;
            foreach (var dictionaryItem in dictionary)
            {
                if (control == 2)
                {
                    break;
                }
                if (disparity == 0)
                {
                    disparity = dictionaryItem.Value;
                }
                if (start == default(ElementId))
                {
                    start = dictionaryItem.Key;
                }
                else if (end == default(ElementId))
                {
                    end = dictionaryItem.Key;
                }
                control++;
            }
            // Fewer than two qualifying ModelLines, or a largest total of 0, gives 0.
            if (start != default(ElementId) && end != default(ElementId) && disparity != 0)
            {
                var percentage = disparity / mergeMaxCurveLength * 100;
                if (percentage >= 30)
                {
                    var startLine = doc.GetElement(start) as ModelLine;
                    var endLine = doc.GetElement(end) as ModelLine;
                    var startC = startLine.GetCurve().GetLine();
                    var endC = endLine.GetCurve().GetLine();
                    CurveRelationUtil.GetDirectionByParallelDoubleLine(startC, endC, out var spacing);
                    return spacing;
                }
            }
            return 0;
        }


        /// <summary>
        /// Mirror of ToRightDirectionPath that prefers left turns. As there, a stuck first pass is
        /// set back and the retry, from the saved start, gives the result.
        /// </summary>
        public static Dictionary<string, Cell> ToLeftDirectionPath(Dictionary<string, Cell> cells, Cell startCell, Cell endCell, XYZ forwardDirection, bool isA = true, bool left = false)
        {
            // The saved fields are the same statics that ToRightDirectionPath uses, so a left walk
            // and a right walk must not be in progress at the same time.
            if (!left)
            {
                if (forwardDirectionOne == null)
                {

                    forwardDirectionOne = new XYZ(forwardDirection.X, forwardDirection.Y, forwardDirection.Z);
                }
                startCellOne = startCellOne == null ? Cell.Clone(startCell) : startCellOne;
                endCellOne = endCellOne == null ? Cell.Clone(endCell) : endCellOne;
            }
            var result = new Dictionary<string, Cell>();

            var isforward = true;
            while (isforward)
            {

                startCell.CellType = CellType.GoingPipe;
                startCell.CellUser = isA ? CellUser.A : CellUser.B;
                XYZ diaoXiangforward;
                var cell = GetLeftWalkableCell(startCell, forwardDirection, cells, isA, out diaoXiangforward, left);
                if (cell == null)
                {
                    if (result.Count > 0)
                    {
                        startCell.CellUser = isA ? CellUser.A : CellUser.B;
                        startCell.WalkingDirection = forwardDirection;
                        result.Add(startCell.Num, startCell);
                    }
                    // On the first pass, a stuck walk undoes its marks and retries with left =
                    // true. In that retry, GetLeftWalkableCell takes a free left neighbour without
                    // LeftOrBeforeAvoidCheck. A stuck retry falls through to clear the saved
                    // fields.
                    if (left == false)
                    {
                        CellReduction(result, cells);
                        return ToLeftDirectionPath(cells, cells[startCellOne.Num], endCellOne, forwardDirectionOne, isA, true);
                    }
                    forwardDirectionOne = null;
                    startCellOne = null;
                    endCellOne = null;
                    break;
                }
                else
                {
                    startCell.WalkingDirection = diaoXiangforward;
                    result.Add(startCell.Num, startCell);
                    startCell = cell;
                    forwardDirection = diaoXiangforward;
                    if (cell.Num.Equals(endCell.Num))
                    {
                        //判断冲突还是成功
                        startCell.CellType = CellType.GoingPipe;
                        if (result.Count > 0)
                        {
                            startCell.CellUser = isA ? CellUser.A : CellUser.B;
                            startCell.WalkingDirection = diaoXiangforward;
                            result.Add(startCell.Num, startCell);
                        }
                        forwardDirectionOne = null;
                        startCellOne = null;
                        endCellOne = null;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Works like GetWalkableCell with the sides swapped. It tries the neighbour toward
        /// XYZHelp.LeftDirection, then straight ahead, then toward XYZHelp.RightDirection, using
        /// LeftOrBeforeAvoidCheck. The flag named right marks the retry pass and skips the check on
        /// the left step only. A straight step stores forwardDirection on the current cell.
        /// </summary>
        public static Cell GetLeftWalkableCell(Cell cell, XYZ forwardDirection, Dictionary<string, Cell> num_cellls, bool isA, out XYZ walkingDirection, bool right = false)
        {
            var left180direction = XYZHelp.LeftDirection(forwardDirection);
            var left180cellCode = XYZHelp.GetCellCodeByDirection(left180direction, cell.RowNum, cell.ColumnNum);
            Cell left180 = null;
            if ((left180 = IsAvailableCell(num_cellls, left180cellCode)) != null)
            {
                //左边可移动
                if (right)
                {
                    walkingDirection = left180direction;
                    return left180;
                }
                var isRightOrBefore = LeftOrBeforeAvoidCheck(left180direction, cell, num_cellls, isA);
                if (isRightOrBefore)
                {
                    walkingDirection = left180direction;
                    cell.WalkingDirection = left180direction;
                    return left180;
                }
                else
                {

                }

            }
            //正左边如果不能移动，检查前面是否预设可以移动，如果可以那么移动
            var beforecellCode = XYZHelp.GetCellCodeByDirection(forwardDirection, cell.RowNum, cell.ColumnNum);
            Cell before = null;
            if ((before = IsAvailableCell(num_cellls, beforecellCode)) != null)
            {
                var forwardisB = false;
                if (isA)
                {
                    forwardisB = true;
                }
                //如果左右都不行，那么只是单指肉
                var isRightOrBefore = LeftOrBeforeAvoidCheck(forwardDirection, cell, num_cellls, isA, forwardisB);
                if (isRightOrBefore)
                {
                    walkingDirection = forwardDirection;
                    cell.WalkingDirection = forwardDirection;
                    return before;
                }
                else
                {

                }
            }
            else
            {

            }
            //右边是否可以移动，如果可以移动那么移动，如果不可以否，那就没办法
            var Right180direction = XYZHelp.RightDirection(forwardDirection);
            var Right180cellCode = XYZHelp.GetCellCodeByDirection(Right180direction, cell.RowNum, cell.ColumnNum);
            Cell right180 = null;
            if ((right180 = IsAvailableCell(num_cellls, Right180cellCode)) != null)
            {
                //右边是否可以移动
                if (!isA)
                {
                    if (GetNineCellsExistsA(right180, num_cellls))
                    {
                        //查找周围8块是否存在A
                        walkingDirection = Right180direction;
                        return right180;
                    }
                    else
                    {

                    }
                }
                else
                {
                    walkingDirection = Right180direction;
                    return right180;
                }
            }

            walkingDirection = null;
            return null;
        }
        /// <summary>
        /// Same test as RightOrBeforeAvoidCheck, with the side neighbour taken toward
        /// XYZHelp.RightDirection(forwardDirection). The cell one step ahead of it must pass
        /// IsAvailableCell with the forward option, and for walk B the cell two steps ahead must
        /// also be Available.
        /// </summary>
        public static bool LeftOrBeforeAvoidCheck(XYZ forwardDirection, Cell cell, Dictionary<string, Cell> num_cellls, bool isA, bool forward = false)
        {
            var left = XYZHelp.GetCellCodeByDirection(XYZHelp.RightDirection(forwardDirection), cell.RowNum, cell.ColumnNum);
            if (num_cellls.ContainsKey(left))
            {
                var left_cell = num_cellls[left];
                var before = XYZHelp.GetCellCodeByDirection(forwardDirection, left_cell.RowNum, left_cell.ColumnNum);
                if (IsAvailableCell(num_cellls, before, forward) != null)
                {
                    //如果右边有单指肉
                    if (isA)
                    {
                        //如果正在往右边走找A，并且可以走通
                        return true;
                    }
                    else
                    {
                        //如果正往右边走找B
                        var lastcell = num_cellls[before];
                        var last = XYZHelp.GetCellCodeByDirection(forwardDirection, lastcell.RowNum, lastcell.ColumnNum);
                        if (IsAvailableCell(num_cellls, last) != null)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {

            }
            return false;
        }
    }
}
