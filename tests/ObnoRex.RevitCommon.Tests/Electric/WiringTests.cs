using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric;
using Xunit;
using static ObnoRex.RevitCommon.Tests.Electric.ElectricModel;

namespace ObnoRex.RevitCommon.Tests.Electric
{
    /// <summary>E5: wires between devices, round wet rooms, from the weak-current box; the devices on a wire's circuit (mm).</summary>
    public class WiringTests
    {
        private static string TypeName(Document doc, Wire wire) => doc.GetElement(wire.GetTypeId()).Name;

        [Fact]
        public void SocketWiresGoRoundTheWetRoomOneBendLinesTurnInARoomAndTheCircuitNamesItsDevices()
        {
            Document doc = Open();
            var plan = (ViewPlan)doc.ActiveView;
            List<Room> rooms = Apartment(doc);
            FamilyInstance box = Instances(doc, "家居配电箱-弱电箱").Single();
            List<FamilyInstance> sockets = Instances(doc, "插座");
            FamilyInstance east = sockets[0], north = sockets[2];

            // From 客厅's north socket to 卧室's east one the straight line crosses 卫生间: the wire bends 700 mm clear of the
            // wet room's corner (x 4050, y 3050), whichever socket it starts from. Its ends are the sockets' connectors.
            Wire there = doc.CreateSocketWire(north, east, plan, "插座导线", rooms);
            Assert.Equal("2000,5850@50 3350,2350 3350,2350 7850,1500@50", Path(there));
            Assert.Equal(new[] { north.Id, east.Id }, Ends(there));
            Assert.Equal("插座导线", TypeName(doc, there));
            Wire back = doc.CreateSocketWire(east, north, plan, "插座导线", rooms);
            Assert.Equal("7850,1500@50 3350,2350 3350,2350 2000,5850@50", Path(back));

            // A line from the box to the east socket that crosses room edges turns once, at the corner lying in a room.
            Wire line = doc.CreateWire(plan, rooms, box, east, "照明导线");
            Assert.Equal("160,3000@250 160,1500 160,1500 7850,1500@50", Path(line));
            Assert.Equal("照明导线", TypeName(doc, line));

            // Walking the circuit from a wire through the devices and their other wires names every device once.
            ElectricWire.excludeIds1.Clear();
            var devices = new List<ElementId>();
            doc.GetLampsByWire(there, ref devices);
            Assert.Equal(new[] { north.Id, east.Id, box.Id }, devices);
        }
    
        /// <summary>
        /// 10 m × 7 m: 卫生间 (x 4000..7000, y 3000..7000) on the north wall, 客厅 west and south of it, 卧室 east of a partition
        /// at x = 8000; sockets in 客厅 by the north wall east and west of 卫生间, on its south wall, and on 卧室's east wall.
        /// </summary>
        private const string Flat = @"{
  levels: [{name: '1F', elevation: 0}], views: [{name: '1F', level: '1F'}],
  types: [{class: 'WireType', name: '插座导线', family: '导线类型', category: 'OST_Wire'}],
  walls: [{start: [0, 0], end: [10000, 0], level: '1F'}, {start: [10000, 0], end: [10000, 7000], level: '1F'},
          {start: [10000, 7000], end: [0, 7000], level: '1F'}, {start: [0, 7000], end: [0, 0], level: '1F'},
          {start: [4000, 3000], end: [4000, 7000], level: '1F', width: 100}, {start: [4000, 3000], end: [7000, 3000], level: '1F', width: 100},
          {start: [7000, 3000], end: [7000, 7000], level: '1F', width: 100}, {start: [8000, 0], end: [8000, 7000], level: '1F', width: 100}],
  symbols: [{category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', parameters: {宽度: 200, 深度: 100, 高度: 100},
             connectors: [{point: [0, 0, 50], direction: [0, 1, 0], domain: 'Electrical'}]}],
  rooms: [{name: '客厅', level: '1F', point: [2000, 1500]}, {name: '卫生间', level: '1F', point: [5500, 5000]}, {name: '卧室', level: '1F', point: [9000, 3500]}],
  instances: [{category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', point: [7500, 6850], level: '1F', rotation: 180},
              {category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', point: [5500, 150], level: '1F'},
              {category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', point: [2000, 6850], level: '1F', rotation: 180},
              {category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', point: [9850, 2000], level: '1F', rotation: 90}]
}";

        [Fact]
        public void RoundAWetRoomsCornerAWireBendsClearOfItAndWhereItFindsNoWayRoundItAddsNoBend()
        {
            Document doc = TestModel.Open(Flat).Document;
            List<FamilyInstance> sockets = Instances(doc, "插座");

            // Round 卫生间's south-east corner (7050, 2950), 700 mm clear of it, whichever socket the wire starts from.
            Assert.Equal("7500,6850@50 7750,2250 7750,2250 5500,150@50", Path(doc.CreateSocketWire(sockets[0], sockets[1], (ViewPlan)doc.ActiveView, "插座导线", Apartment(doc))));
            Assert.Equal("5500,150@50 7750,2250 7750,2250 7500,6850@50", Path(doc.CreateSocketWire(sockets[1], sockets[0], (ViewPlan)doc.ActiveView, "插座导线", Apartment(doc))));

            // 卫生间's east wall run on to the south wall: the wire to 卧室 finds no way round that wall, and bends only round
            // 卫生间's south-west corner.
            doc = TestModel.Open(Flat.Replace("[7000, 3000], end: [7000, 7000]", "[7000, 0], end: [7000, 7000]")).Document;
            sockets = Instances(doc, "插座");
            Assert.Equal("2000,6850@50 3950,2250 3950,2250 9850,2000@50", Path(doc.CreateSocketWire(sockets[2], sockets[3], (ViewPlan)doc.ActiveView, "插座导线", Apartment(doc))));
        }

        [Fact]
        public void ALineAcrossTwoCutAwayPartsOfTheOutlineBendsRoundEachOfThem()
        {
            // 10 m × 6 m, cut away at x 2000..4000 from the north side down to y = 4000 and at x 6000..8000 from the south side
            // up to y = 2000. The line crosses the first from side to side and cuts the second's north-east corner: the
            // bends round the first stay, and the one round the corner comes after them.
            var outline = new List<Curve> { Line(0, 0, 6000, 0), Line(6000, 0, 6000, 2000), Line(6000, 2000, 8000, 2000), Line(8000, 2000, 8000, 0),
                Line(8000, 0, 10000, 0), Line(10000, 0, 10000, 6000), Line(10000, 6000, 4000, 6000), Line(4000, 6000, 4000, 4000),
                Line(4000, 4000, 2000, 4000), Line(2000, 4000, 2000, 6000), Line(2000, 6000, 0, 6000), Line(0, 6000, 0, 0) };

            Assert.Equal("2000,3300 2000,3300 4000,3300 4000,3300 8700,2700 8700,2700", string.Join(" ", ElectricWire.GetResultPoints(outline, Line(1000, 5900, 9000, 1000)).Select(Mms)));
        }

        [Fact]
        public void ALineThroughACornerOfTheOutlineGetsNoBendAtTheOrigin()
        {
            // An L-shaped outline, its north-east quarter cut away; the line touches the inner corner (3000, 3000) only.
            var outline = new List<Curve> { Line(0, 0, 6000, 0), Line(6000, 0, 6000, 3000), Line(6000, 3000, 3000, 3000), Line(3000, 3000, 3000, 6000),
                Line(3000, 6000, 0, 6000), Line(0, 6000, 0, 0) };

            Assert.Empty(ElectricWire.GetResultPoints(outline, Line(1000, 5000, 5000, 1000)));
        }

        [Fact]
        public void WithoutAWetRoomInTheWayAWireRunsStraightAndWithoutTypesOrAConnectorNoneIsDrawn()
        {
            Document doc = Open();
            var plan = (ViewPlan)doc.ActiveView;
            List<Room> rooms = Apartment(doc);
            List<FamilyInstance> sockets = Instances(doc, "插座");
            FamilyInstance east = sockets[0], south = sockets[1], north = sockets[2];
            FamilyInstance marker = Instances(doc, "户型标记").Single();

            // 客厅 to 卧室's south socket passes no wet room; a type name not found gives the first type.
            Wire straight = doc.CreateSocketWire(north, south, plan, "动力导线", rooms);
            Assert.Equal("2000,5850@50 5500,150@50", Path(straight));
            Assert.Equal("插座导线", TypeName(doc, straight));
            // The marker has no electrical connector.
            Assert.Null(doc.CreateWire(plan, rooms, marker, east, "照明导线"));

            using (var transaction = new Transaction(doc, "删除导线类型"))
            {
                transaction.Start();
                doc.Delete(new FilteredElementCollector(doc).OfClass(typeof(WireType)).ToElementIds());
                transaction.Commit();
            }
            Assert.Null(doc.CreateSocketWire(north, east, plan, "插座导线", rooms));
            Assert.Null(doc.CreateWire(plan, rooms, north, east, "照明导线"));
            // The straight wire went with its type.
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Wire)).ToElementIds());
        }

        [Fact]
        public void FromTheBoxEachDeviceGetsASlotOnItsFrontABreak350mmOutPlus80mmAWireAndAPathToIt()
        {
            Document doc = Open();
            var plan = (ViewPlan)doc.ActiveView;
            FamilyInstance box = Instances(doc, "家居配电箱-弱电箱").Single();
            List<FamilyInstance> sockets = Instances(doc, "插座");
            FamilyInstance east = sockets[0], south = sockets[1], north = sockets[2];
            var devices = sockets.ToDictionary(s => s.GetPoint());
            int count = 0;

            // Devices by Y upwards; slots 100 mm apart down the box's front (x 220) from its top end (y 3200).
            List<Wire> wires = ElectricWire.CreateWire(plan, doc, true, false, false, true, devices, 100 * Mm,
                new Dictionary<ElementId, ElementId> { [box.Room.Id] = box.Id }, Apartment(doc), ref count, out StringBuilder error);

            Assert.Equal("", error.ToString());
            Assert.Equal(3, count);
            Assert.Equal(new[] { "220,3100 220,3100 220,3100 570,3100 570,3100", "220,3000 220,3000 220,3000 650,3000 650,3000",
                "220,2900 220,2900 220,2900 730,2900 730,2900" }, wires.Select(w => string.Join(" ", w.Vertices.Take(5).Select(Mms))));
            Assert.Equal(new[] { new[] { box.Id, south.Id }, new[] { box.Id, east.Id }, new[] { box.Id, north.Id } }, wires.Select(Ends));
            Assert.Equal(new[] { "5500,150@50", "7850,1500@50", "2000,5850@50" }, wires.Select(w => Mms(w.Vertices.Last())));
            Assert.All(wires, w => Assert.Equal("插座导线", TypeName(doc, w)));
        }

        [Fact]
        public void WeakCurrentWiresLeaveTheBoxOneCallPerDeviceNearestFirstOnLengtheningStubs()
        {
            Document doc = Open();
            var plan = (ViewPlan)doc.ActiveView;
            FamilyInstance box = Instances(doc, "家居配电箱-弱电箱").Single();
            List<FamilyInstance> sockets = Instances(doc, "插座");
            var devices = sockets.ToDictionary(s => s.GetPoint());
            double stub = 0, turn = 0;
            int routed = 0;

            // Runs along X: out of the box (facing +X) by the stub, along the box's Y to the device's X, then to the device.
            var paths = new List<string>();
            var stubs = new List<double>();
            for (int call = 1; call <= 3; call++)
            {
                Wire wire = ElectricWire.CreateWire(Apartment(doc), box, box.GetPoint(), plan, ref devices, ref stub, ref turn, ref routed,
                    false, true, false, call, doc, "插座导线").Single();
                paths.Add(Path(wire));
                stubs.Add(System.Math.Round(stub / Mm));
                Assert.Equal(box.Id, Ends(wire)[0]);
            }
            Assert.Equal(new[] {
                "160,3000@250 160,3000 410,3000 410,3000 2000,3000 2000,3000 2000,5850@50",
                "160,3000@250 160,3000 470,3000 470,3000 5500,3000 5500,3000 5500,150@50",
                "160,3000@250 160,3000 530,3000 530,3000 7850,3000 7850,3000 7850,1500@50" }, paths);
            Assert.Equal(new[] { 310.0, 370, 430 }, stubs);
            Assert.Equal(3, routed);
            Assert.Empty(devices);
        }

        [Fact]
        public void AWeakCurrentWireToARoomWithoutAWallTowardsTheBoxTurnsAtTheDevicesY()
        {
            // 8 m × 6 m: the box on the west wall facing +X, 卫生间 in the middle, 卧室 in the north-east corner parted from
            // 客厅 by a wall on the west and a room separation line on the south; a socket on 卧室's north wall.
            Document doc = TestModel.Open(@"{
  levels: [{name: '1F', elevation: 0}], views: [{name: '1F', level: '1F'}],
  types: [{class: 'WireType', name: '插座导线', family: '导线类型', category: 'OST_Wire'}],
  walls: [{start: [0, 0], end: [8000, 0], level: '1F'}, {start: [8000, 0], end: [8000, 6000], level: '1F'},
          {start: [8000, 6000], end: [0, 6000], level: '1F'}, {start: [0, 6000], end: [0, 0], level: '1F'},
          {start: [3000, 2000], end: [5000, 2000], level: '1F', width: 100}, {start: [5000, 2000], end: [5000, 4000], level: '1F', width: 100},
          {start: [5000, 4000], end: [3000, 4000], level: '1F', width: 100}, {start: [3000, 4000], end: [3000, 2000], level: '1F', width: 100},
          {start: [6000, 3000], end: [6000, 6000], level: '1F', width: 100}],
  separationLines: [{level: '1F', start: [6000, 3000], end: [8000, 3000]}],
  symbols: [{category: 'OST_ElectricalEquipment', family: '家居配电箱-弱电箱', type: 'PDX', parameters: {宽度: 400, 深度: 120, 高度: 500},
             connectors: [{point: [0, 0, 250], direction: [0, 1, 0], domain: 'Electrical'}]},
            {category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', parameters: {宽度: 200, 深度: 100, 高度: 100},
             connectors: [{point: [0, 0, 50], direction: [0, 1, 0], domain: 'Electrical'}]}],
  rooms: [{name: '客厅', level: '1F', point: [1000, 3000]}, {name: '卫生间', level: '1F', point: [4000, 3000]}, {name: '卧室', level: '1F', point: [7000, 4500]}],
  instances: [{category: 'OST_ElectricalEquipment', family: '家居配电箱-弱电箱', type: 'PDX', point: [160, 1000], level: '1F', rotation: -90},
              {category: 'OST_ElectricalEquipment', family: '插座', type: '五孔插座', point: [7000, 5850], level: '1F', rotation: 180}]
}").Document;
            FamilyInstance box = Instances(doc, "家居配电箱-弱电箱").Single();
            var devices = Instances(doc, "插座").ToDictionary(s => s.GetPoint());
            double stub = 0, turn = 0;
            int routed = 0;

            // The line from the stub to the socket crosses 卫生间, but no wall of 卧室 lies towards the box: the wire turns at
            // the socket's Y as it would with no room to avoid.
            Wire wire = ElectricWire.CreateWire(Apartment(doc), box, box.GetPoint(), (ViewPlan)doc.ActiveView, ref devices, ref stub, ref turn,
                ref routed, true, true, false, 1, doc, "插座导线", Apartment(doc)).Single();
            Assert.Equal("160,1000@250 160,1000 410,1000 410,1000 410,5850 410,5850 7000,5850@50", Path(wire));
        }
    }
}
