using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Query
{
    /// <summary>X5: finding elements, views and levels and reading them.</summary>
    public class FindAndReadTests
    {
        [Fact]
        public void FindsTheElementsOfAPlanAndReadsThem()
        {
            Document doc = TestModel.OpenExample().Document;
            Level first = doc.GetLevels().Cast<Level>().Single(l => l.Name == "1F");
            Level second = first.GetTopLevel(doc);
            Assert.Equal("2F", second.Name);
            Assert.Equal(first.Id, second.GetBottomLevel(doc).Id);
            Assert.Null(second.GetTopLevel(doc));

            ViewPlan plan = first.GetViewPlan(doc);
            Assert.Equal("1F 建筑建模", plan.Name);
            List<FamilyInstance> doors = doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors, plan.Id);
            Assert.Equal(3, doors.Count);
            Assert.Empty(doc.GetElementsByClassAndCategory<Wall>(viewId: second.GetViewPlan(doc).Id));

            FamilyInstance door = doors.First();
            Assert.Equal(plan.Id, door.GetViewPlan(doc).Id);
            Assert.True(door.GetPoint().IsAlmostEqualTo(new XYZ(2000 / 304.8, 0, 0)));
            Wall host = (Wall)door.Host;
            Assert.True(host.GetCurve().GetEndPoint(1).IsAlmostEqualTo(new XYZ(9000 / 304.8, 0, 0)));
            Assert.Equal("A1", door.GetParameter(" 所属户型 ").AsString());
            Assert.Equal(900, door.Symbol.GetParameter(BuiltInParameter.DOOR_WIDTH).AsDouble() * 304.8, 6);

            // The footprint of the walls: their boxes joined, the outer faces 100 mm outside the axes.
            List<Wall> walls = doc.GetElementsByClassAndCategory<Wall>(BuiltInCategory.OST_Walls, plan.Id);
            BoundingBoxXYZ box = walls[0].get_BoundingBox(plan);
            walls.ForEach(w => box.ExpandToContain(w.get_BoundingBox(plan)));
            Assert.True(box.GetCenterPoint().IsAlmostEqualTo(new XYZ(4500 / 304.8, 3000 / 304.8, 0)));
            Assert.Equal(2 * (9200 + 6200), box.GetBoxBounds().Sum(l => l.Length) * 304.8, 6);
            Assert.Equal(3000, box.Max.Z * 304.8, 6);
            Assert.Equal(7, doc.GetAllViews().Count);
        }

        /// <summary>Two levels with a plan each; a wall, a room, a door and a detail line on 1F; a wall, a pipe and a detail line on 2F.</summary>
        private const string TwoLevels = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F 平面"", ""level"": ""1F"" }, { ""name"": ""2F 平面"", ""level"": ""2F"" } ],
  ""walls"": [ { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""2F"" } ],
  ""rooms"": [ { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [3000, 2000] } ],
  ""doors"": [ { ""family"": ""单扇平开门"", ""type"": ""M0921"", ""wall"": 0, ""point"": [1000, 0] } ],
  ""detailLines"": [ { ""view"": ""1F 平面"", ""start"": [0, -500], ""end"": [6000, -500] },
    { ""view"": ""2F 平面"", ""start"": [0, -500], ""end"": [6000, -500] } ],
  ""pipes"": [ { ""start"": [500, 500], ""end"": [2500, 500], ""level"": ""2F"" } ],
  ""referencePlanes"": [ { ""start"": [0, 3000], ""end"": [6000, 3000] } ]
}";

        [Fact]
        public void AViewScopedCollectorReturnsOnlyWhatTheViewShows()
        {
            Document doc = TestModel.Open(TwoLevels).Document;
            List<ViewPlan> plans = doc.GetAllViewPlan();
            ViewPlan first = plans[0], second = plans[1];
            var categories = new[] { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Doors, BuiltInCategory.OST_Lines,
                BuiltInCategory.OST_Rooms, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_CLines };
            string Kinds(IEnumerable<Element> elements) => string.Join(" ", elements.Select(e => e.GetType().Name));

            // A plan shows its own lines and the model elements of its level (and the level-less reference plane).
            Assert.Equal("Wall Room FamilyInstance DetailLine ReferencePlane", Kinds(JtFilter.GetFilter(doc, categories, first.Id)));
            Assert.Equal("Wall DetailLine Pipe ReferencePlane", Kinds(JtFilter.GetFilter(doc, categories, second.Id)));
            // The document also holds the types of those categories; no plan draws a level.
            Assert.Contains(JtFilter.GetFilter(doc, categories), e => e is WallType);
            Assert.Contains(JtFilter.GetFilter(doc, categories), e => e is FamilySymbol);
            Assert.Empty(JtFilter.GetElementIdsByClassAndCategory<Level>(doc, viewId: first.Id));
            Assert.Equal(2, JtFilter.GetElementIdsByClassAndCategory<Level>(doc).Count);

            List<ElementId> upstairs = JtFilter.GetElementIdsByClassAndCategory<Wall>(doc)
                .GetSubtractionIds(JtFilter.GetElementIdsByClassAndCategory<Wall>(doc, viewId: first.Id));
            Assert.Equal(second.Id, doc.GetElement(upstairs.Single()).GetViewPlan(doc).Id);

            Room room = doc.GetElementsByClassAndCategory<Room>().Single();
            Assert.True(JtElement.IsVisble(room, doc, first));
            Assert.False(JtElement.IsVisble(room, doc, second));
            Assert.Equal(second.Id, doc.GetElementsByClassAndCategory<DetailLine>(viewId: second.Id).Single().GetViewPlan(doc).Id);
            Assert.Equal(second.Id, doc.GetElementsByClassAndCategory<Autodesk.Revit.DB.Plumbing.Pipe>().Single().GetViewPlan(doc).Id);
            Assert.Null(doc.GetElementsByClassAndCategory<ReferencePlane>().Single().GetViewPlan(doc));
        }
    }
}
