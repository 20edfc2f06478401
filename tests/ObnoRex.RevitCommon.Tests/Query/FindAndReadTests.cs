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

    }
}
