using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.RoomJobs
{
    /// <summary>X11: room queries (rooms of a view, bounding walls, openings, neighbours, same-space grouping, name classes).</summary>
    public class RoomQueryTests
    {
        [Fact]
        public void TheRoomsOfAViewWithTheirWallsOpeningsAndNeighbours()
        {
            Document doc = TestModel.OpenExample().Document;
            List<ViewPlan> plans = new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().ToList();
            List<Wall> walls = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();
            List<FamilyInstance> doors = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Doors).Cast<FamilyInstance>().ToList();
            FamilyInstance window = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Windows).Cast<FamilyInstance>().Single();

            // 1F shows the apartment's three rooms, 2F none.
            List<Room> rooms = doc.GetRooms(plans[0]);
            Assert.Equal(new[] { "客厅", "卧室", "厨房" }, rooms.Select(r => r.GetName()));
            Assert.Empty(doc.GetRooms(plans[1]));
            Room living = rooms[0], bedroom = rooms[1], kitchen = rooms[2];

            // The bedroom lies between the south and east outer walls, the corridor partition and the main partition; its
            // door stands in the main partition, its window in the east wall.
            Assert.Equal(new[] { walls[0].Id, walls[1].Id, walls[5].Id, walls[4].Id }, bedroom.GetBoundsIsWall(doc).Single().Select(w => w.Id));
            Assert.Equal(new[] { doors[1].Id, window.Id }, bedroom.GetDoorWindows(doc).Select(f => f.Id));
            Assert.Equal(window.Id, bedroom.GetWindows(doc).Single().Id);
            // A room without windows gets null from the window queries, but an empty list of doors.
            Assert.Null(kitchen.GetWindows(doc));
            Assert.Null(kitchen.GetWindows(new List<FamilyInstance>()));
            Assert.Empty(kitchen.GetDoors(new List<FamilyInstance> { doors[0], doors[1] }));

            // The living room and the bedroom are neighbours across the main partition.
            Assert.True(JtRoom.IsAdjacentRoom(doc, living, bedroom, out List<Wall> between));
            Assert.Equal(walls[4].Id, between.Single().Id);
            Assert.Equal(new[] { false, false, true }, rooms.Select(r => r.IsKitchen()));
            Assert.True(rooms.All(r => r.IsHouseRoom()));
        }

        /// <summary>
        /// A 9 m by 6 m box of 200 mm walls with a 100 mm partition at x = 6 m; west of it room separation lines at
        /// x = 3 m and (west of that) y = 3 m part 客厅 (south-west), 玄关 (north-west) and 餐厅; 卧室 lies east of the partition.
        /// </summary>
        internal const string OpenPlan = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""types"": [ { ""class"": ""RoomTagType"", ""name"": ""房间标记"", ""family"": ""标记_房间"", ""category"": ""OST_RoomTags"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [9000, 0], ""level"": ""1F"" }, { ""start"": [9000, 0], ""end"": [9000, 6000], ""level"": ""1F"" },
    { ""start"": [9000, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [6000, 0], ""end"": [6000, 6000], ""level"": ""1F"", ""width"": 100 } ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1500, 1500] },
               { ""name"": ""餐厅"", ""level"": ""1F"", ""point"": [4500, 3000] },
               { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [7500, 3000] },
               { ""name"": ""玄关"", ""level"": ""1F"", ""point"": [1500, 4500] } ],
  ""separationLines"": [ { ""level"": ""1F"", ""start"": [3000, 0], ""end"": [3000, 6000] },
                         { ""level"": ""1F"", ""start"": [0, 3000], ""end"": [3000, 3000] } ]
}";

        [Fact]
        public void RoomsJoinedBySeparationLinesFormOneSpace()
        {
            Document doc = TestModel.Open(OpenPlan).Document;
            List<Room> rooms = doc.GetRooms();
            Room living = rooms[0], dining = rooms[1], bedroom = rooms[2], hall = rooms[3];
            List<ElementId> lines = new FilteredElementCollector(doc).OfClass(typeof(ModelLine)).ToElementIds().ToList();

            // The living room is bounded by both lines, the dining room by the long one only; the bedroom by walls alone.
            Assert.Equal(lines, living.GetModelCurve(doc).Single().Select(m => m.Id));
            Assert.Equal(lines.Take(1), dining.GetModelCurve(doc).Single().Select(m => m.Id));
            Assert.Empty(bedroom.GetModelCurve(doc).Single());

            // The space is found through chains of shared lines (the dining room and the hall share none); the wall
            // keeps the bedroom out, and a room bounded by walls alone has no space-mates.
            Assert.Equal(new[] { living.Id, hall.Id }, dining.GetInTheSameSpaceRoom(doc, rooms).Select(r => r.Id));
            Assert.Empty(bedroom.GetInTheSameSpaceRoom(doc, rooms));
            Assert.Equal(new[] { dining.Id, living.Id, hall.Id }, rooms.GetMergeRoom(doc).Single().Select(r => r.Id));
            // Direct neighbours are listed once per shared line: the hall shares both with the living room.
            Assert.Equal(new[] { dining.Id, hall.Id, hall.Id }, living.GetAdjoiningRooms(doc, rooms).Select(r => r.Id));
        }

        /// <summary>The same 3 m by 3 m walled room on 1F and on 2F (3 m up), and on 2F a room placed outside the walls.</summary>
        private const string TwoStoreys = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" }, { ""name"": ""2F"", ""level"": ""2F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [3000, 0], ""level"": ""1F"" }, { ""start"": [3000, 0], ""end"": [3000, 3000], ""level"": ""1F"" },
    { ""start"": [3000, 3000], ""end"": [0, 3000], ""level"": ""1F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [0, 0], ""end"": [3000, 0], ""level"": ""2F"" }, { ""start"": [3000, 0], ""end"": [3000, 3000], ""level"": ""2F"" },
    { ""start"": [3000, 3000], ""end"": [0, 3000], ""level"": ""2F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""2F"" } ],
  ""rooms"": [ { ""name"": ""管井"", ""level"": ""1F"", ""point"": [1500, 1500] },
               { ""name"": ""管井"", ""level"": ""2F"", ""point"": [1000, 1000] },
               { ""name"": ""阳台"", ""level"": ""2F"", ""point"": [4000, 1000] } ]
}";

        [Fact]
        public void TheRoomsAboveAndBelowAPointAreThoseHoldingItInPlan()
        {
            Document doc = TestModel.Open(TwoStoreys).Document;
            List<Room> rooms = doc.GetRooms();
            const double mm = 1 / 304.8;

            // Whatever its height, a point in the shaft's plan finds the shaft on both storeys; the point of the open
            // room on 2F finds nothing, for that room has no region.
            Assert.Equal(new[] { rooms[0].Id, rooms[1].Id }, JtRoom.GetVerticalRooms(doc, new XYZ(2000 * mm, 500 * mm, 9000 * mm)).Select(r => r.Id));
            Assert.Empty(JtRoom.GetVerticalRooms(doc, new XYZ(4000 * mm, 1000 * mm, 3000 * mm)));
        }

        [Fact]
        public void RoomNamesSortRoomsIntoClasses()
        {
            // Some classes take any name holding a key character, some only the exact names.
            Assert.True("主卧".IsBedroom() && "儿童房".IsBedroom() && !"儿童房2".IsBedroom());
            Assert.True("书房".IsStudy() && !"书房2".IsStudy());
            Assert.True("客厅".IsLivingRoom() && !"客厅1".IsLivingRoom() && "公共走廊".IsCorridor() && "过道".IsAisle());
            Assert.True("次卫".IsBathroom() && "中厨".IsKitchen() && "餐厅".IsRestaurant() && "生活阳台".IsBalcony());
            // Stairs and front rooms exclude each other, so a staircase's front room is neither.
            Assert.True("LT1".IsStaircase() && "消防电梯前室".IsFrontRoom() && "候梯厅".IsElevatorHall() && "入口大堂".IsLobby());
            Assert.False("楼梯间前室".IsStaircase() || "楼梯间前室".IsFrontRoom());
            // Circulation and service rooms are not rooms of a home; a name is recognised by a key part either way round.
            Assert.False("走廊".IsHouseRoom() || "储藏间".IsHouseRoom());
            Assert.True(JtRoom.IsMeetsRoomName("主卧") && JtRoom.IsMeetsRoomName("厅") && !JtRoom.IsMeetsRoomName("车库"));
        }
    }
}
