using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DrawAuxiliaryLines;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Arch
{
    /// <summary>A3: the lines the user draws after the model-line command is posted.</summary>
    public class DrawAuxiliaryTests
    {
        private const double Mm = 1 / 304.8;

        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 平面"", ""level"": ""1F"" } ]
}";

        [Fact]
        public void TheModelLinesDrawnWhileCollectingAreHandedBackAndCleared()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            Document doc = uiDoc.Document;
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc };
            var drawing = new RArchDrawAuxiliary(new ExternalCommandData { Application = uiApp });

            drawing.Drawing();
            Assert.Equal(PostableCommand.ModelLine, uiApp.PostedCommands.Single().PostableCommand);
            // The host runs the posted command: the user draws two model lines on the plan's work plane, and a
            // detail line besides.
            SketchPlane plane = doc.ActiveView.SketchPlane;
            foreach (double y in new[] { 0.0, 1000.0 })
            {
                using (var transaction = new Transaction(doc, "模型线"))
                {
                    transaction.Start();
                    doc.Create.NewModelCurve(Line.CreateBound(new XYZ(0, y * Mm, 0), new XYZ(3000 * Mm, y * Mm, 0)), plane);
                    if (y > 0)
                    {
                        doc.Create.NewDetailCurve(doc.ActiveView, Line.CreateBound(new XYZ(0, -y * Mm, 0), new XYZ(3000 * Mm, -y * Mm, 0)));
                    }
                    transaction.Commit();
                }
            }
            List<Element> drawn = drawing.GetDrawing();
            using (var transaction = new Transaction(doc, "以后"))
            {
                transaction.Start();
                doc.Create.NewModelCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 1, 0)), plane);
                transaction.Commit();
            }

            Assert.Equal(2, drawn.Count);
            Assert.All(drawn, e => Assert.IsType<ModelLine>(e));
            Assert.Empty(drawing.GetDrawing());
            Assert.True(drawing.ClearDrawing(drawn, out StringBuilder message));
            Assert.All(drawn, e => Assert.Null(doc.GetElement(e.Id)));
            Assert.False(drawing.ClearDrawing(drawn, out message));
            Assert.NotEqual(string.Empty, message.ToString().Trim());
        }
    }
}
