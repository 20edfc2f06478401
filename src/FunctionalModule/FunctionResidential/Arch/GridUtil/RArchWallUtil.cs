/*
 * Finds the grid line nearest a wall and gives a wall a wall type that keeps only one structural
 * layer. GetGridByWall checks grids against the lines from the wall's GetBoundingBoxLines and
 * keeps those that intersect them. If the caller passes no grids, it takes the grids in the wall's
 * plan view whose direction matches the wall. It then returns the grid whose projection of the
 * wall line's GetEvaluate point lies closest to that point. CleanupPractices runs in its own
 * transaction, so it must not be called while another transaction on the document is open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.GridUtil
{
    public static class RArchWallUtil
    {
        /// <summary>
        ///  获取墙体范围内轴网
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="Doc"></param>
        /// <param name="wall"></param>
        /// <param name="grids">预存轴网,没有预存则从Doc获取</param>
        /// <returns></returns>
        public static Grid GetGridByWall(ExternalCommandData commandData, Document Doc, Wall wall, List<Grid> grids = null)
        {
            //获取墙体范围内轴网
            List<Grid> gridList = new List<Grid>();
            //获取墙体方向
            XYZ wallV = wall.GetCurve().GetLine().Direction.GetNormal();
            //获取当前楼层平面视图
            ViewPlan viewPlan = wall.GetViewPlan(Doc, null, "建筑出图");

            var roomBounding = wall.GetBoundingBoxLines(commandData, Doc);
            // Only grids collected here are checked against the wall direction; a caller-supplied
            // list is used as given, without that parallel check.
            if (grids == null)
            {
                grids = JtFilter.GetElementsByClassAndCategory<Grid>(Doc, BuiltInCategory.OST_Grids, viewPlan.Id)
                                  .Where(x => x.Curve.GetLine().Direction.GetNormal().IsVectorsEqual(wallV, false)).ToList();
            }
            // A grid is added once for every bounding line it crosses, so gridList can hold the
            // same grid several times; the id check below removes repeats.
            foreach (Grid grid in grids)
            {
                foreach (Line line in roomBounding)
                {
                    XYZ interpoint = line.GetInterPoint(grid.Curve.GetLine());
                    if (interpoint != null)
                    {
                        gridList.Add(grid);
                    }
                }
            }
            Dictionary<Grid, XYZ> gridXYZ = new Dictionary<Grid, XYZ>();
            // Dictionary.Add throws on a key that is already present, so repeated grids are
            // skipped by integer id before they are added.
            List<int> useGrid = new List<int>();
            XYZ centerPoint = wall.GetCurve().GetLine().GetEvaluate();
            foreach (Grid grid in gridList)
            {
                XYZ point = centerPoint.GetProject(grid.Curve.GetLine());
                if (!useGrid.Contains(grid.Id.IntegerValue))
                {
                    gridXYZ.Add(grid, point);
                    useGrid.Add(grid.Id.IntegerValue);
                }
            }
            // Sorting by the distance from the centre point to its projection on each grid puts
            // the nearest grid first; with no intersecting grid the method returns null.
            gridXYZ = gridXYZ.OrderBy(x => x.Value.DistanceTo(centerPoint)).ToDictionary(x => x.Key, y => y.Value);
            return gridXYZ.Count > 0 ? gridXYZ.First().Key : null;
        }

        /// <summary>
        /// 删除墙体做法，保证每一道墙体均创建了一个做法，而不共享
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static WallType CleanupPractices(Wall wall, Document Doc)
        {
            WallType wallType = null;

            using (Transaction trans = new Transaction(Doc, "删除做法"))
            {
                trans.Start();
                trans.HandleError();
                WallType wallType1 = wall.WallType;
                // The width of the first Structure layer is converted from feet to millimetres at
                // 304.8 mm per foot, e.g. 0.65617 ft gives about 200 mm; First throws if the type
                // has no Structure layer.
                double wallWidth = wallType1.GetCompoundStructure().GetLayers().Where(x => x.Function == MaterialFunctionAssignment.Structure).First().Width * 304.8;
                string wName = "删除做法 - " + wallWidth.ToString() + "mm";
                //创建新的WallType添加到当前链接文件中
                WallType type = null;
                // An existing wall type whose name contains wName is reused, so walls with the
                // same structural width end up sharing one type.
                List<WallType> wTs = (from x in new FilteredElementCollector(Doc)
                                                .OfCategory(BuiltInCategory.OST_Walls)
                                                .OfClass(typeof(WallType)).Cast<WallType>()
                                      where x.Name.Contains(wName)
                                      select x).ToList();
                if (wTs.Count > 0)
                {
                    type = wTs.First();
                }
                else
                {
                    // The duplicated type gets a layer list that holds only the structural layer,
                    // with its width converted back to feet.
                    type = wallType1.Duplicate(wName) as WallType;
                    var compStruc = type.GetCompoundStructure();
                    foreach (CompoundStructureLayer stl in compStruc.GetLayers())
                    {
                        if (stl.Function == MaterialFunctionAssignment.Structure)
                        {
                            stl.Width = wallWidth / 304.8;
                            compStruc.SetLayers(new List<CompoundStructureLayer>() { stl });

                            break;
                        }
                    }
                    type.SetCompoundStructure(compStruc);
                }
                wallType = type;
                // The wall is switched to the new or reused type inside the same transaction, and
                // the change is kept only when Commit runs.
                wall.WallType = type;
                trans.Commit();
            }

            return wallType;
        }
    }
}
