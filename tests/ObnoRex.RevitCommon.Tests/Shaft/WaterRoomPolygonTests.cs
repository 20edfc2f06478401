using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.cmd;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Shaft
{
    /// <summary>
    /// F11 on example/shaft.json (1F at 0, mm): the corridor 走廊 (clear 100..11900 × 3100..4900); north of it the shaft
    /// 水井 (clear 1850..4350 × 5100..6200) behind a 1300 mm door at (3100, 5000), and the heat room 热力间 (clear
    /// 6100..8900 × 5100..7900) behind its door at (7500, 5000). The corridor wall west of the shaft (0..1750 on y = 5000,
    /// the seventh wall) is where the water comes in.
    /// </summary>
    public class WaterRoomPolygonTests
    {
        private const double Mm = 1 / 304.8;

        internal static XYZ At(double x, double y) => new XYZ(x * Mm, y * Mm, 0);

        /// <summary>The curves run round the rectangle x0..x1 × y0..y1 (four sides, any order and sense).</summary>
        internal static void AssertRectangle(List<Curve> curves, double x0, double y0, double x1, double y1)
        {
            Assert.Equal(4, curves.Count);
            var corners = new[] { At(x0, y0), At(x1, y0), At(x1, y1), At(x0, y1) };
            for (int i = 0; i < 4; i++)
            {
                XYZ a = corners[i], b = corners[(i + 1) % 4];
                Assert.Contains(curves, c => (c.GetEndPoint(0).IsAlmostEqualTo(a, 1e-6) && c.GetEndPoint(1).IsAlmostEqualTo(b, 1e-6)) ||
                    (c.GetEndPoint(0).IsAlmostEqualTo(b, 1e-6) && c.GetEndPoint(1).IsAlmostEqualTo(a, 1e-6)));
            }
        }

        private static JObject ShaftModel([CallerFilePath] string thisFile = "") =>
            JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "example", "shaft.json")));

        private static Room RoomNamed(Document doc, string name) => doc.GetRooms().Single(r => r.GetName() == name);

        private static Wall Inlet(Document doc) => doc.Elements.OfType<Wall>().ElementAt(7);

        /// <summary>The route's points in whole millimetres, "x,y x,y ...".</summary>
        private static string Route(RouteGenerationResultInfo info) => string.Join(" ", info.routeCurves.Select(c => c.GetEndPoint(0))
            .Concat(new[] { info.routeCurves.Last().GetEndPoint(1) }).Select(p => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm)));

        /// <summary>Stores the shaft's one partition (town supply through the inlet wall) and its heat room, as the design data does.</summary>
        private static void StorePartition(Document doc, Wall inlet = null)
        {
            Room shaft = RoomNamed(doc, "水井");
            Room hot = RoomNamed(doc, "热力间");
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFWaterRoomPartitionInfo>
            {
                new DFWaterRoomPartitionInfo { waterRoomId = shaft.Id.IntegerValue, waterRoomName = "水井", supplyMode = "市政给水",
                    supplyInletWallId = (inlet ?? Inlet(doc)).Id.IntegerValue, supplyInletWallName = "进水墙", systemLevel = "1F", endElevation = 3000 },
            });
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFWarmHotRoomInfo>
            {
                new DFWarmHotRoomInfo { hotRoomId = hot.Id.IntegerValue, hotRoomName = "热力间", waterRoomId = shaft.Id.IntegerValue,
                    waterRoomName = "水井", enterWallName = string.Empty, thermalDevice = string.Empty },
            });
        }

        [Fact]
        public void TheShaftHalfTowardTheWaterInletIsTheWaterPartAndEachPartGetsItsRoute()
        {
            Document doc = TestModel.Open(ShaftModel().ToString()).Document;
            StorePartition(doc);
            int count = doc.Elements.Count;

            // As the riser layout asks for it: the shaft's halves and routes from the stored design data, then water's part.
            List<RouteGenerationInfo> infos = GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(doc, out StringBuilder userMessage, out StringBuilder systemMessage);
            infos = GetWaterRoomPolygons.GetWaterRoomPolygonsByMajor(infos, "水");

            // The shaft is cut in two by the line in from the middle of its door wall. Water comes in from the west and the
            // heat room lies east: the west half is water's, with its route west along the corridor to the riser line (the
            // inlet wall's corridor face); the east half is heating's, routed east to the heat room's wall. The routes run
            // on a grid of the narrowest wall (200 mm), square to the walls, from the middle of their half's door side
            // (stepped out into the corridor) to their point.
            RouteGenerationInfo info = Assert.Single(infos);
            AssertRectangle(info.resultCurve, 1850, 5100, 3100, 6200);
            RouteGenerationResultInfo water = info.routeGenerationResultInfos.Single(r => r.major == "水");
            RouteGenerationResultInfo heat = info.routeGenerationResultInfos.Single(r => r.major == "暖");
            Assert.True(water.point.IsAlmostEqualTo(At(875, 4900), 1e-6));
            Assert.True(heat.point.IsAlmostEqualTo(At(7500, 4900), 1e-6));
            AssertRectangle(heat.curves, 3100, 5100, 4350, 6200);
            Assert.Equal("2475,4900 2475,4600 875,4600 875,4900", Route(water));
            Assert.Equal("3725,4900 3725,4600 7500,4600 7500,4900", Route(heat));
            Assert.Equal(0, userMessage.Length + systemMessage.Length);
            // The temporary rooms, boundary lines, detail lines and group are gone again.
            Assert.Equal(count, doc.Elements.Count);
        }

        [Fact]
        public void TheHalvesDoNotHangOnTheWayTheDoorWallIsDrawn()
        {
            // Drawn east to west, the door wall gives its halves the other way round: the west half is tried for heating
            // first. Its route east would have to cross water's, which starts in the east half and runs west along the
            // corridor; that order fails, and the next gives the halves as before.
            JObject model = ShaftModel();
            model["walls"][8]["start"] = new JArray(4450, 5000);
            model["walls"][8]["end"] = new JArray(1750, 5000);
            Document doc = TestModel.Open(model.ToString()).Document;
            StorePartition(doc);

            List<RouteGenerationInfo> infos = GetWaterRoomPolygons.GetWaterRoomPolygonsByMajor(
                GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(doc, out _, out _), "水");

            AssertRectangle(Assert.Single(infos).resultCurve, 1850, 5100, 3100, 6200);
        }

        [Fact]
        public void TurnedRoundWithTheInletEastTheEastHalfIsWatersAndTheRoutesKeepToTheCorridor()
        {
            // The model turned round (x, y to 12000 - x, 8000 - y): the corridor south of the shaft (clear 7650..10150 ×
            // 1800..2900, door at (8900, 3000)), the inlet wall east of the shaft, the heat room west (door at (4500, 3000)).
            JObject model = ShaftModel();
            foreach (JToken point in model.SelectTokens("$..start").Concat(model.SelectTokens("$..end")).Concat(model.SelectTokens("$..point")).ToList())
            {
                point.Replace(new JArray(12000 - (double)point[0], 8000 - (double)point[1]));
            }
            Document doc = TestModel.Open(model.ToString()).Document;
            StorePartition(doc);

            RouteGenerationInfo info = Assert.Single(GetWaterRoomPolygons.GetWaterRoomPolygonsByMajor(
                GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(doc, out _, out _), "水"));

            // Each route leaves its half's door side into the corridor, runs along it and turns into its point.
            AssertRectangle(info.resultCurve, 8900, 1800, 10150, 2900);
            Assert.Equal("9525,3100 9525,3400 11125,3400 11125,3100", Route(info.routeGenerationResultInfos.Single(r => r.major == "水")));
            Assert.Equal("8275,3100 8275,3400 4500,3400 4500,3100", Route(info.routeGenerationResultInfos.Single(r => r.major == "暖")));
        }

        [Fact]
        public void AnInletWallOnALevelWithoutRoomsTakesTheRoomBesideItOnTheHeatRoomsLevel()
        {
            // The inlet wall one level down, under the 1F one, on a level whose plan holds no rooms: water's point is as before.
            JObject model = ShaftModel();
            ((JArray)model["levels"]).Add(JObject.Parse(@"{ ""name"": ""B1"", ""elevation"": -3000 }"));
            ((JArray)model["views"]).Add(JObject.Parse(@"{ ""name"": ""B1 建筑建模"", ""level"": ""B1"", ""type"": ""FloorPlan"" }"));
            ((JArray)model["walls"]).Add(JObject.Parse(@"{ ""start"": [0, 5000], ""end"": [1750, 5000], ""level"": ""B1"", ""width"": 200, ""height"": 3000 }"));
            Document doc = TestModel.Open(model.ToString()).Document;
            StorePartition(doc, doc.Elements.OfType<Wall>().Last());

            RouteGenerationInfo info = Assert.Single(GetWaterRoomPolygons.GetWaterRoomPolygonsByMajor(
                GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(doc, out _, out _), "水"));
            Assert.True(info.routeGenerationResultInfos.Single(r => r.major == "水").point.IsAlmostEqualTo(At(875, 4900), 1e-6));
        }

        [Fact]
        public void GivenItsSupplyWallTheShaftSplitsIntoQuadrantsTwoForEachDiscipline()
        {
            Document doc = TestModel.Open(ShaftModel().ToString()).Document;
            Room shaft = RoomNamed(doc, "水井");
            var specifications = new List<SpecificationInfo> { new SpecificationInfo(shaft, new List<SystemWall> { new SystemWall("J2", Inlet(doc)) }) };
            int count = doc.Elements.Count;

            // The quadrants meet at the shaft's middle (3100, 5650). The trial routes (west half to the J2 wall, east half to
            // the heat room) do not cross, so water keeps the two on the west and heating the two on the east.
            foreach (List<WaterRoomPolygon> polygons in new[]
            {
                GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(doc, specifications, "建筑建模", out StringBuilder userMessage, out _),
                GetWaterRoomPolygons.GetFirstWaterRoomPolygonsMethod(doc, specifications, "建筑建模", out _, out _),
            })
            {
                WaterRoomPolygon polygon = Assert.Single(polygons);
                Assert.Equal(shaft.Id, polygon.room.Id);
                Dictionary<string, List<Curve>> water = polygon.typePolygon["给排水"];
                Dictionary<string, List<Curve>> heating = polygon.typePolygon["暖通"];
                AssertRectangle(water["左下"], 1850, 5100, 3100, 5650);
                AssertRectangle(water["左上"], 1850, 5650, 3100, 6200);
                AssertRectangle(heating["右下"], 3100, 5100, 4350, 5650);
                AssertRectangle(heating["右上"], 3100, 5650, 4350, 6200);
            }

            // Split across the door's facing instead: the half at the door is 下, the far one 上.
            Dictionary<string, List<Curve>> halves = GetWaterRoomPolygons.GetRoomPolygonsPosition(doc, JtRoom.GetCurve(shaft).SelectMany(x => x).ToList(), shaft);
            AssertRectangle(halves["下"], 1850, 5100, 4350, 5650);
            AssertRectangle(halves["上"], 1850, 5650, 4350, 6200);
            Assert.Equal(count, doc.Elements.Count);
        }

        [Fact]
        public void WithoutAHeatRoomOrAShaftDoorThereIsNothingToSplit()
        {
            JObject model = ShaftModel();
            model["rooms"][2]["name"] = "设备间";
            Document noHeatRoom = TestModel.Open(model.ToString()).Document;
            Assert.Null(GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(noHeatRoom, out StringBuilder userMessage, out _));
            Assert.Contains("该项目没有热表间", userMessage.ToString());

            // A shaft without a door: no split, and the shaft is left out.
            model = ShaftModel();
            model["doors"][0].Remove();
            Document doorless = TestModel.Open(model.ToString()).Document;
            Room shaft = RoomNamed(doorless, "水井");
            var specifications = new List<SpecificationInfo> { new SpecificationInfo(shaft, new List<SystemWall> { new SystemWall("J2", Inlet(doorless)) }) };
            Assert.Empty(GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(doorless, specifications, "建筑建模", out userMessage, out _));
            Assert.Contains("水暖井房间缺少门", userMessage.ToString());
            Assert.Null(GetWaterRoomPolygons.GetRoomPolygonsPosition(doorless, JtRoom.GetCurve(shaft).SelectMany(x => x).ToList(), shaft));
        }
    }
}
