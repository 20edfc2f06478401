using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Evacuation
{
    /// <summary>
    /// F7 on example/evacuation.json (2F at 3000 mm; see SafePathTests): the corridor 走廊 (clear 3500..14700 ×
    /// 5300..6900) runs from the front room 前室 (clear 100..3300, door at (3400, 6300)), whose staircase lies south of
    /// it behind the door at (1700, 5200), to the east staircase behind the door at (14800, 6300); flat doors open
    /// onto the corridor at x = 4500, 8700, 13500 (north) and 6300, 12300 (south). Every room is in 1单元.
    /// </summary>
    public class MergeRouteTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z) => new XYZ(x * Mm, y * Mm, z * Mm);

        /// <summary>The lines are exactly those between the pairs of points given (each either way round), in any order.</summary>
        private static void AssertLines(List<Line> lines, double z, params double[][] ends)
        {
            Assert.Equal(ends.Length, lines.Count);
            foreach (double[] e in ends)
            {
                XYZ a = At(e[0], e[1], z), b = At(e[2], e[3], z);
                Assert.True(lines.Any(l => (l.GetEndPoint(0).IsAlmostEqualTo(a, 1e-6) && l.GetEndPoint(1).IsAlmostEqualTo(b, 1e-6)) ||
                    (l.GetEndPoint(0).IsAlmostEqualTo(b, 1e-6) && l.GetEndPoint(1).IsAlmostEqualTo(a, 1e-6))),
                    "no line " + a + " - " + b);
            }
        }

        private static double[] L(double x0, double y0, double x1, double y1) => new[] { x0, y0, x1, y1 };

        private static List<Line> Run(string model, out StringBuilder catchMessage, out StringBuilder userMessage)
        {
            UIDocument uiDoc = TestModel.Open(model);
            Document doc = uiDoc.Document;
            var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
            return MergeRouteUtil.GetMergeRouteLines(data, doc, (ViewPlan)doc.ActiveView, out catchMessage, out userMessage);
        }

        private static JObject Evacuation([CallerFilePath] string thisFile = "") =>
            JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "example", "evacuation.json")));

        [Fact]
        public void TheRouteRunsDownTheCorridorAndFrontRoomWithABranchToEachDoor()
        {
            List<Line> lines = Run(Evacuation().ToString(), out StringBuilder catchMessage, out StringBuilder userMessage);

            // The centre line of corridor and front room (one line: they are collinear and the door joins them), cut back
            // at the west to the branch to the staircase door; at the east it ends in the staircase door. Each flat door
            // gets a branch from its opening to the centre line. All at the level, 3000.
            AssertLines(lines, 3000,
                L(1700, 6100, 14700, 6100), L(1700, 5300, 1700, 6100),
                L(4500, 6900, 4500, 6100), L(8700, 6900, 8700, 6100), L(13500, 6900, 13500, 6100),
                L(6300, 5300, 6300, 6100), L(12300, 5300, 12300, 6100));
            Assert.Equal(string.Empty, catchMessage.ToString());
            Assert.Equal(string.Empty, userMessage.ToString());
        }

        [Fact]
        public void TheLevelDecidesOnWaysOutAndOnRoutingUnitByUnit()
        {
            // A door from the front room out through the west wall, and the two eastern flats in another unit.
            JObject model = Evacuation();
            ((JArray)model["doors"]).Add(JObject.Parse(@"{ ""family"": ""防火门"", ""type"": ""FM1021"", ""wall"": 3, ""point"": [0, 6100],
                ""width"": 1000, ""height"": 2100, ""parameters"": { ""安全出口"": null, ""疏散门"": null } }"));
            foreach (JToken room in model["rooms"].Where(r => (string)r["number"] == "206" || (string)r["number"] == "208"))
            {
                room["parameters"]["单元信息"] = "2单元";
            }

            // On the ground floor (level at 0) the outside door is a way out: the centre line runs on to it. Rooms are
            // routed unit by unit: 1单元's corridor gets no branches to the doors of 2单元's flats, and 2单元 (no
            // corridor of its own) gets no route.
            model["levels"][1]["elevation"] = 0;
            AssertLines(Run(model.ToString(), out _, out _), 0,
                L(100, 6100, 14700, 6100), L(1700, 5300, 1700, 6100),
                L(4500, 6900, 4500, 6100), L(8700, 6900, 8700, 6100), L(6300, 5300, 6300, 6100));

            // Below ground the whole floor is one group, so both flats get their branches; the outside door is no way
            // out there and its stretch of centre line goes.
            model["levels"][1]["elevation"] = -3000;
            AssertLines(Run(model.ToString(), out _, out _), -3000,
                L(1700, 6100, 14700, 6100), L(1700, 5300, 1700, 6100),
                L(4500, 6900, 4500, 6100), L(8700, 6900, 8700, 6100), L(13500, 6900, 13500, 6100),
                L(6300, 5300, 6300, 6100), L(12300, 5300, 12300, 6100));
        }

        [Fact]
        public void FlatsWithoutAUnitAreRoutedAsAUnitOfTheirOwn()
        {
            // The two eastern flats' 单元信息 is unset: 1单元's corridor gets no branches to their doors, as for another unit.
            JObject model = Evacuation();
            foreach (JToken room in model["rooms"].Where(r => (string)r["number"] == "206" || (string)r["number"] == "208"))
            {
                room["parameters"]["单元信息"] = null;
            }
            AssertLines(Run(model.ToString(), out _, out _), 3000,
                L(1700, 6100, 14700, 6100), L(1700, 5300, 1700, 6100),
                L(4500, 6900, 4500, 6100), L(8700, 6900, 8700, 6100), L(6300, 5300, 6300, 6100));
        }

        [Fact]
        public void AFrontRoomOffTheCorridorsAxisIsJoinedThroughItsDoor()
        {
            // The front room reaches 600 mm further north (to 7600) than the corridor: its centre line (6400) no longer
            // runs on from the corridor's (6100), and each ends in the door between them (opening 5800..6800).
            JObject model = Evacuation();
            model["walls"][5]["start"] = new JArray(3400, 7000);
            model["walls"][6]["end"] = new JArray(3400, 7600);
            ((JArray)model["walls"]).Add(JObject.Parse(@"{ ""start"": [0, 7600], ""end"": [3400, 7600], ""level"": ""2F"", ""width"": 200 }"));

            // The link through the door's wall joins the two centre lines where they meet its faces.
            AssertLines(Run(model.ToString(), out _, out _), 3000,
                L(1700, 6400, 3300, 6400), L(3300, 6400, 3500, 6100), L(3500, 6100, 14700, 6100), L(1700, 5300, 1700, 6400),
                L(4500, 6900, 4500, 6100), L(8700, 6900, 8700, 6100), L(13500, 6900, 13500, 6100),
                L(6300, 5300, 6300, 6100), L(12300, 5300, 12300, 6100));
        }
    }
}
