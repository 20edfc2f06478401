using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle.Enity;
using Xunit;
using Split = ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle.SplitRectangle;

namespace ObnoRex.RevitCommon.Tests.Route
{
    /// <summary>
    /// F8 on an L-shaped room of 200 mm walls (6 m by 6 m, the 3 m square at the top right cut out; the south side is two
    /// walls meeting at x = 3000): inner faces 100..5900 × 100..2900 and 100..2900 × 2900..5900 (mm), reflex corner (2900, 2900).
    /// </summary>
    public class SplitRectangleTests
    {
        private const double Mm = 1 / 304.8;
        private const double SquareFeetPerSquareMetre = 1 / (0.3048 * 0.3048);

        private static XYZ At(double x, double y) => new XYZ(x * Mm, y * Mm, 0);

        private static Document LShaped(string extraWall = "") => TestModel.Open(@"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [3000, 0], ""level"": ""1F"" }, { ""start"": [3000, 0], ""end"": [6000, 0], ""level"": ""1F"" },
    { ""start"": [6000, 0], ""end"": [6000, 3000], ""level"": ""1F"" }, { ""start"": [6000, 3000], ""end"": [3000, 3000], ""level"": ""1F"" },
    { ""start"": [3000, 3000], ""end"": [3000, 6000], ""level"": ""1F"" }, { ""start"": [3000, 6000], ""end"": [0, 6000], ""level"": ""1F"" },
    { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" }" + extraWall + @" ],
  ""rooms"": [ { ""name"": ""客厅"", ""level"": ""1F"", ""point"": [1500, 4500] } ]
}").Document;

        private static bool Same(Curve curve, XYZ p, XYZ q) =>
            curve.GetEndPoint(0).IsAlmostEqualTo(p) && curve.GetEndPoint(1).IsAlmostEqualTo(q)
            || curve.GetEndPoint(0).IsAlmostEqualTo(q) && curve.GetEndPoint(1).IsAlmostEqualTo(p);

        /// <summary>The six sides of the L, each once, the split south side as one line.</summary>
        private static void AssertOutlineOfTheL(List<Curve> curves)
        {
            XYZ[] corners = { At(100, 100), At(5900, 100), At(5900, 2900), At(2900, 2900), At(2900, 5900), At(100, 5900) };
            Assert.Equal(6, curves.Count);
            for (int i = 0; i < 6; i++)
            {
                Assert.Single(curves, c => Same(c, corners[i], corners[(i + 1) % 6]));
            }
        }

        [Fact]
        public void TheLSplitsIntoItsLargestRectangleAndTheRestAtItsReflexCorner()
        {
            Room room = LShaped().GetRooms().Single();

            Dictionary<List<Curve>, XYZ> corners = Split.GetDegreeLines(room);
            Assert.True(corners.Single().Value.IsAlmostEqualTo(At(2900, 2900)));

            List<RectangleCurves> all = Split.GetAllPossibilityByRoom(room);
            Split.GetMaxCurvesAndMatchingCurves(all, out RectangleCurves max, out List<RectangleCurves> matching);

            // The extension lines from the corner cut three cells: 2.8 × 2.8, 3.0 × 2.8, 2.8 × 3.0 m². The largest
            // rectangle is two of them (5.8 × 2.8 or 2.8 × 5.8 = 16.24 m²); the third cell (8.4 m²) is what is left.
            // Areas come from side lengths rounded to 0.001 ft.
            Assert.Equal(16.24, max.area / SquareFeetPerSquareMetre, 2);
            Assert.Equal(2, max.curvesList.Count);
            RectangleCurves rest = Assert.Single(matching);
            Assert.Equal(8.4, rest.area / SquareFeetPerSquareMetre, 2);
            Assert.Empty(rest.curvesList);
            Assert.Equal(room.Area / SquareFeetPerSquareMetre, (max.area + rest.area) / SquareFeetPerSquareMetre, 2);
        }

        [Fact]
        public void TheOutlineMergesTouchingCollinearSidesAndLeavesOutAWallStandingInsideTheRoom()
        {
            // A free-standing wall from (1000, 1000) to (2000, 1000) has the room on both sides: a hole in the boundary.
            Document doc = LShaped(@", { ""start"": [1000, 1000], ""end"": [2000, 1000], ""level"": ""1F"" }");
            Room room = doc.GetRooms().Single();
            Wall inner = doc.GetElementsByClassAndCategory<Wall>(BuiltInCategory.OST_Walls).Last();
            Assert.Equal(new[] { 7, 4 }, room.GetCurve().Select(loop => loop.Count));

            // HandleCurves joins the two pieces of the south side in place, keeps the rest (the hole's sides included).
            List<Curve> boundary = room.GetCurve().SelectMany(loop => loop).ToList();
            Split.HandleCurves(boundary);
            Assert.Equal(10, boundary.Count);
            Assert.Single(boundary, c => Same(c, At(100, 100), At(5900, 100)));

            // The inner wall is the one not fit to bound; the outline without it is the L alone, and the temporary copy
            // made to find it is gone again.
            List<Wall> unfit = Split.GetNoQualifiedWall(doc, room);
            Assert.All(unfit, w => Assert.Equal(inner.Id, w.Id));
            int count = doc.Elements.Count;
            List<Curve> outline = Split.GetQualifiedRoomCurves(doc, room, unfit);
            AssertOutlineOfTheL(outline);
            Assert.Equal(count, doc.Elements.Count);

            // Drawn as detail curves in the active view.
            List<ElementId> drawn = Split.CreateDetailCurveByCurves(doc, outline);
            Assert.Equal(6, drawn.Count);
            Assert.All(drawn, id => Assert.Equal(doc.ActiveView.Id, ((DetailCurve)doc.GetElement(id)).OwnerViewId));
            AssertOutlineOfTheL(drawn.Select(id => ((DetailCurve)doc.GetElement(id)).GetCurve()).ToList());
        }

        [Fact]
        public void AnArcSideWithoutAReflexCornerCountsAsItsChord()
        {
            // example/route.json's corridor: wall faces at x = 100, y = 100 and y = 1900 (mm), closed on the east by an
            // arc separation line that meets those faces at x = 9750 - √(1250² - 900²).
            Room corridor = TestModel.OpenExample("route.json").Document.GetRooms().Single(r => r.GetName() == "走廊");
            double x = 9750 - System.Math.Sqrt(1250 * 1250 - 900 * 900);
            RectangleCurves rectangle = Assert.Single(Split.GetAllPossibilityByRoom(corridor));
            Assert.Equal(4, rectangle.curves.Count);
            Assert.Single(rectangle.curves, c => Same(c, At(x, 100), At(x, 1900)));
        }

        [Fact]
        public void ACurvedWallIsTestedAndCopiedLikeAStraightOne()
        {
            // Walls round 0..4000 × 0..3000 (mm), the north one curved through (2000, 4000), and a free-standing wall inside.
            Document doc = TestModel.Open(@"{ ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ], ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" } ],
  ""walls"": [ { ""start"": [0, 3000], ""end"": [0, 0], ""level"": ""1F"" }, { ""start"": [0, 0], ""end"": [4000, 0], ""level"": ""1F"" },
    { ""start"": [4000, 0], ""end"": [4000, 3000], ""level"": ""1F"" }, { ""start"": [1000, 1000], ""end"": [2000, 1000], ""level"": ""1F"" } ] }").Document;
            Level level = doc.Elements.OfType<Level>().Single();
            Room room;
            using (var transaction = new Transaction(doc, "curved wall"))
            {
                transaction.Start();
                Wall.Create(doc, Arc.Create(At(4000, 3000), At(0, 3000), At(2000, 4000)), level.Id, false);
                room = doc.Create.NewRoom(level, new UV(At(3000, 2000).X, At(3000, 2000).Y));
                transaction.Commit();
            }

            // Only the free-standing wall has the room on both sides; without it the outline is the three straight faces
            // and the chord of the curved one.
            List<Wall> unfit = Split.GetNoQualifiedWall(doc, room);
            Assert.NotEmpty(unfit);
            Assert.All(unfit, w => Assert.Equal(doc.GetElementsByClassAndCategory<Wall>(BuiltInCategory.OST_Walls)[3].Id, w.Id));
            List<Curve> outline = Split.GetQualifiedRoomCurves(doc, room, unfit);
            double y = 1500 + System.Math.Sqrt(2400 * 2400 - 1900 * 1900);
            Assert.Equal(4, outline.Count);
            Assert.Single(outline, c => Same(c, At(100, y), At(3900, y)));
        }
    }
}
