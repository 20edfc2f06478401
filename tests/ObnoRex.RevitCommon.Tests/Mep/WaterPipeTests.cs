using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Mep
{
    /// <summary>W4: pipes, elbows and tees drawn by WaterPipe.</summary>
    public class WaterPipeTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z) => new XYZ(x * Mm, y * Mm, z * Mm);

        /// <summary>
        /// A 6 m supply main at 3 m along X (DN50, J4区给水) and a basin 3 m north of its start whose cold-water inlet
        /// (DN20) stands 500 mm above the floor. The pipe type's fittings reach 100 mm (elbow), 80 mm (tee) from their centres.
        /// </summary>
        internal const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""给排水建模平面"", ""level"": ""1F"" } ],
  ""types"": [
    { ""class"": ""PipeType"", ""name"": ""镀锌钢管"", ""diameter"": 50,
      ""routing"": { ""Elbows"": ""弯头/标准"", ""Junctions"": ""三通/标准"", ""Crosses"": ""四通/标准"", ""Unions"": ""活接头/标准"" } },
    { ""class"": ""PipeType"", ""name"": ""PPR管"" },
    { ""class"": ""PipingSystemType"", ""name"": ""J4区给水"", ""abbreviation"": ""J4"" },
    { ""class"": ""PipingSystemType"", ""name"": ""采暖供水"", ""classification"": ""SupplyHydronic"" } ],
  ""symbols"": [
    { ""category"": ""OST_PipeFitting"", ""family"": ""弯头"", ""type"": ""标准"", ""instanceParameters"": { ""中心到端点"": 100 } },
    { ""category"": ""OST_PipeFitting"", ""family"": ""三通"", ""type"": ""标准"", ""instanceParameters"": { ""中心到端点"": 80 } },
    { ""category"": ""OST_PlumbingFixtures"", ""family"": ""洗脸盆"", ""type"": ""标准"",
      ""connectors"": [ { ""point"": [0, 0, 500], ""direction"": [0, 0, -1], ""diameter"": 20, ""system"": ""DomesticColdWater"", ""flow"": ""In"" } ] } ],
  ""instances"": [ { ""category"": ""OST_PlumbingFixtures"", ""family"": ""洗脸盆"", ""type"": ""标准"", ""level"": ""1F"", ""point"": [0, 3000] } ],
  ""pipes"": [ { ""start"": [0, 0, 3000], ""end"": [6000, 0, 3000], ""level"": ""1F"", ""type"": ""镀锌钢管"", ""system"": ""J4区给水"", ""diameter"": 50 } ]
}";

        [Fact]
        public void ABasinIsFedFromTheMainThroughAnElbowAndATee()
        {
            Document doc = TestModel.Open(Model).Document;
            var main = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().Single();
            FamilyInstance basin = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            var level = (Level)doc.GetElement(main.LevelId);
            MEPSystemType system = main.GetMepSystemType(doc);
            MEPCurveType pipeType = main.GetMEPCurveType(doc);
            Connector inlet = basin.GetInstanceConnector(1);

            Pipe riser, run, branch;
            StringBuilder error1, error2, error3;
            using (var transaction = new Transaction(doc, "给水"))
            {
                transaction.Start();
                // Down from the inlet to 3 m, across to the main's line, and along the main to a tee at 3 m.
                riser = WaterPipe.CreateFirstPipeByConnector(doc, system, pipeType, level, inlet, At(0, 3000, 3000), out error1, out _);
                run = WaterPipe.CreatePipeElbow(doc, system, pipeType, level, At(0, 3000, 3000), At(3000, 3000, 3000), riser,
                    20 * Mm, out error2, out _);
                branch = WaterPipe.CreatePipeTee(doc, system, pipeType, level, At(3000, 3000, 3000), At(3000, 0, 3000), main,
                    20 * Mm, out error3, out _);
                transaction.Commit();
            }
            Assert.Equal("", error1.ToString() + error2 + error3);

            // The riser starts at the inlet, joined to it, as wide as it; the elbow cut it and the run back by 100 mm.
            Assert.Equal(20 * Mm, riser.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(), 9);
            Assert.True(End(riser, 0).AllRefs.Cast<Connector>().Single() == inlet);
            Assert.True(riser.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(0, 3000, 2900)));
            Assert.True(run.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(100, 3000, 3000)));
            FamilyInstance elbow = Joined(riser, 1);
            Assert.Equal("弯头", elbow.Symbol.FamilyName);
            Assert.Equal(elbow.Id, Joined(run, 0).Id);

            // The tee split the main at 3 m: both halves and the branch end 80 mm from its centre, all three joined to it.
            FamilyInstance tee = Joined(branch, 1);
            Assert.Equal("三通", tee.Symbol.FamilyName);
            Assert.True((tee.Location as LocationPoint).Point.IsAlmostEqualTo(At(3000, 0, 3000)));
            Assert.True(branch.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(3000, 80, 3000)));
            List<Pipe> mains = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>()
                .Where(p => p.GetCurve().GetEndPoint(0).Y == 0).OrderBy(p => p.GetCurve().GetEndPoint(0).X).ToList();
            Assert.Equal(2, mains.Count);
            Assert.True(mains[0].GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(2920, 0, 3000)));
            Assert.True(mains[1].GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(3080, 0, 3000)));
            Assert.Equal(tee.Id, Joined(mains[0], 1).Id);
            Assert.Equal(tee.Id, Joined(mains[1], 0).Id);
            Assert.Equal(50 * Mm, mains[1].get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(), 9);
            Assert.Equal("J4", mains[1].GetMepSystemAbbreviate(doc));
        }

        [Fact]
        public void AFailedFittingIsReportedAndItsChangesUndone()
        {
            Document doc = TestModel.Open(Model).Document;
            var main = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().Single();
            var level = (Level)doc.GetElement(main.LevelId);
            MEPSystemType system = main.GetMepSystemType(doc);
            MEPCurveType pipeType = main.GetMEPCurveType(doc);
            Pipe onward, none, stub;
            StringBuilder elbowError, pipeError, teeError, userMessage;
            using (var transaction = new Transaction(doc, "给水"))
            {
                transaction.Start();
                // A pipe on along the main's line cannot take an elbow; the pipe stays.
                onward = WaterPipe.CreatePipeElbow(doc, system, pipeType, level, At(6000, 0, 3000), At(8000, 0, 3000), main,
                    50 * Mm, out elbowError, out userMessage);
                Assert.Equal("弯头创建失败", userMessage.ToString().Trim());
                // A pipe of no length is not made, and no tee is tried.
                none = WaterPipe.CreatePipeTee(doc, system, pipeType, level, At(1000, 0, 3000), At(1000, 0, 3000), main,
                    20 * Mm, out pipeError, out userMessage);
                Assert.Equal("管道创建失败", userMessage.ToString().Trim());
                // A branch 70 mm long is too short for the tee's 80 mm reach: the tee fails once the main has been
                // split, and the split is undone.
                stub = WaterPipe.CreatePipeTee(doc, system, pipeType, level, At(1000, 70, 3000), At(1000, 20, 3000), main,
                    20 * Mm, out teeError, out userMessage);
                Assert.Equal("三通创建失败", userMessage.ToString().Trim());
                transaction.Commit();
            }
            Assert.NotEqual("", elbowError.ToString());
            Assert.NotEqual("", pipeError.ToString());
            Assert.NotEqual("", teeError.ToString());
            Assert.Null(none);
            Assert.True(onward.IsValid(doc) && stub.IsValid(doc));
            Assert.Equal(3, new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Count());
            Assert.True(main.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(6000, 0, 3000)));
            Assert.True(stub.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(1000, 20, 3000)));
            Assert.DoesNotContain(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>(),
                i => i.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting);
        }

        [Fact]
        public void ATeeJoinsTheTwoPiecesOfARunAndTheBranchBetweenThem()
        {
            Document doc = TestModel.Open(Model).Document;
            var main = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().Single();
            var level = (Level)doc.GetElement(main.LevelId);
            MEPSystemType system = main.GetMepSystemType(doc);
            MEPCurveType pipeType = main.GetMEPCurveType(doc);
            Pipe left, right, branch;
            FamilyInstance tee;
            using (var transaction = new Transaction(doc, "给水"))
            {
                transaction.Start();
                // Two pieces of a run at 2.8 m, 400 mm apart, and a branch stopping 300 mm short of them; the branch
                // comes first in the list and the pieces are found as the parallel pair.
                left = WaterPipe.CreatePipe(doc, system, pipeType, level, At(0, 2000, 0), At(2000, 2000, 0), 2800 * Mm, 50 * Mm);
                right = WaterPipe.CreatePipe(doc, system, pipeType, level, At(2400, 2000, 0), At(5000, 2000, 0), 2800 * Mm, 50 * Mm);
                branch = WaterPipe.CreatePipeSetDiameter(doc, system, pipeType, level, At(2200, 5000, 2800), At(2200, 2300, 2800), 20 * Mm);
                tee = WaterPipe.NewTeeFitting(doc, new List<MEPCurve> { branch, left, right });
                // The branch's free end is moved; its joint with the tee holds. A point at no end moves nothing.
                branch.MovePipeCon(At(2200, 5000, 2800), At(2200, 4000, 2800));
                branch.MovePipeCon(At(0, 0, 0), At(1, 1, 1));
                transaction.Commit();
            }
            // The pieces are drawn out to the tee at 2.2 m, 80 mm either side, and the branch down to it.
            Assert.True((tee.Location as LocationPoint).Point.IsAlmostEqualTo(At(2200, 2000, 2800)));
            Assert.True(left.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(2120, 2000, 2800)));
            Assert.True(right.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(2280, 2000, 2800)));
            Assert.True(branch.GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(2200, 4000, 2800)));
            Assert.True(branch.GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(2200, 2080, 2800)));
            Assert.Equal(tee.Id, Joined(left, 1).Id);
            Assert.Equal(tee.Id, Joined(right, 0).Id);
            Assert.Equal(tee.Id, Joined(branch, 1).Id);

            // Of the pipes, the first one a room boundary line crosses in plan (at any height) is the right piece;
            // the line stops short of the main, and the branch stays west of it.
            Line boundary = Line.CreateBound(At(3000, 1000, 0), At(3000, 6000, 0));
            Assert.Same(right, new List<Pipe> { main, branch, right }.GetInterPipe(doc, boundary));
        }

        [Fact]
        public void SystemAndPipeTypesAreFoundByPartOfTheirNames()
        {
            Document doc = TestModel.Open(Model).Document;
            var main = new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().Single();
            Assert.Equal("J4区给水", main.GetMepSystemName(doc));
            // System types by their classification's name; pipe types by family name, then by type name.
            Assert.Equal("采暖供水", WaterPipe.GetMepSystemTypeByName(doc, "循环供水").Name);
            Assert.Null(WaterPipe.GetMepSystemTypeByName(doc, "循环回水"));
            Assert.Equal("镀锌钢管", WaterPipe.GetMEPCurveTypeByName(doc, "管道").Name);
            Assert.Equal("PPR管", WaterPipe.GetMEPCurveTypeByName(doc, "管道", "PPR").Name);
            Assert.Null(WaterPipe.GetMEPCurveTypeByName(doc, "风管"));
        }

        private static FamilyInstance Joined(MEPCurve pipe, int end)
        {
            return (FamilyInstance)End(pipe, end).AllRefs.Cast<Connector>().Single().Owner;
        }

        internal static Connector End(MEPCurve pipe, int end) => pipe.ConnectorManager.Connectors.Cast<Connector>().Single(c => c.Id == end);
    }
}
