using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.Calculation.Method.Elements;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Calculation
{
    /// <summary>C1: floor and outline areas, found with temporary separation lines and rooms.</summary>
    public class FloorAreaTests
    {
        /// <summary>
        /// A 6 m × 4 m box of 200 mm walls on 1F split by a partition at x = 3 m, with a 6.2 m × 4.2 m floor under
        /// it; on 2F (3 m up) an L-shaped floor (6 m × 2 m, and 3 m × 2 m on its west half above that: 18 m²) with a
        /// 1 m × 1 m hole. The 1F plan is active.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" }, { ""name"": ""2F"", ""level"": ""2F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [6000, 0], ""end"": [6000, 4000], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [6000, 4000], ""end"": [0, 4000], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [0, 4000], ""end"": [0, 0], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [3000, 0], ""end"": [3000, 4000], ""level"": ""1F"", ""height"": 3000 } ],
  ""floors"": [
    { ""level"": ""1F"", ""outline"": [[-100, -100], [6100, -100], [6100, 4100], [-100, 4100]], ""thickness"": 120 },
    { ""level"": ""2F"", ""outline"": [[0, 0], [6000, 0], [6000, 2000], [3000, 2000], [3000, 4000], [0, 4000]], ""thickness"": 120,
      ""holes"": [ [[1000, 500], [1000, 1500], [2000, 1500], [2000, 500]] ] } ]
}";

        private static double SquareMetres(double m2) => m2 / 0.3048 / 0.3048;

        private static double Mm(double mm) => mm / 304.8;

        private static int Elements(Document doc) => new FilteredElementCollector(doc).WhereElementIsNotElementType().Count();

        [Fact]
        public void TheAreaOfAFloorOutlineAndOfItsHole()
        {
            UIDocument ui = TestModel.Open(Model);
            Document doc = ui.Document;
            Floor upper = new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Last();
            int elements = Elements(doc);

            // The L's outline pushed 100 mm out, hole ignored: 18 m² + 20 m × 0.1 m + (5 outer - 1 inner corner) × 0.01 m².
            Assert.Equal(SquareMetres(20.04), upper.GetFloorViaOffset(ui), 6);
            // It shows the floor's plan; its lines and rooms are gone (and so left the selection), only the new
            // sketch plane stays.
            Assert.Equal("2F", ui.ActiveView.Name);
            Assert.Empty(ui.Selection.GetElementIds());
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(CurveElement)));
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)));
            Assert.Equal(elements + 1, Elements(doc));

            // The hole's outline as a room: 1 m², and the model is rolled back as it was.
            upper.GetFloorCurveLoop(out List<CurveLoop> holes, out List<CurveLoop> outlines);
            Assert.Equal(SquareMetres(1), ElementUtils.CreateRoomByCurveLoop(doc, holes.Single().ToList(), (Level)doc.GetElement(upper.LevelId)), 6);
            Assert.Equal(elements + 1, Elements(doc));
        }

        [Fact]
        public void OutlinesAreMeasuredAwayFromTheWallsAndUnclosedOnesGiveNothing()
        {
            UIDocument ui = TestModel.Open(Model);
            Document doc = ui.Document;
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().First();
            var corners = new[] { new XYZ(0, 0, 0), new XYZ(Mm(6000), 0, 0), new XYZ(Mm(6000), Mm(4000), 0), new XYZ(0, Mm(4000), 0) };
            List<Curve> sides = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList();

            // The walls' axes: the whole 24 m², though the partition and the walls' faces cut it inside the model;
            // the room is tried beside the last side along X, below it (north side last) or above it (south side last).
            Assert.Equal(SquareMetres(24), ElementUtils.CreateRoomByCurveLoop(doc, sides, level), 6);
            Assert.Equal(SquareMetres(24), ElementUtils.CreateRoomByCurveLoop(doc, sides.Skip(1).Concat(sides.Take(1)).ToList(), level), 6);

            // Three sides enclose nothing: 0, and nothing is left behind.
            int elements = Elements(doc);
            Assert.Equal(0, ElementUtils.CreateRoomByCurveLoop(doc, sides.Take(3).ToList(), level));
            Assert.Equal(elements, Elements(doc));
        }

        [Fact]
        public void AFloorWithACurvedEdgeIsMeasuredToo()
        {
            UIDocument ui = TestModel.Open(Model);
            Document doc = ui.Document;
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().First();
            // 4 m × 2 m, its east side a half circle of radius 1 m.
            var outline = new List<Curve> { Line.CreateBound(new XYZ(0, 0, 0), new XYZ(Mm(4000), 0, 0)),
                Arc.Create(new XYZ(Mm(4000), 0, 0), new XYZ(Mm(4000), Mm(2000), 0), new XYZ(Mm(5000), Mm(1000), 0)),
                Line.CreateBound(new XYZ(Mm(4000), Mm(2000), 0), new XYZ(0, Mm(2000), 0)), Line.CreateBound(new XYZ(0, Mm(2000), 0), new XYZ(0, 0, 0)) };
            var profile = new CurveArray();
            outline.ForEach(profile.Append);
            Floor floor;
            using (var transaction = new Transaction(doc, "楼板"))
            {
                transaction.Start();
                floor = doc.Create.NewFloor(profile, null, level, false, XYZ.BasisZ);
                transaction.Commit();
            }

            // Pushed 100 mm out: 4.1 m × 2.2 m and a half circle of radius 1.1 m; the outline itself: 8 m² and one of 1 m.
            Assert.Equal(SquareMetres(4.1 * 2.2 + System.Math.PI * 1.1 * 1.1 / 2), floor.GetFloorViaOffset(ui), 6);
            Assert.Equal(SquareMetres(8 + System.Math.PI / 2), ElementUtils.CreateRoomByCurveLoop(doc, outline, level), 6);
        }
    }
}
