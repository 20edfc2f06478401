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
    /// <summary>E4: the weak-current box and its lines, the house door, lamps on the ceiling, devices turned and sized (mm).</summary>
    public class DeviceTests
    {
        [Fact]
        public void TheBoxIsFoundInFrontOfItsWallAndLampsSwitchesAndSocketsArePlacedTurnedAndSized()
        {
            Document doc = Open();
            var plan = (ViewPlan)doc.ActiveView;
            List<Room> rooms = Apartment(doc);

            // The box (400 wide, 120 deep, against 客厅's west face) belongs to the room 300 mm in front of it.
            var boxes = new List<ElementId>();
            Room boxRoom = null;
            foreach (Room room in rooms)
            {
                ElectricFamilyInstance.GetInDoorPDX("弱电箱", doc, room.Level, room, ref boxes, ref boxRoom);
            }
            FamilyInstance box = Instances(doc, "家居配电箱-弱电箱").Single();
            Assert.Equal(new[] { box.Id }, boxes);
            Assert.Equal(Room(doc, "客厅").Id, boxRoom.Id);
            // Its longest lines: the front in the room, the back on the wall face.
            Line front = null, back = null;
            ElectricFamilyInstance.GetFamilyInstanceMaxLine(box, plan, boxRoom.GetCurve().SelectMany(c => c).ToList(), ref front, ref back);
            Assert.Equal("220,3200-220,2800", Ends(front));
            Assert.Equal("100,2800-100,3200", Ends(back));
            Assert.Equal("160,3000@250", Mms(box.GetElectricFamConn().Origin));

            // The apartment's entrance door, and the room it opens into.
            Room doorRoom = null;
            FamilyInstance door = doc.GetDoorInHouseType(rooms, ref doorRoom);
            Assert.Equal(1, door.LookupParameter("户型门").AsInteger());
            Assert.Equal(boxRoom.Id, doorRoom.Id);

            // Lamps hang from the underside of the 150 mm floor of 2F.
            List<FamilyInstance> lamps = ElectricFamilyInstance.CreateFamilyInstance(doc, Room(doc, "卧室"), new List<XYZ> { At(5975, 1525) },
                Symbol(doc, "吸顶灯"), out StringBuilder error);
            Assert.Equal("5975,1525@2850", Mms(lamps.Single().GetPoint()));
            Assert.Equal(Room(doc, "卧室").Id, lamps[0].Room.Id);

            // A switch by the west wall turns to face away from it, then to the direction asked; legends take their sizes.
            FamilyInstance light = doc.CreateFamilyInstance(rooms[0].Level, At(1000, 150), Symbol(doc, "开关"), out error);
            Wall west = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ElementAt(6);
            light.Rotate(doc, west);
            Assert.True(light.FacingOrientation.IsAlmostEqualTo(XYZ.BasisX));
            light.Rotate(doc, XYZ.BasisY.Negate());
            Assert.True(light.FacingOrientation.IsAlmostEqualTo(XYZ.BasisY.Negate()));
            FamilyInstance socket = Instances(doc, "插座")[0];
            using (var transaction = new Transaction(doc, "图例"))
            {
                transaction.Start();
                light.UpdateSwitchLegendSize();
                socket.UpdateSocketLegendSize();
                transaction.Commit();
            }
            Assert.Equal(new[] { 200.0, 100 }, new[] { "图例长度", "图例直径" }.Select(n => System.Math.Round(light.LookupParameter(n).AsDouble() / Mm)));
            Assert.Equal(new[] { 250.0, 250, 100, 125 }, new[] { "图例长度", "图例宽度", "线宽度", "半径" }.Select(n => System.Math.Round(socket.LookupParameter(n).AsDouble() / Mm)));
        }
    
        [Fact]
        public void DevicesAreFoundByRoomSortedSplitAroundAPointAndPointsMovedPastAWall()
        {
            Document doc = Open();
            List<FamilyInstance> sockets = Instances(doc, "插座");
            FamilyInstance east = sockets[0], south = sockets[1], north = sockets[2];

            // 卧室 holds the east and south sockets; of the category there are four devices.
            Assert.Equal(new[] { east.Id, south.Id }, ElectricFamilyInstance.GetFamInsByCollector(doc, BuiltInCategory.OST_ElectricalEquipment, Room(doc, "卧室")).Select(i => i.Id));
            Assert.Equal(4, ElectricFamilyInstance.GetFamInsByCollector(doc, BuiltInCategory.OST_ElectricalEquipment).Count);

            // Ids, instances and points sort by their X or Y, up or down.
            List<ElementId> ids = sockets.Select(i => i.Id).ToList();
            ids.SortX(doc);
            Assert.Equal(new[] { north.Id, south.Id, east.Id }, ids);
            List<FamilyInstance> byY = sockets.ToList();
            byY.SortYDesc(doc);
            Assert.Equal(new[] { north, east, south }, byY);
            List<XYZ> points = sockets.Select(i => i.GetPoint()).ToList();
            points.SortXDesc(doc);
            Assert.Equal(new[] { "7850,1500", "5500,150", "2000,5850" }, points.Select(Mms));

            // Quadrants round a point, counted anticlockwise from the upper right; a point on an axis falls in 2 or 4.
            Dictionary<XYZ, FamilyInstance> byPoint = sockets.ToDictionary(i => i.GetPoint());
            Assert.Equal(new[] { 0, 1, 0, 2 }, Enumerable.Range(1, 4).Select(q => ElectricCommonTools.GetDictionary(byPoint, At(5500, 1500), q, doc).Count));
            Assert.Equal(new[] { east, south }, ElectricCommonTools.GetDictionary(byPoint, At(5500, 1500), 4, doc).Values);

            // From 客厅 towards 卧室: 200 mm past the far face of the 100 mm partition (x = 4000) in the way.
            Assert.Equal("4250,1500", Mms(At(3000, 1500).MovePoint(At(6000, 1500), Apartment(doc), doc)));
            Assert.Equal("2000,1500", Mms(new List<Curve> { Line(0, 0, 4000, 0), Line(4000, 0, 4000, 3000), Line(4000, 3000, 0, 3000), Line(0, 3000, 0, 0) }.GetRectangleCenter()));
        }

        /// <summary>Two 3 m square rooms of 200 mm walls on 1F, 客厅 under a 150 mm floor of 2F, 卧室 under a roof on 2F; 书房 apart under nothing.</summary>
        private const string Ceilings = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" },
    { ""start"": [6000, 3000], ""end"": [0, 3000], ""level"": ""1F"" }, { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [3000, 0], ""end"": [3000, 3000], ""level"": ""1F"" },
    { ""start"": [8000, 0], ""end"": [10000, 0], ""level"": ""1F"" }, { ""start"": [10000, 0], ""end"": [10000, 2000], ""level"": ""1F"" },
    { ""start"": [10000, 2000], ""end"": [8000, 2000], ""level"": ""1F"" }, { ""start"": [8000, 2000], ""end"": [8000, 0], ""level"": ""1F"" } ],
  ""symbols"": [ { ""category"": ""OST_GenericModel"", ""family"": ""吸顶灯"", ""type"": ""灯"" } ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1500, 1500] }, { ""name"": ""卧室"", ""level"": ""1F"", ""point"": [4500, 1500] },
              { ""name"": ""书房"", ""level"": ""1F"", ""point"": [9000, 1000] } ],
  ""floors"": [ { ""level"": ""2F"", ""outline"": [[-100, -100], [3000, -100], [3000, 3100], [-100, 3100]], ""thickness"": 150 } ],
  ""roofs"": [ { ""level"": ""2F"", ""outline"": [[3000, -100], [6100, -100], [6100, 3100], [3000, 3100]] } ]
}";

        [Fact]
        public void LampsGoUnderTheFloorAboveElseUnderTheRoofAboveElseOnTheLevel()
        {
            Document doc = TestModel.Open(Ceilings).Document;
            List<Room> rooms = doc.GetRooms();
            FamilySymbol lamp = Symbol(doc, "吸顶灯");

            Face ceiling = ElectricCommonTools.GetRoomFloorFace(doc, rooms[0].Level, rooms[0]);
            Assert.Equal(2850, System.Math.Round(ceiling.Evaluate(new UV(0, 0)).Z / Mm));
            Assert.Null(ElectricCommonTools.GetRoomFloorFace(doc, rooms[1].Level, rooms[1]));
            Assert.NotNull(ElectricCommonTools.GetRoomRoofFace(doc, rooms[1].Level, rooms[1]));

            var heights = rooms.Select(room => ElectricFamilyInstance.CreateFamilyInstance(doc, room, new List<XYZ> { room.GetPoint() }, lamp, out StringBuilder error)
                .Single().GetPoint().Z / Mm).Select(z => System.Math.Round(z));
            Assert.Equal(new[] { 2850.0, 3000, 0 }, heights);
        }
    }
}
