using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.HotRoomUtil;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>
    /// H2: the heat-meter room 热表间 (0..4000 × 0..2000 mm, its door at x = 500 in the south wall) east of which the shaft
    /// 水井 holds the heating riser (up to 1000 mm at (4500, 1000)); from its top a DN20 pipe runs west to x = 3500 and
    /// the room's pipe on to x = 300, both 1000 mm above 1F. The valve families are the add-in's FamilyLib.
    /// </summary>
    public class HeatRoomValveTests
    {
        private const double Mm = 1 / 304.8;

        internal const string Model = @"{
  levels: [{name: '1F', elevation: 0}, {name: '2F', elevation: 3000}],
  views: [{name: '1F', level: '1F'}],
  types: [{class: 'PipingSystemType', name: '采暖供水', classification: 'SupplyHydronic'}],
  walls: [{start: [0, 0], end: [5000, 0], level: '1F'}, {start: [5000, 0], end: [5000, 2000], level: '1F'},
          {start: [5000, 2000], end: [0, 2000], level: '1F'}, {start: [0, 2000], end: [0, 0], level: '1F'},
          {start: [4000, 0], end: [4000, 2000], level: '1F'}],
  rooms: [{name: '热表间', level: '1F', point: [2000, 1000]}, {name: '水井', level: '1F', point: [4500, 1000]}],
  doors: [{family: '单扇平开门', type: 'M0921', wall: 0, point: [500, 0], width: 900}],
  pipes: [{start: [4500, 1000, 0], end: [4500, 1000, 1000], level: '1F', diameter: 20, system: '采暖供水'},
          {start: [4500, 1000, 1000], end: [3500, 1000, 1000], level: '1F', diameter: 20},
          {start: [3500, 1000, 1000], end: [300, 1000, 1000], level: '1F', diameter: 20}]
}";

        /// <summary>Tags the room's pipe with the heat-meter room and joins the room's pipes to the riser, as the command does.</summary>
        private static Document Run(string model)
        {
            SmokeZoneTests.InstallFamilyLib();
            Document doc = TestModel.Open(model).Document;
            var pipes = doc.Elements.OfType<Pipe>().ToList();
            pipes[2].SetPHotRoomInfo(doc, doc.Elements.OfType<Room>().First().Id.ToString());
            HotHomeUtil.WellPInfectionHotP(doc, pipes[0], pipes[1]);
            return doc;
        }

        /// <summary>The accessories on the pipes, from west to east: family name and x (mm).</summary>
        private static List<string> Valves(Document doc) =>
            doc.Elements.OfType<FamilyInstance>().Where(f => f.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeAccessory)
                .OrderBy(f => ((LocationPoint)f.Location).Point.X)
                .Select(f => f.Symbol.FamilyName + "@" + Math.Round(((LocationPoint)f.Location).Point.X / Mm)).ToList();

        [Fact]
        public void TheSupplyIntoTheHeatMeterRoomGetsItsValvesInOrderFromTheDoorSide()
        {
            Document doc = Run(Model);

            // The pipe from the riser first, from its end nearer the door (x = 3500) east: gate valve, thermometer,
            // pressure gauge, strainer; the second strainer does not fit, so the rest go on the room's pipe from x = 300.
            Assert.Equal(new[]
            {
                "Y型过滤器-标准-DF@475", "压力表-DF@700", "温度传感器-DF@875", "静态平衡阀-DF@1075", "截止阀-DF@1290",
                "闸阀-DF@3635", "温度计-DF@3770", "压力表-DF@3945", "Y型过滤器-标准-DF@4170",
            }, Valves(doc));
            // Every inline accessory is joined at both ends to the pieces of the pipe cut round it; the thermometer sits on the pipe.
            foreach (FamilyInstance valve in doc.Elements.OfType<FamilyInstance>().Where(f => f.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeAccessory))
            {
                var ends = valve.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToList();
                Assert.All(ends, c => Assert.Equal(valve.Symbol.FamilyName != "温度计-DF", c.IsConnected && c.AllRefs.Cast<Connector>().Any(r => r.Owner is Pipe)));
            }
            ElementId supply = doc.Elements.OfType<PipingSystemType>().Single(t => t.Name == "采暖供水").Id;
            Assert.All(doc.Elements.OfType<Pipe>(), p => Assert.Equal(supply, p.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsElementId()));
            Assert.Equal(11, doc.Elements.OfType<Pipe>().Count());
        }

        [Fact]
        public void EachValveIsPlacedOnceHoweverManyPipesTheBranchHas()
        {
            // The room's pipe turned north at x = 3500 to y = 1800, then west: the third pipe takes only the last two
            // of the five left after the first; with the turn at x = 2000 all nine fit on the first pipe, and with it at
            // x = 2800 all but the last, which goes on the next.
            string turned = Model.Replace("{start: [3500, 1000, 1000], end: [300, 1000, 1000], level: '1F', diameter: 20}",
                "{start: [3500, 1000, 1000], end: [3500, 1800, 1000], level: '1F', diameter: 20}, {start: [3500, 1800, 1000], end: [300, 1800, 1000], level: '1F', diameter: 20}");
            Assert.Equal(new[] { "静态平衡阀-DF@450", "截止阀-DF@665" }, Valves(Run(turned)).Take(2));
            Assert.Equal(9, Valves(Run(turned.Replace("3500", "2000"))).Count);
            Assert.Equal(9, Valves(Run(turned.Replace("3500", "2800"))).Count);
        }

        [Fact]
        public void TheReturnGetsItsFlowMeterAndHeatMeterAndAnUntaggedBranchGetsNothing()
        {
            Document doc = Run(Model.Replace("'采暖供水', classification: 'SupplyHydronic'", "'采暖回水', classification: 'ReturnHydronic'").Replace("采暖供水", "采暖回水"));

            // In the order placed: east along the riser's pipe from x = 3500, then along the room's pipe from x = 300.
            Assert.Equal(new[] { "闸阀-DF", "温度计-DF", "压力表-DF", "Y型过滤器-标准-DF", "压力表-DF", "球阀-DF", "流量计-DF", "热计量表-DF", "动态平衡阀-DF", "闸阀-DF" },
                Valves(doc).OrderBy(v => double.Parse(v.Split('@')[1]) >= 3500 ? 0 : 1).Select(v => v.Split('@')[0]));

            // Without the heat-meter room on any pipe of the branch nothing is placed.
            SmokeZoneTests.InstallFamilyLib();
            doc = TestModel.Open(Model).Document;
            var pipes = doc.Elements.OfType<Pipe>().ToList();
            HotHomeUtil.WellPInfectionHotP(doc, pipes[0], pipes[1]);
            Assert.Empty(Valves(doc));
        }

        [Fact]
        public void AHeatMeterRoomWithoutADoorGetsNoValves()
        {
            // The only door leads out of the shaft, not out of the heat-meter room.
            Document doc = Run(Model.Replace("wall: 0, point: [500, 0]", "wall: 1, point: [5000, 1000]"));

            Assert.Empty(Valves(doc));
            ElementId supply = doc.Elements.OfType<PipingSystemType>().Single(t => t.Name == "采暖供水").Id;
            Assert.All(doc.Elements.OfType<Pipe>(), p => Assert.Equal(supply, p.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsElementId()));
        }
    }
}
