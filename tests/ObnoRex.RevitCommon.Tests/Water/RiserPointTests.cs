using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.TubeWellPipes;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Water
{
    /// <summary>
    /// W1: the riser points in a shaft. The shaft 水井 (mm): 1800 by 1200 inside 200 mm walls (faces at x 100..1900,
    /// y 100..1300), its door in the south wall at (1000, 0). The project has the galvanised steel pipe type (a DN70
    /// pipe is 76 mm outside) and the zone-4 supply system the riser size is measured with.
    /// </summary>
    public class RiserPointTests
    {
        private const double Mm = 1 / 304.8;

        private static string Mark(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm);

        private const string Shaft = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 建筑建模"", ""level"": ""1F"" } ],
  ""types"": [ { ""class"": ""PipeType"", ""name"": ""镀锌钢管"", ""diameter"": 25, ""sizes"": [ [70, 76] ] },
    { ""class"": ""PipeType"", ""name"": ""PPR"", ""diameter"": 25 },
    { ""class"": ""PipingSystemType"", ""name"": ""J4区给水"" }, { ""class"": ""PipingSystemType"", ""name"": ""FS废水"" },
    { ""class"": ""PipingSystemType"", ""name"": ""XHS消火栓"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [2000, 0], ""level"": ""1F"" }, { ""start"": [2000, 0], ""end"": [2000, 1400], ""level"": ""1F"" },
    { ""start"": [2000, 1400], ""end"": [0, 1400], ""level"": ""1F"" }, { ""start"": [0, 1400], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""水井"", ""level"": ""1F"", ""point"": [1000, 700] } ],
  ""doors"": [ { ""family"": ""管井门"", ""type"": ""FM0921"", ""wall"": 0, ""point"": [1000, 0], ""width"": 900 } ]
}";

        /// <summary>The points NoAndLine lays out in the model's shaft, its boundary standing for the water part too.</summary>
        private static Dictionary<int, XYZ> LayOut(Document doc, out StringBuilder problem)
        {
            Room shaft = doc.GetRooms().Single();
            List<Curve> boundary = JtElementId.MergeCollection(JtRoom.GetCurve(shaft));
            problem = new StringBuilder();
            bool isOK = true;
            Dictionary<int, XYZ> points = TubePipes.NoAndLine(doc, shaft.GetDoors(doc).First(), boundary, boundary, null, ref problem, ref isOK);
            Assert.True(isOK);
            return points;
        }

        [Fact]
        public void TheRiserPointsRunRoundTheShaftFromTheDoorsCornerOnePipeAndEightyMillimetresApart()
        {
            Document doc = TestModel.Open(Shaft).Document;
            int count = doc.Elements.Count;

            Dictionary<int, XYZ> points = LayOut(doc, out StringBuilder problem);

            // The pitch is the DN70 pipe's outside diameter and 80 mm: 156 mm. Up the west wall from the door's corner,
            // one pitch off the walls, along the north wall and down the east wall, each row stopping short of the
            // next wall; the slots are numbered in that order.
            Assert.Equal(Enumerable.Range(1, 21), points.Keys);
            Assert.Equal(new[] { "256,256", "256,412", "256,568", "256,724", "256,880", "256,1036" }, points.Values.Take(6).Select(Mark));
            Assert.Equal(new[] { "256,1144", "412,1144", "1504,1144", "1744,1144", "1744,988", "1744,364" },
                new[] { 7, 8, 15, 16, 17, 21 }.Select(k => Mark(points[k])));
            // The pipe drawn to measure the size is gone again.
            Assert.Equal(count, doc.Elements.Count);
            Assert.Equal(0, problem.Length);
        }

        [Fact]
        public void ADoorSideLongerThanTheBackKeepsTheFirstSevenHundredMillimetresFreeAndTypesAreFoundByName()
        {
            // The shaft turned: 1200 wide, 1800 deep, the door still in the south wall.
            JObject deep = JObject.Parse(Shaft);
            deep["walls"] = JArray.Parse(@"[ { ""start"": [0, 0], ""end"": [1400, 0], ""level"": ""1F"" }, { ""start"": [1400, 0], ""end"": [1400, 2000], ""level"": ""1F"" },
                { ""start"": [1400, 2000], ""end"": [0, 2000], ""level"": ""1F"" }, { ""start"": [0, 2000], ""end"": [0, 0], ""level"": ""1F"" } ]");
            deep["rooms"][0]["point"] = new JArray(700, 1000);
            deep["doors"][0]["point"] = new JArray(800, 0);
            Document doc = TestModel.Open(deep.ToString()).Document;

            Dictionary<int, XYZ> points = LayOut(doc, out _);
            Assert.Equal(new[] { "256,956", "256,1112" }, points.Values.Take(2).Select(Mark));

            // Pipe types for water are the pipe types; system types are those whose names hold one of the water names.
            Assert.Equal(new[] { "镀锌钢管", "PPR" }, TubePipes.AllPipeType(ProfessionType.Water, doc).Select(t => t.Name));
            Assert.Equal(new[] { "J4区给水", "FS废水" }, TubePipes.AllSystemType(WaterSystemType.Water, doc).Select(t => t.Name));
            Assert.Equal(new[] { "XHS消火栓" }, TubePipes.AllSystemType(WaterSystemType.FireFightingSystem, doc).Select(t => t.Name));

            // Without partitions there is nothing to lay out.
            Assert.Empty(TubePipes.ReturnToRiserPointEntity(doc, new List<DFWaterRoomPartitionInfo>(), out StringBuilder errorMessage, out _));
            Assert.Contains("该项目没有分区信息", errorMessage.ToString());
        }
    }
}
