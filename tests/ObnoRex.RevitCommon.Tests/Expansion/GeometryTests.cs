using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Expansion
{
    /// <summary>X1–X4: the extension methods on points, lines, arcs and closed outlines.</summary>
    public class GeometryTests
    {
        private static XYZ P(double x, double y, double z = 0) => new XYZ(x, y, z);

        private static List<Curve> Polygon(double z, params double[] xy)
        {
            var curves = new List<Curve>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                int j = (i + 2) % xy.Length;
                curves.Add(Line.CreateBound(P(xy[i], xy[i + 1], z), P(xy[j], xy[j + 1], z)));
            }
            return curves;
        }

        [Fact]
        public void PointsAndVectors()
        {
            Assert.True(P(1, 1, 0).IsVertical(P(-2, 2, 0)));
            Assert.False(P(1, 1, 0).IsVertical(P(1, 0, 0)));
            Assert.True(P(1, 2, 3).IsEqual(P(1.0004, 2, 3)));
            Assert.Equal(0, P(1, 2, 3).UniteZ().Z);

            XYZ parsed = P(1.5, -2.25, 10).ToString().StringToXYZ();
            Assert.True(parsed.IsAlmostEqualTo(P(1.5, -2.25, 10)));
            Assert.True(P(1, 0, 0).GetRoteOration(Math.PI / 2).IsAlmostEqualTo(P(0, -1, 0), 1e-9));
            Assert.True(P(1, 0, 0).GetRoteOration(Math.PI / 2, true).IsAlmostEqualTo(P(0, 1, 0), 1e-9));
            Assert.Equal(2, new List<XYZ> { P(0, 0), P(0.0001, 0), P(5, 5) }.Deduplication().Count);
        }

        [Fact]
        public void PointOnCurveAndInOutline()
        {
            // An L-shaped room outline on a level at 3 m.
            double z = 3000.0.MmToFoot();
            List<Curve> room = Polygon(z, 0, 0, 20, 0, 20, 10, 10, 10, 10, 20, 0, 20);

            Assert.True(P(5, 15, z).IsInPolygon(room));
            Assert.False(P(15, 15, z).IsInPolygon(room));
            Assert.False(P(20, 5, z).IsInPolygon(room));
            Assert.True(P(20, 5, z).IsInPolygon(room, true));
            Assert.True(P(5, 0, z).IsInLine(room[0]));
            Assert.True(P(2, -1).IsInLine(P(2, 1).CreateRound(2)));
            Assert.False(P(2, -1.4).IsInLine(P(2, 1).CreateRound(2)));

            Line wall = Line.CreateBound(P(0, 0), P(10, 0));
            Assert.True(P(4, 3).GetProject(wall).IsAlmostEqualTo(P(4, 0)));
            Assert.True(JtXYZ.GetFootOfPerpendicular(P(4, 3), wall).IsAlmostEqualTo(P(4, 0)));
            Assert.True(P(4, 3).GetMirrorPoint(wall).IsAlmostEqualTo(P(4, -3)));
        }

        [Fact]
        public void RelatingLines()
        {
            Line a = Line.CreateBound(P(0, 0), P(10, 0));
            Line b = Line.CreateBound(P(10, 0), P(10, 5));
            Assert.Equal(270, a.GetAngle(b), 6);
            Assert.Equal(90, a.GetAngle(Line.CreateBound(P(10, 0), P(10, -5))), 6);
            // A section turned by 45° faces none of the four sides.
            var turned = new ViewSection { ViewDirection = P(1, 1).Normalize(), UpDirection = XYZ.BasisZ, RightDirection = P(-1, 1).Normalize() };
            Assert.Equal(-1, a.GetAngle(b, false, turned));
            Assert.True(a.IsVertical(b));
            Assert.True(a.IsParallel(Line.CreateBound(P(0, 3), P(4, 3))));
            Assert.True(a.IsCollinear(Line.CreateBound(P(12, 0), P(20, 0))));
            Assert.Equal(3, a.GetDistance(Line.CreateBound(P(0, 3), P(4, 3))), 6);
            // Equal parallel lines: the two diagonals are equally far.
            List<XYZ> far = JtCurve.GetFarPoint(a, Line.CreateBound(P(0, 3), P(10, 3)));
            Assert.True(far[0].IsAlmostEqualTo(P(10, 0)) && far[1].IsAlmostEqualTo(P(0, 3)));

            Line crossing = Line.CreateBound(P(5, -5), P(5, 5));
            Assert.True(JtCurve.GetInsterPoint(a, crossing).Single().IsAlmostEqualTo(P(5, 0)));
            Assert.True(JtCurve.GetInsterPoint(a, b).Single().IsAlmostEqualTo(P(10, 0)));
            Assert.Null(JtCurve.GetInsterPoint(a, Line.CreateBound(P(0, 3), P(4, 3))));
            Assert.Null(JtCurve.GetInsterPoint(a, Line.CreateBound(P(2, 0), P(8, 0))));
            Assert.True(a.GetOverlappingLine(Line.CreateBound(P(5, 0), P(15, 0))).Length.IsEquals(5));

            List<Line> pieces = a.SplitLine(new List<XYZ> { P(4, 0) });
            Assert.Equal(new[] { 4.0, 6.0 }, pieces.Select(l => Math.Round(l.Length, 6)).OrderBy(l => l));
            Assert.Equal(14, a.Extend(2).Length, 6);

            Arc circle = P(0, 0).CreateRound(5);
            List<XYZ> hits = JtCurve.GetInsterPoint(circle, Line.CreateBound(P(-10, 0), P(10, 0)));
            Assert.Equal(2, hits.Count);
            Assert.All(hits, h => Assert.Equal(5, h.GetLength(), 6));

            // A quarter arc's mid-point; the circle cut at 30°, 150° and 270° into arcs of 120°; a half circle across 0°
            // cut at 30° into 120° and 60°.
            XYZ At(double degrees) => P(5 * Math.Cos(degrees * Math.PI / 180), 5 * Math.Sin(degrees * Math.PI / 180));
            Assert.True(JtArc.GetMidPoint(P(5, 0), P(0, 5), P(0, 0), XYZ.BasisZ).IsAlmostEqualTo(At(45), 1e-9));
            Assert.All(circle.SplitRound(new List<XYZ> { At(30), At(150), At(270) }), a => Assert.Equal(10.472, a.Length, 3));
            Assert.Equal(new[] { 10.472, 5.236 }, Arc.Create(At(270), At(90), At(0)).SplitArc(new List<XYZ> { At(30) }).Select(a => Math.Round(a.Length, 3)));
        }

        [Fact]
        public void ClosedOutlines()
        {
            // A 10 x 10 room whose north side is a half-circle bulging out, given shuffled and
            // with two sides reversed.
            Arc north = Arc.Create(P(10, 10), P(0, 10), P(5, 15));
            var outline = new List<Curve>
            {
                Line.CreateBound(P(10, 0), P(0, 0)),
                north,
                Line.CreateBound(P(0, 0), P(0, 10)),
                Line.CreateBound(P(10, 10), P(10, 0)),
            };

            Assert.True(outline.LineGroupSorting());
            Assert.Equal(4, outline.Count);
            Assert.Contains(outline, c => c is Arc);
            for (int i = 0; i < outline.Count; i++)
            {
                XYZ end = outline[i].GetEndPoint(1);
                XYZ next = outline[(i + 1) % outline.Count].GetEndPoint(0);
                Assert.True(end.IsAlmostEqualTo(next, 1e-6));
            }

            List<Curve> square = Polygon(0, 0, 0, 10, 0, 10, 10, 0, 10);
            Assert.Equal(100, square.GetCalculateArea(), 6);
            List<Curve> inner = square.OffsetCurves(1, InOutType.Inside);
            Assert.Equal(64, inner.GetCalculateArea(), 6);
            // The same square with its south side in two collinear pieces.
            Assert.Equal(64, Polygon(0, 0, 0, 5, 0, 10, 0, 10, 10, 0, 10).OffsetCurves(1, InOutType.Inside).GetCalculateArea(), 6);

            var sides = new List<Line>
            {
                Line.CreateBound(P(5, 0), P(10, 0)),
                Line.CreateBound(P(10, 0), P(10, 10)),
                Line.CreateBound(P(0, 0), P(5, 0)),
                Line.CreateBound(P(10, 10), P(0, 10)),
                Line.CreateBound(P(0, 10), P(0, 0)),
            };
            Assert.True(JtLine.Merge(ref sides));
            Assert.Equal(4, sides.Count);
            Assert.Contains(sides, l => l.Length.IsEquals(10) && l.Direction.IsAlmostEqualTo(XYZ.BasisX));
        }

        [Fact]
        public void UnitsMathsStringsEnums()
        {
            Assert.Equal(1, 304.8.MmToFoot(), 9);
            Assert.Equal(1000, 1.0.MToFoot().FootToMm(), 6);
            Assert.Equal(10.7639104, 1.0.SquareMeterToSquareFeet(), 6);
            Assert.Equal(90, (Math.PI / 2).RadianToAngle(), 9);
            Assert.Equal(2, JtUnitConversion.CovertFromAPI(DisplayUnitType.DUT_METERS, 2.0.MToFoot()), 9);
            Assert.True((Math.PI / 2).IsRightAngle());
            Assert.True(2.0.IsInteger());
            Assert.Equal(12, JtMath.GetPolygonArea(new List<XYZ> { P(0, 0), P(4, 0), P(4, 3), P(0, 3) }), 9);
            Assert.Equal("Wall", FilterType.WallFilter.GetDescription());
            Assert.True(new List<string> { "客厅", "卧室" }.IsContains("卧室"));
            Assert.Equal(new[] { true, false }, new[] { "12345", "-" }.Select(RevitExtMethod.IsNumeric));
        }
    }
}
