using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.TubeWellPipes;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Water
{
    /// <summary>
    /// W1: the riser points in a shaft. The project has the galvanised steel pipe type (a DN70 pipe is 76 mm outside) and
    /// the zone-4 supply system the riser size is measured with. The job runs on example/shaft.json; the small shaft
    /// 水井 (mm): 1800 by 1200 inside 200 mm walls (faces at x 100..1900, y 100..1300), its door in the south wall at
    /// (1000, 0), shows the door side that is longer than the next.
    /// </summary>
    public class RiserPointTests
    {
        private const double Mm = 1 / 304.8;

        private static string Mark(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm);

        private const string Types = @"[ { ""class"": ""PipeType"", ""name"": ""镀锌钢管"", ""diameter"": 25, ""sizes"": [ [70, 76] ] },
    { ""class"": ""PipeType"", ""name"": ""PPR"", ""diameter"": 25 },
    { ""class"": ""PipingSystemType"", ""name"": ""J4区给水"" }, { ""class"": ""PipingSystemType"", ""name"": ""FS废水"" },
    { ""class"": ""PipingSystemType"", ""name"": ""XHS消火栓"" } ]";

        private const string Shaft = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 建筑建模"", ""level"": ""1F"" } ],
  ""types"": " + Types + @",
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

        private static JObject ShaftExample([CallerFilePath] string thisFile = "") =>
            JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "example", "shaft.json")));

        /// <summary>The four sides of the rectangle x0..x1 × y0..y1 (mm), at Z 0.</summary>
        private static List<Curve> Rectangle(double x0, double y0, double x1, double y1)
        {
            var corners = new[] { new XYZ(x0 * Mm, y0 * Mm, 0), new XYZ(x1 * Mm, y0 * Mm, 0), new XYZ(x1 * Mm, y1 * Mm, 0), new XYZ(x0 * Mm, y1 * Mm, 0) };
            return corners.Select((c, i) => (Curve)Line.CreateBound(c, corners[(i + 1) % 4])).ToList();
        }

        [Fact]
        public void TheShaftsWaterPartGetsASupplyRiserForEachZoneOfItsStackThenTheWastewaterRiserOnePipeAndEightyMillimetresApart()
        {
            // example/shaft.json: the shaft 水井 (clear 1850..4350 × 5100..6200) behind its door at (3100, 5000), the heat room
            // 热力间 east of it, the corridor wall west of the shaft (the eighth wall) where the water comes in. Its stack has
            // two zones, town supply up to 3 m and boosted supply above, stored as the design data stores them.
            JObject model = ShaftExample();
            model["types"] = JArray.Parse(Types);
            Document doc = TestModel.Open(model.ToString()).Document;
            Room shaft = doc.GetRooms().Single(r => r.GetName() == "水井");
            Room hot = doc.GetRooms().Single(r => r.GetName() == "热力间");
            int inlet = doc.Elements.OfType<Wall>().ElementAt(7).Id.IntegerValue;
            var zones = new List<DFWaterRoomPartitionInfo>
            {
                new DFWaterRoomPartitionInfo { waterRoomId = shaft.Id.IntegerValue, waterRoomName = "水井", supplyMode = "市政给水",
                    supplyInletWallId = inlet, supplyInletWallName = "进水墙", systemLevel = "1F", endElevation = 3000 },
                new DFWaterRoomPartitionInfo { waterRoomId = shaft.Id.IntegerValue, waterRoomName = "水井", supplyMode = "加压给水",
                    supplyInletWallId = inlet, supplyInletWallName = "进水墙", systemLevel = "1F", endElevation = 9000 },
            };
            StoreDateInfoRepair.RevitDateSet(doc, zones);
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFWarmHotRoomInfo>
            {
                new DFWarmHotRoomInfo { hotRoomId = hot.Id.IntegerValue, hotRoomName = "热力间", waterRoomId = shaft.Id.IntegerValue,
                    waterRoomName = "水井", enterWallName = string.Empty, thermalDevice = string.Empty },
            });
            int count = doc.Elements.Count;

            // The zones picked, and one of a room outside the shaft's stack, which does not count.
            List<DFWaterRoomPartitionInfo> picked = zones.Concat(new[] { new DFWaterRoomPartitionInfo { waterRoomId = hot.Id.IntegerValue,
                supplyMode = "加压给水", supplyInletWallId = inlet, endElevation = 6000 } }).ToList();
            List<List<PointRelatedInformation>> risers = TubePipes.ReturnToRiserPointEntity(doc, picked, out StringBuilder errorMessage, out StringBuilder userMessage);

            // Water's part is the shaft's west half (1850..3100). From its door corner (1850, 5100) the slots run up the west
            // wall one pitch (76 mm + 80 mm) off it, a pitch apart; the first two zones' supply risers J1, J2 (DN70) take the
            // first slots, the wastewater riser (DN75) the next.
            PointRelatedInformation[] shaftRisers = Assert.Single(risers).ToArray();
            Assert.Equal(new[] { "J1区给水", "J2区给水", "FS废水" }, shaftRisers.Select(r => r.systemType));
            Assert.Equal(new[] { "2006,5256", "2006,5412", "2006,5568" }, shaftRisers.Select(r => Mark(r.pipePoint)));
            Assert.Equal(new[] { 70.0, 70, 75 }, shaftRisers.Select(r => System.Math.Round(r.pipeDistance / Mm, 6)));
            Assert.All(shaftRisers, r => Assert.Equal(shaft.Id, r.tubeWellId));
            Assert.Equal(0, errorMessage.Length + userMessage.Length);
            // The pipe drawn to measure the size, the temporary rooms and lines of the split are gone again.
            Assert.Equal(count, doc.Elements.Count);

            // The slots the job leaves unused run on round the whole shaft: the west row stops a pitch and 150 mm short of
            // the north wall, the north row likewise short of the east wall, the last (east) row only a pitch short of the
            // door wall; a slot whose foot is within 100 mm of a row's start is skipped.
            var problem = new StringBuilder();
            bool isOK = true;
            Dictionary<int, XYZ> slots = TubePipes.NoAndLine(doc, shaft.GetDoors(doc).First(), Rectangle(1850, 5100, 3100, 6200),
                JtElementId.MergeCollection(JtRoom.GetCurve(shaft)), null, ref problem, ref isOK);
            Assert.Equal(Enumerable.Range(1, 25), slots.Keys);
            Assert.Equal(new[] { "2006,5880", "2006,6044", "4034,6044", "4194,6044", "4194,5264" }, new[] { 5, 6, 19, 20, 25 }.Select(k => Mark(slots[k])));
            Assert.True(isOK);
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

        [Fact]
        public void AShaftWithoutADoorIsReportedAndGetsNoRisers()
        {
            JObject model = ShaftExample();
            model["types"] = JArray.Parse(Types);
            ((JArray)model["doors"]).RemoveAt(0);
            Document doc = TestModel.Open(model.ToString()).Document;
            Room shaft = doc.GetRooms().Single(r => r.GetName() == "水井");
            Room hot = doc.GetRooms().Single(r => r.GetName() == "热力间");
            var zones = new List<DFWaterRoomPartitionInfo> { new DFWaterRoomPartitionInfo { waterRoomId = shaft.Id.IntegerValue, waterRoomName = "水井",
                supplyMode = "市政给水", supplyInletWallId = doc.Elements.OfType<Wall>().ElementAt(7).Id.IntegerValue, supplyInletWallName = "进水墙",
                systemLevel = "1F", endElevation = 3000 } };
            StoreDateInfoRepair.RevitDateSet(doc, zones);
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFWarmHotRoomInfo> { new DFWarmHotRoomInfo { hotRoomId = hot.Id.IntegerValue,
                hotRoomName = "热力间", waterRoomId = shaft.Id.IntegerValue, waterRoomName = "水井", enterWallName = string.Empty, thermalDevice = string.Empty } });

            Assert.Empty(TubePipes.ReturnToRiserPointEntity(doc, zones, out StringBuilder errorMessage, out _));
            Assert.Contains("该管井没有门", errorMessage.ToString());
        }
    }
}
