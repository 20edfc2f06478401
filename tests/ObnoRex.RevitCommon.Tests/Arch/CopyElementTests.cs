using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.CopyElement;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.CopyElement.Entity;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Arch
{
    /// <summary>A1: copying elements of a view by the transform of each entry.</summary>
    public class CopyElementTests
    {
        private const double Mm = 1 / 304.8;

        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 平面"", ""level"": ""1F"" }, { ""name"": ""1F 另一"", ""level"": ""1F"" } ],
  ""instances"": [ { ""category"": ""OST_Furniture"", ""family"": ""桌"", ""type"": ""1200"", ""point"": [1000, 1000], ""level"": ""1F"" } ],
  ""detailLines"": [ { ""view"": ""1F 平面"", ""start"": [0, 0], ""end"": [2000, 0] } ]
}";

        [Fact]
        public void EachEntryIsCopiedByItsTransformAndAFailedEntryIsReported()
        {
            Document doc = TestModel.Open(Model).Document;
            View plan = doc.Elements.OfType<ViewPlan>().First(v => v.Name == "1F 平面");
            var desk = doc.Elements.OfType<FamilyInstance>().Single();
            var line = doc.Elements.OfType<DetailLine>().Single();
            var before = doc.Elements.Select(e => e.Id).ToList();
            Transform shift = Transform.CreateTranslation(new XYZ(3000 * Mm, 0, 0));
            var entries = new List<ModelInfo>
            {
                new ModelInfo { View = plan, ElcEntities =
                {
                    new ModelInfoElement { ElementId = desk.Id, InsTransform = shift },
                    new ModelInfoElement { ElementId = line.Id, InsTransform = Transform.Identity },
                } },
                new ModelInfo { View = doc.Elements.OfType<ViewPlan>().First(v => v.Name == "1F 另一") },
            };

            Assert.False(RArchCopyElementUtil.CopyElements(doc, entries, out StringBuilder caught, out StringBuilder userMessage));

            // The first element's transform moves the whole entry; the view-owned line stays in its view.
            List<Element> added = doc.Elements.Where(e => !before.Contains(e.Id)).ToList();
            Assert.Equal(2, added.Count);
            XYZ deskAt = ((LocationPoint)added.OfType<FamilyInstance>().Single().Location).Point;
            Assert.True(deskAt.IsAlmostEqualTo(new XYZ(4000 * Mm, 1000 * Mm, 0)));
            DetailLine copied = added.OfType<DetailLine>().Single();
            Assert.Equal(plan.Id, copied.OwnerViewId);
            Assert.True(((LocationCurve)copied.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(3000 * Mm, 0, 0)));
            // The entry without elements fails on its own and is named to the user.
            Assert.Equal("1F 另一构件复制失败。", userMessage.ToString().Trim());
            Assert.NotEqual(string.Empty, caught.ToString().Trim());
        }
    }
}
