using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>
    /// H1: pipes from the riser shaft into the apartment's kitchen. 1F (mm, 200 mm walls): the public corridor 走廊
    /// (0..5000 × 2000..4000) with the shaft 暖井 south of its west end (0..1500 × 500..2000, a 700 mm door at (750, 2000));
    /// east of it apartment A's 玄关, 餐厅 and 厨房 in a row (5000..13000 × 0..4500, parted at x 7000 and 10000), through
    /// the entry door (户型门, 1000 mm at (5000, 2650)) and two 900 mm doors at y 2650. The kitchen's stove stands at its
    /// east wall, its sink's inlet at (11000, 4150, 500) by the north wall. All rooms are of unit 1单元; 1F and 2F (3000)
    /// are marked as one group of floors, so 2F gets a copy of 1F's pipes; 1F's heating plan is 1F-采暖建模.
    /// </summary>
    public class WellToHouseTests
    {
        private const double Mm = 1 / 304.8;

        private static string Mark(XYZ p) => System.Math.Round(p.X / Mm) + "," + System.Math.Round(p.Y / Mm) + "," + System.Math.Round(p.Z / Mm);

        private const string Model = @"{
  levels: [ { name: '1F', elevation: 0 }, { name: '2F', elevation: 3000 } ],
  views: [ { name: '1F-采暖建模', level: '1F' } ],
  types: [ { class: 'PipeType', name: '焊接钢管', diameter: 25,
      routing: { Elbows: '弯头/标准', Junctions: '三通/标准', Crosses: '四通/标准', Unions: '活接头/标准' } },
    { class: 'PipingSystemType', name: '采暖供水', classification: 'SupplyHydronic' } ],
  walls: [
    { start: [5000, 0], end: [13000, 0], level: '1F' }, { start: [13000, 0], end: [13000, 4500], level: '1F' },
    { start: [13000, 4500], end: [5000, 4500], level: '1F' }, { start: [5000, 4500], end: [5000, 0], level: '1F' },
    { start: [0, 2000], end: [5000, 2000], level: '1F' }, { start: [0, 4000], end: [5000, 4000], level: '1F' },
    { start: [0, 500], end: [0, 4000], level: '1F' }, { start: [0, 500], end: [1500, 500], level: '1F' },
    { start: [1500, 500], end: [1500, 2000], level: '1F' },
    { start: [7000, 0], end: [7000, 4500], level: '1F' }, { start: [10000, 0], end: [10000, 4500], level: '1F' } ],
  symbols: [ { category: 'OST_PlumbingFixtures', family: '洗涤盆', type: '单槽',
    connectors: [ { point: [0, 0, 500], direction: [0, 0, -1], diameter: 15, system: 'DomesticColdWater', flow: 'In' } ] } ],
  rooms: [
    { name: '暖井', level: '1F', point: [750, 1250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: '', 户型ID: '' } },
    { name: '走廊', level: '1F', point: [2500, 3000], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: '', 户型ID: '' } },
    { name: '玄关', level: '1F', point: [6000, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'A户型', 户型ID: '1' } },
    { name: '餐厅', level: '1F', point: [8500, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'A户型', 户型ID: '1' } },
    { name: '厨房', level: '1F', point: [11500, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'A户型', 户型ID: '1' } } ],
  doors: [
    { family: '管井门', type: 'FM0721', wall: 4, point: [750, 2000], width: 700, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } },
    { family: '入户门', type: 'M1021', wall: 3, point: [5000, 2650], width: 1000, parameters: { 户型门: true, 所属户型: 'A户型', 所属户型ID: '1' } },
    { family: '单扇门', type: 'M0921', wall: 9, point: [7000, 2650], width: 900, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } },
    { family: '单扇门', type: 'M0921', wall: 10, point: [10000, 2650], width: 900, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } } ],
  instances: [
    { category: 'OST_Furniture', family: '灶台', type: '双眼', point: [12600, 2250], level: '1F' },
    { category: 'OST_PlumbingFixtures', family: '洗涤盆', type: '单槽', point: [11000, 4150], level: '1F' } ]
}";

        /// <summary>
        /// Opens the model with the preprocessing data stored (the shaft serves the house types given, A by default, of
        /// 1单元, no valve indoors; 1F and 2F in one group of floors) and runs the job; gives the elements it returns, the
        /// document and how many elements it added.
        /// </summary>
        private static List<Element> Run(WaterHeating waterHeating, out Document doc, out int added, string json = Model, params string[] houseTypes)
        {
            doc = TestModel.Open(json).Document;
            Room shaft = doc.GetRooms().Single(r => r.GetName() == "暖井");
            StoreDateInfoRepair.RevitDateSet(doc, (houseTypes.Length == 0 ? new[] { "A户型" } : houseTypes).Select(houseType => new DFWaterHouseTypeInfo
            {
                entrance = "1单元", houseType = houseType, waterRoomId = shaft.Id.IntegerValue, waterRoomName = "暖井", indoorValve = "不安装",
            }).ToList());
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg> { new DFLevelMsg(0, "1F", "", 0, 3, "", "1"), new DFLevelMsg(3, "2F", "", 3, 3, "", "1") });
            int count = doc.Elements.Count;
            Document model = doc;
            List<Element> laid = WellToHouse.Fromwelltohousehold(doc, waterHeating).Select(id => model.GetElement(id)).ToList();
            added = doc.Elements.Count - count;
            return laid;
        }

        /// <summary>The pipes' ends (mm), sorted.</summary>
        private static IEnumerable<string> Pipes(IEnumerable<Element> elements) =>
            elements.OfType<Pipe>().Select(p => Mark(p.GetCurve().GetEndPoint(0)) + "-" + Mark(p.GetCurve().GetEndPoint(1))).OrderBy(s => s, System.StringComparer.Ordinal);

        /// <summary>True when each fitting joins two of the pipes.</summary>
        private static bool FittingsJoinThePipes(List<Element> elements)
        {
            var pipes = new HashSet<ElementId>(elements.OfType<Pipe>().Select(p => p.Id));
            return elements.OfType<FamilyInstance>().All(f => f.MEPModel.ConnectorManager.Connectors.Cast<Connector>()
                .Select(c => c.AllRefs.Cast<Connector>().Single().Owner.Id).Where(pipes.Contains).Distinct().Count() == 2);
        }

        [Fact]
        public void HeatingLaysTwoRunsFromTheShaftDoorThroughTheEntryDoorToTheStoveWallAndCopiesThemToTheFloorsGroup()
        {
            List<Element> laid = Run(WaterHeating.Warm, out Document doc, out int added);

            // The route starts 100 mm in from the shaft door's east jamb, 150 mm out (1000, 2150); the 190 mm grid (the
            // narrowest wall less 10 mm) runs it east through the doors to the point 40 mm off the stove wall's middle
            // (12860, 2250), its row (2316) moved onto the point within its cells. It is searched again in two halves that
            // meet in the entry door; the pipe leaves the shaft square from 50 mm inside it, elbows at (1000, 2250) and runs
            // on to the point, 60 mm below the floor.
            // Three runs are laid, each 130 mm (twice DN25 and 80 mm) left of the one before; the third, nearest the sink,
            // is water's and goes: heating keeps the first two. 2F gets them too, moved up by 2F's elevation less the pipes'
            // height, so they lie at 2F's elevation.
            Assert.Equal(new[]
            {
                "1000,1850,-60-1000,2225,-60", "1000,1850,3000-1000,2225,3000", "1025,2250,-60-12860,2250,-60", "1025,2250,3000-12860,2250,3000",
                "870,1850,-60-870,2355,-60", "870,1850,3000-870,2355,3000", "895,2380,-60-12860,2380,-60", "895,2380,3000-12860,2380,3000",
            }, Pipes(laid));
            Assert.Equal(4, laid.OfType<FamilyInstance>().Count());
            Assert.True(FittingsJoinThePipes(laid));
            Assert.All(laid.OfType<Pipe>(), p => Assert.Equal("采暖供水", doc.GetElement(p.MEPSystem.GetTypeId()).Name));
            // Nothing else stays: the third run, its branch and the routes' detail lines are gone.
            Assert.Equal(laid.Count, added);
        }

        [Fact]
        public void WaterKeepsTheRunNearestTheSinkCutWhereItsBranchTurnsUpToTheSinksInlet()
        {
            List<Element> laid = Run(WaterHeating.Water, out _, out int added);

            // The sink's inlet lies off the kitchen's north wall, square to the kitchen door's wall like the door, so it
            // branches off the nearest run through that door, the third, where the inlet's line crosses it (x 11000); the
            // run's far part goes. The two heating runs go.
            Assert.Equal(new[]
            {
                "11000,2535,-60-11000,4150,-60", "11000,2535,3000-11000,4150,3000", "740,1850,-60-740,2485,-60", "740,1850,3000-740,2485,3000",
                "765,2510,-60-10975,2510,-60", "765,2510,3000-10975,2510,3000",
            }, Pipes(laid));
            Assert.Equal(4, laid.OfType<FamilyInstance>().Count());
            Assert.True(FittingsJoinThePipes(laid));
            Assert.Equal(laid.Count, added);
        }

        [Fact]
        public void WithOnlyStandardFloorsAndAShaftDoorWithoutTheEntryDoorParameterTheFloorIsLaidInPlace()
        {
            // No floor carries a group mark, so 1F alone is laid and nothing is copied; the shaft door has no "户型门".
            Document doc = TestModel.Open(Model.Replace("width: 700, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' }", "width: 700")).Document;
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFWaterHouseTypeInfo> { new DFWaterHouseTypeInfo
            {
                entrance = "1单元", houseType = "A户型", waterRoomId = doc.GetRooms().Single(r => r.GetName() == "暖井").Id.IntegerValue, waterRoomName = "暖井", indoorValve = "不安装",
            } });
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg> { new DFLevelMsg(0, "1F", "", 0, 3, "", "") });

            Assert.Equal(new[] { "1000,1850,-60-1000,2225,-60", "1025,2250,-60-12860,2250,-60", "870,1850,-60-870,2355,-60", "895,2380,-60-12860,2380,-60" },
                Pipes(WellToHouse.Fromwelltohousehold(doc, WaterHeating.Warm).Select(id => doc.GetElement(id))));
        }

        /// <summary>
        /// The shaft 暖井 (8000..9500 × 500..2000, a 700 mm door north at (8750, 2000)) off the middle of the corridor 走廊
        /// (6000..12000 × 2000..4000); apartment A east of it (玄关, 餐厅, 厨房 from x 12000 to 20000) and B west (from x 6000
        /// to -2000), each through 1000 mm and 900 mm doors at y 3000, with its stove against the far wall (the point 40 mm
        /// off it: (19860, 2250) and (-1860, 2250)) and its sink by the north wall.
        /// </summary>
        private const string TwoFlats = @"{
  levels: [ { name: '1F', elevation: 0 }, { name: '2F', elevation: 3000 } ],
  views: [ { name: '1F-采暖建模', level: '1F' } ],
  types: [ { class: 'PipeType', name: '焊接钢管', diameter: 20,
      routing: { Elbows: '弯头/标准', Junctions: '三通/标准', Crosses: '四通/标准', Unions: '活接头/标准' } },
    { class: 'PipingSystemType', name: '采暖供水', classification: 'SupplyHydronic' } ],
  walls: [
    { start: [12000, 0], end: [20000, 0], level: '1F' }, { start: [20000, 0], end: [20000, 4500], level: '1F' },
    { start: [20000, 4500], end: [12000, 4500], level: '1F' }, { start: [12000, 4500], end: [12000, 0], level: '1F' },
    { start: [14000, 0], end: [14000, 4500], level: '1F' }, { start: [17000, 0], end: [17000, 4500], level: '1F' },
    { start: [-2000, 0], end: [6000, 0], level: '1F' }, { start: [-2000, 0], end: [-2000, 4500], level: '1F' },
    { start: [6000, 4500], end: [-2000, 4500], level: '1F' }, { start: [6000, 0], end: [6000, 4500], level: '1F' },
    { start: [4000, 0], end: [4000, 4500], level: '1F' }, { start: [1000, 0], end: [1000, 4500], level: '1F' },
    { start: [6000, 2000], end: [12000, 2000], level: '1F' }, { start: [6000, 4000], end: [12000, 4000], level: '1F' },
    { start: [8000, 500], end: [8000, 2000], level: '1F' }, { start: [9500, 500], end: [9500, 2000], level: '1F' },
    { start: [8000, 500], end: [9500, 500], level: '1F' } ],
  symbols: [ { category: 'OST_PlumbingFixtures', family: '洗涤盆', type: '单槽',
    connectors: [ { point: [0, 0, 500], direction: [0, 0, -1], diameter: 15, system: 'DomesticColdWater', flow: 'In' } ] } ],
  rooms: [
    { name: '暖井', level: '1F', point: [8750, 1250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: '', 户型ID: '' } },
    { name: '走廊', level: '1F', point: [9000, 3000], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: '', 户型ID: '' } },
    { name: '玄关', level: '1F', point: [13000, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'A户型', 户型ID: '1' } },
    { name: '餐厅', level: '1F', point: [15500, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'A户型', 户型ID: '1' } },
    { name: '厨房', level: '1F', point: [18500, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'A户型', 户型ID: '1' } },
    { name: '玄关', level: '1F', point: [5000, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'B户型', 户型ID: '2' } },
    { name: '餐厅', level: '1F', point: [2500, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'B户型', 户型ID: '2' } },
    { name: '厨房', level: '1F', point: [-500, 2250], parameters: { 单元信息: '1单元', 单元ID: '1', 户型信息: 'B户型', 户型ID: '2' } } ],
  doors: [
    { family: '管井门', type: 'FM0721', wall: 12, point: [8750, 2000], width: 700, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } },
    { family: '入户门', type: 'M1021', wall: 3, point: [12000, 3000], width: 1000, parameters: { 户型门: true, 所属户型: 'A户型', 所属户型ID: '1' } },
    { family: '单扇门', type: 'M0921', wall: 4, point: [14000, 3000], width: 900, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } },
    { family: '单扇门', type: 'M0921', wall: 5, point: [17000, 3000], width: 900, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } },
    { family: '入户门', type: 'M1021', wall: 9, point: [6000, 3000], width: 1000, parameters: { 户型门: true, 所属户型: 'B户型', 所属户型ID: '2' } },
    { family: '单扇门', type: 'M0921', wall: 10, point: [4000, 3000], width: 900, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } },
    { family: '单扇门', type: 'M0921', wall: 11, point: [1000, 3000], width: 900, parameters: { 户型门: false, 所属户型: '', 所属户型ID: '' } } ],
  instances: [
    { category: 'OST_Furniture', family: '灶台', type: '双眼', point: [19600, 2250], level: '1F' },
    { category: 'OST_Furniture', family: '灶台', type: '双眼', point: [-1600, 2250], level: '1F' },
    { category: 'OST_PlumbingFixtures', family: '洗涤盆', type: '单槽', point: [18500, 4150], level: '1F' },
    { category: 'OST_PlumbingFixtures', family: '洗涤盆', type: '单槽', point: [0, 4150], level: '1F' } ]
}";

        [Fact]
        public void WhereTheShaftDoorLinesUpWithNeitherKitchenTheRunsLeaveTheShaftAndReachTheStovesSquare()
        {
            List<Element> laid = Run(WaterHeating.Warm, out _, out _, TwoFlats, "A户型", "B户型");
            List<Curve> pipes = laid.OfType<Pipe>().Select(p => p.GetCurve()).Where(c => c.GetEndPoint(0).Z < 0).ToList();

            // Every pipe runs along X or Y. The four runs (two to each kitchen) leave the shaft from 50 mm inside it, and each
            // turns at the stove wall's line: A's first run ends on its stove point, B's two runs on the line 40 mm off its
            // stove wall (their copies lie 120 mm apart, DN20).
            Assert.All(pipes, c => Assert.True(System.Math.Abs(c.GetEndPoint(0).X - c.GetEndPoint(1).X) < 1e-6 ||
                System.Math.Abs(c.GetEndPoint(0).Y - c.GetEndPoint(1).Y) < 1e-6, Mark(c.GetEndPoint(0)) + "-" + Mark(c.GetEndPoint(1))));
            Assert.Equal(4, pipes.Count(c => Mark(c.GetEndPoint(0)).EndsWith(",1850,-60")));
            Assert.Contains(pipes, c => Mark(c.GetEndPoint(1)) == "19860,2250,-60");
            Assert.Equal(2, pipes.Count(c => Mark(c.GetEndPoint(1)).StartsWith("-1860,")));
        }
    }
}
