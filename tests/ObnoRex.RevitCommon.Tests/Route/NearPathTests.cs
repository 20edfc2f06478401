using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Core;
using ObnoRex.RevitCommon.Tests.Draw;
using Xunit;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace ObnoRex.RevitCommon.Tests.Route
{
    /// <summary>
    /// F4 on example/route.json (mm): the offices 办公室A (0..4 m × 2..6 m, door at (2000, 2000)) and 办公室B (door at
    /// (6500, 2000)) north of the corridor 走廊 (0..9 m × 0..2 m); the lobby 门厅 (9..12 m × 0..6 m) east of it, parted from
    /// the corridor by an arc of room separation line through (8500, 1000); the meeting room 会议室 north of the lobby
    /// through the door at (10500, 6000). Corridor and lobby are one open space whose reflex corner, on the wall faces,
    /// is (9100, 1900). Walls are 200 mm.
    /// </summary>
    public class NearPathTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y) => new XYZ(x * Mm, y * Mm, 0);

        private static Room RoomNamed(Document doc, string name) => doc.GetRooms().Single(r => r.GetName() == name);

        /// <summary>The route runs through the points given, one line from each to the next.</summary>
        private static void AssertRoute(IEnumerable<Curve> lines, params XYZ[] points)
        {
            List<Curve> route = lines.ToList();
            Assert.Equal(points.Length - 1, route.Count);
            for (int i = 0; i < route.Count; i++)
            {
                Assert.True(route[i].GetEndPoint(0).IsAlmostEqualTo(points[i]), "line " + i + " starts at " + route[i].GetEndPoint(0));
                Assert.True(route[i].GetEndPoint(1).IsAlmostEqualTo(points[i + 1]), "line " + i + " ends at " + route[i].GetEndPoint(1));
            }
        }

        private static readonly XYZ[] OfficeAToMeetingRoom =
            { At(2000, 4000), At(2000, 2000), At(9100, 1900), At(10500, 6000), At(10500, 8000) };

        /// <summary>Runs the command from 办公室A to 会议室 over the rooms given; printed is what its dialogs showed.</summary>
        private static Result RunCommand(UIDocument uiDoc, IEnumerable<Room> searched, out string printed)
        {
            Document doc = uiDoc.Document;
            var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
            uiDoc.Selection.QueueElements(new[] { RoomNamed(doc, "办公室A").Id });
            uiDoc.Selection.QueueElements(new[] { RoomNamed(doc, "会议室").Id });
            uiDoc.Selection.QueueElements(searched.Select(r => r.Id));
            string message = string.Empty;
            Result result = Result.Succeeded;
            printed = DrawModel.Printed(() => result = new NearPath().Execute(data, ref message, new ElementSet()));
            return result;
        }

        private static string RouteModel([CallerFilePath] string thisFile = "") =>
            File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "example", "route.json"));

        [Fact]
        public void TheCommandDrawsTheWalkFromOfficeAThroughTheCorridorRoundTheCornerToTheMeetingRoom()
        {
            UIDocument uiDoc = TestModel.OpenExample("route.json");
            Document doc = uiDoc.Document;
            Assert.Equal(Result.Succeeded, RunCommand(uiDoc, doc.GetRooms(), out _));

            // Out of the office through its door, along the corridor to the lobby's reflex corner (the straight way to
            // the meeting room's door is blocked by the wall between 办公室B and the lobby), through that door to the
            // meeting room's point: four detail lines in the plan, in the style "line".
            List<DetailCurve> drawn = doc.Elements.OfType<DetailCurve>().ToList();
            AssertRoute(drawn.Select(d => d.GetCurve()), OfficeAToMeetingRoom);
            Assert.All(drawn, d => Assert.Equal(doc.ActiveView.Id, d.OwnerViewId));
            Assert.All(drawn, d => Assert.Equal("line", d.LineStyle.Name));
        }

        [Fact]
        public void TheRouteCrossesTheArcIntoTheLobbyAndListsTheRoomsInWalkingOrder()
        {
            Document doc = TestModel.OpenExample("route.json").Document;
            var plan = (ViewPlan)doc.ActiveView;
            Room corridor = RoomNamed(doc, "走廊");
            Room meetingRoom = RoomNamed(doc, "会议室");

            Assert.True(NearPath.GetNearPathOfNearPath(doc, plan, corridor, meetingRoom, doc.GetRooms(), out List<Line> lines, out List<Room> rooms));
            AssertRoute(lines, At(4500, 1000), At(9100, 1900), At(10500, 6000), At(10500, 8000));
            // The first leg crosses the separation arc, which bounds both the corridor and the lobby.
            Assert.Equal(new[] { "走廊", "门厅", "会议室" }, rooms.Select(r => r.GetName()));
            Assert.Equal(new[] { "走廊", "门厅", "会议室" }, NearPath.GetNearPathOfRooms(doc, plan, corridor, meetingRoom, doc.GetRooms()).Select(r => r.GetName()));
        }

        [Fact]
        public void AWallBetweenTwoPointsBlocksTheStraightLegSoTheRouteTurnsAtTheReflexCorner()
        {
            // An L-shaped room (6 m by 6 m, the 3 m square at the top right cut out); its reflex corner is (2900, 2900).
            Document doc = TestModel.Open(@"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" },
    { ""start"": [6000, 3000], ""end"": [3000, 3000], ""level"": ""1F"" }, { ""start"": [3000, 3000], ""end"": [3000, 6000], ""level"": ""1F"" },
    { ""start"": [3000, 6000], ""end"": [0, 6000], ""level"": ""1F"" }, { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" } ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1500, 4500] } ]
}").Document;
            var plan = (ViewPlan)doc.ActiveView;
            Room room = doc.GetRooms().Single();
            var rooms = new List<Room> { room };

            // From the top arm to the right arm the straight line crosses the wall at x = 3000.
            AssertRoute(NearPath.GetNearPathOfLines(doc, plan, room, room, At(1500, 4500), At(5000, 1500), rooms),
                At(1500, 4500), At(2900, 2900), At(5000, 1500));
            // With a clear view the route is the one straight leg.
            AssertRoute(NearPath.GetNearPathOfLines(doc, plan, room, room, At(1500, 4500), At(1500, 1500), rooms),
                At(1500, 4500), At(1500, 1500));
            Assert.True(NearPath.GetNearPathOfNearPath(doc, plan, room, room, At(5000, 1500), At(1500, 4500), rooms, out List<Line> back, out List<Room> through));
            AssertRoute(back, At(5000, 1500), At(2900, 2900), At(1500, 4500));
            Assert.Equal(new[] { room.Id }, through.Select(r => r.Id));
        }

        [Fact]
        public void AnUnreachableRoomGivesNoRouteAndOneSearchLeavesNothingForTheNext()
        {
            Document doc = TestModel.OpenExample("route.json").Document;
            var plan = (ViewPlan)doc.ActiveView;
            Room officeA = RoomNamed(doc, "办公室A");
            Room meetingRoom = RoomNamed(doc, "会议室");

            // Without the lobby among the rooms searched, no door leads to the meeting room.
            List<Room> withoutLobby = doc.GetRooms().Where(r => r.GetName() != "门厅").ToList();
            Assert.Empty(NearPath.GetNearPathOfLines(doc, plan, officeA, meetingRoom, withoutLobby));
            Assert.False(NearPath.GetNearPathOfNearPath(doc, plan, officeA, meetingRoom, withoutLobby, out List<Line> lines, out List<Room> rooms));
            Assert.Empty(lines);
            Assert.Empty(rooms);
            // Nor is there one when the start room is not among them.
            List<Room> withoutOfficeA = doc.GetRooms().Where(r => r.GetName() != "办公室A").ToList();
            Assert.Empty(NearPath.GetNearPathOfLines(doc, plan, officeA, meetingRoom, withoutOfficeA));
            Assert.False(NearPath.GetNearPathOfNearPath(doc, plan, officeA, meetingRoom, withoutOfficeA, out lines, out rooms));
            Assert.Empty(lines);

            // The walk back, then the walk there again: the links the first search recorded do not cut the second short.
            AssertRoute(NearPath.GetNearPathOfLines(doc, plan, meetingRoom, officeA, doc.GetRooms()), OfficeAToMeetingRoom.Reverse().ToArray());
            AssertRoute(NearPath.GetNearPathOfLines(doc, plan, officeA, meetingRoom, doc.GetRooms()), OfficeAToMeetingRoom);

            // In another model without the meeting room's door, the doors of this one play no part.
            JObject model = JObject.Parse(RouteModel());
            model["doors"][2].Remove();
            Document doorless = TestModel.Open(model.ToString()).Document;
            Assert.Equal(2, doorless.GetElementsByClassAndCategory<FamilyInstance>(BuiltInCategory.OST_Doors).Count);
            Assert.Empty(NearPath.GetNearPathOfLines(doorless, (ViewPlan)doorless.ActiveView, RoomNamed(doorless, "办公室A"), RoomNamed(doorless, "会议室"), doorless.GetRooms()));
        }

        [Fact]
        public void WhenNoRouteLeadsToTheEndRoomTheCommandSaysSoAndFails()
        {
            UIDocument uiDoc = TestModel.OpenExample("route.json");
            Document doc = uiDoc.Document;
            // The lobby, the only way to the meeting room, is left out of the rooms to search.
            Assert.Equal(Result.Failed, RunCommand(uiDoc, doc.GetRooms().Where(r => r.GetName() != "门厅"), out string printed));
            Assert.Contains("未找到路径", printed);
            Assert.Empty(doc.Elements.OfType<DetailCurve>());
        }

        [Fact]
        public void InA3DViewTheCommandAsksForAPlanViewAndDrawsNothing()
        {
            JObject model = JObject.Parse(RouteModel());
            model["views3d"] = JArray.Parse(@"[ { ""name"": ""三维"" } ]");
            UIDocument uiDoc = TestModel.Open(model.ToString());
            Document doc = uiDoc.Document;
            uiDoc.ActiveView = doc.Elements.OfType<View3D>().Single();
            Assert.Equal(Result.Cancelled, RunCommand(uiDoc, doc.GetRooms(), out string printed));
            Assert.Contains("请在平面视图中运行", printed);
            Assert.Empty(doc.Elements.OfType<DetailCurve>());
        }

        [Fact]
        public void CancellingThePickOfTheRoomsToSearchEndsTheCommandWithoutChange()
        {
            UIDocument uiDoc = TestModel.OpenExample("route.json");
            Document doc = uiDoc.Document;
            var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
            uiDoc.Selection.QueueElements(new[] { RoomNamed(doc, "办公室A").Id });
            uiDoc.Selection.QueueElements(new[] { RoomNamed(doc, "会议室").Id });
            int count = doc.Elements.Count;

            string message = string.Empty;
            Assert.Throws<OperationCanceledException>(() => new NearPath().Execute(data, ref message, new ElementSet()));
            Assert.Equal(count, doc.Elements.Count);
            Assert.Empty(doc.Elements.OfType<DetailCurve>());
            Assert.False(doc.IsModifiable);
        }
    }
}
