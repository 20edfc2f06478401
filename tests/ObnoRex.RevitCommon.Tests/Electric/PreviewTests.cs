using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric;
using ObnoRex.RevitCommon.Tests.Draw;
using Xunit;
using static ObnoRex.RevitCommon.Tests.Electric.ElectricModel;

namespace ObnoRex.RevitCommon.Tests.Electric
{
    /// <summary>E6: lines shown as detail lines in the active view while a dialog lists them (mm).</summary>
    public class PreviewTests
    {
        private static List<ElementId> All(Document doc) => new FilteredElementCollector(doc).ToElementIds().ToList();

        [Fact]
        public void ThePreviewLinesAreListedInTheDialogAndGoneAfterItUnlessKept()
        {
            Document doc = Open();
            List<ElementId> before = All(doc);

            // Two lines in the style 预览 while the dialog shows their ids; then they are deleted again.
            string printed = DrawModel.Printed(() => doc.CreateDetailCurve(new List<Line> { Line(0, 0, 1000, 0), Line(1000, 0, 1000, 1000) }, "预览", new Color(255, 0, 0)));
            string[] ids = printed.Trim().Split(' ')[1].TrimEnd(';').Split(';');
            Assert.StartsWith("[预览]", printed);
            Assert.Equal(2, ids.Length);
            Assert.All(ids, id => Assert.Null(doc.GetElement(new ElementId(int.Parse(id)))));
            Assert.Empty(All(doc).Except(before).Select(doc.GetElement).OfType<DetailCurve>());

            // Kept: a red 预览 line in the active view.
            DrawModel.Printed(() => doc.CreateDetailCurve(new List<Curve> { Line(0, 0, 1000, 0) }, "预览", new Color(255, 0, 0), false));
            DetailCurve kept = All(doc).Except(before).Select(doc.GetElement).OfType<DetailCurve>().Single();
            Assert.Equal(doc.ActiveView.Id, kept.OwnerViewId);
            Assert.Equal("0,0-1000,0", Ends(((LocationCurve)kept.Location).Curve));
            GraphicsStyle style = (GraphicsStyle)doc.GetElement(kept.LineStyle.Id);
            Assert.Equal("预览", style.GraphicsStyleCategory.Name);
            Assert.Equal(255, style.GraphicsStyleCategory.LineColor.Red);

            // A line that does not lie in the view's plane is refused: the error is shown and nothing is left.
            List<ElementId> now = All(doc);
            string error = DrawModel.Printed(() => doc.CreateDetailCurve(new List<Curve> { Autodesk.Revit.DB.Line.CreateBound(At(0, 0), At(0, 0, 1000)) }, "预览", new Color(255, 0, 0)));
            Assert.StartsWith("[错误提示]", error);
            Assert.Equal(now, All(doc));
        }
    }
}
