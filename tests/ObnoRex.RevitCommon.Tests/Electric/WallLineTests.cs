using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric;
using Xunit;
using static ObnoRex.RevitCommon.Tests.Electric.ElectricModel;

namespace ObnoRex.RevitCommon.Tests.Electric
{
    /// <summary>E3: a room's wall lines with its doors cut out, a wall's line in a room, the wall across an opening (mm).</summary>
    public class WallLineTests
    {
        private static List<FamilyInstance> Doors(Document doc) => new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors)
            .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

        [Fact]
        public void ADoorAndTheWallToItsNearerCornerAreCutOutAndTheWallRoundThatCornerShortenedByTheDoorWidth()
        {
            Document doc = Open();
            FamilyInstance door = null;

            List<Curve> lines = ElectricWall.GetCurveExpendDoor(doc, Room(doc, "客厅"), ref door, out StringBuilder error);

            // Ends rounded to 0.01 ft. The entrance door (1000 wide, x 200..1200) nears the south-west corner: the south face
            // keeps x 1200..3950, the west face loses 1000 mm at that corner. The door to 卧室 (800 wide, y 1100..1900) is
            // 1000 mm from its wall's face's south end and 1100 mm from its north end (y 3000): that face keeps y 1900..3000;
            // the south face, 800 mm shorter at that corner, overlaps the piece already kept and the shorter stays. That piece
            // and the face beyond the joint are joined into one line. The door handed back is the last one met.
            Assert.Equal(new[] { "3950,101-1201,101", "101,5901-101,1100", "3950,1899-3950,5901", "3950,5901-101,5901" },
                lines.Select(Ends));
            Assert.Equal(Doors(doc)[1].Id, door.Id);
            Assert.Equal("", error.ToString());
        }

        [Fact]
        public void AWallsLineInARoomRunsThroughItsCollinearNeighboursAndTheWallAcrossAnOpeningDependsOnADoor()
        {
            Document doc = Open();
            FamilyInstance entrance = Doors(doc)[0], inner = Doors(doc)[1];
            FamilyInstance window = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Windows).OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>().Single();

            // The partition's face in 客厅 runs on through the next wall's; the door's 800 mm are cut out of it.
            Line face = ((Wall)inner.Host).GetWallInRoomLine(inner.Room, out StringBuilder error);
            Assert.Equal("3950,100-3950,5900", Ends(face));
            Assert.Equal("3950,1900-3950,1100", Ends(inner.GetDoorLine(face)));
            Assert.Equal(new[] { "3950,1900-3950,5900", "3950,1100-3950,100" }, ElectricWall.GetCurveExpendDoor(face, inner, out error).Select(Ends));

            // Across a wall with a door: of the walls meeting its face, the one farthest from the door.
            Dictionary<Line, Wall> across = entrance.GetFamilyInsOppositeWall((Wall)entrance.Host, doc);
            Assert.Equal(new[] { "3950,100-3950,3000" }, across.Keys.Select(Ends));
            Assert.Equal(inner.Host.Id, across.Values.Single().Id);
            // Across a window: the face the perpendicular from it meets.
            across = window.GetFamilyInsOppositeWall((Wall)window.Host, doc);
            Assert.Equal(new[] { "4050,2950-4050,100" }, across.Keys.Select(Ends));
        }

        [Fact]
        public void AcrossAWindowThatFacesARoomSeparationLineThereIsNoWall()
        {
            // A 4 m × 3 m room walled on three sides, its west side a room separation line; a window in the east wall.
            Document doc = TestModel.Open(@"{
  levels: [{name: '1F', elevation: 0}], views: [{name: '1F', level: '1F'}],
  walls: [{start: [0, 0], end: [4000, 0], level: '1F'}, {start: [4000, 0], end: [4000, 3000], level: '1F'},
          {start: [4000, 3000], end: [0, 3000], level: '1F'}],
  separationLines: [{level: '1F', start: [0, 0], end: [0, 3000]}],
  rooms: [{name: '卧室', level: '1F', point: [2000, 1500]}],
  windows: [{family: '推拉窗', type: 'C1515', wall: 1, point: [4000, 1500], width: 1500, height: 1500}]
}").Document;
            FamilyInstance window = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Windows).OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>().Single();

            Assert.Empty(window.GetFamilyInsOppositeWall((Wall)window.Host, doc));
        }
    }
}
