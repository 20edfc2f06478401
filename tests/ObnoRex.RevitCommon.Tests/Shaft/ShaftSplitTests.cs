using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Shaft
{
    /// <summary>
    /// H6 on example/shaft.json (see WaterRoomPolygonTests): the shaft 水井 (clear 1850..4350 × 5100..6200, door on the
    /// corridor at (3100, 5000)), the heat room 热力间 east of it and the water wall west of it (the seventh wall, on
    /// y = 5000 from 0 to 1750).
    /// </summary>
    public class ShaftSplitTests
    {
        /// <summary>Water keeps the two quadrants west of the shaft's middle (3100, 5650), heating the two east of it.</summary>
        private static void AssertWaterWestHeatingEast(Dictionary<string, Dictionary<string, List<Curve>>> zones)
        {
            Assert.Equal(new[] { "给排水", "暖通" }, zones.Keys);
            WaterRoomPolygonTests.AssertRectangle(zones["给排水"]["左下"], 1850, 5100, 3100, 5650);
            WaterRoomPolygonTests.AssertRectangle(zones["给排水"]["左上"], 1850, 5650, 3100, 6200);
            WaterRoomPolygonTests.AssertRectangle(zones["暖通"]["右下"], 3100, 5100, 4350, 5650);
            WaterRoomPolygonTests.AssertRectangle(zones["暖通"]["右上"], 3100, 5650, 4350, 6200);
        }

        private static JObject ShaftModel([CallerFilePath] string thisFile = "") =>
            JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "example", "shaft.json")));

        [Fact]
        public void TheShaftSplitsIntoFourZonesAndEachDisciplineGetsTheTwoOnTheSideItsRouteLeaves()
        {
            Document doc = TestModel.Open(ShaftModel().ToString()).Document;
            Room shaft = doc.GetRooms().Single(r => r.GetName() == "水井");
            Wall waterWall = doc.Elements.OfType<Wall>().ElementAt(7);
            int count = doc.Elements.Count;

            Dictionary<string, Dictionary<string, List<Curve>>> zones = shaft.SplitRoomPolygon(doc, doc.ActiveView, waterWall.Id);

            // The trial routes (west zones' middle to the water wall, east zones' middle to the heat room) leave the shaft
            // door side by side and part without crossing, so each discipline keeps its side. The trial lines are gone.
            AssertWaterWestHeatingEast(zones);
            Assert.Equal(count, doc.Elements.Count);
        }

        [Fact]
        public void WithoutAHeatRoomTheShaftIsNotSplit()
        {
            Document doc = TestModel.Open(ShaftModel().ToString().Replace("热力间", "书房")).Document;
            Room shaft = doc.GetRooms().Single(r => r.GetName() == "水井");

            Assert.Empty(shaft.SplitRoomPolygon(doc, doc.ActiveView, doc.Elements.OfType<Wall>().ElementAt(7).Id));
        }

        /// <summary>
        /// 1F: the corridor 走廊 (x 3000..5000 between wall centres, y 0..10000) with the shaft 水井 west of it (clear 1100..2900
        /// × 4100..5400) behind a 900 mm door at (3000, 4750), the heat room 热力间 north-west behind a 900 mm door at
        /// (3000, 8500); the water wall is the corridor's south end (the second wall). Neither door lies on the 600 mm grid.
        /// </summary>
        private const string DoorEast = @"{ levels: [ { name: '1F', elevation: 0 } ], views: [ { name: '1F 建筑建模', level: '1F' } ],
  walls: [ { start: [0, 0], end: [3000, 0], level: '1F' }, { start: [3000, 0], end: [5000, 0], level: '1F' },
    { start: [5000, 0], end: [8000, 0], level: '1F' }, { start: [8000, 0], end: [8000, 10000], level: '1F' },
    { start: [8000, 10000], end: [0, 10000], level: '1F' }, { start: [0, 10000], end: [0, 0], level: '1F' },
    { start: [3000, 0], end: [3000, 4000], level: '1F' }, { start: [5000, 0], end: [5000, 10000], level: '1F' },
    { start: [1000, 4000], end: [3000, 4000], level: '1F' }, { start: [1000, 5500], end: [3000, 5500], level: '1F' },
    { start: [1000, 4000], end: [1000, 5500], level: '1F' }, { start: [0, 7000], end: [3000, 7000], level: '1F' },
    { start: [3000, 4000], end: [3000, 5500], level: '1F' }, { start: [3000, 5500], end: [3000, 7000], level: '1F' },
    { start: [3000, 7000], end: [3000, 10000], level: '1F' } ],
  rooms: [ { name: '走廊', level: '1F', point: [4000, 5000], parameters: { 单元信息: '1单元', 单元ID: '1' } },
    { name: '水井', level: '1F', point: [2000, 4750], parameters: { 单元信息: '1单元', 单元ID: '1' } },
    { name: '热力间', level: '1F', point: [1500, 8500], parameters: { 单元信息: '1单元', 单元ID: '1' } },
    { name: '客厅', level: '1F', point: [1500, 2000], parameters: { 单元信息: '1单元', 单元ID: '1' } },
    { name: '卧室', level: '1F', point: [6500, 5000], parameters: { 单元信息: '1单元', 单元ID: '1' } } ],
  doors: [ { family: '管井门', type: 'FM0921', wall: 12, point: [3000, 4750], width: 900 },
    { family: '单扇平开门', type: 'M0921', wall: 14, point: [3000, 8500], width: 900 } ] }";

        [Fact]
        public void BehindANarrowDoorOffTheGridEachDisciplineTakesTheHalfTowardItsTarget()
        {
            // As drawn, and with the corridor's west wall drawn whole, hosting both doors.
            JObject whole = JObject.Parse(DoorEast);
            var walls = (JArray)whole["walls"];
            foreach (int i in new[] { 14, 13, 12, 6 })
            {
                walls.RemoveAt(i);
            }
            walls.Add(JObject.Parse("{ start: [3000, 0], end: [3000, 10000], level: '1F' }"));
            whole["doors"][0]["wall"] = whole["doors"][1]["wall"] = walls.Count - 1;
            foreach (string json in new[] { DoorEast, whole.ToString() })
            {
                Document doc = TestModel.Open(json).Document;
                Room shaft = doc.GetRooms().Single(r => r.GetName() == "水井");

                Dictionary<string, Dictionary<string, List<Curve>>> zones = shaft.SplitRoomPolygon(doc, doc.ActiveView, doc.Elements.OfType<Wall>().ElementAt(1).Id);

                // The trial routes pass the 900 mm door (found on a 300 mm grid where the 600 mm one misses it) and cross,
                // so water takes the south half, toward its wall, and heating the north half, toward the heat room.
                WaterRoomPolygonTests.AssertRectangle(zones["给排水"]["左下"], 2000, 4100, 2900, 4750);
                WaterRoomPolygonTests.AssertRectangle(zones["给排水"]["左上"], 1100, 4100, 2000, 4750);
                WaterRoomPolygonTests.AssertRectangle(zones["暖通"]["右上"], 1100, 4750, 2000, 5400);
                WaterRoomPolygonTests.AssertRectangle(zones["暖通"]["右下"], 2000, 4750, 2900, 5400);
            }
        }

        [Fact]
        public void AShaftPickedOnTheFloorAboveIsSplitAsTheShaftOfItsUnitOnTheHeatRoomsFloor()
        {
            // 2F above 1F: the same shaft (1单元) over the one on 1F; and on 1F, listed first, a shaft of 2单元 in the room
            // south of the corridor (8000..9000 × 1000..2000).
            JObject model = ShaftModel();
            ((JArray)model["levels"]).Add(JObject.Parse(@"{ ""name"": ""2F"", ""elevation"": 3000 }"));
            ((JArray)model["views"]).Add(JObject.Parse(@"{ ""name"": ""2F 建筑建模"", ""level"": ""2F"" }"));
            var walls = (JArray)model["walls"];
            foreach (string level in new[] { "2F", "1F" })
            {
                double[][] box = level == "2F"
                    ? new[] { new double[] { 1750, 5000 }, new double[] { 4450, 5000 }, new double[] { 4450, 6300 }, new double[] { 1750, 6300 } }
                    : new[] { new double[] { 8000, 1000 }, new double[] { 9000, 1000 }, new double[] { 9000, 2000 }, new double[] { 8000, 2000 } };
                for (int i = 0; i < 4; i++)
                {
                    walls.Add(new JObject { ["start"] = new JArray(box[i]), ["end"] = new JArray(box[(i + 1) % 4]), ["level"] = level, ["width"] = 200 });
                }
            }
            var rooms = (JArray)model["rooms"];
            rooms.Insert(0, JObject.Parse(@"{ ""name"": ""水井"", ""number"": ""107"", ""level"": ""1F"", ""point"": [8500, 1500],
                ""parameters"": { ""单元信息"": ""2单元"", ""单元ID"": ""2"" } }"));
            rooms.Add(JObject.Parse(@"{ ""name"": ""水井"", ""number"": ""202"", ""level"": ""2F"", ""point"": [3100, 5650],
                ""parameters"": { ""单元信息"": ""1单元"", ""单元ID"": ""1"" } }"));
            Document doc = TestModel.Open(model.ToString()).Document;
            Room upper = doc.GetRooms().Single(r => r.GetName() == "水井" && r.Level.Name == "2F");
            var groundPlan = (ViewPlan)doc.ActiveView;

            // The 1F shaft of 1单元 is split, in the 1F plan, with the rooms of that plan only (the 2F shaft, closed, lies
            // over its door).
            AssertWaterWestHeatingEast(upper.SplitRoomPolygon(doc, groundPlan, doc.Elements.OfType<Wall>().ElementAt(7).Id));
        }
    }
}
