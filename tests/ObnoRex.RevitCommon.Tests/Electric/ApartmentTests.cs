using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric;
using Xunit;
using static ObnoRex.RevitCommon.Tests.Electric.ElectricModel;

namespace ObnoRex.RevitCommon.Tests.Electric
{
    /// <summary>E1: the apartment's outline, its rooms in outline order, and the staircase above a room.</summary>
    public class ApartmentTests
    {
        [Fact]
        public void TheRoomsComeInOutlineOrderFromTheMarkedRoomInsideAnOutline200mmWithinTheOuterWalls()
        {
            Document doc = Open();
            List<Room> rooms = Apartment(doc);
            Room living = Room(doc, "客厅"), bedroom = Room(doc, "卧室"), bath = Room(doc, "卫生间");

            List<ElementId> order = ElectricRoom.ProcessingLoop(doc, null, rooms, out List<Curve> outline, out StringBuilder error, out StringBuilder message);

            // Round the outline 客厅, 卧室, 卫生间; the marker in the partition faces 客厅, so the room behind it, 卫生间, leads.
            Assert.Equal(new[] { bath.Id, living.Id, bedroom.Id }, order);
            Assert.Equal("", error.ToString() + message);
            // The outer faces of the outer walls (a 8.2 m × 6.2 m square) merged and moved 200 mm inwards, with or without the order.
            var square = new[] { "100,100", "100,5900", "7900,100", "7900,5900" };
            Assert.Equal(square, Corners(outline));
            Assert.Equal(square, Corners(rooms.GetRoomsInnerBoundary(doc, (ViewPlan)doc.ActiveView)));
            // Above 客厅 stands the staircase of its unit.
            Room stair = ElectricRoom.GetTopRoom(doc, living.Level, living);
            Assert.Equal("楼梯间 201", stair.Name);
        }

        private static string[] Corners(List<Curve> curves) =>
            curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).Select(Mms).Distinct().OrderBy(s => s).ToArray();

        /// <summary>
        /// Levels B1, 室外地坪 and 1F. On B1 a 6 m square apartment of 200 mm walls: 客厅 round a 1.5 m 储藏间 in its middle
        /// (100 mm walls). On 1F the staircases of unit 1 (west half) and unit 2 (east half).
        /// </summary>
        private const string Basement = @"{
  ""levels"": [ { ""name"": ""B1"", ""elevation"": -3000 }, { ""name"": ""室外地坪"", ""elevation"": -300 }, { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""B1"", ""level"": ""B1"" }, { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""B1"" }, { ""start"": [6000, 0], ""end"": [6000, 6000], ""level"": ""B1"" },
    { ""start"": [6000, 6000], ""end"": [0, 6000], ""level"": ""B1"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""B1"" },
    { ""start"": [2250, 2250], ""end"": [3750, 2250], ""level"": ""B1"", ""width"": 100 },
    { ""start"": [3750, 2250], ""end"": [3750, 3750], ""level"": ""B1"", ""width"": 100 },
    { ""start"": [3750, 3750], ""end"": [2250, 3750], ""level"": ""B1"", ""width"": 100 },
    { ""start"": [2250, 3750], ""end"": [2250, 2250], ""level"": ""B1"", ""width"": 100 },
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 6000], ""level"": ""1F"" },
    { ""start"": [6000, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [2000, 0], ""end"": [2000, 6000], ""level"": ""1F"" } ],
  ""rooms"": [
    { ""name"": ""客厅"", ""level"": ""B1"", ""point"": [1000, 1000], ""parameters"": { ""户型信息"": ""B"", ""户型ID"": ""7"", ""单元信息"": ""1单元"" } },
    { ""name"": ""储藏间"", ""level"": ""B1"", ""point"": [3000, 3000], ""parameters"": { ""户型信息"": ""B"", ""户型ID"": ""7"", ""单元信息"": ""1单元"" } },
    { ""name"": ""楼梯间"", ""level"": ""1F"", ""point"": [1000, 3000], ""parameters"": { ""单元信息"": ""1单元"" } },
    { ""name"": ""楼梯间"", ""level"": ""1F"", ""point"": [4000, 3000], ""parameters"": { ""单元信息"": ""2单元"" } } ]
}";

        [Fact]
        public void OnlyRoomsOnTheOutlineAreListedAndTheStaircaseAboveSkipsTheOutdoorGroundAndOtherUnits()
        {
            Document doc = TestModel.Open(Basement).Document;
            List<Room> rooms = doc.GetRooms((ViewPlan)doc.ActiveView);
            Room living = rooms[0], store = rooms[1];

            // 储藏间 lies wholly inside 客厅, off the outline; with no marker of the apartment the order stays as found.
            List<ElementId> order = ElectricRoom.ProcessingLoop(doc, null, rooms, out List<Curve> outline, out StringBuilder error, out StringBuilder message);
            Assert.Equal(new[] { living.Id }, order);
            Assert.Equal("", error.ToString() + message);

            // The level above B1 is the outdoor ground, passed over for 1F; 储藏间 lies under unit 2's staircase, not its own unit's.
            Assert.Equal(doc.GetRooms().First(r => r.Name.StartsWith("楼梯间")).Id, ElectricRoom.GetTopRoom(doc, living.Level, living).Id);
            Assert.Null(ElectricRoom.GetTopRoom(doc, store.Level, store));
        }

        [Fact]
        public void AGenericModelWithoutTheApartmentParametersIsNoMarker()
        {
            // A lamp in 客厅, a generic model that has no 所属户型 or 所属户型ID.
            Document doc = TestModel.Open(Basement.Replace(@"""rooms"": [", @"""symbols"": [ { ""category"": ""OST_GenericModel"", ""family"": ""吸顶灯"", ""type"": ""灯"" } ],
  ""instances"": [ { ""category"": ""OST_GenericModel"", ""family"": ""吸顶灯"", ""type"": ""灯"", ""point"": [1000, 1000], ""level"": ""B1"" } ],
  ""rooms"": [")).Document;
            List<Room> rooms = doc.GetRooms((ViewPlan)doc.ActiveView);

            List<ElementId> order = ElectricRoom.ProcessingLoop(doc, null, rooms, out _, out StringBuilder error, out StringBuilder message);
            Assert.Equal(new[] { rooms[0].Id }, order);
            Assert.Equal("", error.ToString() + message);
        }
    }
}
