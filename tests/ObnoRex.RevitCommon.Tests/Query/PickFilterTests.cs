using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Query
{
    /// <summary>K7: the pick filters, applied by the host to what the user picks.</summary>
    public class PickFilterTests
    {
        /// <summary>One element of each kind a user can pick on level 1F; a floor is added by the test.</summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""elevations"": [ { ""name"": ""东立面"", ""level"": ""1F"", ""point"": [9000, 0], ""facing"": ""East"" } ],
  ""types"": [ { ""class"": ""FloorType"", ""name"": ""楼板 120"", ""category"": ""OST_Floors"" } ],
  ""walls"": [ { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [3000, 2000] } ],
  ""doors"": [ { ""family"": ""单扇平开门"", ""type"": ""M0921"", ""wall"": 0, ""point"": [1000, 0] } ],
  ""windows"": [ { ""family"": ""推拉窗"", ""type"": ""C1515"", ""wall"": 0, ""point"": [4000, 0] } ],
  ""instances"": [ { ""category"": ""OST_Furniture"", ""family"": ""床"", ""type"": ""双人床"", ""point"": [3000, 2000], ""level"": ""1F"" } ],
  ""detailLines"": [ { ""view"": ""1F"", ""start"": [0, -500], ""end"": [6000, -500] } ],
  ""pipes"": [
    { ""start"": [500, 500], ""end"": [2500, 500], ""level"": ""1F"" },
    { ""start"": [500, 500, 0], ""end"": [500, 500, 3000], ""level"": ""1F"" } ],
  ""referencePlanes"": [ { ""start"": [0, 3000], ""end"": [6000, 3000] } ],
  ""imports"": [ { ""name"": ""总图.dwg"", ""level"": ""1F"", ""lines"": [ [[0, 0], [1000, 0]] ] } ]
}";

        private static string Kind(Element e) => e is FamilyInstance ? e.Category.Name : e.GetType().Name;

        [Fact]
        public void EachFilterPicksOnlyItsKind()
        {
            UIDocument ui = TestModel.Open(Model);
            Document doc = ui.Document;
            Level level = doc.GetElementsByClassAndCategory<Level>().Single();
            using (var transaction = new Transaction(doc, "楼板"))
            {
                transaction.Start();
                var profile = new CurveArray();
                XYZ[] corners = { new XYZ(0, 0, 0), new XYZ(20, 0, 0), new XYZ(20, 10, 0), new XYZ(0, 10, 0) };
                for (int i = 0; i < 4; i++)
                {
                    profile.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
                }
                doc.Create.NewFloor(profile, doc.GetElementsByClassAndCategory<FloorType>().Single(), level, false, XYZ.BasisZ);
                transaction.Commit();
            }
            // What the user can click in the plan (the elevation's marker and viewer among them), and the level in an elevation.
            List<ElementId> all = new FilteredElementCollector(doc, doc.ActiveView.Id).Select(e => e.Id).Append(level.Id).ToList();

            var expected = new Dictionary<FilterType, string>
            {
                [FilterType.WallFilter] = "Wall",
                [FilterType.DoorFilter] = "门",
                [FilterType.WindowsFilter] = "窗",
                [FilterType.DoorWindowsFilter] = "门 窗",
                [FilterType.FloorFilter] = "Floor",
                [FilterType.RoomFilter] = "Room",
                [FilterType.FamilyInstanceFilter] = "门 窗 家具",
                [FilterType.DetailCurveFilter] = "DetailLine",
                [FilterType.SectionFilter] = "Element",
                [FilterType.ReferencePlaneFilter] = "ReferencePlane",
                [FilterType.ImportInstanceFilter] = "ImportInstance",
                [FilterType.LevelSelectionFilter] = "Level",
            };
            foreach (KeyValuePair<FilterType, string> pair in expected)
            {
                ui.Selection.QueueElements(all);
                IList<Reference> picked = ui.Selection.PickObjects(ObjectType.Element, pair.Key.GetSelectFilter());
                Assert.Equal(pair.Value, string.Join(" ", picked.Select(r => Kind(doc.GetElement(r)))));
            }
            Assert.Null(FilterType.None.GetSelectFilter());

            // The pipe filter: any pipe, or only the horizontal (the first) or the vertical one (the second).
            List<ElementId> pipes = JtFilter.GetElementIdsByClassAndCategory<Pipe>(doc);
            var pipeKinds = new Dictionary<PipeFilterCondition, ElementId[]>
            {
                [PipeFilterCondition.ALL] = pipes.ToArray(),
                [PipeFilterCondition.HPIPE] = new[] { pipes[0] },
                [PipeFilterCondition.VPIPE] = new[] { pipes[1] },
            };
            foreach (KeyValuePair<PipeFilterCondition, ElementId[]> pair in pipeKinds)
            {
                ui.Selection.QueueElements(all);
                Assert.Equal(pair.Value, ui.Selection.PickObjects(ObjectType.Element, new PipeElementFilter(pair.Key)).Select(r => r.ElementId));
            }
        }

        [Fact]
        public void APickTheFilterRefusesIsNotReturned()
        {
            UIDocument ui = TestModel.Open(Model);
            Document doc = ui.Document;
            ElementId wall = JtFilter.GetElementIdsByClassAndCategory<Wall>(doc).Single();
            ElementId room = JtFilter.GetFilter(doc, new[] { BuiltInCategory.OST_Rooms }).Single().Id;

            // Filters built from predicates (FilterHelper): a point on an element also passes the reference test.
            var filter = doc.GetSelectionFilter(e => e is Wall, r => r.ElementId == wall);
            ui.Selection.QueueElements(new[] { wall, room }, new XYZ(1, 0, 0));
            Assert.Equal(new[] { wall }, ui.Selection.PickObjects(ObjectType.PointOnElement, filter).Select(r => r.ElementId));
            ui.Selection.QueueElements(new[] { wall }, new XYZ(1, 0, 0));
            Assert.Empty(ui.Selection.PickObjects(ObjectType.PointOnElement, FilterType.WallFilter.GetSelectFilter()));
        }
    }
}
