using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Water
{
    /// <summary>
    /// W3: the routing outline of rooms (the pipes keep a clearance from the walls). The model (mm): 客厅 inside a 6 m
    /// square of 200 mm walls, round a 1 m shaft of 100 mm walls in its middle (the room 管井), with a door in the
    /// south wall that leads nowhere selected.
    /// </summary>
    public class RoutingOutlineTests
    {
        private const double Mm = 1 / 304.8;

        private static Line Leg(double x0, double y0, double x1, double y1) => Line.CreateBound(new XYZ(x0 * Mm, y0 * Mm, 0), new XYZ(x1 * Mm, y1 * Mm, 0));

        /// <summary>A curve's end points in whole millimetres, "x,y-x,y".</summary>
        private static string Ends(Curve c) => Mark(c.GetEndPoint(0)) + "-" + Mark(c.GetEndPoint(1));

        private static string Mark(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm);

        private const string Shaft = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 6000], ""level"": ""1F"" },
    { ""start"": [6000, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [2500, 2500], ""end"": [3500, 2500], ""level"": ""1F"", ""width"": 100 },
    { ""start"": [3500, 2500], ""end"": [3500, 3500], ""level"": ""1F"", ""width"": 100 },
    { ""start"": [3500, 3500], ""end"": [2500, 3500], ""level"": ""1F"", ""width"": 100 },
    { ""start"": [2500, 3500], ""end"": [2500, 2500], ""level"": ""1F"", ""width"": 100 } ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1000, 1000] }, { ""name"": ""管井"", ""level"": ""1F"", ""point"": [3000, 3000] } ],
  ""doors"": [ { ""family"": ""入户门"", ""type"": ""1000"", ""wall"": 0, ""point"": [3000, 0], ""width"": 1000 } ]
}";

        [Fact]
        public void ARoomRoundAShaftGivesARoutingOutlineThirtyMillimetresInFromItsWallsAndOutFromTheShaft()
        {
            Document doc = TestModel.Open(Shaft).Document;
            List<Room> living = doc.GetRooms().Where(r => r.GetName() == "客厅").ToList();

            // As the kitchen supply run asks for it: the room's loops (on a 0.01 ft grid) moved 30 mm into the room, at the
            // height given. The shaft's loop moves out of the shaft, into the room.
            List<Line> outline = doc.GetRoomLines(living, 500 * Mm, 30 * Mm, out StringBuilder catchMessage, out StringBuilder userMessage);
            Assert.Equal(new[] { "131,131-131,5871", "131,5871-5871,5871", "5871,5871-5871,131", "5871,131-131,131",
                "2421,2421-3581,2421", "3581,2421-3581,3581", "3581,3581-2421,3581", "2421,3581-2421,2421" }, outline.Select(Ends));
            Assert.All(outline, l => Assert.Equal(500 * Mm, l.GetEndPoint(0).Z, 9));
            Assert.Equal(0, catchMessage.Length + userMessage.Length);
        }

        [Fact]
        public void TheOutlineRunsOnTheWallFacesLegsMovedApartAreMadeToMeetAndSmallGapsAreBridged()
        {
            Document doc = TestModel.Open(Shaft).Document;
            List<Room> living = doc.GetRooms().Where(r => r.GetName() == "客厅").ToList();

            // The outline before the clearance: the wall faces round the room and the shaft; the door, whose other side is
            // no selected room, leaves its wall whole.
            List<Curve> faces = living.GetRoomLineList(doc, 0, out StringBuilder catchMessage, out StringBuilder userMessage);
            Assert.Equal(new[] { "100,100-5900,100", "5900,100-5900,5900", "5900,5900-100,5900", "100,5900-100,100",
                "2450,2450-2450,3550", "2450,3550-3550,3550", "3550,3550-3550,2450", "3550,2450-2450,2450" }, faces.Select(Ends));
            Assert.Equal(0, catchMessage.Length + userMessage.Length);

            // A ring whose legs were moved by different amounts (the south wall's west half not at all): each leg is cut or
            // stretched to where it meets the next; the step between the two halves is left for the gap bridging.
            var ring = new List<Line> { Leg(3000, 30, 6000, 30), Leg(5970, 0, 5970, 3000), Leg(6000, 2970, 0, 2970), Leg(30, 3000, 30, 0), Leg(0, 0, 3000, 0) };
            WaterGetRoomCurves.HandLineRemainsConnected(ref ring);
            Assert.Equal(new[] { "3000,30-5970,30", "5970,30-5970,2970", "5970,2970-30,2970", "30,2970-30,0", "30,0-3000,0" }, ring.Select(Ends));

            // A three-sided ring (a room with a slanted wall, its south leg moved 30 mm in): the last leg still runs on
            // from where the one before it ends.
            var triangle = new List<Line> { Leg(0, 6000, 0, 0), Leg(0, 30, 6000, 30), Leg(6000, 0, 0, 6000) };
            WaterGetRoomCurves.HandLineRemainsConnected(ref triangle);
            Assert.Equal(new[] { "0,6000-0,30", "0,30-5970,30", "5970,30-0,6000" }, triangle.Select(Ends));

            // Open ends less than 5 ft apart are joined by a new line; farther ones are left open.
            var open = new List<Curve> { Leg(0, 0, 6000, 0), Leg(6000, 0, 6000, 3000), Leg(6000, 3000, 0, 3000), Leg(0, 3000, 0, 1000) };
            Assert.Equal("0,0-0,1000", Ends(open.ClosedArea().First()));
            open[3] = Leg(0, 3000, 0, 1600);
            Assert.Equal(open, open.ClosedArea());
        }

        /// <summary>
        /// Three rooms in a row (mm): 厨房, 餐厅 and 卫生间 in a 9 m by 3 m box of 200 mm walls, parted at 3 m and 6 m by
        /// walls with a door each. The south and north walls run the whole length, so every room lists them.
        /// </summary>
        private const string Suite = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [9000, 0], ""level"": ""1F"" }, { ""start"": [9000, 0], ""end"": [9000, 3000], ""level"": ""1F"" },
    { ""start"": [9000, 3000], ""end"": [0, 3000], ""level"": ""1F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [3000, 0], ""end"": [3000, 3000], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""厨房"", ""level"": ""1F"", ""point"": [1500, 1500] }, { ""name"": ""餐厅"", ""level"": ""1F"", ""point"": [4500, 1500] },
    { ""name"": ""卫生间"", ""level"": ""1F"", ""point"": [7500, 1500] } ],
  ""doors"": [ { ""family"": ""单扇门"", ""type"": ""900"", ""wall"": 4, ""point"": [3000, 1500], ""width"": 900 },
    { ""family"": ""单扇门"", ""type"": ""700"", ""wall"": 5, ""point"": [6000, 1000], ""width"": 700 } ]
}";

        [Fact]
        public void RoomsJoinedByDoorsMergeIntoOneOutlineThatPassesThroughTheDoorways()
        {
            Document doc = TestModel.Open(Suite).Document;
            List<Room> rooms = doc.GetRooms().ToList();

            // The wall faces of the three rooms, a wall met once per room side (the long walls three times): the partitions'
            // faces are cut at the doors and the door openings are crossed, so the rooms make one outline.
            List<Curve> faces = rooms.GetRoomLineList(doc, 0, out StringBuilder catchMessage, out StringBuilder userMessage);
            Assert.Equal(new[] { "2900,1050-2900,100", "2900,1950-2900,2900", "3100,1950-3100,2900", "3100,1050-3100,100",
                "5900,650-5900,100", "5900,1350-5900,2900", "6100,1350-6100,2900", "6100,650-6100,100",
                "100,100-2900,100", "2900,2900-100,2900", "100,2900-100,100", "3100,100-5900,100", "5900,2900-3100,2900",
                "6100,100-8900,100", "8900,100-8900,2900", "8900,2900-6100,2900",
                "2900,1950-3100,1950", "2900,1050-3100,1050", "5900,1350-6100,1350", "5900,650-6100,650" }, faces.Select(Ends));
            Assert.Equal(0, catchMessage.Length + userMessage.Length);

            // The routing outline: the same ring 30 mm in from the walls (on the 0.01 ft grid), closed at every corner.
            List<Line> outline = doc.GetRoomLines(rooms, 500 * Mm, 30 * Mm, out catchMessage, out userMessage);
            Assert.Equal(new[] { "2869,1951-2869,2869", "2869,2869-131,2869", "131,2869-131,131", "131,131-2869,131",
                "2869,131-2869,1049", "3130,1049-3130,131", "3130,131-5871,131", "5871,131-5871,649", "6129,649-6129,131",
                "6129,131-8870,131", "8870,131-8870,2869", "8870,2869-6129,2869", "6129,2869-6129,1350", "5871,1350-5871,2869",
                "5871,2869-3130,2869", "3130,2869-3130,1951", "2869,1049-3130,1049", "5871,649-6129,649", "6129,1350-5871,1350",
                "3130,1951-2869,1951" }, outline.Select(Ends));
            Assert.All(outline, l => Assert.Single(outline, m => m.GetEndPoint(0).IsAlmostEqualTo(l.GetEndPoint(1))));
            Assert.Equal(0, catchMessage.Length + userMessage.Length);
        }

        [Fact]
        public void TwoRoomsWithNoSharedDoorGiveAnOutlineEachAndLinesWhoseInsideIsNotFoundStayOnTheWallFaces()
        {
            Document doc = TestModel.Open(Suite).Document;
            List<Room> rooms = doc.GetRooms().Where(r => r.GetName() != "餐厅").ToList();

            // 厨房 and 卫生间 without the 餐厅 between them make two outlines. The first is the reference and moves 30 mm in;
            // the other lies neither inside it nor round a hole in it, so no inside is found for its lines and they stay.
            List<Line> outline = doc.GetRoomLines(rooms, 500 * Mm, 30 * Mm, out StringBuilder catchMessage, out StringBuilder userMessage);
            Assert.Equal(new[] { "131,131-131,2869", "131,2869-2869,2869", "2869,2869-2869,131", "2869,131-131,131",
                "6099,101-6099,2899", "6099,2899-8900,2899", "8900,2899-8900,101", "8900,101-6099,101" }, outline.Select(Ends));
            Assert.Equal(0, catchMessage.Length + userMessage.Length);
        }
    }
}
