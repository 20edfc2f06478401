using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Mep
{
    /// <summary>H8: joining, splitting, merging and stretching pipes with fittings; inline valves.</summary>
    public class PipeLinkTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z) => new XYZ(x * Mm, y * Mm, z * Mm);

        /// <summary>
        /// Heating supply pipes (DN25) at 3 m: a run along X from the origin to 4 m, a pipe north from its end, a branch
        /// coming down from the north to 1 m above the run; a 截止阀 whose two ends stand 60 mm either side of its centre.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""采暖建模"", ""level"": ""1F"" } ],
  ""types"": [
    { ""class"": ""PipeType"", ""name"": ""焊接钢管"", ""diameter"": 25,
      ""routing"": { ""Elbows"": ""弯头/标准"", ""Junctions"": ""三通/标准"", ""Crosses"": ""四通/标准"", ""Unions"": ""活接头/标准"" } },
    { ""class"": ""PipingSystemType"", ""name"": ""采暖供水"", ""classification"": ""SupplyHydronic"" } ],
  ""symbols"": [
    { ""category"": ""OST_PipeFitting"", ""family"": ""弯头"", ""type"": ""标准"", ""instanceParameters"": { ""中心到端点"": 50 } },
    { ""category"": ""OST_PipeFitting"", ""family"": ""三通"", ""type"": ""标准"", ""instanceParameters"": { ""中心到端点"": 40 } },
    { ""category"": ""OST_PipeAccessory"", ""family"": ""截止阀-DF"", ""type"": ""DN25"",
      ""connectors"": [ { ""point"": [-60, 0, 0], ""direction"": [-1, 0, 0], ""diameter"": 25 },
                       { ""point"": [60, 0, 0], ""direction"": [1, 0, 0], ""diameter"": 25 } ] } ],
  ""pipes"": [
    { ""start"": [0, 0, 3000], ""end"": [4000, 0, 3000], ""level"": ""1F"", ""type"": ""焊接钢管"", ""system"": ""采暖供水"", ""diameter"": 25 },
    { ""start"": [4000, 0, 3000], ""end"": [4000, 3000, 3000], ""level"": ""1F"", ""type"": ""焊接钢管"", ""system"": ""采暖供水"", ""diameter"": 25 },
    { ""start"": [1000, 3000, 3000], ""end"": [1000, 1000, 3000], ""level"": ""1F"", ""type"": ""焊接钢管"", ""system"": ""采暖供水"", ""diameter"": 25 } ]
}";

        private static List<Pipe> Pipes(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().ToList();

        private static Connector End(MEPCurve pipe, int end) => WaterPipeTests.End(pipe, end);

        private static Element JoinedTo(MEPCurve pipe, int end) => End(pipe, end).AllRefs.Cast<Connector>().SingleOrDefault()?.Owner;

        [Fact]
        public void AValveGoesIntoARunThatIsElbowedAndTeedOn()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve run = pipes[0], north = pipes[1], branch = pipes[2];
            // The file joins the run's end to the north pipe's start directly.
            Assert.Equal(north.Id, JoinedTo(run, 1).Id);
            var level = (Level)doc.GetElement(run.LevelId);
            var valveType = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.FamilyName == "截止阀-DF");

            MEPCurve after;
            FamilyInstance elbow, tee, valve;
            using (var transaction = new Transaction(doc, "阀门"))
            {
                transaction.Start();
                // The direct joint gives way to an elbow: the pipes' ends are cut back 50 mm and joined to it.
                elbow = (FamilyInstance)run.ElowOrMerge(north);
                // A valve at 2 m: the run is cut either side of it; the piece beyond takes the elbow.
                valveType.Activate();
                valve = doc.Create.NewFamilyInstance(At(2000, 0, 3000), valveType, level, StructuralType.NonStructural);
                after = run.InsertHPipeValve(doc, valve);
                // The branch tees into the run at 1 m, splitting it again.
                tee = branch.NewTeeFittingAuto(run);
                transaction.Commit();
            }

            Assert.Equal("弯头", elbow.Symbol.FamilyName);
            Assert.True(north.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(4000, 50, 3000)));
            Assert.True(after.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(2060, 0, 3000)));
            Assert.True(after.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(3950, 0, 3000)));
            Assert.Equal(valve.Id, JoinedTo(after, 0).Id);
            Assert.Equal(elbow.Id, JoinedTo(after, 1).Id);
            Assert.Equal("三通", tee.Symbol.FamilyName);
            Assert.True(run.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(960, 0, 3000)));
            Assert.True(branch.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(1000, 40, 3000)));
            Assert.Equal(tee.Id, JoinedTo(run, 1).Id);
            Assert.Equal(tee.Id, JoinedTo(branch, 1).Id);

            // From the branch's free end the network reaches every pipe and fitting: 5 pipes, the tee, valve and elbow.
            List<ElementId> network = PipeUtils.GetConnectorIds(branch.ConnectorManager.Connectors);
            Assert.Equal(8, network.Distinct().Count());
            Assert.True(MEPCurveLinkUtils.IsConnect(run, Pipes(doc).Single(p => p.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(1040, 0, 3000)))));
            // Through the tee only one pipe is taken.
            Assert.Equal(2, PipeUtils.GetConIdsByOnePipe(branch, End(branch, 1)).Count);
        }

        /// <summary>
        /// Two runs along X at 3 m, one from the origin to 2 m, the other from 2.5 m to 4 m on the same line or 600 mm
        /// north of it, and a pipe north from 4 m.
        /// </summary>
        private static string TwoRuns(int offsetY)
        {
            string pipe(int x1, int y1, int x2, int y2) => "{ \"start\": [" + x1 + ", " + y1 + ", 3000], \"end\": [" + x2 + ", " + y2
                + ", 3000], \"level\": \"1F\", \"type\": \"焊接钢管\", \"system\": \"采暖供水\" }";
            return Model.Substring(0, Model.IndexOf("\"pipes\"")) + "\"pipes\": [ " + pipe(0, 0, 2000, 0) + ", "
                + pipe(2500, offsetY, 4000, offsetY) + ", " + pipe(4000, offsetY, 4000, 3000) + " ] }";
        }

        [Fact]
        public void ParallelRunsAreMergedOnOneLineAndBridgedWhenOffset()
        {
            // On one line the second run (whose far end is elbowed onto a pipe north) is merged into the first, which
            // takes over the elbow.
            Document doc = TestModel.Open(TwoRuns(0)).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve first = pipes[0], second = pipes[1], north = pipes[2];
            Element merged;
            using (var transaction = new Transaction(doc, "合并"))
            {
                transaction.Start();
                second.ElowOrMerge(north);
                merged = first.ElowOrMerge(second);
                transaction.Commit();
            }
            Assert.Equal(first.Id, merged.Id);
            Assert.Null(doc.GetElement(second.Id));
            Assert.True(first.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(0, 0, 3000)));
            Assert.True(first.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(3950, 0, 3000)));
            Assert.Equal(JoinedTo(north, 0).Id, JoinedTo(first, 1).Id);

            // 600 mm apart, a pipe is drawn across from the first run's end, elbowed onto both runs.
            doc = TestModel.Open(TwoRuns(600)).Document;
            pipes = Pipes(doc);
            first = pipes[0];
            second = pipes[1];
            var made = new List<Pipe>();
            using (var transaction = new Transaction(doc, "连接"))
            {
                transaction.Start();
                Assert.Null(first.ElowOrMerge(second, pipes: made));
                transaction.Commit();
            }
            MEPCurve bridge = made.Single();
            Assert.True(bridge.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(2000, 50, 3000)));
            Assert.True(bridge.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(2000, 550, 3000)));
            Assert.True(first.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(1950, 0, 3000)));
            Assert.True(second.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(2050, 600, 3000)));
            Assert.Equal(JoinedTo(first, 1).Id, JoinedTo(bridge, 0).Id);
            Assert.Equal(JoinedTo(second, 0).Id, JoinedTo(bridge, 1).Id);
        }

        [Fact]
        public void APipeCutAroundAGapKeepsItsEndFittingAndStretchesAtItsFreeEnds()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve run = pipes[0], north = pipes[1];
            MEPCurve rest, refused;
            bool freeEndSet, joinedEndSet, reversed;
            using (var transaction = new Transaction(doc, "打断"))
            {
                transaction.Start();
                run.ElowOrMerge(north);
                // 2.1 m and 1.9 m: the run keeps 0 to 1.9 m, the new piece 2.1 m to the elbow, which it is joined to.
                rest = run.BreakMEPCurve(At(2100, 0, 3000), At(1900, 0, 3000));
                // 50 mm from the run's start is too near its end: nothing is cut.
                refused = run.BreakMEPCurve(At(50, 0, 3000));
                // A free end cannot be detached, so SetLine fails there; a joined end is detached and moved.
                freeEndSet = run.SetLine(xyz2: At(1800, 0, 3000));
                joinedEndSet = rest.SetLine(xyz2: At(3800, 0, 3000));
                // The free start of the new piece is drawn back to 2 m; it cannot be turned round past its other end.
                rest.ChangeMEPCurve(At(2000, 0, 3000));
                reversed = rest.ModifyMEP(At(4500, 0, 3000), false);
                transaction.Commit();
            }
            Assert.Null(refused);
            Assert.False(freeEndSet);
            Assert.True(joinedEndSet);
            Assert.False(reversed);
            Assert.True(run.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(1900, 0, 3000)));
            Assert.True(rest.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(2000, 0, 3000)));
            Assert.True(rest.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(3800, 0, 3000)));
            Assert.Null(JoinedTo(rest, 1));
            Assert.Equal(2, Pipes(doc).Count(p => p.GetCurve().GetEndPoint(0).Y == 0));
        }

        [Fact]
        public void CrossingRunsAreSplitAndJoinedByACross()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve run = pipes[0], north = pipes[1], branch = pipes[2];
            FamilyInstance cross, none;
            using (var transaction = new Transaction(doc, "四通"))
            {
                transaction.Start();
                run.ElowOrMerge(north);
                // The branch is drawn on through the run to 1 m south of it.
                ((LocationCurve)branch.Location).Curve = Line.CreateBound(At(1000, 3000, 3000), At(1000, -1000, 3000));
                cross = MEPCurveLinkUtils.NewCrossFitting(doc, run, branch);
                none = MEPCurveLinkUtils.NewCrossFitting(doc, run, Pipes(doc).Single(p => p.GetCurve().GetEndPoint(1).Y == 0 && p.Id != run.Id));
                transaction.Commit();
            }
            Assert.Null(none);
            // The cross (its type names no reach, so it reaches a pipe's diameter, 25 mm) joins the four halves; the
            // run's far half keeps the elbow.
            Assert.True((cross.Location as LocationPoint).Point.IsAlmostEqualTo(At(1000, 0, 3000)));
            List<Connector> ends = cross.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToList();
            Assert.Equal(4, ends.Count);
            List<Element> halves = ends.Select(c => c.AllRefs.Cast<Connector>().Single().Owner).ToList();
            Assert.Equal(4, halves.OfType<Pipe>().Distinct().Count());
            XYZ[] expected = { At(975, 0, 3000), At(1025, 0, 3000), At(1000, 25, 3000), At(1000, -25, 3000) };
            Assert.All(ends, c => Assert.True(c.Origin.IsAlmostEqualTo(expected[c.Id - 1])));
            MEPCurve farHalf = halves.OfType<MEPCurve>().Single(p => p.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(3950, 0, 3000)));
            Assert.Equal("弯头", ((FamilyInstance)JoinedTo(farHalf, 1)).Symbol.FamilyName);
        }

        [Theory]
        [InlineData("")]
        [InlineData(", { \"point\": [0, 30, 0], \"domain\": \"Electrical\" }")]
        public void AValveGoesIntoARiserAndTheRiserKeepsItsElbowBelow(string wire)
        {
            string model = Model.Replace("\"symbols\": [", "\"symbols\": [ { \"category\": \"OST_PipeAccessory\", \"family\": \"闸阀-DF\", \"type\": \"DN25\", "
                + "\"connectors\": [ { \"point\": [0, 0, -60], \"direction\": [0, 0, -1], \"diameter\": 25 }, { \"point\": [0, 0, 60], \"direction\": [0, 0, 1], \"diameter\": 25 }" + wire + " ] },");
            Document doc = TestModel.Open(model).Document;
            List<Pipe> pipes = Pipes(doc);
            // The run is brought down to 1 m and the north pipe becomes a riser from 3 m down to the run's start.
            MEPCurve run = pipes[0], riser = pipes[1];
            var level = (Level)doc.GetElement(run.LevelId);
            FamilySymbol valveType = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.FamilyName == "闸阀-DF");
            MEPCurve lower;
            FamilyInstance valve;
            using (var transaction = new Transaction(doc, "立管阀门"))
            {
                transaction.Start();
                ((LocationCurve)riser.Location).Curve = Line.CreateBound(At(0, 0, 3000), At(0, 0, 1000));
                ((LocationCurve)run.Location).Curve = Line.CreateBound(At(0, 0, 1000), At(4000, 0, 1000));
                FamilyInstance elbow = (FamilyInstance)riser.ElowOrMerge(run);
                valveType.Activate();
                valve = doc.Create.NewFamilyInstance(At(0, 0, 2000), valveType, level, StructuralType.NonStructural);
                lower = riser.InsertVPipeValve(doc, valve);
                transaction.Commit();
            }
            // The riser keeps its top down to the valve's upper end; the new lower piece runs on to the elbow.
            Assert.True(riser.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(0, 0, 2060)));
            Assert.True(lower.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(0, 0, 1940)));
            Assert.True(lower.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(0, 0, 1050)));
            Assert.Equal(valve.Id, JoinedTo(riser, 1).Id);
            Assert.Equal(valve.Id, JoinedTo(lower, 0).Id);
            Assert.Equal(JoinedTo(run, 0).Id, JoinedTo(lower, 1).Id);
            Assert.Equal(25 * Mm, valve.GetDiameter(), 9);
        }

        [Fact]
        public void ABranchJustOffARiserIsTeedOnAtItsHeight()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve riser = pipes[1], branch = pipes[2];
            FamilyInstance tee;
            using (var transaction = new Transaction(doc, "立管三通"))
            {
                transaction.Start();
                // The riser runs down from 3 m at (4000, 0); the branch at 1.5 m stops 1 m short of it, 10 mm off its axis.
                ((LocationCurve)riser.Location).Curve = Line.CreateBound(At(4000, 0, 3000), At(4000, 0, 0));
                ((LocationCurve)branch.Location).Curve = Line.CreateBound(At(1000, 10, 1500), At(3000, 10, 1500));
                tee = branch.NewTeeFittingAuto(riser);
                transaction.Commit();
            }
            Assert.Equal("三通", tee.Symbol.FamilyName);
            Assert.True(riser.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(4000, 0, 1540)));
        }

        [Fact]
        public void ARunMovedSidewaysTakesItsElbowsAlongAndThePipesBesideFollow()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve run = pipes[0], north = pipes[1], branch = pipes[2];
            using (var transaction = new Transaction(doc, "对齐"))
            {
                transaction.Start();
                // The branch comes down the west side to 1 m north of the run; a pipe on south to the run's start is
                // elbowed onto the run, whose end is elbowed onto the north pipe.
                ((LocationCurve)branch.Location).Curve = Line.CreateBound(At(0, 3000, 3000), At(0, 1000, 3000));
                Pipe south = PipeUtils.CreatePipe((Pipe)run, At(0, 1000, 3000), At(0, 0, 3000));
                run.ElowOrMerge(north);
                run.ElowOrMerge(south);
                // The run is moved 500 mm north, onto the line of a pipe drawn there.
                Pipe guide = PipeUtils.CreatePipe((Pipe)run, At(1000, 500, 3000), At(3000, 500, 3000));
                Assert.True(run.MoveParallelPipeAlign(guide));
                transaction.Commit();
                Assert.True(south.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(0, 550, 3000)));
            }
            // The run keeps its length and its joints; the north pipe now starts 500 mm further north.
            Assert.True(run.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(50, 500, 3000)));
            Assert.True(run.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(3950, 500, 3000)));
            Assert.True(north.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(4000, 550, 3000)));
            Assert.True(north.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(4000, 3000, 3000)));
            Assert.Equal(JoinedTo(run, 1).Id, JoinedTo(north, 0).Id);
            Assert.True(((JoinedTo(run, 1) as FamilyInstance).Location as LocationPoint).Point.IsAlmostEqualTo(At(4000, 500, 3000)));
        }

        [Fact]
        public void PipesAreToldApartByDirectionAndHowTheyMeet()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Pipe> pipes = Pipes(doc);
            MEPCurve run = pipes[0], north = pipes[1], branch = pipes[2];
            MEPCurve noHalf;
            int index;
            FamilyInstance none;
            double reach;
            Pipe sloped, riser, beside;
            using (var transaction = new Transaction(doc, "判断"))
            {
                transaction.Start();
                sloped = PipeUtils.CreatePipe((Pipe)run, At(0, 500, 3000), At(2000, 500, 2900));
                riser = PipeUtils.CreatePipe((Pipe)run, At(0, -500, 3000), At(0, -500, 0));
                beside = PipeUtils.CreatePipe((Pipe)run, At(1000, -300, 3000), At(3000, -300, 3000));
                // The run and the north pipe meet end to end: neither stands on the other, so no tee is made.
                none = MEPCurveLinkUtils.NewTeeFittingAuto(doc, ref run, ref north, out noHalf, out index);
                // The fittings' reach, measured on probe instances that are removed again: 50 mm + 40 mm.
                foreach (FamilySymbol fitting in new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>())
                {
                    fitting.Activate();
                }
                reach = PipeUtils.MinPipeLen(doc, (PipeType)doc.GetElement(run.GetTypeId()), 25,
                    new List<RoutingPreferenceRuleGroupType> { RoutingPreferenceRuleGroupType.Elbows, RoutingPreferenceRuleGroupType.Junctions });
                transaction.Commit();
            }
            Assert.Null(none);
            Assert.Null(noHalf);
            Assert.Equal(1, index);
            Assert.Equal(90, reach, 6);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)));
            // The branch stops 1 m short of the run, over its middle: it stands on the run, not the run on it.
            Assert.True(branch.IsVertical(run));
            Assert.False(run.IsVertical(branch));
            // A pipe beside the run, along it, stands on neither.
            Assert.False(beside.IsVertical(run) || run.IsVertical(beside));
            // A sloping pipe counts as horizontal, a riser does not; the run lies along X, the branch along -Y.
            Assert.True(MepCurveCheck.IsHorizontal(sloped));
            Assert.True(riser.IsZMepCurve());
            Assert.True(run.IsXOrNegateX() && run.IsX() && !run.IsNegateX());
            Assert.True(branch.IsNegateY() && !branch.IsY() && !branch.IsXOrNegateX());
        }
    }
}
