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
    /// W6: the doors of a wall, a room's bounding elements and neighbours, and the plan-line helpers of the water
    /// routes. The flat (mm): 厨房 (0..3 m), 餐厅 (3..6 m) and 卫生间 (6..8 m) in a row, 3 m deep, each with its own
    /// outer walls (200 mm); a door in the partition at x = 3000 (厨房/餐厅), one in the 100 mm partition at x = 6000
    /// (餐厅/卫生间) and the entrance in the dining room's south wall.
    /// </summary>
    public class PlanLineTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z = 0) => new XYZ(x * Mm, y * Mm, z * Mm);

        private static Line Leg(double x0, double y0, double x1, double y1) => Line.CreateBound(At(x0, y0), At(x1, y1));

        /// <summary>A curve's end points in whole millimetres, "x,y-x,y".</summary>
        private static string Ends(Curve c) => Mark(c.GetEndPoint(0)) + "-" + Mark(c.GetEndPoint(1));

        private static string Mark(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm);

        internal const string Flat = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [3000, 0], ""level"": ""1F"" }, { ""start"": [3000, 0], ""end"": [6000, 0], ""level"": ""1F"" },
    { ""start"": [6000, 0], ""end"": [8000, 0], ""level"": ""1F"" }, { ""start"": [8000, 0], ""end"": [8000, 3000], ""level"": ""1F"" },
    { ""start"": [8000, 3000], ""end"": [6000, 3000], ""level"": ""1F"" }, { ""start"": [6000, 3000], ""end"": [3000, 3000], ""level"": ""1F"" },
    { ""start"": [3000, 3000], ""end"": [0, 3000], ""level"": ""1F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [3000, 0], ""end"": [3000, 3000], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"", ""width"": 100 } ],
  ""rooms"": [ { ""name"": ""厨房"", ""level"": ""1F"", ""point"": [1500, 1500] }, { ""name"": ""餐厅"", ""level"": ""1F"", ""point"": [4500, 1500] },
    { ""name"": ""卫生间"", ""level"": ""1F"", ""point"": [7000, 1500] } ],
  ""doors"": [ { ""family"": ""单扇门"", ""type"": ""900"", ""wall"": 8, ""point"": [3000, 1500], ""width"": 900 },
    { ""family"": ""单扇门"", ""type"": ""700"", ""wall"": 9, ""point"": [6000, 1000], ""width"": 700 },
    { ""family"": ""入户门"", ""type"": ""1000"", ""wall"": 1, ""point"": [4500, 0], ""width"": 1000 } ]
}";

        [Fact]
        public void AWallListsTheDoorsItHostsAndARoomsNeighboursAreTheRoomsThatShareAWallWithIt()
        {
            Document doc = TestModel.Open(Flat).Document;
            List<Wall> walls = doc.GetElementsByClassAndCategory<Wall>();
            List<FamilyInstance> doors = doc.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors);
            Room kitchen = doc.GetRooms().Single(r => r.GetName() == "厨房");
            Room dining = doc.GetRooms().Single(r => r.GetName() == "餐厅");
            List<ElementId> roomIds = doc.GetRooms().Select(r => r.Id).ToList();

            // The partition holds the kitchen door; the dining room's south wall the entrance; a wall without doors gives null.
            Assert.Equal(new[] { doors[0].Id }, walls[8].GetDoorWindowsDoorByWall(doors).Select(d => d.Id));
            Assert.Equal(new[] { doors[2].Id }, walls[1].GetDoorWindowsDoorByWall(doors).Select(d => d.Id));
            Assert.Null(walls[0].GetDoorWindowsDoorByWall(doors));

            // The kitchen is bounded by its south, partition, north and west walls; only the dining room shares one of them.
            Assert.Equal(new[] { walls[0].Id, walls[8].Id, walls[6].Id, walls[7].Id }, kitchen.GetAllEles());
            Assert.Equal(new[] { dining.Id }, kitchen.GetNearRoom(doc, roomIds, kitchen.GetAllEles()));
            Assert.Equal(new[] { "厨房", "卫生间" }, dining.GetNearRoom(doc, roomIds, dining.GetAllEles()).Select(id => ((Room)doc.GetElement(id)).GetName()));

            // Each bounding wall with the face line it gives the room.
            Dictionary<Element, Curve> faces = dining.GetRoomElementAndCurve(doc);
            Assert.Equal(new[] { walls[1].Id, walls[9].Id, walls[5].Id, walls[8].Id }, faces.Keys.Select(e => e.Id));
            Assert.Equal(new[] { "3100,100-5950,100", "5950,100-5950,2900", "5950,2900-3100,2900", "3100,2900-3100,100" }, faces.Values.Select(Ends));

            // The normal of a boundary line that points into the room, whichever way the line runs.
            Line partitionFace = (Line)faces.Single(face => face.Key.Id == walls[8].Id).Value;
            Assert.True(partitionFace.GetVectorByRoom(dining).IsAlmostEqualTo(XYZ.BasisX));
            Assert.True(((Line)partitionFace.CreateReversed()).GetVectorByRoom(dining).IsAlmostEqualTo(XYZ.BasisX));
            Assert.True(partitionFace.GetVectorByRoom(kitchen).IsAlmostEqualTo(-XYZ.BasisX));
        }

        [Fact]
        public void TheLastOrFirstLegOfARouteIsMovedOntoThePlacePointAndItsNeighbourStretchedToMeetIt()
        {
            // A route up from (0, 0) and right to (2000, 3000); the place point is 200 mm beside the last leg, higher up.
            var route = new List<Line> { Leg(0, 0, 0, 3000), Leg(0, 3000, 2000, 3000) };
            route.Last().SetLinesByLast(route, At(1800, 3200, 900));
            Assert.Equal(new[] { "0,0-0,3200", "0,3200-1800,3200" }, route.Select(Ends));
            Assert.All(route, l => Assert.Equal(0, l.GetEndPoint(1).Z, 9));

            // A place point within a millimetre of the last leg (0.6 mm, too little for a line of its own) only cuts the
            // leg short there.
            route = new List<Line> { Leg(0, 0, 0, 3000), Leg(0, 3000, 2000, 3000) };
            route.Last().SetLinesByLast(route, At(1500, 3000.6));
            Assert.Equal(new[] { "0,0-0,3000", "0,3000-1500,3001" }, route.Select(Ends));

            // The same from the other end: the first leg now starts at the place point.
            route = new List<Line> { Leg(2000, 3000, 0, 3000), Leg(0, 3000, 0, 0) };
            route.First().SetLinesByFirst(route, At(1800, 3200));
            Assert.Equal(new[] { "1800,3200-0,3200", "0,3200-0,0" }, route.Select(Ends));
            route = new List<Line> { Leg(2000, 3000, 0, 3000), Leg(0, 3000, 0, 0) };
            route.First().SetLinesByFirst(route, At(1800, 3000.6));
            Assert.Equal(new[] { "1800,3001-0,3000", "0,3000-0,0" }, route.Select(Ends));
        }

        [Fact]
        public void CollinearPiecesJoinIntoOneLineAndOverlapsAndLeftoversAreMeasuredAlongTheBaseLine()
        {
            // Pieces of one line, in any order and direction, join end to end; the first piece left is returned.
            var pieces = new List<Curve> { Leg(3000, 0, 5000, 0), Leg(0, 0, 1000, 0), Leg(3000, 0, 1000, 0) };
            Assert.Equal("0,0-5000,0", Ends(pieces.HandleCurves()));
            Assert.Equal(3, pieces.Count);

            // Neighbouring legs of one direction merge; a turn keeps the legs apart.
            var legs = new List<Line> { Leg(0, 0, 1000, 0), Leg(1000, 0, 3000, 0), Leg(3000, 0, 3000, 2000), Leg(3000, 2000, 3000, 2500) };
            WaterLine.MergeLine(ref legs);
            Assert.Equal(new[] { "0,0-3000,0", "3000,0-3000,2500" }, legs.Select(Ends));

            // The stretch two parallel lines share, measured on the second; the parts of a base line outside another's shadow.
            Assert.Equal("1000,500-2000,500", Ends(Leg(1000, 0, 3000, 0).GetOverlappingLine2(Leg(0, 500, 2000, 500))));
            Assert.Equal(new[] { "3000,0-5000,0", "1000,0-0,0" },
                Leg(0, 0, 5000, 0).GetNointersectLines(Leg(3000, 800, 1000, 800), out StringBuilder message).Select(Ends));
            Assert.Equal(0, message.Length);

            // Crossings of a line with others, and whether two sets of lines cross at all.
            var grid = new List<Line> { Leg(1000, -500, 1000, 500), Leg(4000, -500, 4000, 500), Leg(6000, -500, 6000, 500) };
            Assert.Equal(new[] { "1000,0", "4000,0" }, Leg(0, 0, 5000, 0).GetLineIntersePoints(grid).Select(Mark));
            Assert.True(WaterLine.IsInterset(grid, new List<Line> { Leg(0, 0, 5000, 0) }));
            Assert.False(WaterLine.IsInterset(grid, new List<Line> { Leg(0, 1000, 5000, 1000) }));
        }

        [Fact]
        public void NearestAndFarthestPicksKeepTheFirstOnATieAndStoredIdListsDropWhatIsNoNumber()
        {
            var lines = new List<Line> { Leg(0, 1000, 1000, 1000), Leg(0, -1000, 1000, -1000), Leg(0, 300, 1000, 300) };
            Assert.Same(lines[2], At(500, 0).GetNearLine(lines));
            Assert.Same(lines[2], At(500, 0).GetNearLine(lines, out int index));
            Assert.Equal(2, index);
            // Equally near: the first one listed.
            Assert.Same(lines[0], At(500, 0).GetNearLine(lines.Take(2).ToList(), out index));
            Assert.Equal(0, index);
            Assert.Equal(1, ((Line)lines[1].CreateReversed()).GetLineIndex(lines));
            Assert.Equal(-1, Leg(0, 0, 1000, 0).GetLineIndex(lines));
            double gap = 0;
            Assert.Same(lines[2], Leg(0, 0, 1000, 0).GetNearLineByLine(lines, ref gap));
            Assert.Equal(300 * Mm, gap, 6);

            var points = new List<XYZ> { At(100, 0), At(-500, 0), At(0, 500) };
            Assert.Same(points[1], XYZ.Zero.GetFarPointByPoint(points));
            Assert.Null(XYZ.Zero.GetFarPointByPoint(new List<XYZ>()));

            Assert.Equal(new[] { 12, 7, 40 }, WaterString.SpiltIds("12,7,,x,40,", ','));
        }
    }
}
