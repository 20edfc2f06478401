using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.Entity.StairsEntity;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Solids
{
    /// <summary>X9: the walking-path and landing lines of a stair.</summary>
    public class StairsTests
    {
        /// <summary>
        /// A dog-leg stair: up northwards along x = 600 (y 1500 → 4500), across the half landing (y 4500 → 5700),
        /// and back southwards along x = 1800 to the floor landing (y 300 → 1500) at the top.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""stairs"": [ { ""level"": ""1F"",
    ""runs"": [ { ""path"": [[600, 1500], [600, 4500]] }, { ""path"": [[1800, 4500], [1800, 1500]] } ],
    ""landings"": [
      { ""outline"": [[0, 4500], [2400, 4500], [2400, 5700], [0, 5700]], ""elevation"": 1500 },
      { ""outline"": [[0, 300], [2400, 300], [2400, 1500], [0, 1500]], ""elevation"": 3000 } ] } ]
}";

        private static readonly List<StairsLineType> AllTypes = new List<StairsLineType>
        {
            StairsLineType.RngLine, StairsLineType.ExtendRngLine, StairsLineType.RestingPlatformLine, StairsLineType.InterlayerPlatformLine,
        };

        private static string Show(Line line)
        {
            XYZ a = line.GetEndPoint(0), b = line.GetEndPoint(1);
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0},{1:0})-({2:0},{3:0})",
                a.X * 304.8, a.Y * 304.8, b.X * 304.8, b.Y * 304.8);
        }

        [Fact]
        public void WalkingPathsAndLandingLinesOfADogLegStair()
        {
            Document doc = TestModel.Open(Model).Document;
            Stairs stairs = new FilteredElementCollector(doc).OfClass(typeof(Stairs)).Cast<Stairs>().Single();

            // The two paths; the same drawn on to the middles of the landings (1200 deep: 600 past each end); the
            // line across the half landing the first run leads to; the line across the floor landing.
            List<Line> lines = stairs.GetPathLines(doc, null, AllTypes);
            Assert.Equal(new[]
            {
                "(600,1500)-(600,4500)", "(1800,4500)-(1800,1500)",
                "(600,900)-(600,5100)", "(1800,5100)-(1800,900)",
                "(600,5100)-(1800,5100)",
                "(600,900)-(1800,900)",
            }, lines.Select(Show));

            Dictionary<StairsLineType, List<Line>> byType = stairs.GetPathTypeLines(doc, null, AllTypes);
            Assert.Equal(lines.Select(Show), AllTypes.SelectMany(t => byType[t]).Select(Show));
        }

        [Fact]
        public void ASingleRunIsMirroredAcrossItsRoom()
        {
            // The same stair drawn with its first run only, in a stairwell of 200 mm walls 2.4 m wide: the second
            // path is the first mirrored across the room's middle (x = 1200) and run the other way.
            string model = Model.Replace(@", { ""path"": [[1800, 4500], [1800, 1500]] }", "").Replace(@"""stairs""", @"""walls"": [
    { ""start"": [0, 0], ""end"": [2400, 0], ""level"": ""1F"" }, { ""start"": [2400, 0], ""end"": [2400, 6000], ""level"": ""1F"" },
    { ""start"": [2400, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""楼梯间"", ""level"": ""1F"", ""point"": [1200, 3000] } ],
  ""stairs""");
            Document doc = TestModel.Open(model).Document;
            Stairs stairs = new FilteredElementCollector(doc).OfClass(typeof(Stairs)).Cast<Stairs>().Single();
            Room room = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).Cast<Room>().Single();
            Assert.Single(stairs.GetStairsRuns());

            List<Line> lines = stairs.GetPathLines(doc, room, AllTypes);
            Assert.Equal(new[]
            {
                "(600,1500)-(600,4500)", "(1800,4500)-(1800,1500)",
                "(600,900)-(600,5100)", "(1800,5100)-(1800,900)",
                "(600,5100)-(1800,5100)",
                "(600,900)-(1800,900)",
            }, lines.Select(Show));
        }

        [Fact]
        public void ASingleRunIsMirroredAcrossARoomWithAnArcSide()
        {
            // The stairwell's east side an arc separation line bulging out to x = 3000: the path's sideways ray meets
            // the arc there and the wall face at x = 100, so the second path is mirrored across x = 1550.
            string model = Model.Replace(@", { ""path"": [[1800, 4500], [1800, 1500]] }", "").Replace(@"""stairs""", @"""walls"": [
    { ""start"": [0, 0], ""end"": [2400, 0], ""level"": ""1F"" }, { ""start"": [2400, 6000], ""end"": [0, 6000], ""level"": ""1F"" },
    { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""separationLines"": [ { ""level"": ""1F"", ""start"": [2400, 0], ""end"": [2400, 6000], ""through"": [3000, 3000] } ],
  ""rooms"": [ { ""name"": ""楼梯间"", ""level"": ""1F"", ""point"": [1200, 3000] } ],
  ""stairs""");
            Document doc = TestModel.Open(model).Document;
            Stairs stairs = new FilteredElementCollector(doc).OfClass(typeof(Stairs)).Cast<Stairs>().Single();
            Room room = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).Cast<Room>().Single();

            List<Line> lines = stairs.GetPathLines(doc, room, AllTypes);
            Assert.Equal(new[] { "(600,1500)-(600,4500)", "(2500,4500)-(2500,1500)" }, lines.Take(2).Select(Show));
        }

        [Fact]
        public void OnAnUpperLevelTheFloorLandingAtTheStairsBaseIsLeftOutAsOnTheGroundFloor()
        {
            // The stair on 2F (3000 mm) with a third landing at its base (elevation 0, y 700 → 1500): the line across
            // the floor landing at the top is the same as on 1F.
            string model = Model.Replace(@"""level"": ""1F"",
    ""runs""", @"""level"": ""2F"",
    ""runs""").Replace(@"""landings"": [", @"""landings"": [
      { ""outline"": [[0, 700], [2400, 700], [2400, 1500], [0, 1500]], ""elevation"": 0 },");
            Document doc = TestModel.Open(model).Document;
            Stairs stairs = new FilteredElementCollector(doc).OfClass(typeof(Stairs)).Cast<Stairs>().Single();
            var floor = new List<StairsLineType> { StairsLineType.InterlayerPlatformLine };

            Assert.Equal("(600,900)-(1800,900)", Show(stairs.GetPathLines(doc, null, floor).Single()));
            Assert.Equal("(600,900)-(1800,900)", Show(stairs.GetPathTypeLines(doc, null, floor)[StairsLineType.InterlayerPlatformLine].Single()));
        }

        [Fact]
        public void AHalfLandingOnlyPastTheSecondRunGivesTheSameLines()
        {
            // The half landing narrowed to x 1200 → 2400: the first path's ray misses it, so the second path's depth is used.
            string model = Model.Replace("[[0, 4500], [2400, 4500], [2400, 5700], [0, 5700]]", "[[1200, 4500], [2400, 4500], [2400, 5700], [1200, 5700]]");
            Document doc = TestModel.Open(model).Document;
            Stairs stairs = new FilteredElementCollector(doc).OfClass(typeof(Stairs)).Cast<Stairs>().Single();
            var resting = new List<StairsLineType> { StairsLineType.RestingPlatformLine };

            Assert.Equal("(600,5100)-(1800,5100)", Show(stairs.GetPathLines(doc, null, resting).Single()));
            Assert.Equal("(600,5100)-(1800,5100)", Show(stairs.GetPathTypeLines(doc, null, resting)[StairsLineType.RestingPlatformLine].Single()));
        }

        [Fact]
        public void WithoutALandingAtTheFootThereAreNoLandingLines()
        {
            // The floor landing left out: the rays back from the paths meet no landing edge.
            string model = Model.Replace(@",
      { ""outline"": [[0, 300], [2400, 300], [2400, 1500], [0, 1500]], ""elevation"": 3000 }", "");
            Document doc = TestModel.Open(model).Document;
            Stairs stairs = new FilteredElementCollector(doc).OfClass(typeof(Stairs)).Cast<Stairs>().Single();
            Assert.Single(stairs.GetStairsLandings());

            Assert.Empty(stairs.GetPathTypeLines(doc, null, AllTypes));
            // GetPathLines takes the missing depth as 0: the floor-landing line lies across the foot of the paths.
            Assert.Equal("(600,1500)-(1800,1500)", Show(stairs.GetPathLines(doc, null, AllTypes).Last()));
        }
    }
}
