using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.Calculation.Method.Elements;
using ObnoRex.Calculation.Method.Rooms;
using ObnoRex.Calculation.Method.UnitConvertUtil;
using ObnoRex.Calculation.Method.View;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Calculation
{
    /// <summary>C2: neighbours by bounding box, a room's walls, a level's plan by its title, and unit conversion.</summary>
    public class QueryTests
    {
        private static List<Wall> Walls(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();

        private static Room RoomNamed(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).Cast<Room>().Single(r => r.Name.StartsWith(name));

        [Fact]
        public void NeighboursWallsPlansAndUnitsOfTheExampleApartment()
        {
            // example/apartment.json: a 9 m × 6 m box of 200 mm walls (0-3), a 100 mm partition at x = 4.5 m (4) and
            // one at y = 3 m east of it (5); 客厅 west, 卧室 south-east, 厨房 north-east.
            Document doc = TestModel.OpenExample().Document;
            List<Wall> walls = Walls(doc);

            // The walls whose boxes meet the east partition's: the partition at x = 4.5 m and the east wall.
            Assert.Equal(new[] { walls[1].Id, walls[4].Id }, walls[5].GetIntersectElements(BuiltInCategory.OST_Walls).Select(e => e.Id));

            // The kitchen's walls: north, east, both partitions.
            Room kitchen = RoomNamed(doc, "厨房");
            Assert.Equal(new[] { walls[1].Id, walls[2].Id, walls[4].Id, walls[5].Id }, kitchen.GetRoomWalls(doc).Select(w => w.Id).OrderBy(id => id.IntegerValue));

            // The plan of 1F by a word of its title.
            Level first = (Level)doc.GetElement(walls[0].LevelId);
            Assert.Equal("1F 建筑建模", first.GetViewPlanByLevel(doc, "建筑").Name);

            // Feet to metres and millimetres and back; the kitchen, 4.35 m × 2.85 m inside the faces, 3 m high.
            Assert.Equal(9, ((LocationCurve)walls[0].Location).Curve.Length.FootToMeters(), 9);
            double height = walls[0].LookupParameter("无连接高度").AsDouble();
            Assert.Equal(3000, height.FootToMillMeters(), 9);
            Assert.Equal(height, 3000.0.MillMetersToFoot(), 12);
            Assert.Equal(4.35 * 2.85, kitchen.Area.FeetToMetersArea(), 9);
            Assert.Equal(4.35 * 2.85 * 3, (kitchen.Area * height).FeetToMetersCubic(), 9);
        }

        /// <summary>
        /// A 6 m × 4 m box of 200 mm walls on 1F (0: south, 1: east, 2: north, 3: west) split by a separation line at
        /// x = 3 m, a free-standing 1 m wall (4) in the east half; a room in each half. Plans of 1F and 2F and a
        /// ceiling plan of 1F.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F 平面"", ""level"": ""1F"" }, { ""name"": ""1F 天花"", ""level"": ""1F"", ""type"": ""CeilingPlan"" },
    { ""name"": ""2F 平面"", ""level"": ""2F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" },
    { ""start"": [6000, 0], ""end"": [6000, 4000], ""level"": ""1F"" },
    { ""start"": [6000, 4000], ""end"": [0, 4000], ""level"": ""1F"" },
    { ""start"": [0, 4000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [4000, 2000], ""end"": [5000, 2000], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""西"", ""level"": ""1F"", ""point"": [1500, 2000] }, { ""name"": ""东"", ""level"": ""1F"", ""point"": [4500, 1000] } ],
  ""separationLines"": [ { ""level"": ""1F"", ""start"": [3000, 0], ""end"": [3000, 4000] } ]
}";

        [Fact]
        public void SeparationLinesAreNotWallsAndPlansAreFoundByTheirTitle()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Wall> walls = Walls(doc);

            // Bounded by the separation line on the west: the outer walls only, then the free-standing wall's loop.
            List<Wall> east = RoomNamed(doc, "东").GetRoomWalls(doc);
            Assert.DoesNotContain(null, east);
            Assert.Equal(new[] { walls[0].Id, walls[1].Id, walls[2].Id, walls[4].Id }, east.Select(w => w.Id).Distinct().OrderBy(id => id.IntegerValue));

            // By boxes only: the south wall meets the east and west walls, and itself when asked to keep it; the
            // free-standing wall meets none.
            Assert.Equal(new[] { walls[0].Id, walls[1].Id, walls[3].Id }, walls[0].GetIntersectElements(BuiltInCategory.OST_Walls, true).Select(e => e.Id).OrderBy(id => id.IntegerValue));
            Assert.True(walls[0].JudgmentElementIntersect(walls[1]));
            Assert.False(walls[4].JudgmentElementIntersect(walls[0]));

            // The title names the plan's kind (楼层平面: ...); ceiling plans and other levels' plans are never found,
            // and the match is case-sensitive.
            Level first = (Level)doc.GetElement(walls[0].LevelId);
            Assert.Equal("1F 平面", first.GetViewPlanByLevel(doc, "楼层平面").Name);
            Assert.Null(first.GetViewPlanByLevel(doc, "天花"));
            Assert.Null(first.GetViewPlanByLevel(doc, "2F"));
            Assert.Null(first.GetViewPlanByLevel(doc, "1f"));
        }
    }
}
