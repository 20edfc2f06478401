using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.Calculation.Method.Elements;
using ObnoRex.Calculation.Method.Floors;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Solids
{
    /// <summary>X13: neighbours found by solids and rays, and the solids and faces they rest on.</summary>
    public class NeighbourTests
    {
        /// <summary>
        /// A 6 m × 4 m box of 200 mm walls on 1F (0: south, 1: east, 2: north, 3: west) split by a partition at
        /// x = 3 m (wall 4), a 120 mm floor under it on 1F and another on 2F (3 m up) with a 1 m × 1 m hole; a
        /// bedroom in the west half.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [6000, 0], ""end"": [6000, 4000], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [6000, 4000], ""end"": [0, 4000], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [0, 4000], ""end"": [0, 0], ""level"": ""1F"", ""height"": 3000 },
    { ""start"": [3000, 0], ""end"": [3000, 4000], ""level"": ""1F"", ""height"": 3000 } ],
  ""rooms"": [ { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [1500, 2000] } ],
  ""floors"": [
    { ""level"": ""1F"", ""outline"": [[-100, -100], [6100, -100], [6100, 4100], [-100, 4100]], ""thickness"": 120 },
    { ""level"": ""2F"", ""outline"": [[-100, -100], [6100, -100], [6100, 4100], [-100, 4100]], ""thickness"": 120,
      ""holes"": [ [[1000, 1000], [1000, 2000], [2000, 2000], [2000, 1000]] ] } ],
  ""views3d"": [ { ""name"": ""{三维}"" } ]
}";

        private static double Mm(double mm) => mm / 304.8;

        private static (Document doc, ExternalCommandData data, List<Wall> walls) Open()
        {
            UIDocument ui = TestModel.Open(Model);
            var data = new ExternalCommandData { Application = new UIApplication(ui.Document.Application) { ActiveUIDocument = ui } };
            List<Wall> walls = new FilteredElementCollector(ui.Document).OfClass(typeof(Wall)).Cast<Wall>().ToList();
            return (ui.Document, data, walls);
        }

        [Fact]
        public void NeighboursOfAWallAndWhatARayMeets()
        {
            (Document doc, ExternalCommandData data, List<Wall> walls) = Open();
            View3D view3D = new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>().Single();

            // The partition's side and end faces, pushed out by 0.05 ft, reach into the south and north walls only.
            List<Element> neighbours = walls[4].GetIntersectElement(doc, data, doc.ActiveView, typeof(Wall), 0.05, out StringBuilder message);
            Assert.Equal(0, message.Length);
            Assert.Equal(new[] { walls[0].Id, walls[2].Id }, neighbours.Select(e => e.Id).Distinct().OrderBy(id => id.IntegerValue));

            // From the bedroom's point, 500 mm up, eastwards: the partition's west face is the first wall met.
            XYZ roomPoint = new XYZ(Mm(1500), Mm(2000), 0);
            Element hit = roomPoint.GetRayFindType(doc, new[] { typeof(Wall) }, view3D, XYZ.BasisX, out XYZ nearest, out message);
            Assert.Equal(walls[4].Id, hit.Id);
            Assert.True(nearest.IsAlmostEqualTo(new XYZ(Mm(2900), Mm(2000), 0)));

            // Down from the room's point: the floor it stands on.
            Room room = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).Cast<Room>().Single();
            Floor floor = new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().First();
            Assert.Equal(floor.Id, room.GetFloor(doc, view3D, XYZ.BasisZ.Negate()).Id);
        }

        [Fact]
        public void RaysFindTheNearestElementByClassAndByCategory()
        {
            (Document doc, ExternalCommandData data, List<Wall> walls) = Open();
            View3D view3D = new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>().Single();

            // 100 mm short of the partition: by class it is met; by category hits nearer than half a foot are
            // dropped, so the east wall is the one found.
            XYZ start = new XYZ(Mm(2800), Mm(2000), 0);
            Assert.Equal(walls[4].Id, start.GetRayFindType(doc, new[] { typeof(Wall) }, view3D, XYZ.BasisX, out XYZ nearest, out StringBuilder message).Id);
            Element hit = start.GetRayFindType(doc, new[] { BuiltInCategory.OST_Walls }, view3D, XYZ.BasisX, out nearest, out message);
            Assert.Equal(walls[1].Id, hit.Id);
            Assert.True(nearest.IsAlmostEqualTo(new XYZ(Mm(5900), Mm(2000), 0)));

            // Westwards out of the building nothing is met: null, and the point falls back to (0, 0) at the input height.
            start = new XYZ(Mm(-1000), Mm(2000), 0);
            Assert.Null(start.GetRayFindType(doc, new[] { typeof(Wall) }, view3D, XYZ.BasisX.Negate(), out nearest, out message));
            Assert.True(nearest.IsAlmostEqualTo(XYZ.Zero));
        }

        [Fact]
        public void AFloorWithAHole()
        {
            (Document doc, ExternalCommandData data, List<Wall> walls) = Open();

            // The upper floor's top: the outline and the hole, whose open area is 1 m².
            Floor upper = new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Last();
            upper.GetFloorCurveLoop(out List<CurveLoop> holes, out List<CurveLoop> outlines);
            Assert.Single(outlines);
            Assert.Single(holes);
            Assert.Equal(1.0, FloorUtils.GetFloorOpenArea(doc, upper, true).Single(), 6);
        }

        [Fact]
        public void ACurvedWallsNeighboursAreFoundByItsFlatEnds()
        {
            (Document doc, ExternalCommandData data, List<Wall> walls) = Open();
            Wall curved;
            using (var transaction = new Transaction(doc, "弧墙"))
            {
                transaction.Start();
                // A half circle of radius 3 m about (3 m, 4 m), bulging north from the box's north corners.
                Arc arc = Arc.Create(new XYZ(Mm(3000), Mm(4000), 0), Mm(3000), 0, System.Math.PI, XYZ.BasisX, XYZ.BasisY);
                curved = Wall.Create(doc, arc, walls[0].LevelId, false);
                transaction.Commit();
            }

            // Its curved sides are skipped; its flat ends reach into the walls at both corners.
            List<Element> neighbours = curved.GetIntersectElement(doc, data, doc.ActiveView, typeof(Wall), 0.05, out StringBuilder message);
            Assert.Equal(0, message.Length);
            Assert.Equal(new[] { walls[1].Id, walls[2].Id, walls[3].Id }, neighbours.Select(e => e.Id).Distinct().OrderBy(id => id.IntegerValue));
        }
    }
}
