using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric.entity;
using Xunit;
using static ObnoRex.RevitCommon.Tests.Electric.ElectricModel;

namespace ObnoRex.RevitCommon.Tests.Electric
{
    /// <summary>E2: each room's stretch of the wall-line frame, and the line clean-up toolbox (mm).</summary>
    public class FrameTests
    {
        /// <summary>Each room's wall lines after closing, "wall index=ends" (walls by their index in the model file).</summary>
        private static string[][] Frames(Document doc, List<Room> rooms)
        {
            List<ElementId> walls = new FilteredElementCollector(doc).OfClass(typeof(Wall)).ToElementIds().ToList();
            List<RoomBoundingEntity> frames = doc.GetUnitTypeCurves(null, rooms);
            ElectricLine.GetCloseCurves(ref frames, out StringBuilder error);
            Assert.Equal("", error.ToString());
            Assert.Equal(rooms.Select(r => r.Id), frames.Select(f => f.RoomId));
            return frames.Select(f => f.WallAndCurves.Select(p => walls.IndexOf(p.Key) + "=" + Ends(p.Value)).ToArray()).ToArray();
        }

        [Fact]
        public void EachRoomKeepsItsStretchOfTheApartmentsInnerFrameAndAlonePassesForItsOwnClosedFrame()
        {
            Document doc = Open();
            List<Room> rooms = Apartment(doc);

            // The walls between the rooms drop out; the faces of the outer walls are cut where they cross and meet.
            string[][] apartment = Frames(doc, rooms);
            Assert.Equal(new[] { "0=4000,100-100,100", "5=4000,5900-100,5900", "6=100,100-100,5900" }, apartment[0]);
            Assert.Equal(new[] { "1=4000,100-7900,100", "2=7900,3000-7900,100" }, apartment[1]);
            Assert.Equal(new[] { "3=7900,3000-7900,5900", "4=4000,5900-7900,5900" }, apartment[2]);

            // 卧室 alone: its four faces, each under its own wall, close at the corners.
            string[][] bedroom = Frames(doc, new List<Room> { rooms[1] });
            Assert.Equal(new[] { "1=7900,100-4050,100", "2=7900,100-7900,2950", "9=7900,2950-4050,2950", "7=4050,100-4050,2950" }, bedroom[0]);
        }

        /// <summary>A room's wall lines, under made-up wall ids.</summary>
        private static RoomBoundingEntity Frame(int room, params Curve[] lines) => new RoomBoundingEntity { RoomId = new ElementId(room),
            WallAndCurves = Enumerable.Range(0, lines.Length).ToDictionary(k => new ElementId(room * 10 + k), k => lines[k]) };

        [Fact]
        public void ALineWithinATenthOfAFootOfAParallelOneSnapsOntoItsLineAndItsNeighboursFollow()
        {
            // 客厅's south face lies 20 mm below 卧室's: it snaps onto 卧室's line, and 客厅's west face follows it.
            var rooms = new List<RoomBoundingEntity> { Frame(1, Line(4000, 0, 0, 0), Line(0, 0, 0, 3000), Line(0, 3000, 4000, 3000)),
                Frame(2, Line(4000, 20, 8000, 20), Line(8000, 20, 8000, 3000), Line(8000, 3000, 4000, 3000)) };
            ElectricLine.GetCloseCurves(ref rooms, out StringBuilder error);
            Assert.Equal("", error.ToString());
            Assert.Equal(new[] { "4000,20-0,20", "0,20-0,3000", "0,3000-4000,3000" }, rooms[0].WallAndCurves.Values.Select(Ends));
            Assert.Equal(new[] { "4000,20-8000,20", "8000,20-8000,3000", "8000,3000-4000,3000" }, rooms[1].WallAndCurves.Values.Select(Ends));
        }

        [Fact]
        public void AnOpenSlantingLineIsNotLengthenedAndTheOpenCornerAfterItIsStillClosed()
        {
            // A 4 m × 3 m frame whose south and west sides stop short of their corner, and a slanting line from the north-east
            // corner with an open end: the two sides are lengthened and cut where they cross, the line still open goes.
            var rooms = new List<RoomBoundingEntity> { Frame(1, Line(4000, 3000, 3500, 2500), Line(200, 0, 4000, 0), Line(4000, 0, 4000, 3000),
                Line(4000, 3000, 0, 3000), Line(0, 3000, 0, 100)) };
            ElectricLine.GetCloseCurves(ref rooms, out StringBuilder error);
            Assert.Equal("", error.ToString());
            Assert.Equal(new[] { "4000,0-0,0", "4000,0-4000,3000", "4000,3000-0,3000", "0,3000-0,0" }, rooms[0].WallAndCurves.Values.Select(Ends));
        }

        [Fact]
        public void TheCleanUpMergesPiecesDropsCopiesAndStraysAndKeepsTheClosedOutline()
        {
            // A 4 m × 3 m outline with its south side in two pieces, a copy of the north side and a stray line apart.
            var outline = new List<Curve> { Line(0, 0, 2500, 0), Line(2500, 0, 4000, 0), Line(4000, 0, 4000, 3000), Line(4000, 3000, 0, 3000),
                Line(4000, 3000, 0, 3000), Line(0, 3000, 0, 0), Line(5000, 5000, 6000, 5000) };
            Assert.Equal(new[] { "4000,0-4000,3000", "4000,3000-0,3000", "0,3000-0,0", "0,0-4000,0" }, outline.GetCloseCurves().Select(Ends));

            // Collinear lines that touch are joined, one covering the same span is dropped; others stay.
            var lines = new List<Curve> { Line(0, 0, 2000, 0), Line(2000, 0, 5000, 0), Line(5000, 0, 0, 0), Line(0, 1000, 3000, 1000),
                Line(3000, 1000, 3000, 3000) };
            lines.HandleCurves(out StringBuilder error);
            Assert.Equal(new[] { "0,1000-3000,1000", "3000,1000-3000,3000", "0,0-5000,0" }, lines.Select(Ends));

            // Rounding cuts the ends to 3 decimals of a foot, at Z = 0.
            Curve rounded = new List<Curve> { Autodesk.Revit.DB.Line.CreateBound(new XYZ(1.23456, 2.34567, 5), new XYZ(3.0004, 2.34567, 5)) }.LinePrecision().Single();
            Assert.True(rounded.GetEndPoint(0).IsAlmostEqualTo(new XYZ(1.234, 2.345, 0), 1e-12) && rounded.GetEndPoint(1).IsAlmostEqualTo(new XYZ(3.0, 2.345, 0), 1e-12));
        }

        [Fact]
        public void GapsAreFoundOpenCornersClosedAndLinesNearAWallMovedAway()
        {
            // The stretches of a 10 m line not covered by a parallel line's shadow, either way round.
            Assert.Equal(new[] { "7000,0-10000,0", "3000,0-0,0" }, ElectricLine.GetNoOverlap(Line(0, 0, 10000, 0), Line(7000, 500, 3000, 500), out _).Select(Ends));
            Assert.Equal(new[] { "3000,0-10000,0" }, ElectricLine.GetNoOverlap(Line(-1000, 0, 10000, 0), Line(-1000, 500, 3000, 500), out _).Select(Ends));

            // Neighbours in order meet at the crossing of their lines: a gap is closed, an overrun cut back.
            var chain = new List<Line> { Line(0, 0, 3900, 0), Line(4000, 100, 4000, 3000), Line(4100, 3000, 0, 3000) };
            ElectricLine.HandLineRemainsConnected(ref chain);
            Assert.Equal(new[] { "0,0-4000,0", "4000,0-4000,3000", "4000,3000-0,3000" }, chain.Select(Ends));

            // Lengthened 1 ft at the start, at both ends; a slanting line is not.
            Assert.Equal("-305,0-1000,0", Ends(ElectricLine.ExtendLine(Line(0, 0, 1000, 0), 1)));
            Assert.Equal("0,-305-0,1305", Ends(ElectricLine.ExtendLine(Line(0, 0, 0, 1000), 3)));
            Assert.Null(ElectricLine.ExtendLine(Line(0, 0, 1000, 1000), 3));

            // A route 100 mm off a wall line moves 300 mm further off, its neighbour following.
            List<Curve> moved = ElectricLine.AvoidWall(new List<Curve> { Line(500, 100, 3500, 100), Line(3500, 100, 3500, 2500) },
                new List<Curve> { Line(0, 0, 4000, 0), Line(4000, 0, 4000, 3000) }, 300 * Mm);
            Assert.Equal(new[] { "500,400-3500,400", "3500,400-3500,2500" }, moved.Select(Ends));
        }

        [Fact]
        public void ALineCloserThanTheMoveLengthToAParallelOneMovesOntoItsLineAndItsNeighboursFollow()
        {
            // The south side steps up 20 mm halfway; its west piece moves onto the east piece's line, the step goes.
            var outline = new List<Curve> { Line(0, 0, 2000, 0), Line(2000, 0, 2000, 20), Line(2000, 20, 4000, 20), Line(4000, 20, 4000, 3000),
                Line(4000, 3000, 0, 3000), Line(0, 3000, 0, 0) };
            Assert.Equal(new[] { "0,20-2000,20", "2000,20-4000,20", "4000,20-4000,3000", "4000,3000-0,3000", "0,3000-0,20" },
                outline.MoveLineDisNearLine(30 * Mm).Select(Ends));
        }

        [Fact]
        public void ARectangleIsKnownAndAnOutlineWithALineCloseInsideFailsTheAudit()
        {
            var rectangle = new List<Curve> { Line(0, 0, 4000, 0), Line(4000, 0, 4000, 3000), Line(4000, 3000, 0, 3000), Line(0, 3000, 0, 0) };
            Assert.True(rectangle.IsRertangul());
            Assert.False(new List<Curve> { Line(0, 0, 4000, 0), Line(4000, 0, 4000, 3000), Line(4000, 3000, 0, 3000), Line(0, 3000, 1000, 0) }.IsRertangul());

            // A line 200 mm inside the south side and alongside it: too close to move the outline inwards (250 mm), unless
            // the lines are to be expanded; 400 mm away it passes.
            List<Curve> close = rectangle.Concat(new[] { Line(1000, 200, 3000, 200) }).ToList();
            Assert.False(close.AuditLineIfDeviation(false, out StringBuilder message));
            Assert.Equal("线不满足内扩条件，请检查模型的墙是否有问题。", message.ToString().Trim());
            Assert.True(close.AuditLineIfDeviation(true, out _));
            Assert.True(rectangle.Concat(new[] { Line(1000, 400, 3000, 400) }).ToList().AuditLineIfDeviation(false, out _));
        }
    }
}
