using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.SmokeExhaustSystemComm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.SmokeExhaustSystemComm.entity;
using ObnoRex.RevitCommon.Tests.Draw;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>
    /// H3 smoke-control zones. Model: levels 1F (0) and 2F (3600 mm, so the clear height is 3.6 m); the plan
    /// 防排烟-1F (active) and the area plan 防火分区-1F; 200 mm walls round 0..20000 × 0..8000 mm with one at x = 10000
    /// between the office 办公室 and the corridor 走廊 (each 9.8 × 7.8 m = 76.44 m² inside); in the area plan the fire
    /// compartment 防火分区1, a filled region of type 防火分区 round both (-1000..21000 × -1000..9000, 220 m²).
    /// </summary>
    public class SmokeZoneTests
    {
        internal const string Model = @"{
  levels: [{name: '1F', elevation: 0}, {name: '2F', elevation: 3600}],
  views: [{name: '防排烟-1F', level: '1F'}, {name: '防火分区-1F', level: '1F', type: 'AreaPlan'}],
  types: [{class: 'TextNoteType', name: '3.5mm', default: true}, {class: 'FilledRegionType', name: '防火分区'}],
  walls: [{start: [0, 0], end: [20000, 0], level: '1F', height: 3600}, {start: [20000, 0], end: [20000, 8000], level: '1F', height: 3600},
          {start: [20000, 8000], end: [0, 8000], level: '1F', height: 3600}, {start: [0, 8000], end: [0, 0], level: '1F', height: 3600},
          {start: [10000, 0], end: [10000, 8000], level: '1F', height: 3600}],
  rooms: [{name: '办公室', level: '1F', point: [5000, 4000]}, {name: '走廊', level: '1F', point: [15000, 4000]}],
  views3d: [{name: '{三维}'}],
  fillPatterns: [{name: 'Diagonal up'}],
  filledRegions: [{view: '防火分区-1F', type: '防火分区', outline: [[-1000, -1000], [21000, -1000], [21000, 9000], [-1000, 9000]],
                   parameters: {ALL_MODEL_INSTANCE_COMMENTS: '防火分区1'}}]
}";

        private const double SquareMetre = 1 / (0.3048 * 0.3048);

        /// <summary>Puts the add-in's FamilyLib (src/FamilyLib) beside the loaded DLL, as installing the add-in does.</summary>
        internal static void InstallFamilyLib([CallerFilePath] string thisFile = "")
        {
            string from = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "src", "FamilyLib"));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(HVACCommonPath.ProgramPath, "FamilyLib", file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to, true);
            }
        }

        /// <summary>The form's SmokeCommon on the model, as the zone form makes it when it opens.</summary>
        private static SmokeCommon Form(UIDocument uiDoc, string place, out SmokePreventionZoneCreateFormData form)
        {
            InstallFamilyLib();
            form = new SmokePreventionZoneCreateFormData { SmokeName = "1", Place = place };
            var app = new UIApplication(uiDoc.Document.Application) { ActiveUIDocument = uiDoc };
            return new SmokeCommon(uiDoc.Document, uiDoc, new ExternalCommandData { Application = app }, form);
        }

        /// <summary>The user presses 创建 with these picks queued; the host then runs the external event raised.</summary>
        private static string Create(SmokeCommon smoke, params IEnumerable<ElementId>[] picks)
        {
            foreach (IEnumerable<ElementId> pick in picks)
            {
                smoke.uIDocument.Selection.QueueElements(pick);
            }
            return DrawModel.Printed(() =>
            {
                smoke.Create();
                ExternalEvent.ExecutePending(smoke.commandData.Application);
            });
        }

        private static List<ElementId> Rooms(Document doc, params string[] names) =>
            doc.Elements.OfType<Room>().Where(r => names.Contains(r.Name)).Select(r => r.Id).ToList();

        private static FilledRegion Zone(Document doc, string name) =>
            doc.Elements.OfType<FilledRegion>().SingleOrDefault(r => doc.GetElement(r.GetTypeId()).Name == "DF-防烟分区" + name);

        /// <summary>The texts of the zone's label table, in the order written.</summary>
        private static List<string> Table(Document doc, string name)
        {
            var group = doc.Elements.OfType<Group>().Single(g => g.Name == "DF-防烟分区" + name);
            return group.MemberIds.Select(doc.GetElement).OfType<TextNote>().Select(t => t.Text).ToList();
        }

        [Fact]
        public void PickedRoomsBecomeOneZoneWithItsLabelTableAndTheNextNameIsOffered()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            Document doc = uiDoc.Document;
            SmokeCommon smoke = Form(uiDoc, "地上或地下室", out SmokePreventionZoneCreateFormData form);

            Create(smoke, Rooms(doc, "办公室", "走廊"));

            FilledRegion zone = Zone(doc, "1");
            Assert.Equal("防排烟-1F", doc.GetElement(zone.OwnerViewId).Name);
            Assert.Equal(2, zone.GetBoundaries().Count);
            Assert.Equal(152.88, zone.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble() / SquareMetre, 2);
            Assert.Equal("防烟分区名:1", zone.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString());
            Assert.Equal("1", zone.LookupParameter("区域防烟分区名").AsString());
            // 152.88 m² × 60 m³/h is under the 13000 m³/h floor of a zone with a corridor.
            Assert.Equal("13000", zone.LookupParameter("区域防烟分区排烟量").AsString());
            Assert.Equal("防火分区1", zone.LookupParameter("所属防火分区").AsString());
            Assert.Equal("Diagonal up", doc.GetElement(((FilledRegionType)doc.GetElement(zone.GetTypeId())).FillPatternId).Name);
            Assert.Equal(new[] { "防烟分区", "1", "面积(m)²", "152.88", "排烟形式", "机排", "净高高度(m)", "3.6", "排烟量(m³/h)", "13000" },
                Table(doc, "1"));
            // The outline lines drawn to find the zone's edge are gone; only the table's 9 lines stay.
            Assert.Equal(9, doc.Elements.OfType<DetailCurve>().Count());
            Assert.Equal("2", form.SmokeName);
        }

        [Fact]
        public void ACompartmentOfAtMost2000SquareMetresBecomesOneZoneWhole()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            Document doc = uiDoc.Document;
            SmokeCommon smoke = Form(uiDoc, "地下车库", out _);

            string printed = Create(smoke, doc.Elements.OfType<FilledRegion>().Select(r => r.Id));

            Assert.Contains("防火分区面积<=2000㎡", printed);
            FilledRegion zone = Zone(doc, "1");
            Assert.Equal(220, zone.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble() / SquareMetre, 6);
            // 3.6 m lies in the band over 3 m up to 4 m: 31500 m³/h.
            Assert.Equal("31500", zone.LookupParameter("区域防烟分区排烟量").AsString());
            Assert.Equal(new[] { "防烟分区", "1", "面积(m)²", "220", "排烟形式", "机排", "净高高度(m)", "3.6", "排烟量(m³/h)", "31500" },
                Table(doc, "1"));
            Assert.DoesNotContain("操作异常", printed);
        }

        [Fact]
        public void ASecondCompartmentMadeWholeFromTheSameFormAlsoGetsItsLabelTable()
        {
            UIDocument uiDoc = TestModel.Open(Model.Replace("'防火分区1'}}]", "'防火分区1'}}, {view: '防火分区-1F', type: '防火分区', " +
                "outline: [[30000, 0], [40000, 0], [40000, 8000], [30000, 8000]], parameters: {ALL_MODEL_INSTANCE_COMMENTS: '防火分区2'}}]"));
            Document doc = uiDoc.Document;
            SmokeCommon smoke = Form(uiDoc, "地下车库", out SmokePreventionZoneCreateFormData form);
            List<FilledRegion> compartments = doc.Elements.OfType<FilledRegion>().ToList();

            Create(smoke, new[] { compartments[0].Id });
            // The user goes back to the smoke plan (the command left the compartment plan active) and types the next name.
            uiDoc.ActiveView = doc.Elements.OfType<ViewPlan>().Single(v => v.Name == "防排烟-1F");
            form.SmokeName = "2";
            string printed = Create(smoke, new[] { compartments[1].Id });

            Assert.DoesNotContain("操作异常", printed);
            Assert.Equal(new[] { "防烟分区", "2", "面积(m)²", "80", "排烟形式", "机排", "净高高度(m)", "3.6", "排烟量(m³/h)", "31500" },
                Table(doc, "2"));
        }

        [Fact]
        public void ZonesOneAfterAnotherEachCountOnlyTheirOwnRoomsAndAModelWithoutTheDiagonalPatternKeepsTheCopiedOne()
        {
            UIDocument uiDoc = TestModel.Open(Model.Replace("fillPatterns: [{name: 'Diagonal up'}],", string.Empty));
            Document doc = uiDoc.Document;
            SmokeCommon smoke = Form(uiDoc, "地上或地下室", out SmokePreventionZoneCreateFormData form);

            Create(smoke, Rooms(doc, "办公室"));
            Create(smoke, Rooms(doc, "走廊"));

            // Without a corridor the floor is 15000 m³/h.
            Assert.Equal(new[] { "防烟分区", "1", "面积(m)²", "76.44", "排烟形式", "机排", "净高高度(m)", "3.6", "排烟量(m³/h)", "15000" },
                Table(doc, "1"));
            Assert.Equal(new[] { "防烟分区", "2", "面积(m)²", "76.44", "排烟形式", "机排", "净高高度(m)", "3.6", "排烟量(m³/h)", "13000" },
                Table(doc, "2"));
            Assert.Equal("3", form.SmokeName);
        }

        [Fact]
        public void CreateRefusesATakenNameAPlanThatIsNotForSmokeAMissingCompartmentPlanAndRoomsOutsideTheCompartment()
        {
            // A name already used: the comment 防烟分区名:1 is on a zone of the model.
            UIDocument uiDoc = TestModel.Open(Model.Replace("'防火分区1'", "'防烟分区名:1'"));
            Assert.Contains("与项目中其它分区名重复", Create(Form(uiDoc, "地上或地下室", out _), Rooms(uiDoc.Document, "办公室")));
            // The active plan is not a 防排烟 plan.
            uiDoc = TestModel.Open(Model.Replace("防排烟-1F", "建筑-1F"));
            Assert.Contains("请切换到防排烟楼层平面", Create(Form(uiDoc, "地上或地下室", out _), Rooms(uiDoc.Document, "办公室")));
            // No 防火 area plan on the level.
            uiDoc = TestModel.Open(Model.Replace("'防火分区-1F'", "'面积-1F'"));
            Assert.Contains("没有找到该视图的防火分区面积视图", Create(Form(uiDoc, "地上或地下室", out _), Rooms(uiDoc.Document, "办公室")));
            // The corridor lies outside a compartment that holds only the office.
            uiDoc = TestModel.Open(Model.Replace("[21000, -1000], [21000, 9000]", "[9000, -1000], [9000, 9000]"));
            int before = uiDoc.Document.Elements.Count;
            string printed = Create(Form(uiDoc, "地上或地下室", out _), Rooms(uiDoc.Document, "办公室", "走廊"));
            Assert.Contains("个别房间未在防火分区范围中", printed);
            Assert.Equal(before, uiDoc.Document.Elements.Count);
        }

        [Fact]
        public void AZoneOverTheLimitsOfItsHeightIsNotMadeWhenTheUserStopsEditingIt()
        {
            // One 40 m long office: at 3.6 m the longest edge may be 36 m.
            UIDocument uiDoc = TestModel.Open(@"{
  levels: [{name: '1F', elevation: 0}, {name: '2F', elevation: 3600}],
  views: [{name: '防排烟-1F', level: '1F'}, {name: '防火分区-1F', level: '1F', type: 'AreaPlan'}],
  types: [{class: 'TextNoteType', name: '3.5mm', default: true}, {class: 'FilledRegionType', name: '防火分区'}],
  walls: [{start: [0, 0], end: [40000, 0], level: '1F'}, {start: [40000, 0], end: [40000, 8000], level: '1F'},
          {start: [40000, 8000], end: [0, 8000], level: '1F'}, {start: [0, 8000], end: [0, 0], level: '1F'}],
  rooms: [{name: '办公室', level: '1F', point: [5000, 4000]}],
  views3d: [{name: '{三维}'}],
  fillPatterns: [{name: 'Diagonal up'}],
  filledRegions: [{view: '防火分区-1F', type: '防火分区', outline: [[-1000, -1000], [41000, -1000], [41000, 9000], [-1000, 9000]]}]
}");
            Document doc = uiDoc.Document;
            int before = doc.Elements.Count;

            string printed = Create(Form(uiDoc, "地上或地下室", out _), Rooms(doc, "办公室"));

            Assert.Contains("长边最大允许长度是36m", printed);
            Assert.DoesNotContain("最大允许面积", printed);
            Assert.Equal(before, doc.Elements.Count);
        }

        /// <summary>A 60 × 40 m compartment: the filled region, and its area bounded by four area boundary lines.</summary>
        private const string Compartment60By40 = @"{
  levels: [{name: '1F', elevation: 0}, {name: '2F', elevation: 3600}],
  views: [{name: '防排烟-1F', level: '1F'}, {name: '防火分区-1F', level: '1F', type: 'AreaPlan'}],
  types: [{class: 'TextNoteType', name: '3.5mm', default: true}, {class: 'FilledRegionType', name: '防火分区'}],
  views3d: [{name: '{三维}'}],
  fillPatterns: [{name: 'Diagonal up'}],
  filledRegions: [{view: '防火分区-1F', type: '防火分区', outline: [[0, 0], [60000, 0], [60000, 40000], [0, 40000]],
                   parameters: {ALL_MODEL_INSTANCE_COMMENTS: '防火分区1'}}],
  areaLines: [{view: '防火分区-1F', start: [0, 0], end: [60000, 0]}, {view: '防火分区-1F', start: [60000, 0], end: [60000, 40000]},
              {view: '防火分区-1F', start: [60000, 40000], end: [0, 40000]}, {view: '防火分区-1F', start: [0, 40000], end: [0, 0]}],
  areas: [{name: '防火分区1', view: '防火分区-1F', point: [30000, 20000]}]
}";

        [Fact]
        public void ACompartmentOver2000SquareMetresIsCutInTwoZonesAlongTheLinePickedOnItsAreaWithACurtainOnTheCut()
        {
            UIDocument uiDoc = TestModel.Open(Compartment60By40);
            Document doc = uiDoc.Document;
            SmokeCommon smoke = Form(uiDoc, "地下车库", out SmokePreventionZoneCreateFormData form);
            var lines = doc.Elements.OfType<ModelLine>().ToList();
            // The compartment, then a point on its north line and one on its south line, both at x = 30 m.
            smoke.uIDocument.Selection.QueueElements(doc.Elements.OfType<FilledRegion>().Select(r => r.Id));
            smoke.uIDocument.Selection.QueueElements(new[] { lines[2].Id }, new XYZ(30000 / 304.8, 40000 / 304.8, 0));
            smoke.uIDocument.Selection.QueueElements(new[] { lines[0].Id }, new XYZ(30000 / 304.8, 0, 0));

            string printed = Create(smoke);

            Assert.DoesNotContain("操作异常", printed);
            foreach (string name in new[] { "1", "2" })
            {
                FilledRegion zone = Zone(doc, name);
                Assert.Equal(1200, zone.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble() / SquareMetre, 6);
                Assert.Equal("31500", zone.LookupParameter("区域防烟分区排烟量").AsString());
                Assert.Equal("1200", Table(doc, name)[3]);
            }
            // Zone 1 is the east half (walked from the north pick toward the line's start at x = 60 m).
            Assert.True(Zone(doc, "1").GetBoundaries()[0].All(c => c.GetEndPoint(0).X >= 30000 / 304.8 - 1e-9));
            Assert.True(Zone(doc, "2").GetBoundaries()[0].All(c => c.GetEndPoint(0).X <= 30000 / 304.8 + 1e-9));
            Assert.Equal("3", form.SmokeName);
            // Only the two tables' lines stay; the smoke curtain 挡烟垂壁 (from the add-in's FamilyLib) runs along the cut, 3 m high at most.
            Assert.Equal(18, doc.Elements.OfType<DetailCurve>().Count());
            FamilyInstance curtain = doc.Elements.OfType<FamilyInstance>().Single();
            Assert.Equal("挡烟垂壁", curtain.Symbol.FamilyName);
            Assert.Equal(40000 / 304.8, ((LocationCurve)curtain.Location).Curve.Length, 9);
            Assert.Equal(3000 / 304.8, curtain.get_Parameter(BuiltInParameter.GENERIC_HEIGHT).AsDouble(), 9);
        }

        [Fact]
        public void EachHalfOfACutCompartmentShowsItsOwnAreaInItsLabelTable()
        {
            UIDocument uiDoc = TestModel.Open(Compartment60By40);
            Document doc = uiDoc.Document;
            SmokeCommon smoke = Form(uiDoc, "地下车库", out _);
            var lines = doc.Elements.OfType<ModelLine>().ToList();
            // The cut runs at x = 20 m: 40 × 40 m east of it, 20 × 40 m west.
            smoke.uIDocument.Selection.QueueElements(doc.Elements.OfType<FilledRegion>().Select(r => r.Id));
            smoke.uIDocument.Selection.QueueElements(new[] { lines[2].Id }, new XYZ(20000 / 304.8, 40000 / 304.8, 0));
            smoke.uIDocument.Selection.QueueElements(new[] { lines[0].Id }, new XYZ(20000 / 304.8, 0, 0));

            Create(smoke);

            Assert.Equal("1600", Table(doc, "1")[3]);
            Assert.Equal("800", Table(doc, "2")[3]);
        }
    }
}
