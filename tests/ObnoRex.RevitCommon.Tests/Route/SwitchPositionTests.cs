using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SwitchPosition;
using ObnoRex.RevitCommon.Tests.Draw;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Route
{
    /// <summary>F9: where the light switch goes beside a door (mm; walls 200 mm).</summary>
    public class SwitchPositionTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y) => new XYZ(x * Mm, y * Mm, 0);

        private static XYZ DoorPoint(FamilyInstance door) => ((LocationPoint)door.Location).Point;

        [Fact]
        public void TheSwitchGoesOnTheRoomFaceOfTheDoorWall300mmPastTheDoorEdgeAwayFromItsHand()
        {
            // example/route.json: 办公室A's door (900 wide, hand +X, opening into the office) at (2000, 2000) in the wall
            // along y = 2000 from x = 0 to 9000.
            Document doc = TestModel.OpenExample("route.json").Document;
            Room office = doc.GetRooms().Single(r => r.GetName() == "办公室A");
            FamilyInstance door = office.GetDoors(doc).Single();

            XYZ point = new GetSwitchPostion().GetSwitchPoint(doc, office, DoorPoint(door), 300, out XYZ direction);

            // The door's free edge is at x = 1550; 300 mm further west, moved onto the office's face of the wall.
            Assert.True(point.IsAlmostEqualTo(At(1250, 2100)), point.ToString());
            Assert.True(direction.IsAlmostEqualTo(XYZ.BasisY));
        }

        /// <summary>A 2 m × 3 m room with a 900 mm door near the west end of its south wall (hand +X, behind it 1050 mm of wall).</summary>
        private static UIDocument SmallRoom(bool opensOutwards) => TestModel.Open(@"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [2000, 0], ""level"": ""1F"" }, { ""start"": [2000, 0], ""end"": [2000, 3000], ""level"": ""1F"" },
    { ""start"": [2000, 3000], ""end"": [0, 3000], ""level"": ""1F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""卫生间"", ""level"": ""1F"", ""point"": [1000, 1500] } ],
  ""doors"": [ { ""family"": ""单扇平开门"", ""type"": ""M0921"", ""wall"": 0, ""point"": [500, 0], ""width"": 900, ""flipFacing"": " + (opensOutwards ? "true" : "false") + @" } ]
}");

        [Fact]
        public void BehindADoorThatOpensIntoTheRoomAShortWallIsPassedOverForTheCrossingWall()
        {
            // West of the door only 50 mm of wall is left, too short for the 300 mm spacing; behind it (east) 1050 mm.
            Document into = SmallRoom(false).Document;
            FamilyInstance door = into.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors).Single();
            // The door opens into the room: its leaf covers the wall behind it, which is shorter than 2.5 door widths,
            // so the switch goes on the west wall, 300 mm from the corner nearer the door.
            XYZ point = new GetSwitchPostion().GetSwitchPoint(into, into.GetRooms().Single(), DoorPoint(door), 300, out XYZ direction);
            Assert.True(point.IsAlmostEqualTo(At(100, 300)), point.ToString());
            Assert.True(direction.IsAlmostEqualTo(XYZ.BasisX));

            // Opening outwards, the wall behind the door is free in this room: 300 mm past the door's east edge.
            Document outwards = SmallRoom(true).Document;
            door = outwards.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors).Single();
            point = new GetSwitchPostion().GetSwitchPoint(outwards, outwards.GetRooms().Single(), DoorPoint(door), 300, out direction);
            Assert.True(point.IsAlmostEqualTo(At(1250, 100)), point.ToString());
            Assert.True(direction.IsAlmostEqualTo(XYZ.BasisY));

            // The picking form only looks along walls in line with the door's wall; there are none, so it says so and
            // selects the two walls that cross it.
            UIDocument uiDoc = SmallRoom(false);
            Document doc = uiDoc.Document;
            uiDoc.Selection.QueueElements(new[] { doc.GetRooms().Single().Id });
            uiDoc.Selection.QueueElements(new[] { doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors).Single().Id });
            string printed = DrawModel.Printed(() => new GetSwitchPostion().GetSwitchPoint(doc, uiDoc));
            Assert.Contains("[R] 未获取到放置位置，请垂直连接墙体重新计算", printed);
            List<ElementId> walls = doc.GetElementsByClassAndCategory<Wall>(BuiltInCategory.OST_Walls).Select(w => w.Id).ToList();
            Assert.Equal(new[] { walls[1], walls[3] }, uiDoc.Selection.GetElementIds().OrderBy(id => id.IntegerValue));
        }

        [Fact]
        public void ASecondDoorOnTheDoorWallIsKeptClearWhenTheWallRunsOnInLine()
        {
            // The south side is two walls in line (0-2000, 2000-5000); the picked 900 door at x = 1500 shares its
            // wall with a 700 door at x = 500 (opening 150-850), which leaves only 200 mm west of the picked door.
            Document doc = TestModel.Open(@"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [2000, 0], ""level"": ""1F"" }, { ""start"": [2000, 0], ""end"": [5000, 0], ""level"": ""1F"" },
    { ""start"": [5000, 0], ""end"": [5000, 3000], ""level"": ""1F"" }, { ""start"": [5000, 3000], ""end"": [0, 3000], ""level"": ""1F"" },
    { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [2500, 1500] } ],
  ""doors"": [ { ""family"": ""单扇平开门"", ""type"": ""M0921"", ""wall"": 0, ""point"": [1500, 0], ""width"": 900 },
    { ""family"": ""单扇平开门"", ""type"": ""M0721"", ""wall"": 0, ""point"": [500, 0], ""width"": 700 } ]
}").Document;
            FamilyInstance door = doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors).Single(d => DoorPoint(d).X > 1000 * Mm);

            XYZ point = new GetSwitchPostion().GetSwitchPoint(doc, doc.GetRooms().Single(), DoorPoint(door), 300, out XYZ direction);

            // Not at x = 750 inside the other door's opening, but 300 mm past the picked door's east edge.
            Assert.True(point.IsAlmostEqualTo(At(2250, 100)), point.ToString());
            Assert.True(direction.IsAlmostEqualTo(XYZ.BasisY));
        }
    }
}
