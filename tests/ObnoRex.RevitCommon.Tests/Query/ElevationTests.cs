using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Query
{
    /// <summary>X10: elevation views, the facade they face, their sketch planes and their markers.</summary>
    public class ElevationTests
    {
        private static XYZ Mm(double x, double y, double z = 0) => new XYZ(x / 304.8, y / 304.8, z / 304.8);

        /// <summary>
        /// A level with its plan, the elevations given, and the red line of the site: a 20 m × 10 m drawing
        /// imported at (1 m, 1 m), turned by 90°.
        /// </summary>
        private static string Model(params string[] facings) => @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""elevations"": [" + string.Join(", ", facings.Select(f => Elevations[f])) + @"],
  ""imports"": [ { ""name"": ""红线.dwg"", ""level"": ""1F"", ""point"": [1000, 1000], ""rotation"": 90,
    ""lines"": [ [[0, 0], [20000, 0]], [[20000, 0], [20000, 10000]], [[20000, 10000], [0, 10000]], [[0, 10000], [0, 0]] ] } ]
}";

        private static readonly Dictionary<string, string> Elevations = new Dictionary<string, string>
        {
            ["East"] = @"{ ""name"": ""东立面"", ""level"": ""1F"", ""point"": [12000, 3000], ""facing"": ""East"" }",
            ["South"] = @"{ ""name"": ""南立面"", ""level"": ""1F"", ""point"": [4500, -3000], ""facing"": ""South"" }",
            ["West"] = @"{ ""name"": ""西立面"", ""level"": ""1F"", ""point"": [-3000, 3000], ""facing"": ""West"" }",
            ["North"] = @"{ ""name"": ""北立面"", ""level"": ""1F"", ""point"": [4500, 9000], ""facing"": ""North"" }",
        };

        [Fact]
        public void MovesTheElevationMarkersToTheRedLine()
        {
            Document doc = TestModel.Open(Model("East", "South", "West", "North")).Document;
            var plan = (ViewPlan)doc.ActiveView;
            ImportInstance redLine = JtFilter.GetFilter(doc, new[] { typeof(ImportInstance) }).Cast<ImportInstance>().Single();
            Transform placed = redLine.GetTransform();
            Assert.True(placed.Origin.IsAlmostEqualTo(Mm(1000, 1000)) && placed.BasisX.IsAlmostEqualTo(XYZ.BasisY));

            Assert.True(JtView.SetLevationMarkerLocation(doc, plan, importInstance: redLine));

            // The drawing covers x -9 m..1 m, y 1 m..21 m: each marker (with its view) and viewer go to the middle of its side.
            var expected = new Dictionary<FacadeDirectionType, XYZ>
            {
                [FacadeDirectionType.East] = Mm(1000, 11000),
                [FacadeDirectionType.South] = Mm(-4000, 1000),
                [FacadeDirectionType.West] = Mm(-9000, 11000),
                [FacadeDirectionType.North] = Mm(-4000, 21000),
            };
            List<ViewSection> elevations = JtView.GetAllViewElevations(doc);
            Assert.Equal(4, elevations.Count);
            foreach (ViewSection elevation in elevations)
            {
                XYZ side = expected[elevation.IsFaced()];
                Element viewer = JtFilter.GetFilter(doc, new[] { BuiltInCategory.OST_Viewers }, plan.Id).Single(e => e.Name == elevation.Name);
                Assert.True(viewer.GetPoint().IsAlmostEqualTo(side), elevation.Name);
                Assert.True(elevation.Origin.IsAlmostEqualTo(side), elevation.Name);
            }

            ViewSection east = elevations.Single(v => v.IsFaced() == FacadeDirectionType.East);
            Assert.True(east.SetSketchPlane(doc, out StringBuilder message), message.ToString());
            Plane plane = east.SketchPlane.Plane;
            Assert.True(plane.Normal.CrossProduct(XYZ.BasisX).IsZeroLength());
            Assert.Equal(1000 / 304.8, plane.Origin.X, 9);
        }

        [Fact]
        public void TurnedOrMissingElevations()
        {
            Document doc = TestModel.Open(Model("East", "South", "West")).Document;
            var plan = (ViewPlan)doc.ActiveView;
            List<Element> markers = JtFilter.GetFilter(doc, new[] { typeof(ElevationMarker) });
            List<XYZ> before = markers.Select(m => m.GetPoint()).ToList();

            // Neither a box nor a drawing: nothing to do. No north elevation: nothing moves.
            Assert.False(JtView.SetLevationMarkerLocation(doc, plan));
            Assert.Throws<InvalidOperationException>(() => JtView.SetLevationMarkerLocation(doc, plan,
                new BoundingBoxXYZ { Min = XYZ.Zero, Max = Mm(9000, 6000) }));
            Assert.True(markers.Select((m, i) => m.GetPoint().IsAlmostEqualTo(before[i])).All(same => same));

            // An elevation turned with its marker by 45° faces none of the four sides.
            Element eastMarker = markers.Single(m => ((ElevationMarker)m).GetViewId(0) != ElementId.InvalidElementId);
            var east = (ViewSection)doc.GetElement(((ElevationMarker)eastMarker).GetViewId(0));
            Assert.Equal(FacadeDirectionType.East, east.IsFaced());
            using (var transaction = new Transaction(doc, "旋转立面"))
            {
                transaction.Start();
                XYZ at = eastMarker.GetPoint();
                ElementTransformUtils.RotateElement(doc, eastMarker.Id, Line.CreateBound(at, at + XYZ.BasisZ), Math.PI / 4);
                transaction.Commit();
            }
            Assert.Equal(FacadeDirectionType.Null, east.IsFaced());
        }

        [Fact]
        public void WithoutANorthMarkerNothingMoves()
        {
            // The drawing's name holds 北, so a north element is found, but no marker hosts a north view.
            Document doc = TestModel.Open(Model("East", "South", "West").Replace("红线", "北区红线")).Document;
            var redLine = JtFilter.GetFilter(doc, new[] { typeof(ImportInstance) }).Cast<ImportInstance>().Single();
            Assert.False(JtView.SetLevationMarkerLocation(doc, (ViewPlan)doc.ActiveView, importInstance: redLine));
        }
    }
}
