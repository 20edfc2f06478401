using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>The rule the drawing helpers rest on: rolling back restores what was deleted and changed.</summary>
    public class RollbackTests
    {
        [Fact]
        public void RollingBackRestoresDeletedAndChangedElementsAndDropsNewOnes()
        {
            Document doc = TestModel.OpenExample().Document;
            View view = doc.ActiveView;
            Wall wall = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().First();
            FamilyInstance door = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .First(i => i.Host?.Id == wall.Id);
            Wall inner = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Last();
            XYZ start = ((LocationCurve)inner.Location).Curve.GetEndPoint(0);
            start = new XYZ(start.X, start.Y, start.Z);
            Category lines = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            int count = doc.Elements.Count;

            // A group: a line drawn by the helper (with a new line style), a colour set in the view, a wall and
            // its door deleted, another wall moved; then the whole group is undone.
            using (var group = new TransactionGroup(doc, "试画"))
            {
                group.Start();
                DetailCurve line = doc.CreateLineByPoints(new XYZ(1, 1, 0), new XYZ(3, 1, 0), view, "试画线");
                using (var transaction = new Transaction(doc, "改"))
                {
                    transaction.Start();
                    inner.Id.SetColor(ColorType.Orange.GetColor(), view);
                    doc.Delete(wall.Id);
                    ElementTransformUtils.MoveElement(doc, inner.Id, new XYZ(0, 2, 0));
                    transaction.Commit();
                }
                Assert.Null(doc.GetElement(door.Id));
                Assert.Equal(start.Y + 2, ((LocationCurve)inner.Location).Curve.GetEndPoint(0).Y, 9);
                Assert.NotNull(doc.GetElement(line.Id));
                group.RollBack();
            }
            // Each look-up gives a new object, as in Revit: the deleted wall and door are back under their ids.
            Assert.IsType<Wall>(doc.GetElement(wall.Id));
            Assert.IsType<FamilyInstance>(doc.GetElement(door.Id));
            Assert.Equal(wall.Id, door.Host.Id);
            Assert.True(((LocationCurve)inner.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(start));
            Assert.Null(view.GetElementOverrides(inner.Id).ProjectionLineColor);
            Assert.False(lines.SubCategories.Contains("试画线"));
            Assert.Equal(count, doc.Elements.Count);

            // One transaction rolled back on its own, after others were committed.
            using (var transaction = new Transaction(doc, "删"))
            {
                transaction.Start();
                doc.Delete(inner.Id);
                wall.Name = "改名";
                transaction.RollBack();
            }
            Assert.IsType<Wall>(doc.GetElement(inner.Id));
            Assert.Equal("外墙 200", doc.GetElement(wall.Id).Name);
        }
    }
}
