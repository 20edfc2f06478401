using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>
    /// H9 HVAC support. Model: levels 1F (0) and 2F (3000 mm); 200 mm walls round 0..8000 × 0..5000 mm and one at
    /// x = 4000 with a 900 mm door at (4000, 2500) between the living room 客厅 (west) and the bedroom 卧室 (east); a
    /// heating pipe along y = 1000 in the living room.
    /// </summary>
    public class SupportTests
    {
        private const double Mm = 1 / 304.8;

        internal const string Model = @"{
  levels: [{name: '1F', elevation: 0}, {name: '2F', elevation: 3000}],
  views: [{name: '采暖建模-1F', level: '1F'}],
  types: [{class: 'TextNoteType', name: '3.5mm', default: true}],
  walls: [{start: [0, 0], end: [8000, 0], level: '1F'}, {start: [8000, 0], end: [8000, 5000], level: '1F'},
          {start: [8000, 5000], end: [0, 5000], level: '1F'}, {start: [0, 5000], end: [0, 0], level: '1F'},
          {start: [4000, 0], end: [4000, 5000], level: '1F'}],
  rooms: [{name: '客厅', level: '1F', point: [2000, 2500], parameters: {单元信息: '1单元'}}, {name: '卧室', level: '1F', point: [6000, 2500]}],
  doors: [{family: '单扇平开门', type: 'M0921', wall: 4, point: [4000, 2500], width: 900}],
  pipes: [{start: [500, 1000], end: [3500, 1000], level: '1F', diameter: 20}]
}";

        private static XYZ At(double x, double y, double z = 0) => new XYZ(x * Mm, y * Mm, z * Mm);

        [Fact]
        public void TheHelpersDrawTagAndReadTheApartment()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            Document doc = uiDoc.Document;
            Room living = doc.Elements.OfType<Room>().Single(r => r.Name.StartsWith("客厅"));
            Room bedroom = doc.Elements.OfType<Room>().Single(r => r.Name.StartsWith("卧室"));
            var door = doc.Elements.OfType<FamilyInstance>().Single();
            var pipe = doc.Elements.OfType<Pipe>().Single();

            List<DetailCurve> drawn;
            TextNoteType textType;
            using (var tran = new Transaction(doc, "support"))
            {
                tran.Start();
                GraphicsStyle style = TagHelp.GetOrCreateGraphicsStyle(doc, "DF_Heat", new Color(255, 0, 0));
                Assert.Equal(style.Id, TagHelp.GetOrCreateGraphicsStyle(doc, "DF_Heat", new Color(0, 0, 255)).Id);
                Assert.Equal(255, style.GraphicsStyleCategory.LineColor.Red);
                textType = TagHelp.GetOrCreateTextNoteType(doc, "DF_Heat_Text", 3.5, new Color(0, 0, 255));
                // The living room's inner faces, drawn in the plan in that style.
                drawn = new List<Room> { living }.GetRoomsMaxCurvesOnInternal(doc).CreateDetailCurves(doc, null, style);
                tran.Commit();
            }
            Assert.Equal(3.5 * Mm, textType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble(), 9);
            Assert.Equal(16711680, textType.get_Parameter(BuiltInParameter.LINE_COLOR).AsInteger());
            Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 255), TagHelp.RGB(16711680));
            Assert.Equal(4, drawn.Count);
            Assert.Equal(2 * (3800 + 4800) * Mm, drawn.GetCurves().Sum(c => c.Length), 6);
            Assert.All(drawn, d => Assert.Equal("DF_Heat", d.LineStyle.Name));

            // Rooms and doors: the bedroom lies beyond the shared wall; the door leads out of the living room eastward.
            Assert.Equal(new[] { bedroom.Id }, RoomUtil.GetAdjacentRoom(living, new List<Room> { living, bedroom }).Select(r => r.Id));
            Assert.True(DoorHelp.GetDoorDictionByRoom(living, door).IsAlmostEqualTo(XYZ.BasisX));
            Assert.True(DoorHelp.GetDoorDictionByRoom(bedroom, door).IsAlmostEqualTo(-XYZ.BasisX));
            Line doorLine = door.GetDoorCurve();
            Assert.Equal(900 * Mm, doorLine.Length, 9);
            Assert.True(doorLine.Direction.IsAlmostEqualTo(XYZ.BasisY) || doorLine.Direction.IsAlmostEqualTo(-XYZ.BasisY));
            Assert.Equal("1单元", living.GetUnitInfo());

            // Walls and levels: the partition's face toward the living room is at x = 3900; the walls are 8000 and 5000 apart.
            var walls = doc.Elements.OfType<Wall>().ToList();
            PlanarFace face = WallHelp.GetInteriorWall(walls[4], At(2000, 2500));
            Assert.Equal(3900 * Mm, face.Origin.X, 6);
            Assert.Equal(5000 * Mm, walls[0].GetLengthByWallAndWall(walls[2]), 6);
            Assert.Equal(7800 * Mm, walls[1].GetLengthByWallAndWall(walls[3], true), 6);
            Assert.Equal("2F", LevelUtil.GetXYZShortNearestLevel(doc, 3500 * Mm).Name);
            Assert.Equal("2F", LevelUtil.GetXYZShortNearestLevel(doc, 3000 * Mm).Name);

            // Model data: the pipe is tagged with its heat-meter room and its unit.
            pipe.SetPHotRoomInfo(doc, living.Id.ToString());
            pipe.SetPipeUnitInfo(doc, "1单元");
            Assert.Equal(living.Id.ToString(), GetModelData.GetHotRoomId(pipe, doc));
            Assert.Equal("1单元", RevitStoreDataWarm.GetStoreDataEnity(pipe, "ng_unitInfo").Single().DateToStore);
            Assert.Empty(RevitStoreDataWarm.GetStoreDataEnity(doc.GetElement(living.Id), "ng_unitInfo"));

            // The screen: the plan's window spans pixels 100..900 × 50..650 and shows 0..8000 × 0..6000 mm.
            uiDoc.PlaceWindow(doc.ActiveView.Id, 100, 50, 900, 650, At(0, 0), At(8000, 6000));
            XYZ clicked = ScreenPointTransform.CoordinateTransition(new System.Drawing.Point(300, 200), doc, uiDoc);
            Assert.True(clicked.IsAlmostEqualTo(At(2000, 4500)), clicked.ToString());
        }

        private static Line L(double x0, double y0, double x1, double y1) => Line.CreateBound(At(x0, y0), At(x1, y1));

        private static bool Same(Line line, Line expected) =>
            line.GetEndPoint(0).IsAlmostEqualTo(expected.GetEndPoint(0)) && line.GetEndPoint(1).IsAlmostEqualTo(expected.GetEndPoint(1))
            || line.GetEndPoint(0).IsAlmostEqualTo(expected.GetEndPoint(1)) && line.GetEndPoint(1).IsAlmostEqualTo(expected.GetEndPoint(0));

        [Fact]
        public void CurveRelationsTellParallelFromCrossingAndMergeCollinearLines()
        {
            Assert.True(L(0, 0, 1000, 0).IsParallelJudgment(L(0, 500, 2000, 500)));
            Assert.True(L(0, 0, 1000, 0).IsParallelJudgment(L(3000, 0, 2000, 0)));
            Assert.False(L(0, 0, 1000, 0).IsParallelJudgment(L(500, -500, 500, 500)));
            // Kept bounded, a crossing line that stops short of the first is simply not parallel.
            Assert.False(L(0, 0, 1000, 0).IsParallelJudgment(L(2000, -500, 2000, 500), false));
            Assert.True(CurveRelationUtil.CollinearJudgment(L(0, 0, 1000, 0), L(3000, 0, 2000, 0)));
            Assert.False(CurveRelationUtil.CollinearJudgment(L(0, 0, 1000, 0), L(0, 500, 2000, 500)));

            // Touching collinear lines merge; a gap with another line at its end keeps them apart; a free gap is bridged.
            List<Line> merged = new List<Line> { L(0, 0, 1000, 0), L(1000, 0, 3000, 0), L(5000, 0, 5000, 1000) }.MergeCollinear();
            Assert.Equal(2, merged.Count);
            Assert.Contains(merged, l => Same(l, L(0, 0, 3000, 0)));
            merged = new List<Line> { L(0, 0, 1000, 0), L(2000, 0, 3000, 0), L(1000, 0, 1000, 500) }.MergeCollinear();
            Assert.Equal(3, merged.Count);
            merged = new List<Line> { L(0, 0, 1000, 0), L(2000, 0, 3000, 0), L(5000, 0, 5000, 1000) }.MergeCollinear();
            Assert.Equal(2, merged.Count);
            Assert.Contains(merged, l => Same(l, L(0, 0, 3000, 0)));
        }

        [Fact]
        public void ShortLinesGoOnlyBetweenParallelNeighboursAndOneGapIsClosed()
        {
            Document doc = TestModel.Open(Model).Document;
            using (var tran = new Transaction(doc, "outline"))
            {
                tran.Start();
                SketchPlane plane = SketchPlane.Create(doc, doc.Elements.OfType<Level>().First().Id);
                List<ModelCurve> Outline(params Line[] lines) => lines.Select(l => doc.Create.NewModelCurve(l, plane)).ToList();

                // An 80 mm jog between two parallel lines goes: the lower line is moved onto the upper one and they merge.
                List<ModelCurve> jogged = Outline(L(0, 0, 4000, 0), L(4000, 0, 4000, 3000), L(4000, 3000, 2000, 3000), L(2000, 3000, 2000, 3080),
                    L(2000, 3080, 0, 3080), L(0, 3080, 0, 0)).ShortDeleteAndMerge(doc);
                Assert.Equal(4, jogged.Count);
                Assert.Contains(jogged, c => Same((Line)c.GetCurve(), L(4000, 3080, 0, 3080)));

                // Two jogs in a row: the second is examined after the first is merged, and goes too.
                List<ModelCurve> twoJogs = Outline(L(0, 0, 4000, 0), L(4000, 0, 4000, 3000), L(4000, 3000, 2000, 3000), L(2000, 3000, 2000, 3080),
                    L(2000, 3080, 1000, 3080), L(1000, 3080, 1000, 3160), L(1000, 3160, 0, 3160), L(0, 3160, 0, 0)).ShortDeleteAndMerge(doc);
                Assert.Equal(4, twoJogs.Count);
                Assert.Contains(twoJogs, c => Same((Line)c.GetCurve(), L(4000, 3160, 0, 3160)));

                // A 99 mm chamfer between a wall line and the one across it stays.
                List<ModelCurve> chamfered = Outline(L(0, 0, 4000, 0), L(4000, 0, 4000, 2930), L(4000, 2930, 3930, 3000), L(3930, 3000, 0, 3000),
                    L(0, 3000, 0, 0)).ShortDeleteAndMerge(doc);
                Assert.Equal(5, chamfered.Count);
                Assert.Contains(chamfered, c => Same((Line)c.GetCurve(), L(4000, 2930, 3930, 3000)));

                // The jogged outline now has one gap at (4000, 3000)-(4000, 3080): the east line is stretched to close it.
                jogged.ClosedTreatment(doc);
                Assert.Contains(jogged, c => Same((Line)c.GetCurve(), L(4000, 0, 4000, 3080)));

                // A corner where both lines stop short: both are stretched to it.
                List<ModelCurve> cornered = Outline(L(0, 0, 4000, 0), L(4000, 0, 4000, 2900), L(3900, 3000, 0, 3000), L(0, 3000, 0, 0));
                cornered.ClosedTreatment(doc);
                Assert.Contains(cornered, c => Same((Line)c.GetCurve(), L(4000, 0, 4000, 3000)));
                Assert.Contains(cornered, c => Same((Line)c.GetCurve(), L(4000, 3000, 0, 3000)));
                tran.Commit();
            }
        }

        [Fact]
        public void TheWallsAcrossARoomAreItsHighestAndLowest()
        {
            Document doc = TestModel.Open(Model).Document;
            Room living = doc.Elements.OfType<Room>().Single(r => r.Name.StartsWith("客厅"));
            var walls = doc.Elements.OfType<Wall>().ToList();

            Assert.Equal(new[] { walls[2].Id, walls[0].Id }, living.GetWallsByCt(false).Select(e => e.Id));
            // Along Y the partition is left out: its door leads into a bedroom.
            Assert.Equal(new[] { walls[3].Id, walls[3].Id }, living.GetWallsByCt(true).Select(e => e.Id));
        }
    }
}
