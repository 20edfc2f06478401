using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Rooms
{
    /// <summary>The rules the room jobs rest on: room regions, points in rooms, door rooms, temporary rooms.</summary>
    public class RoomRuleTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z = 0) => new XYZ(x * Mm, y * Mm, z * Mm);

        private static Room RoomNamed(Document doc, string name) => doc.GetRooms().Single(r => r.GetName() == name);

        /// <summary>An L of 200 mm walls (6 m by 6 m, the 3 m square at the top right cut out) with a free-standing wall inside.</summary>
        private const string LShape = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" },
    { ""start"": [6000, 3000], ""end"": [3000, 3000], ""level"": ""1F"" }, { ""start"": [3000, 3000], ""end"": [3000, 6000], ""level"": ""1F"" },
    { ""start"": [3000, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [1000, 1000], ""end"": [2000, 1000], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1500, 4500] } ]
}";

        [Fact]
        public void AnLShapedRoomIsBoundedByTheInnerFacesOfItsWallsAroundAHole()
        {
            Document doc = TestModel.Open(LShape).Document;
            Room room = RoomNamed(doc, "客厅");
            List<ElementId> walls = doc.GetElementsByClassAndCategory<Wall>(BuiltInCategory.OST_Walls).Select(w => w.Id).ToList();

            // The outer loop runs counter-clockwise along the six inner faces from the lowest corner; the free-standing
            // wall is a clockwise hole of four segments.
            List<List<Curve>> loops = room.GetCurve();
            Assert.Equal(new[] { 6, 4 }, loops.Select(l => l.Count));
            Assert.True(loops[0][0].GetEndPoint(0).IsAlmostEqualTo(At(100, 100)));
            Assert.True(loops[0][2].GetEndPoint(1).IsAlmostEqualTo(At(2900, 2900)));
            Assert.True(CurveLoop.Create(loops[0]).IsCounterclockwise(XYZ.BasisZ));
            Assert.False(CurveLoop.Create(loops[1]).IsCounterclockwise(XYZ.BasisZ));
            List<List<ElementId>> bounds = room.GetBoundsId();
            Assert.Equal(walls.Take(6), bounds[0]);
            Assert.Equal(Enumerable.Repeat(walls[6], 4), bounds[1]);

            // 5.8 × 2.8 + 2.8 × 3.0 m², less the wall's 1.0 × 0.2 m².
            Assert.Equal(24.44, room.Area * 0.3048 * 0.3048, 9);
            Assert.Equal(24.44, loops[0].GetCalculateArea() * 0.3048 * 0.3048 - 0.2, 6);

            // On the location lines the loop runs round the wall axes; the free-standing wall then bounds nothing.
            var core = new SpatialElementBoundaryOptions { SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.CoreCenter };
            IList<IList<BoundarySegment>> axes = room.GetBoundarySegments(core);
            Assert.Single(axes);
            Assert.True(axes[0][0].GetCurve().GetEndPoint(0).IsAlmostEqualTo(At(0, 0)));
            Assert.True(axes[0][0].GetCurve().GetEndPoint(1).IsAlmostEqualTo(At(6000, 0)));
        }

        [Fact]
        public void APointOnAWallFaceIsNotInTheRoom()
        {
            Document doc = TestModel.OpenExample().Document;
            Room living = RoomNamed(doc, "客厅");

            // The living room's inner faces are 100 mm from the outer walls' axes and 50 mm from the partition's.
            Assert.False(living.IsPointInRoomZ(At(100, 3000)));
            Assert.False(living.IsPointInRoomZ(At(4450, 3000)));
            Assert.True(living.IsPointInRoomZ(At(101, 3000)));
            Assert.False(living.IsPointInRoomZ(At(4500, 3000)));
            // IsPointInRoomZ looks at the plan only; the room itself reaches from its level to its height (8 ft).
            Assert.True(living.IsPointInRoomZ(At(2000, 2000, 50000)));
            Assert.True(living.IsPointInRoom(At(2000, 2000, 8 / Mm)));
            Assert.False(living.IsPointInRoom(At(2000, 2000, 8 / Mm + 1)));
        }

        /// <summary>A 6 m by 3 m box split in two by a partition; a room in the left half only.</summary>
        private const string TwoRegions = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" },
    { ""start"": [6000, 3000], ""end"": [0, 3000], ""level"": ""1F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [3000, 0], ""end"": [3000, 3000], ""level"": ""1F"", ""width"": 100 } ],
  ""rooms"": [ { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [1500, 1500] } ]
}";

        [Fact]
        public void ARoomPlacedInAnOccupiedOrOpenPlaceGetsNoRegion()
        {
            Document doc = TestModel.Open(TwoRegions).Document;
            var plan = (ViewPlan)doc.ActiveView;
            Room bedroom = RoomNamed(doc, "卧室");
            Room second, outside;
            using (var transaction = new Transaction(doc, "rooms"))
            {
                transaction.Start();
                second = doc.Create.NewRoom(plan.GenLevel, new UV(1000 * Mm, 1000 * Mm));
                outside = doc.Create.NewRoom(plan.GenLevel, new UV(-1000 * Mm, 1000 * Mm));
                transaction.Commit();
            }
            Assert.Equal(new[] { BuiltInFailures.RoomFailures.RoomsInSameRegion, BuiltInFailures.RoomFailures.RoomNotEnclosed },
                doc.GetWarnings().Select(w => w.GetFailureDefinitionId()));
            // The first room keeps the region (2.8 × 2.85 m²); the redundant and the open one have none.
            Assert.Equal(7.98, bedroom.Area * 0.3048 * 0.3048, 9);
            Assert.Equal(0, second.Area);
            Assert.Empty(second.GetBoundarySegments(new SpatialElementBoundaryOptions()));
            Assert.False(outside.IsPointInRoom(At(-1000, 1000)));

            // The plan topology has one free circuit left, which gets the one new room.
            List<Room> made = JtRoom.AutoCreateRoomAndTags(doc, plan, true);
            Assert.Single(made);
            Assert.Equal(7.98, made[0].Area * 0.3048 * 0.3048, 9);
            Assert.True(made[0].IsPointInRoomZ(At(4500, 1500)));
        }

        [Fact]
        public void AFlippedDoorLeadsTheOtherWay()
        {
            Document doc = TestModel.OpenExample().Document;
            Room living = RoomNamed(doc, "客厅"), bedroom = RoomNamed(doc, "卧室"), kitchen = RoomNamed(doc, "厨房");

            // Both doors stand in the partition; the kitchen door is flipped, so it faces the other way and its rooms swap.
            FamilyInstance bedroomDoor = Assert.Single(bedroom.GetDoors(doc));
            FamilyInstance kitchenDoor = Assert.Single(kitchen.GetDoors(doc));
            Assert.True(bedroomDoor.FacingOrientation.IsAlmostEqualTo(kitchenDoor.FacingOrientation.Negate()));
            Assert.True(bedroomDoor.HandOrientation.IsAlmostEqualTo(kitchenDoor.HandOrientation));
            Assert.Equal(new[] { bedroom.Id, living.Id }, new[] { bedroomDoor.FromRoom.Id, bedroomDoor.ToRoom.Id });
            Assert.Equal(new[] { living.Id, kitchen.Id }, new[] { kitchenDoor.FromRoom.Id, kitchenDoor.ToRoom.Id });
            // The entrance door leads from outside into the living room, which lists all three doors.
            Assert.Equal(3, living.GetDoors(doc).Count);
            Assert.Null(living.GetDoors(doc).Single(d => d.ToRoom.Id == living.Id && d.FromRoom == null).FromRoom);
        }

        [Fact]
        public void TheOutlineOfRoomsComesFromATemporaryRoomThatIsGoneAfterwards()
        {
            Document doc = TestModel.OpenExample().Document;
            var plan = (ViewPlan)doc.ActiveView;
            List<ElementId> before = new FilteredElementCollector(doc).ToElementIds().ToList();
            List<Room> rooms = doc.GetRooms(plan);

            // The outer faces of the apartment's walls, corners joined: 9.2 m by 6.2 m.
            List<Curve> outline = rooms.GetMaxBounds(doc, plan);
            Assert.Equal(4, outline.Count);
            Assert.Equal(2 * (9200 + 6200), outline.Sum(c => c.Length) / Mm, 6);
            Assert.Contains(outline, c => c.GetEndPoint(0).IsAlmostEqualTo(At(-100, -100)));

            Assert.Equal(before, new FilteredElementCollector(doc).ToElementIds().ToList());
            Assert.Equal(3, doc.GetRooms().Count);
            Assert.Equal(25.23, RoomNamed(doc, "客厅").Area * 0.3048 * 0.3048, 9);

            // A moved partition moves the rooms' boundaries (the living room gains 0.5 × 5.8 m², less the 0.45 × 0.1 m²
            // of the other partition now standing in it); rolling back puts them back.
            using (var transaction = new Transaction(doc, "move"))
            {
                transaction.Start();
                ElementTransformUtils.MoveElement(doc, rooms[0].GetBoundsId()[0][1], At(500, 0));
                Assert.Equal(25.23 + 0.5 * 5.8 - 0.045, RoomNamed(doc, "客厅").Area * 0.3048 * 0.3048, 9);
                transaction.RollBack();
            }
            Assert.Equal(25.23, RoomNamed(doc, "客厅").Area * 0.3048 * 0.3048, 9);
        }
    }
}
