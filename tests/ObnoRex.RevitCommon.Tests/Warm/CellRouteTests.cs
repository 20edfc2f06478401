using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity;
using Xunit;
using CellType = ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity.CellType;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>
    /// H7 floor-heating grid. The corridor 走廊 is 3900 × 3300 mm inside (100..4000 × 100..3400); pipes 600 mm apart,
    /// 450 mm from the walls give columns of 150, 6 × 600, 150 mm and rows of 150, 5 × 600, 150 mm: 7 rows (1 at the top)
    /// by 8 columns (1 at the left). A shoe cabinet 鞋柜 (600 × 400) stands in cell 2-7, a basin 洗手盆 in 4-5 and a table
    /// 餐桌 (not in the way of floor heating) in 4-3.
    /// </summary>
    public class CellRouteTests
    {
        private const double Mm = 1 / 304.8;

        private const string Model = @"{
  levels: [{name: '1F', elevation: 0}],
  views: [{name: '1F', level: '1F'}],
  walls: [{start: [0, 0], end: [4100, 0], level: '1F'}, {start: [4100, 0], end: [4100, 3500], level: '1F'},
          {start: [4100, 3500], end: [0, 3500], level: '1F'}, {start: [0, 3500], end: [0, 0], level: '1F'}],
  rooms: [{name: '走廊', level: '1F', point: [2000, 1700]}],
  symbols: [{category: 'OST_Furniture', family: '鞋柜', type: '600', parameters: {宽度: 600, 深度: 400, 高度: 1000}},
            {category: 'OST_Furniture', family: '餐桌', type: '800', parameters: {宽度: 400, 深度: 400, 高度: 750}},
            {category: 'OST_PlumbingFixtures', family: '洗手盆', type: '500', parameters: {宽度: 400, 深度: 300, 高度: 800}}],
  instances: [{category: 'OST_Furniture', family: '鞋柜', type: '600', point: [3500, 2900], level: '1F'},
              {category: 'OST_Furniture', family: '餐桌', type: '800', point: [1150, 1750], level: '1F'},
              {category: 'OST_PlumbingFixtures', family: '洗手盆', type: '500', point: [2350, 1750], level: '1F'}]
}";

        /// <summary>The corridor's grid, divided along its own outline.</summary>
        private static Dictionary<string, Cell> Grid(List<Curve> boundary = null)
        {
            Document doc = TestModel.Open(Model).Document;
            Room room = doc.Elements.OfType<Room>().Single();
            boundary = boundary ?? room.GetBoundarySegments(new SpatialElementBoundaryOptions())[0].Select(s => s.GetCurve()).ToList();
            return CellUtil.PublicRoomsCellDivide(new List<Room> { room }, boundary, new List<Room> { room }, 450 * Mm, 600 * Mm, doc.ActiveView);
        }

        private static string[] Numbers(IEnumerable<Cell> cells, CellType type) => cells.Where(c => c.CellType == type).Select(c => c.Num).ToArray();

        [Fact]
        public void TheCorridorGridMarksTheFixturesInTheWayAndTheSupplyRunsRoundTheOuterRingPastTheCabinet()
        {
            Dictionary<string, Cell> cells = Grid();

            Assert.Equal(56, cells.Count);
            Assert.True(cells["1-1"].leftUp.IsAlmostEqualTo(new XYZ(100 * Mm, 3400 * Mm, 0)));
            Assert.True(cells["1-1"].RightDown.IsAlmostEqualTo(new XYZ(250 * Mm, 3250 * Mm, 0)));
            Assert.True(cells["7-8"].RightDown.IsAlmostEqualTo(new XYZ(4000 * Mm, 100 * Mm, 0)));
            Assert.Equal(600 * Mm, cells["2-2"].RightUp.X - cells["2-2"].leftUp.X, 9);
            Assert.Equal(new[] { "2-7", "4-5" }, Numbers(cells.Values, CellType.Obstacle));

            Dictionary<string, Cell> supply = CellUtil.ToRightDirectionPath(cells, cells["1-1"], cells["1-2"], -XYZ.BasisY);

            // Down the west side, east along the bottom, up the east side, round the cabinet, back along the top.
            Assert.Equal(("1-1 2-1 3-1 4-1 5-1 6-1 7-1 7-2 7-3 7-4 7-5 7-6 7-7 7-8 6-8 5-8 4-8 3-8 3-7 3-6 2-6 1-6 1-5 1-4 1-3 1-2").Split(' '),
                supply.Keys);
            Assert.All(supply.Values, c => Assert.True(c.CellType == CellType.GoingPipe && c.CellUser == CellUser.A, c.Num));
            Assert.Equal(new[] { "1-7", "1-8", "2-8" }, new[] { "1-7", "1-8", "2-8" }.Where(n => cells[n].CellType == CellType.Available));
        }

        [Fact]
        public void AStuckWalkIsWalkedAgainFromItsStartAndThatWalkIsTheResult()
        {
            Dictionary<string, Cell> cells = Grid();
            CellUtil.ToRightDirectionPath(cells, cells["1-1"], cells["1-2"], -XYZ.BasisY);

            // The return B beside the supply finds no lane at 5-2 (the look-ahead meets the supply in row 7), tries
            // again from 2-2 and stops there too: its cells are B's, the start cell of the grid among them.
            Dictionary<string, Cell> back = CellUtil.ToRightDirectionPath(cells, cells["2-2"], cells["2-3"], -XYZ.BasisY, false);
            Assert.Equal(new[] { "2-2", "3-2", "4-2", "5-2" }, back.Keys);
            Assert.All(back.Keys, n => Assert.True(cells[n].CellType == CellType.GoingPipe && cells[n].CellUser == CellUser.B, n));

            // Heading west from 1-8 the left-first walk is stuck at once (the cabinet is ahead of its left look-ahead);
            // its retry takes the free left cell and reaches the end.
            Dictionary<string, Cell> corner = CellUtil.ToLeftDirectionPath(cells, cells["1-8"], cells["2-8"], -XYZ.BasisX);
            Assert.Equal(new[] { "1-8", "2-8" }, corner.Keys);
            Assert.All(corner.Keys, n => Assert.Equal(CellType.GoingPipe, cells[n].CellType));

            // On a fresh grid a supply from 2-2 heading east spirals in and is stuck; the retry turns right at once and
            // is stuck beside its own start, which it does not walk into again.
            cells = Grid();
            Dictionary<string, Cell> spiral = CellUtil.ToRightDirectionPath(cells, cells["2-2"], cells["6-2"], XYZ.BasisX);
            Assert.Equal(new[] { "2-2", "3-2", "3-1", "2-1" }, spiral.Keys);
            Assert.Equal(4, cells.Values.Count(c => c.CellType == CellType.GoingPipe));
        }

        [Fact]
        public void CellsWhoseCentreLiesOutsideTheOutlineAreOutOfScope()
        {
            // An L: the corridor less its north-east part beyond x = 2050 and y = 2050 (cells 1-5..3-8).
            var corners = new[] { new XYZ(100, 100, 0), new XYZ(4000, 100, 0), new XYZ(4000, 2050, 0), new XYZ(2050, 2050, 0), new XYZ(2050, 3400, 0), new XYZ(100, 3400, 0) }
                .Select(p => p * Mm).ToList();
            List<Curve> outline = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Count])).ToList();

            Dictionary<string, Cell> cells = Grid(outline);

            Assert.Equal(new[] { "1-5", "1-6", "1-7", "1-8", "2-5", "2-6", "2-7", "2-8", "3-5", "3-6", "3-7", "3-8" },
                Numbers(cells.Values, CellType.ScopeOuter));
            Assert.Equal(new[] { "4-5" }, Numbers(cells.Values, CellType.Obstacle));
        }
    }
}
