using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.RoomJobs
{
    /// <summary>X12: room outlines found by temporary model edits, and room upkeep (tags, centring, deleting).</summary>
    public class RoomOutlineTests
    {
        private const double Mm = 1 / 304.8;

        /// <summary>A curve's end points in whole millimetres, "x,y-x,y".</summary>
        private static string Ends(Curve c) => At(c.GetEndPoint(0)) + "-" + At(c.GetEndPoint(1));

        private static string At(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm);

        private static List<ElementId> AllIds(Document doc) => new FilteredElementCollector(doc).ToElementIds().ToList();

        [Fact]
        public void RoomsJoinedBySeparationLinesHaveTheOutlineOfTheirSpace()
        {
            Document doc = TestModel.Open(RoomQueryTests.OpenPlan).Document;
            List<Room> all = doc.GetRooms();
            List<ElementId> before = AllIds(doc);

            // As the route finder does: the start room's space-mates and itself. The outline runs along the faces of the
            // walls round the space; the lines between its rooms are not on it.
            List<Room> space = all[0].GetInTheSameSpaceRoom(doc, all);
            space.Add(all[0]);
            List<Curve> outline = space.GetSameSpaceRoomBound(doc);
            Assert.Equal(new[] { "100,100-5950,100", "5950,100-5950,5900", "5950,5900-100,5900", "100,5900-100,100" }, outline.Select(Ends));
            Assert.Equal(space.Sum(r => r.Area), outline.GetCalculateArea(), 9);
            // The copied walls and the temporary room are gone again.
            Assert.Equal(before, AllIds(doc));
        }

        [Fact]
        public void TheMergedRoomsOutlineIsDrawnAlongTheLocationLinesOfItsWalls()
        {
            Document doc = TestModel.Open(RoomQueryTests.OpenPlan).Document;
            var plan = (ViewPlan)doc.ActiveView;
            List<Room> all = doc.GetRooms();
            List<ElementId> before = AllIds(doc);

            // One group (the three rooms west of the partition); its outline is made of the whole location lines of the
            // walls round it, drawn as detail lines in the view.
            List<Curve> outline = all.GetMergeRoomCurve(doc, plan).Single();
            Assert.Equal(new[] { "0,6000-0,0", "9000,6000-0,6000", "6000,0-6000,6000", "0,0-9000,0" }, outline.Select(Ends));
            List<Element> added = AllIds(doc).Except(before).Select(doc.GetElement).ToList();
            Assert.Equal(outline.Select(Ends), added.OfType<DetailLine>().Select(l => Ends(l.GetCurve())));
            // Nothing else is left of the frame, its group, the boundary lines and the temporary room but the group type.
            Assert.Single(added.Except(added.OfType<DetailLine>()).OfType<GroupType>());
            Assert.Equal(added.Count - 1, added.OfType<DetailLine>().Count());
            Assert.Equal(all.Select(r => r.Id), doc.GetRooms().Select(r => r.Id));
        }

        /// <summary>A 6 m square of 200 mm walls round a 1 m shaft of 100 mm walls in its middle; 客厅 round the shaft.</summary>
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
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1000, 1000] }, { ""name"": ""管井"", ""level"": ""1F"", ""point"": [3000, 3000] } ]
}";

        [Fact]
        public void TheOutlineOfRoomsAlsoGivesTheOutlineOfARoomItEncloses()
        {
            Document doc = TestModel.Open(Shaft).Document;
            var plan = (ViewPlan)doc.ActiveView;
            List<Room> rooms = doc.GetRooms(plan);

            // The living room's walls (the shaft's among them) have the outer square as outline; the shaft room, whose
            // point lies inside it, adds the outer faces of its own walls.
            List<Curve> outline = new List<Room> { rooms[0] }.GetMaxBounds(doc, plan);
            Assert.Equal(new[] { "-100,-100", "-100,6100", "6100,6100", "6100,-100", "2450,2450", "2450,3550", "3550,3550", "3550,2450" },
                outline.Select(c => At(c.GetEndPoint(0))));
            Assert.Equal(2, rooms.Count);
        }

        [Fact]
        public void TheWallsOfARoomComeWithTheSegmentsTheyBoundAndItsOpeningsStay()
        {
            Document doc = TestModel.OpenExample().Document;
            Room bedroom = doc.GetRooms()[1];
            List<ElementId> before = AllIds(doc);

            // Each wall once, with the face segment it bounds; the door and the window are deleted for the read only.
            Dictionary<Wall, Curve> walls = bedroom.GetWallAndCurve(doc).Single();
            Assert.Equal(bedroom.GetBoundsId().Single(), walls.Keys.Select(w => w.Id));
            Assert.Equal(new[] { "4550,100-8900,100", "8900,100-8900,2950", "8900,2950-4550,2950", "4550,2950-4550,100" }, walls.Values.Select(Ends));
            Assert.Equal(before, AllIds(doc));
            Assert.Equal(2, bedroom.GetDoorWindows(doc).Count);
        }

        /// <summary>An L of 200 mm walls (6 m square less its north-east 3 m square) with 客厅 in it, and apart a 3 m square with 卧室.</summary>
        private const string Upkeep = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""types"": [ { ""class"": ""RoomTagType"", ""name"": ""房间名称"", ""family"": ""标记_房间"", ""category"": ""OST_RoomTags"" },
              { ""class"": ""RoomTagType"", ""name"": ""房间名称 面积"", ""family"": ""标记_房间"", ""category"": ""OST_RoomTags"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" },
    { ""start"": [6000, 3000], ""end"": [3000, 3000], ""level"": ""1F"" }, { ""start"": [3000, 3000], ""end"": [3000, 6000], ""level"": ""1F"" },
    { ""start"": [3000, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [7000, 0], ""end"": [10000, 0], ""level"": ""1F"" }, { ""start"": [10000, 0], ""end"": [10000, 3000], ""level"": ""1F"" },
    { ""start"": [10000, 3000], ""end"": [7000, 3000], ""level"": ""1F"" }, { ""start"": [7000, 3000], ""end"": [7000, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1000, 4500] }, { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [8000, 1000] } ]
}";

        [Fact]
        public void RoomsAreTaggedCentredAndDeleted()
        {
            Document doc = TestModel.Open(Upkeep).Document;
            List<Room> rooms = doc.GetRooms();
            Room living = rooms[0], bedroom = rooms[1];
            List<RoomTagType> tagTypes = new FilteredElementCollector(doc).OfClass(typeof(RoomTagType)).Cast<RoomTagType>().ToList();

            // A tag of the given type at the room's point, lifted to half the room's height (8 ft); a new type for it and
            // for a missing tag.
            RoomTag tag = bedroom.CreateRoomTag(doc, tagTypes[0]);
            Assert.True(tag.GetPoint().IsAlmostEqualTo(new XYZ(8000 * Mm, 1000 * Mm, 4)));
            Assert.Equal(tagTypes[0].Id, tag.GetTypeId());
            Assert.True(new List<RoomTag> { tag, null }.SetRoomTagStyle(doc, tagTypes[1], out StringBuilder message));
            Assert.Equal(tagTypes[1].Id, tag.GetTypeId());

            // A room moves to the middle of its box; not where that lies outside it, as in the L's wall corner.
            Assert.True(bedroom.SetLocationCenter(doc, out message));
            Assert.True(bedroom.GetPoint().IsAlmostEqualTo(new XYZ(8500 * Mm, 1500 * Mm, 0)));
            Assert.False(living.SetLocationCenter(doc, out message));
            Assert.Equal("当前点不在房间内，不允许居中移动，恢复至默认位置", message.ToString().Trim());
            Assert.True(living.GetPoint().IsAlmostEqualTo(new XYZ(1000 * Mm, 4500 * Mm, 0)));

            // Deleting takes the room's tag with it and leaves no working schedule behind.
            int count = AllIds(doc).Count;
            Assert.True(new List<Room> { bedroom }.Delete(doc));
            Assert.Equal(new[] { living.Id }, doc.GetRooms().Select(r => r.Id));
            Assert.Null(doc.GetElement(tag.Id));
            Assert.Equal(count - 2, AllIds(doc).Count);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)));
        }
    }
}
