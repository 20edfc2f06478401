using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DoorWindows;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DoorWindows.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.Orderby;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Arch
{
    /// <summary>A2: door and window counts per level for a type, and the order of level records.</summary>
    public class DoorWindowTests
    {
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 }, { ""name"": ""3F"", ""elevation"": 6000 } ],
  ""walls"": [ { ""start"": [0, 0], ""end"": [9000, 0], ""level"": ""1F"" }, { ""start"": [0, 0], ""end"": [9000, 0], ""level"": ""2F"" } ],
  ""doors"": [
    { ""family"": ""单扇门"", ""type"": ""M1021"", ""wall"": 0, ""point"": [1000, 0], ""width"": 1000, ""height"": 2100 },
    { ""family"": ""单扇门"", ""type"": ""M1021"", ""wall"": 0, ""point"": [4000, 0] },
    { ""family"": ""单扇门"", ""type"": ""M1021"", ""wall"": 1, ""point"": [1000, 0] },
    { ""family"": ""单扇门"", ""type"": ""M0921"", ""wall"": 1, ""point"": [4000, 0], ""width"": 900, ""height"": 2100 }
  ],
  ""windows"": [ { ""family"": ""推拉窗"", ""type"": ""C1515"", ""wall"": 0, ""point"": [7000, 0], ""width"": 1500, ""height"": 1500 } ]
}";

        [Fact]
        public void ATypeIsCountedOnEachLevelWithItsSize()
        {
            Document doc = TestModel.Open(Model).Document;
            var levels = doc.Elements.OfType<Level>().ToList();
            var openings = doc.Elements.OfType<FamilyInstance>().ToList();
            FamilySymbol m1021 = openings.First(i => i.Symbol.Name == "M1021").Symbol;

            DoorWindowsSymbolInfo info = RArchDoorWindowsUtil.GetDoorWindowsSymbolDatas(m1021, levels, openings);

            Assert.Same(m1021, info.Symbol);
            Assert.Equal(new[] { "1F:2", "2F:1", "3F:0" }, info.SymbolLevelInfos.Select(l => l.Level.Name + ":" + l.Number));
            Assert.Equal(1000, info.Size.Width);
            Assert.Equal(2100, info.Size.Height);
            Assert.Equal("L13J4-1 79 PM-1021", info.AtlasInfo.Name + " " + info.AtlasInfo.Page + " " + info.AtlasInfo.Type);
            FamilySymbol window = openings.First(i => i.Symbol.Name == "C1515").Symbol;
            info = RArchDoorWindowsUtil.GetDoorWindowsSymbolDatas(window, levels, openings);
            Assert.Equal(new[] { 1, 0, 0 }, info.SymbolLevelInfos.Select(l => l.Number));
            Assert.Equal(1500, info.Size.Height);
        }

        [Fact]
        public void LevelRecordsAreSortedInPlaceBothWays()
        {
            var records = new ObservableCollection<DFLevelMsg>(new[] { 3.0, -3.0, 9.0, 0.0, 6.0 }
                .Select(level => new DFLevelMsg { Level = level, LevelName = level.ToString("0") }));

            Assert.Same(records, RArchOrderBy.OrderByDFLevelMsg(records));
            Assert.Equal(new[] { 9.0, 6.0, 3.0, 0.0, -3.0 }, records.Select(r => r.Level));
            Assert.Equal(-3.0, RArchOrderBy.GetMinNumByDFLevelMsg(records));
            Assert.Equal(new[] { "-3", "0", "3", "6", "9" }, records.Select(r => r.LevelName));
            Assert.Equal(9.0, RArchOrderBy.GetMaxNumByDFLevelMsg(records));
            Assert.Equal(new[] { -3.0, 0.0, 3.0, 6.0, 9.0 }, RArchOrderBy.OrderUpByDFLevelMsg(records).Select(r => r.Level));
        }
    }
}
