using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.GridUtil;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Arch
{
    /// <summary>A4: the grid a wall stands on, and a wall type of the wall's structure layer only.</summary>
    public class WallGridTests
    {
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 建筑出图"", ""level"": ""1F"" } ],
  ""types"": [
    { ""class"": ""WallType"", ""name"": ""外墙 - 240"", ""family"": ""基本墙"", ""category"": ""OST_Walls"",
      ""layers"": [ { ""function"": ""Finish1"", ""thickness"": 20 }, { ""function"": ""Structure"", ""thickness"": 200 }, { ""thickness"": 20 } ] },
    { ""class"": ""WallType"", ""name"": ""幕墙"", ""family"": ""基本墙"", ""category"": ""OST_Walls"", ""layers"": [ { ""thickness"": 100 } ] }
  ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [8000, 0], ""level"": ""1F"", ""type"": ""外墙 - 240"" },
    { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"", ""type"": ""外墙 - 240"" },
    { ""start"": [3000, 3000], ""end"": [5000, 3000], ""level"": ""1F"", ""type"": ""幕墙"" }
  ],
  ""grids"": [
    { ""name"": ""1"", ""start"": [0, -2000], ""end"": [0, 8000] },
    { ""name"": ""2"", ""start"": [8000, -2000], ""end"": [8000, 8000] },
    { ""name"": ""A"", ""start"": [-2000, 0], ""end"": [10000, 0] },
    { ""name"": ""A1"", ""start"": [-2000, 80], ""end"": [10000, 80] },
    { ""name"": ""B"", ""start"": [-2000, 6000], ""end"": [10000, 6000] }
  ]
}";

        [Fact]
        public void TheParallelGridThroughTheWallNearestItsMiddleIsFound()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            Document doc = uiDoc.Document;
            var commandData = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
            List<Wall> walls = doc.Elements.OfType<Wall>().ToList();
            Func<Grid, string> name = grid => grid?.Name;

            // Grids 1 and 2 cross the first wall's box too, but only parallel grids count; A1 runs inside the box
            // as well, further from the wall's middle.
            Assert.Equal("A", name(RArchWallUtil.GetGridByWall(commandData, doc, walls[0])));
            Assert.Equal("1", name(RArchWallUtil.GetGridByWall(commandData, doc, walls[1])));
            Assert.Null(RArchWallUtil.GetGridByWall(commandData, doc, walls[2]));
            // Grids given by the caller are taken as they are, parallel or not.
            List<Grid> given = doc.Elements.OfType<Grid>().Where(g => g.Name == "2" || g.Name == "A1").ToList();
            Assert.Equal("A1", name(RArchWallUtil.GetGridByWall(commandData, doc, walls[0], given)));
            Assert.Equal("2", name(RArchWallUtil.GetGridByWall(commandData, doc, walls[0], given.Take(1).ToList())));
        }

        [Fact]
        public void EachWallGetsATypeOfItsStructureLayerOnly()
        {
            Document doc = TestModel.Open(Model).Document;
            List<Wall> walls = doc.Elements.OfType<Wall>().ToList();
            WallType layered = walls[0].WallType;

            WallType cleaned = RArchWallUtil.CleanupPractices(walls[0], doc);

            Assert.Equal("删除做法 - 200mm", cleaned.Name);
            Assert.Equal(cleaned.Id, walls[0].WallType.Id);
            Assert.Equal(200 / 304.8, cleaned.GetCompoundStructure().GetLayers().Single().Width, 9);
            Assert.Equal(240 / 304.8, layered.GetCompoundStructure().GetLayers().Sum(layer => layer.Width), 9);
            // The next wall of the same thickness reuses the type.
            Assert.Equal(cleaned.Id, RArchWallUtil.CleanupPractices(walls[1], doc).Id);
            Assert.Equal(3, doc.Elements.OfType<WallType>().Count());
            // A type without a structure layer throws, and the wall keeps its type.
            WallType curtain = walls[2].WallType;
            Assert.Throws<InvalidOperationException>(() => RArchWallUtil.CleanupPractices(walls[2], doc));
            Assert.Equal(curtain.Id, walls[2].WallType.Id);
        }
    }
}
