using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Core;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.cmd;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.util;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.util;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util;
using ObnoRex.RevitCommon.Tests.Draw;
using Xunit;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace ObnoRex.RevitCommon.Tests.FireCoverage
{
    /// <summary>
    /// F1, F2, F3, F12 on example/fire-compartment.json: level 3F at 6 m; an L-shaped compartment (walls of 200 mm on
    /// its outline) of the hall 大厅 (0..12 m × 0..8 m), the L-shaped office 办公室 east of it through the door at
    /// (12000, 4000), and the meeting room 会议室 north of the office's arm through the door at (26000, 14000). The
    /// office's one reflex corner, on its inner faces, is (22100, 7900). All points in mm.
    /// </summary>
    public class HydrantTests
    {
        private const double Mm = 1 / 304.8;

        /// <summary>The walk from the hall's door to the office's reflex corner.</summary>
        private static readonly double DoorToCorner = Math.Sqrt(10100 * 10100 + 3900 * 3900);

        private static XYZ At(double x, double y) => new XYZ(x * Mm, y * Mm, 6000 * Mm);

        private static UIDocument Example(Action<JObject> change = null)
        {
            if (change == null)
            {
                return TestModel.OpenExample("fire-compartment.json");
            }
            string file = Path.Combine(Path.GetDirectoryName(TestFile()), "..", "..", "..", "example", "fire-compartment.json");
            JObject model = JObject.Parse(File.ReadAllText(file));
            change(model);
            return TestModel.Open(model.ToString());
        }

        private static string TestFile([System.Runtime.CompilerServices.CallerFilePath] string file = "") => file;

        /// <summary>The compartment outline: the detail lines of the given style.</summary>
        private static List<ElementId> Outline(Document doc, string style = "防火分区") =>
            new FilteredElementCollector(doc).OfClass(typeof(DetailCurve)).Cast<DetailCurve>()
                .Where(c => c.LineStyle?.Name == style).Select(c => c.Id).ToList();

        /// <summary>Runs the command as the user does (picks the hydrant point, then the outline) and returns the new detail curves.</summary>
        private static List<DetailCurve> Run(IExternalCommand command, UIDocument uiDoc, XYZ hydrant, string style = "防火分区")
        {
            Document doc = uiDoc.Document;
            var before = new HashSet<ElementId>(doc.Elements.Select(e => e.Id));
            uiDoc.Selection.QueuePoint(hydrant);
            uiDoc.Selection.QueueElements(Outline(doc, style));
            string message = string.Empty;
            var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
            Assert.Equal(Result.Succeeded, command.Execute(data, ref message, new ElementSet()));
            return doc.Elements.Where(e => !before.Contains(e.Id)).OfType<DetailCurve>().ToList();
        }

        private static void AssertCircle(DetailCurve drawn, XYZ centre, double radiusMm)
        {
            var arc = (Arc)drawn.GetCurve();
            Assert.True(arc.Center.IsAlmostEqualTo(centre), arc.Center.ToString());
            Assert.Equal(radiusMm, arc.Radius / Mm, 3);
            Assert.False(arc.IsBound);
            Assert.Equal("line", drawn.LineStyle.Name);
        }

        [Fact]
        public void TheHydrantCommandDrawsTheReachLeftAtTheReflexCornerBehindTheDoor()
        {
            // 6 m to the door, 10.827 m on to the corner: a circle of 27 m less 16.827 m.
            DetailCurve circle = Assert.Single(Run(new FireHydrantLayout(), Example(), At(6000, 4000)));
            AssertCircle(circle, At(22100, 7900), 27000 - 6000 - DoorToCorner);
        }

        [Fact]
        public void TheTestCommandDrawsTheSameCircleShowsItsTimeAndWritesItsLog()
        {
            string log = Path.Combine(@"D:\", "FireHydrantLayout");
            // Read as the log is written (File.Exists does not map the Windows path under Mono).
            int logged;
            try
            {
                logged = File.ReadAllLines(log).Length;
            }
            catch (IOException)
            {
                logged = 0;
            }
            List<DetailCurve> drawn = null;

            string printed = DrawModel.Printed(() => drawn = Run(new FireHydrantLayoutTest(), Example(), At(6000, 4000)));

            AssertCircle(Assert.Single(drawn), At(22100, 7900), 27000 - 6000 - DoorToCorner);
            Assert.StartsWith("[蓝桥提示] ", printed);
            Assert.True(double.Parse(printed.Substring(7).Trim()) >= 0);
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(logged + 1, lines.Length);
            Assert.EndsWith("[DEBUG] ", lines.Last());
        }

        [Fact]
        public void TheReachCircleIsClippedToTheCompartmentInARolledBackRoomAndFilled()
        {
            Document doc = Example().Document;
            var plan = (ViewPlan)doc.ActiveView;
            List<Curve> outline = Outline(doc).Select(id => doc.GetElement(id).GetCurve()).ToList();
            double r = 27000 - 6000 - DoorToCorner;
            XYZ centre = At(22100, 7900);
            var before = new HashSet<ElementId>(doc.Elements.Select(e => e.Id));

            List<Curve> clipped = FireHydrantLayoutTest.GetIntersectionEffectiveRound(doc, centre.CreateRound(r * Mm), outline, centre, plan, true);

            // The circle's chords on the outline: y = 0 and x = 30 m (both 7.9 m from the centre), y = 8 m up to the
            // corner and x = 22 m up from it (both 0.1 m from the centre); between them the circle's own arcs.
            double far = Math.Sqrt(r * r - 7900 * 7900), near = Math.Sqrt(r * r - 100 * 100);
            var chords = new[]
            {
                (At(22100 - far, 0), At(22100 + far, 0)), (At(30000, 7900 - far), At(30000, 7900 + far)),
                (At(22000, 7900 + near), At(22000, 8000)), (At(22000, 8000), At(22100 - near, 8000)),
            };
            List<Line> lines = clipped.OfType<Line>().ToList();
            Assert.Equal(4, lines.Count);
            foreach (var (start, end) in chords)
            {
                Assert.Contains(lines, l => l.GetEndPoint(0).IsAlmostEqualTo(start) && l.GetEndPoint(1).IsAlmostEqualTo(end));
            }
            Assert.All(clipped.OfType<Arc>(), a => Assert.True(a.Center.IsAlmostEqualTo(centre, 1e-6) && Math.Abs(a.Radius - r * Mm) < 1e-6));
            Assert.Equal(clipped.Count, lines.Count + clipped.OfType<Arc>().Count());

            // The separation lines and the room were rolled back; the filled region of the new type stays: the disk of
            // 325.136 m² less the caps beyond y = 0 and x = 30 m (19.908 m² each) and the part outside the L (79.259 m²).
            List<Element> added = doc.Elements.Where(e => !before.Contains(e.Id)).ToList();
            FilledRegion region = Assert.Single(added.OfType<FilledRegion>());
            Assert.Equal("有效区域", doc.GetElement(region.GetTypeId()).Name);
            Assert.Equal(2, added.Count);
            Assert.Equal(206.061, region.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble() * 0.3048 * 0.3048, 3);
            Assert.Equal(3, doc.GetRooms().Count);
        }

        [Fact]
        public void AReachCircleWhollyInTheCompartmentComesBackWhole()
        {
            // A 20 m by 15 m compartment on a level at 3 m; the temporary room is placed at the circle's centre, on the
            // chord of its two halves.
            Document doc = TestModel.Open(@"{ ""levels"": [ { ""name"": ""2F"", ""elevation"": 3000 } ], ""views"": [ { ""name"": ""2F"", ""level"": ""2F"" } ] }").Document;
            XYZ Point(double x, double y) => new XYZ(x * Mm, y * Mm, 3000 * Mm);
            var corners = new[] { Point(0, 0), Point(20000, 0), Point(20000, 15000), Point(0, 15000) };
            List<Curve> outline = corners.Select((c, i) => (Curve)Line.CreateBound(c, corners[(i + 1) % 4])).ToList();
            XYZ centre = Point(10000, 7500);

            List<Curve> clipped = FireHydrantLayoutTest.GetIntersectionEffectiveRound(doc, centre.CreateRound(3000 * Mm), outline, centre, (ViewPlan)doc.ActiveView);

            Assert.All(clipped, c => Assert.IsType<Arc>(c));
            Assert.Equal(2 * Math.PI * 3000, clipped.Sum(c => c.Length) / Mm, 6);
        }

        [Fact]
        public void TheReachTreeGoesThroughTheDoorAndRoundTheOfficesOwnWalls()
        {
            // A wall stub in the office, from its north wall down to y = 5 m, hides the reflex corner from the door.
            UIDocument uiDoc = Example(m => ((JArray)m["walls"]).Add(JObject.Parse(
                @"{ ""start"": [17000, 8000], ""end"": [17000, 5000], ""level"": ""3F"", ""width"": 200 }")));
            Document doc = uiDoc.Document;
            Room hall = doc.GetRooms().Single(x => x.GetName() == "大厅");

            List<RoomCoverData> tree = RoomCoverUtil.MainPointTurning(doc, hall, At(1000, 4000), uiDoc);

            // 11 m to the door, whose 16 m reach leaves part of the office uncovered, so the walk goes in. The stub's
            // two end corners are in sight of the door; the reflex corner is reached only round the stub's east end.
            RoomCoverData office = Assert.Single(tree);
            Assert.Equal("办公室", office.Room.GetName());
            Assert.Equal(new[] { At(16900, 5000), At(17100, 5000) }.Select(p => p.ToString()),
                office.TurningPoints.OrderBy(t => t.Point.X).Select(t => t.Point.ToString()));
            Assert.Equal(11000 + Math.Sqrt(4900 * 4900 + 1000 * 1000), office.TurningPoints.Min(t => t.UserDistance) / Mm, 6);
            TurningPointCoverData corner = Assert.Single(office.TurningPointRoomCovers.SelectMany(c => c.TurningPoints));
            Assert.True(corner.Point.IsAlmostEqualTo(At(22100, 7900)));
            Assert.Equal(11000 + Math.Sqrt(5100 * 5100 + 1000 * 1000) + Math.Sqrt(5000 * 5000 + 2900 * 2900), corner.UserDistance / Mm, 6);
        }

        [Fact]
        public void TheReachTreeGoesOnFromTheOfficesCornerThroughTheOfficesOtherDoor()
        {
            UIDocument uiDoc = Example();
            Document doc = uiDoc.Document;
            Room hall = doc.GetRooms().Single(x => x.GetName() == "大厅");

            List<RoomCoverData> tree = RoomCoverUtil.MainPointTurning(doc, hall, At(4000, 4000), uiDoc);

            // 8 m to the hall's door, whose 19 m reach leaves the office's north-east corner uncovered. The meeting
            // room's door is hidden from the hall's door but in sight of the office's reflex corner.
            RoomCoverData corner = Assert.Single(Assert.Single(tree).TurningPointRoomCovers);
            CloseDoorData door = Assert.Single(corner.DoorCover.CloseDoors);
            Assert.Equal(8000 + DoorToCorner + Math.Sqrt(3900 * 3900 + 6100 * 6100), door.UserDistance / Mm, 6);
            Assert.Equal("会议室", Assert.Single(corner.DoorRoomCovers).Room.GetName());
        }

        [Fact]
        public void OnlyCornersWithinTheTwentyMetreWalkGetACircleWhicheverRunCameBefore()
        {
            foreach (Func<IExternalCommand> command in new Func<IExternalCommand>[] { () => new FireHydrantLayout(), () => new FireHydrantLayoutTest() })
            {
                // The first run records its legs; a later run from farther away must still find the corner.
                Assert.Single(Run(command(), Example(), At(6000, 4000)));

                // From 3 m in: 9 m to the door, 19.827 m to the corner, inside the 20 m walk.
                AssertCircle(Assert.Single(Run(command(), Example(), At(3000, 4000))), At(22100, 7900), 27000 - 9000 - DoorToCorner);

                // From 1 m in: 21.827 m to the corner, beyond the walk, so nothing is drawn.
                Assert.Empty(Run(command(), Example(), At(1000, 4000)));
            }
        }

        /// <summary>A 16 m by 12 m hall with a 4 m square column of walls in it, the outline drawn on the outer walls.</summary>
        private const string Column = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [16000, 0], ""level"": ""1F"" }, { ""start"": [16000, 0], ""end"": [16000, 12000], ""level"": ""1F"" },
    { ""start"": [16000, 12000], ""end"": [0, 12000], ""level"": ""1F"" }, { ""start"": [0, 12000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [6000, 4000], ""end"": [10000, 4000], ""level"": ""1F"" }, { ""start"": [10000, 4000], ""end"": [10000, 8000], ""level"": ""1F"" },
    { ""start"": [10000, 8000], ""end"": [6000, 8000], ""level"": ""1F"" }, { ""start"": [6000, 8000], ""end"": [6000, 4000], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""大厅"", ""level"": ""1F"", ""point"": [2000, 2000] } ],
  ""detailLines"": [
    { ""view"": ""1F"", ""start"": [0, 0], ""end"": [16000, 0], ""style"": ""防火分区"" }, { ""view"": ""1F"", ""start"": [16000, 0], ""end"": [16000, 12000], ""style"": ""防火分区"" },
    { ""view"": ""1F"", ""start"": [16000, 12000], ""end"": [0, 12000], ""style"": ""防火分区"" }, { ""view"": ""1F"", ""start"": [0, 12000], ""end"": [0, 0], ""style"": ""防火分区"" } ]
}";

        [Fact]
        public void ACornerReachedByManyWalksGetsOneCircleForTheShortest()
        {
            // From (2000, 10000) three of the column's corners are in sight; the south-east one is reached round the
            // column's west side (by the south-west corner, 11.440 m), and by longer walks before and after that one.
            XYZ hydrant = new XYZ(2000 * Mm, 10000 * Mm, 0);
            double Walk(double x, double y) => Math.Sqrt((x - 2000) * (x - 2000) + (y - 10000) * (y - 10000));
            var expected = new Dictionary<string, double>
            {
                [new XYZ(5900 * Mm, 8100 * Mm, 0).ToString()] = 27000 - Walk(5900, 8100),
                [new XYZ(5900 * Mm, 3900 * Mm, 0).ToString()] = 27000 - Walk(5900, 3900),
                [new XYZ(10100 * Mm, 8100 * Mm, 0).ToString()] = 27000 - Walk(10100, 8100),
                [new XYZ(10100 * Mm, 3900 * Mm, 0).ToString()] = 27000 - Walk(5900, 3900) - 4200,
            };
            foreach (IExternalCommand command in new IExternalCommand[] { new FireHydrantLayout(), new FireHydrantLayoutTest() })
            {
                List<DetailCurve> drawn = null;
                DrawModel.Printed(() => drawn = Run(command, TestModel.Open(Column), hydrant));
                Assert.Equal(4, drawn.Count);
                foreach (DetailCurve circle in drawn)
                {
                    var arc = (Arc)circle.GetCurve();
                    Assert.Equal(expected[arc.Center.ToString()], arc.Radius / Mm, 3);
                }
            }
        }

        [Fact]
        public void AWallBetweenTwoPointsBlocksTheStraightLegButOneTheLegEndsOnDoesNot()
        {
            Document doc = Example().Document;
            List<Wall> hallWalls = doc.GetRooms().Single(x => x.GetName() == "大厅").GetBoundsIsWall(doc).MergeCollection();
            List<Wall> officeWalls = doc.GetRooms().Single(x => x.GetName() == "办公室").GetBoundsIsWall(doc).MergeCollection();

            // The leg to the door ends on the partition's axis, 6 m above elevation 0.
            Assert.True(HydrantUtil.IsDirect(At(12000, 4000), At(6000, 4000), hallWalls));
            // Straight on through the partition.
            Assert.False(HydrantUtil.IsDirect(At(17000, 4000), At(6000, 4000), hallWalls));
            // From one door to the other, across the office's north walls; from the reflex corner in sight.
            Assert.False(HydrantUtil.IsDirect(At(26000, 14000), At(12000, 4000), officeWalls));
            Assert.True(HydrantUtil.IsDirect(At(26000, 14000), At(22100, 7900), officeWalls));
        }

        [Fact]
        public void TheWalkGoesThroughADoorOnlyIntoARoomOfTheCompartmentThatIsNoElectricRoom()
        {
            // The office renamed an electric room: its door is not followed.
            UIDocument electric = Example(m => m["rooms"][1]["name"] = "强电间");
            Assert.Empty(Run(new FireHydrantLayout(), electric, At(6000, 4000)));

            // The outline drawn round the hall alone: the office lies outside the compartment.
            UIDocument hallOnly = Example(m =>
            {
                var corners = new[] { new[] { 0, 0 }, new[] { 12000, 0 }, new[] { 12000, 8000 }, new[] { 0, 8000 } };
                for (int i = 0; i < 4; i++)
                {
                    ((JArray)m["detailLines"]).Add(new JObject
                    {
                        ["view"] = "3F 消防", ["style"] = "大厅",
                        ["start"] = new JArray(corners[i]), ["end"] = new JArray(corners[(i + 1) % 4]),
                    });
                }
            });
            Assert.Empty(Run(new FireHydrantLayout(), hallOnly, At(6000, 4000), "大厅"));
        }

        [Fact]
        public void BothCommandsWalkOnAcrossARoomSeparationLine()
        {
            // The meeting room's wall and door give way to a separation line at y = 12 m, 5.659 m from the corner.
            Action<JObject> open = m =>
            {
                ((JArray)m["walls"]).RemoveAt(7);
                ((JArray)m["doors"]).RemoveAt(1);
                m["separationLines"] = JArray.Parse(@"[ { ""level"": ""3F"", ""start"": [22000, 12000], ""end"": [30000, 12000] } ]");
            };
            double toCorner = 2000 + DoorToCorner, toLine = toCorner + Math.Sqrt(3900 * 3900 + 4100 * 4100);
            foreach (IExternalCommand command in new IExternalCommand[] { new FireHydrantLayoutTest(), new FireHydrantLayout() })
            {
                List<DetailCurve> drawn = null;
                string printed = DrawModel.Printed(() => drawn = Run(command, Example(open), At(10000, 4000)));
                Assert.DoesNotContain("错误提示", printed);
                Assert.Equal(2, drawn.Count);
                AssertCircle(drawn[0], At(22100, 7900), 27000 - toCorner);
                AssertCircle(drawn[1], At(26000, 12000), 27000 - toLine);
            }
        }

        [Fact]
        public void ACancelledOutlinePickEndsTheCommandWithoutChange()
        {
            foreach (IExternalCommand command in new IExternalCommand[] { new FireHydrantLayout(), new FireHydrantLayoutTest() })
            {
                UIDocument uiDoc = Example();
                Document doc = uiDoc.Document;
                int count = doc.Elements.Count;
                uiDoc.Selection.QueuePoint(At(6000, 4000));
                var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
                string message = string.Empty;

                if (command is FireHydrantLayout)
                {
                    // Revit ends the command on the uncaught cancel.
                    Assert.Throws<OperationCanceledException>(() => command.Execute(data, ref message, new ElementSet()));
                }
                else
                {
                    // The test command catches it, shows it and its time, and succeeds.
                    string printed = DrawModel.Printed(() => Assert.Equal(Result.Succeeded, command.Execute(data, ref message, new ElementSet())));
                    Assert.StartsWith("[错误提示] \n\nThe pick was cancelled", printed);
                    Assert.Contains("[蓝桥提示] ", printed);
                }
                Assert.Equal(count, doc.Elements.Count);
            }
        }

        [Fact]
        public void TheSectorHelpersDropEveryEntryOutsideTheCircleDuplicatesToo()
        {
            Arc round = XYZ.Zero.CreateRound(10);
            var outside = new XYZ(20, 0, 0);
            // The last point lies below the circle: the ray up from it crosses the circle twice.
            var points = new List<XYZ> { outside, new XYZ(20, 0, 0), new XYZ(1, 1, 0), new XYZ(-20, 5, 0), new XYZ(0, -20, 0) };
            FireUtil.CheckPoints(round, ref points);
            Assert.True(Assert.Single(points).IsAlmostEqualTo(new XYZ(1, 1, 0)));

            // Two walls on one line beyond the circle, one wall inside it.
            RevitWall Wall(double x1, double y1, double x2, double y2) => new RevitWall { Curve = Line.CreateBound(new XYZ(x1, y1, 0), new XYZ(x2, y2, 0)) };
            List<Line> kept = FireUtil.RepairRevitWall(round, new List<RevitWall> { Wall(15, 0, 18, 0), Wall(15, 0, 18, 0), Wall(-2, 0, 2, 0) }, new List<Arc> { round });
            Line inside = Assert.Single(kept);
            Assert.True(inside.GetEndPoint(0).IsAlmostEqualTo(new XYZ(-2, 0, 0)));
        }
    }
}
