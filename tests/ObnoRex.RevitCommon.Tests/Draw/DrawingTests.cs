using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>X6: coloured detail lines drawn by JtDocument, line styles by JtDetailCurve, colours per view.</summary>
    public class DrawingTests
    {
        private static XYZ P(double x, double y) => new XYZ(x, y, 0);

        private static Curve CurveOf(Element element) => ((LocationCurve)element.Location).Curve;

        private static Category StyleOf(CurveElement curve) => ((GraphicsStyle)curve.LineStyle).GraphicsStyleCategory;

        private static (byte, byte, byte) Rgb(Color color) => (color.Red, color.Green, color.Blue);

        [Fact]
        public void DrawsColouredDetailLinesInTheActiveView()
        {
            Document doc = TestModel.OpenExample().Document;
            View view = doc.ActiveView;

            // Marks at points: each a one-foot line along X, in a magenta style named after the method.
            List<DetailCurve> marks = doc.CreateLineByPoints(new List<XYZ> { P(1, 2), P(5, 2) });
            Assert.Equal(2, marks.Count);
            Assert.True(CurveOf(marks[1]).GetEndPoint(0).IsAlmostEqualTo(P(5, 2)));
            Assert.True(CurveOf(marks[1]).GetEndPoint(1).IsAlmostEqualTo(P(6, 2)));
            Assert.All(marks, m => Assert.Equal(view.Id, m.OwnerViewId));
            Assert.Equal("CreateLineByPoints", StyleOf(marks[0]).Name);
            Assert.Equal(((byte)255, (byte)0, (byte)255), Rgb(StyleOf(marks[0]).LineColor));

            // An outline with an arc, in a new red style, then one more colour for the arc in this view.
            var outline = new List<Curve> { Line.CreateBound(P(0, 0), P(4, 0)), Arc.Create(P(4, 0), P(0, 0), P(2, 2)) };
            List<DetailCurve> drawn = doc.CreateCurveByLines(outline, view, "分区边界", ColorType.Red.GetColor());
            Assert.IsType<DetailLine>(drawn[0]);
            Assert.IsType<DetailCurve>(drawn[1]);
            Assert.Equal(2.0, CurveOf(drawn[1]).Length / System.Math.PI, 6);
            Assert.Equal(((byte)255, (byte)0, (byte)0), Rgb(StyleOf(drawn[1]).LineColor));
            using (var transaction = new Transaction(doc, "颜色"))
            {
                transaction.Start();
                drawn[1].Id.SetColor(ColorType.Lime.GetColor(), view);
                transaction.Commit();
            }
            Assert.Equal(((byte)0, (byte)255, (byte)0), Rgb(view.GetElementOverrides(drawn[1].Id).ProjectionLineColor));
            Assert.Null(view.GetElementOverrides(drawn[0].Id).ProjectionLineColor);
        }

        [Fact]
        public void StylesKeepTheirFirstColourAndAFailedDrawingLeavesNoLines()
        {
            Document doc = TestModel.OpenExample().Document;
            View view = doc.ActiveView;

            // The style 防火分区 of the model's lines has no colour, and the red asked for is not given to it;
            // lines of a List<Line> come back as DetailLines of that style.
            List<DetailLine> lines = doc.CreateCurveByLines(new List<Line> { Line.CreateBound(P(0, 1), P(3, 1)) }, view, "防火分区",
                ColorType.Red.GetColor());
            Assert.Equal("防火分区", StyleOf(lines.Single()).Name);
            Assert.Null(StyleOf(lines.Single()).LineColor);
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(GraphicsStyle)).Cast<GraphicsStyle>(),
                s => s.GraphicsStyleCategory.Name == "防火分区");

            // Lines to a base point: the second point is the base point itself, too short for a line, so the
            // group of transactions is undone and the first line goes too.
            int before = doc.Elements.Count;
            Assert.Throws<ArgumentsInconsistentException>(() =>
                doc.CreateLineByPoints(new List<XYZ> { P(0, 0), P(2, 2) }, P(2, 2), view, "基点", ColorType.Blue.GetColor()));
            Assert.Equal(before, doc.Elements.Count);
            Assert.False(doc.IsModifiable);

            // Model lines are told apart by id only.
            ModelCurve a, b;
            using (var transaction = new Transaction(doc, "模型线"))
            {
                transaction.Start();
                SketchPlane plane = SketchPlane.Create(doc, view.GenLevel.Id);
                a = doc.Create.NewModelCurve(Line.CreateBound(P(0, 0), P(1, 0)), plane);
                b = doc.Create.NewModelCurve(Line.CreateBound(P(0, 0), P(1, 0)), plane);
                transaction.Commit();
            }
            Assert.True(new List<ModelCurve> { a }.IsContains(a));
            Assert.False(new List<ModelCurve> { a }.IsContains(b));
        }
    }
}
