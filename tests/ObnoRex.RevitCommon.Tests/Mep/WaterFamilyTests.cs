using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Mep
{
    /// <summary>W5: family placement and MEP look-ups (WaterFamilyInstance, WaterFamilySymbol, WaterElement(Id)).</summary>
    public class WaterFamilyTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z) => new XYZ(x * Mm, y * Mm, z * Mm);

        /// <summary>
        /// A wall with a 900 mm door; a basin type whose cold inlet, drain and vent stand under it; a floor drain type
        /// with one connector of no set system; a manifold with a DN20 supply outlet after two others.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""给排水建模平面"", ""level"": ""1F"" } ],
  ""walls"": [ { ""start"": [0, 0], ""end"": [4000, 0], ""level"": ""1F"", ""width"": 200 } ],
  ""doors"": [ { ""family"": ""单扇平开门"", ""type"": ""M0921"", ""wall"": 0, ""point"": [2000, 0], ""width"": 900 } ],
  ""symbols"": [
    { ""category"": ""OST_PlumbingFixtures"", ""family"": ""洗脸盆"", ""type"": ""台下式"",
      ""connectors"": [
        { ""point"": [0, 0, 300], ""domain"": ""Electrical"" },
        { ""point"": [100, 0, 450], ""direction"": [0, 0, -1], ""diameter"": 15, ""system"": ""DomesticColdWater"", ""flow"": ""In"" },
        { ""point"": [0, 0, 0], ""direction"": [0, 0, -1], ""diameter"": 32, ""system"": ""Sanitary"", ""flow"": ""Out"" },
        { ""point"": [0, -100, 0], ""direction"": [0, 0, -1], ""diameter"": 32, ""system"": ""Vent"", ""flow"": ""In"" },
        { ""point"": [0, 100, 0], ""direction"": [0, 0, -1], ""diameter"": 32, ""system"": ""Vent"", ""flow"": ""Out"" } ] },
    { ""category"": ""OST_PlumbingFixtures"", ""family"": ""地漏"", ""type"": ""DN50"",
      ""connectors"": [ { ""point"": [0, 0, 0], ""direction"": [0, 0, -1], ""diameter"": 50 } ] },
    { ""category"": ""OST_PipeAccessory"", ""family"": ""分水器"", ""type"": ""三路"",
      ""connectors"": [
        { ""point"": [-200, 0, 0], ""direction"": [-1, 0, 0], ""diameter"": 25, ""system"": ""DomesticColdWater"" },
        { ""point"": [0, 100, 0], ""direction"": [0, 1, 0], ""diameter"": 20, ""system"": ""Sanitary"" },
        { ""point"": [100, 100, 0], ""direction"": [0, 1, 0], ""diameter"": 20, ""system"": ""DomesticColdWater"" } ] } ]
}";

        [Fact]
        public void ABasinIsPlacedAtItsHeightAndItsSupplyDrainAndVentAreFound()
        {
            Document doc = TestModel.Open(Model).Document;
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Single();
            FamilySymbol basinType = WaterFamilySymbol.GetSymbolByCategory(doc, BuiltInCategory.OST_PlumbingFixtures, "洗脸");
            Assert.Equal("台下式", basinType.Name);

            FamilyInstance basin;
            using (var transaction = new Transaction(doc, "洗脸盆"))
            {
                transaction.Start();
                basinType.Activate();
                basin = WaterFamilyInstance.CreateInstance(doc, At(1000, 1000, 3000), basinType, level, 800 * Mm);
                transaction.Commit();
            }

            Assert.Equal(800 * Mm, basin.GetElementOffset(), 9);
            Connector supply = basin.GetInstanceConnector(1);
            Assert.Equal(PipeSystemType.DomesticColdWater, supply.PipeSystemType);
            Assert.True(supply.Origin.IsAlmostEqualTo(At(1100, 1000, 4250)));
            Assert.Equal(7.5 * Mm, supply.Radius, 9);
            Assert.Equal(PipeSystemType.Sanitary, basin.GetInstanceConnector(2).PipeSystemType);
            // Of the two vents only the outward one is the vent connector.
            Assert.True(basin.GetInstanceConnector(3).Origin.IsAlmostEqualTo(At(1000, 1100, 3800)));
            Assert.True(basin.IsValid(doc));
        }

        [Fact]
        public void ABasinOnTheWallTakesItsOffsetAboveTheLevel()
        {
            Document doc = TestModel.Open(Model).Document;
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Single();
            Wall wall = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Single();
            FamilySymbol basinType = WaterFamilySymbol.GetSymbolByCategory(doc, BuiltInCategory.OST_PlumbingFixtures, "洗脸");

            FamilyInstance basin;
            using (var transaction = new Transaction(doc, "洗脸盆"))
            {
                transaction.Start();
                basinType.Activate();
                basin = WaterFamilyInstance.CreateFamilyInstance(doc, At(1000, 0, 3000), basinType, wall, level, 900 * Mm);
                transaction.Commit();
            }

            Assert.Equal(wall.Id, basin.Host.Id);
            Assert.Equal(900 * Mm, basin.GetElementOffset(), 9);
        }

        [Fact]
        public void ConnectorLookUpsFollowSystemFlowAndSize()
        {
            Document doc = TestModel.Open(Model).Document;
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Single();
            FamilyInstance drain, manifold;
            using (var transaction = new Transaction(doc, "放置"))
            {
                transaction.Start();
                FamilySymbol drainType = WaterFamilySymbol.GetSymbolByCategory(doc, BuiltInCategory.OST_PlumbingFixtures, "DN50");
                drainType.Activate();
                drain = WaterFamilyInstance.CreateInstance(doc, At(500, 500, 3000), drainType, level);
                FamilySymbol manifoldType = WaterFamilySymbol.GetSymbolByCategory(doc, BuiltInCategory.OST_PipeAccessory, "分水");
                manifoldType.Activate();
                manifold = WaterFamilyInstance.CreateInstance(doc, At(3000, 1000, 3000), manifoldType, level, 0);
                transaction.Commit();
            }

            // A connector of no set system serves as supply and drain, but not as vent (its flow is not outward).
            Connector only = drain.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Single();
            Assert.Same(only, drain.GetInstanceConnector(1));
            Assert.Same(only, drain.GetInstanceConnector(2));
            Assert.Null(drain.GetInstanceConnector(3));
            Assert.Equal(0, drain.GetElementOffset(), 9);
            // A manifold's outlets are the DN20 ones; its DN25 inlet is not, nor any connector for other type codes.
            Assert.True(manifold.GetManifoldConnector(1).Origin.IsAlmostEqualTo(At(3100, 1100, 3000)));
            Assert.True(manifold.GetManifoldConnector(2).Origin.IsAlmostEqualTo(At(3000, 1100, 3000)));
            Assert.Null(manifold.GetManifoldConnector(3));
            Assert.Null(WaterFamilySymbol.GetSymbolByCategory(doc, BuiltInCategory.OST_PipeAccessory, "洗脸"));

            // A door's line runs along its wall, centred on it, as wide as its type.
            FamilyInstance door = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Doors).Cast<FamilyInstance>().Single();
            Line doorLine = door.GetDoorLine();
            Assert.Equal(900 * Mm, doorLine.Length, 9);
            Assert.True(doorLine.Evaluate(0.5, true).IsAlmostEqualTo(At(2000, 0, 3000)));
            Assert.True(doorLine.Direction.IsAlmostEqualTo(XYZ.BasisX) || doorLine.Direction.IsAlmostEqualTo(-XYZ.BasisX));

            using (var transaction = new Transaction(doc, "删除"))
            {
                transaction.Start();
                doc.Delete(drain.Id);
                transaction.Commit();
            }
            Assert.False(drain.IsValid(doc));
        }
    }
}
