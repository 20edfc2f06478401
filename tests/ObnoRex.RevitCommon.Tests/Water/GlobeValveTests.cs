using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.GlobeValue;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Water
{
    /// <summary>
    /// W2: where the kitchen's globe valve goes. The kitchen (mm): 3 m by 2.4 m inside 200 mm walls, its door in the west
    /// wall at (0, 600); a double sink 800 by 500 against the north wall (x 1600..2400, y 1800..2300) with its cold inlet
    /// at (1700, 2250, 500) and its drain at (2000, 2250, 300). The plan is the water plan (给排水建模平面).
    /// </summary>
    public class GlobeValveTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z) => new XYZ(x * Mm, y * Mm, z * Mm);

        /// <summary>A curve's end points in whole millimetres, "x,y,z-x,y,z".</summary>
        private static string Ends(Curve c) => Mark(c.GetEndPoint(0)) + "-" + Mark(c.GetEndPoint(1));

        private static string Mark(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm) + "," + System.Math.Round(p.Z / Mm);

        private const string Kitchen = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F-给排水建模平面"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [3000, 0], ""level"": ""1F"" }, { ""start"": [3000, 0], ""end"": [3000, 2400], ""level"": ""1F"" },
    { ""start"": [3000, 2400], ""end"": [0, 2400], ""level"": ""1F"" }, { ""start"": [0, 2400], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""厨房"", ""level"": ""1F"", ""point"": [1500, 1200] } ],
  ""doors"": [ { ""family"": ""单扇门"", ""type"": ""900"", ""wall"": 3, ""point"": [0, 600], ""width"": 900 } ],
  ""symbols"": [
    { ""category"": ""OST_PlumbingFixtures"", ""family"": ""厨房洗涤盆"", ""type"": ""双槽"", ""parameters"": { ""宽度"": 800, ""深度"": 500, ""高度"": 850 },
      ""connectors"": [
        { ""point"": [-300, 200, 500], ""direction"": [0, 0, -1], ""diameter"": 15, ""system"": ""DomesticColdWater"", ""flow"": ""In"" },
        { ""point"": [0, 200, 300], ""direction"": [0, 0, -1], ""diameter"": 50, ""system"": ""Sanitary"", ""flow"": ""Out"" } ] },
    { ""category"": ""OST_PipeAccessory"", ""family"": ""截止阀"", ""type"": ""DN20"",
      ""connectors"": [ { ""point"": [-50, 0, 0], ""direction"": [-1, 0, 0], ""diameter"": 20 }, { ""point"": [50, 0, 0], ""direction"": [1, 0, 0], ""diameter"": 20 } ] } ],
  ""instances"": [ { ""category"": ""OST_PlumbingFixtures"", ""family"": ""厨房洗涤盆"", ""type"": ""双槽"", ""point"": [2000, 2050], ""level"": ""1F"" } ]
}";

        /// <summary>As the kitchen supply run asks: the kitchen's routing outline (30 mm off its walls), the door's point, a 102 mm grid.</summary>
        private static GlobeValueEntity PlaceValve(Document doc, out StringBuilder catchMessage, out StringBuilder userMessage)
        {
            Room kitchen = doc.GetRooms().Single(r => r.GetName() == "厨房");
            FamilyInstance door = doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors).Single();
            List<Curve> outline = doc.GetRoomLines(new List<Room> { kitchen }, 0, 30 * Mm, out _, out _).Cast<Curve>().ToList();
            return new GlobeValueUtil().GlobeValuePlaceXyz(doc, kitchen, JtCurve.CopyCurves(outline), door.GetPoint(), 102, out catchMessage, out userMessage);
        }

        [Fact]
        public void TheValveGoesBesideTheSinkOnItsInletLineAtTheEndNearerTheDoor()
        {
            Document doc = TestModel.Open(Kitchen).Document;

            GlobeValueEntity valve = PlaceValve(doc, out StringBuilder catchMessage, out StringBuilder userMessage);

            // Of the four spots (each end of the sink's wall-side edge, on the inlet-drain line 20 mm past the sink or
            // 120 mm off the wall) the one with the shortest route from the door: west of the sink, at inlet height,
            // turned to face west. The route runs on the 100 mm grid square to the walls from the door to the spot, at the
            // level.
            Assert.True(valve.PlaceXyz.IsAlmostEqualTo(At(1580, 2250, 500), 1e-6), valve.PlaceXyz.ToString());
            Assert.Equal(180, valve.RotationAngle, 6);
            Assert.Equal(new[] { "0,600,0-281,600,0", "281,600,0-281,2181,0", "281,2181,0-1580,2181,0", "1580,2181,0-1580,2250,0" },
                valve.RouteLines.Select(Ends));
            Assert.Equal(valve.RouteLines.Sum(l => l.Length), valve.LinesLength, 9);
            Assert.Equal(0, catchMessage.Length + userMessage.Length);
        }

        [Fact]
        public void TheDoorsSideDecidesTheEndAndAKitchenWithAValveOrWithoutASinkGetsNone()
        {
            // The door in the east wall: the spot east of the sink, facing east.
            JObject east = JObject.Parse(Kitchen);
            east["doors"][0]["wall"] = 1;
            east["doors"][0]["point"] = new JArray(3000, 600);
            GlobeValueEntity valve = PlaceValve(TestModel.Open(east.ToString()).Document, out _, out StringBuilder userMessage);
            Assert.True(valve.PlaceXyz.IsAlmostEqualTo(At(2420, 2250, 500), 1e-6), valve.PlaceXyz.ToString());
            Assert.Equal(0, valve.RotationAngle, 6);
            Assert.Equal(0, userMessage.Length);

            // A globe valve already in the kitchen: nothing to place.
            JObject fitted = JObject.Parse(Kitchen);
            ((JArray)fitted["instances"]).Add(JObject.Parse(@"{ ""category"": ""OST_PipeAccessory"", ""family"": ""截止阀"", ""type"": ""DN20"", ""point"": [1000, 2200, 500], ""level"": ""1F"" }"));
            Assert.Null(PlaceValve(TestModel.Open(fitted.ToString()).Document, out _, out userMessage));
            Assert.Contains("此户型含有截止阀", userMessage.ToString());

            // No kitchen sink: nothing either.
            JObject bare = JObject.Parse(Kitchen);
            bare.Remove("instances");
            Assert.Null(PlaceValve(TestModel.Open(bare.ToString()).Document, out _, out userMessage));
            Assert.Contains("此户型是否存在厨房水槽", userMessage.ToString());
        }
    }
}
