using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Evacuation
{
    /// <summary>
    /// F6 on example/evacuation.json (2F at 3000 mm): the corridor 走廊 (3.4..14.8 m × 5.2..7.0 m between wall
    /// centres, clear 5300..6900) between the front room 前室 (0..3.4 m, door at (3400, 6300)), with its staircase
    /// 楼梯间 south of it behind the door at (1700, 5200), and the east staircase behind the door at (14800, 6300);
    /// the staircase doors carry 安全出口 = 是. Three flats north of the corridor have doors at x = 4500, 8700, 13500
    /// on y = 7000, two south of it at x = 6300 and 12300 on y = 5200; the flat doors carry 疏散门 = 是 except the one
    /// at 12300 (否).
    /// </summary>
    public class SafePathTests
    {
        private const double Mm = 1 / 304.8;

        private static XYZ At(double x, double y, double z = 3000) => new XYZ(x * Mm, y * Mm, z * Mm);

        /// <summary>The route runs through the points given, one leg from each to the next (a leg either way round).</summary>
        private static void AssertRoute(List<AstirsLine> route, params XYZ[] points)
        {
            Assert.Equal(points.Length - 1, route.Count);
            for (int i = 0; i < route.Count; i++)
            {
                XYZ a = route[i].Start, b = route[i].End;
                bool forward = a.IsAlmostEqualTo(points[i], 1e-6) && b.IsAlmostEqualTo(points[i + 1], 1e-6);
                bool back = b.IsAlmostEqualTo(points[i], 1e-6) && a.IsAlmostEqualTo(points[i + 1], 1e-6);
                Assert.True(forward || back, "leg " + i + " runs " + a + " - " + b);
            }
        }

        [Fact]
        public void EachFlatDoorGetsItsRouteThroughTheDoorCentresIntoTheNearerStaircase()
        {
            Document doc = TestModel.OpenExample("evacuation.json").Document;

            List<List<AstirsLine>> routes = SafePath.GetPath(doc, (ViewPlan)doc.ActiveView, (List<Room>)null, SearchType.LeastInflection);

            // One route per evacuation door in door order; the door with 疏散门 = 否 has none. Each leg through a door is
            // moved onto the door's centre, and the legs are trimmed to meet. The west way runs through the front room.
            Assert.Equal(4, routes.Count);
            AssertRoute(routes[0], At(4500, 7000), At(4500, 6300), At(1700, 6300), At(1700, 5200));
            AssertRoute(routes[1], At(8700, 7000), At(8700, 6300), At(14800, 6300));
            AssertRoute(routes[2], At(13500, 7000), At(13500, 6300), At(14800, 6300));
            AssertRoute(routes[3], At(6300, 5200), At(6300, 6300), At(1700, 6300), At(1700, 5200));
        }

        /// <summary>
        /// 3F at 6000 mm: the corridor 走廊 (y 4000..6400 between wall centres) with a staircase 楼梯间 south of each end
        /// behind the doors at (1500, 4000) and (11500, 4000), flat doors at (2500, 6400), (9500, 6400) and (5500, 4000);
        /// all 1000 mm wide, none on the 600 mm grid.
        /// </summary>
        private const string OffTheGrid = @"{ levels: [ { name: '3F', elevation: 6000 } ], views: [ { name: '3F 建筑建模', level: '3F' } ],
  walls: [ { start: [0, 0], end: [13000, 0], level: '3F' }, { start: [13000, 0], end: [13000, 10000], level: '3F' },
    { start: [13000, 10000], end: [0, 10000], level: '3F' }, { start: [0, 10000], end: [0, 0], level: '3F' },
    { start: [0, 4000], end: [13000, 4000], level: '3F' }, { start: [0, 6400], end: [13000, 6400], level: '3F' },
    { start: [3000, 0], end: [3000, 4000], level: '3F' }, { start: [10000, 0], end: [10000, 4000], level: '3F' },
    { start: [6500, 6400], end: [6500, 10000], level: '3F' } ],
  rooms: [ { name: '走廊', level: '3F', point: [6500, 5200] }, { name: '楼梯间', level: '3F', point: [1500, 2000] },
    { name: '楼梯间', level: '3F', point: [11500, 2000] }, { name: '住宅', level: '3F', point: [3000, 8000] },
    { name: '住宅', level: '3F', point: [10000, 8000] }, { name: '住宅', level: '3F', point: [6500, 2000] } ],
  doors: [ { family: '防火门', type: 'FM1021', wall: 4, point: [1500, 4000], width: 1000, parameters: { 安全出口: '是', 疏散门: null } },
    { family: '防火门', type: 'FM1021', wall: 4, point: [11500, 4000], width: 1000, parameters: { 安全出口: '是', 疏散门: null } },
    { family: '入户门', type: 'M1021', wall: 5, point: [2500, 6400], width: 1000, parameters: { 安全出口: null, 疏散门: '是' } },
    { family: '入户门', type: 'M1021', wall: 5, point: [9500, 6400], width: 1000, parameters: { 安全出口: null, 疏散门: '是' } },
    { family: '入户门', type: 'M1021', wall: 4, point: [5500, 4000], width: 1000, parameters: { 安全出口: null, 疏散门: '是' } } ] }";

        [Fact]
        public void DoorsOffTheGridGetRoutesFromDoorToDoorWithTheLegAlongTheCorridorOnItsCentre()
        {
            Document doc = TestModel.Open(OffTheGrid).Document;

            List<List<AstirsLine>> routes = SafePath.GetPath(doc, (ViewPlan)doc.ActiveView, (List<Room>)null, SearchType.LeastInflection);

            // Each route begins at its flat door and ends at the staircase door, its legs through the doors on their
            // centres, and the leg along the corridor, which meets no door, on the corridor's centre line (y 5200).
            AssertRoute(routes[0], At(2500, 6400, 6000), At(2500, 5200, 6000), At(1500, 5200, 6000), At(1500, 4000, 6000));
            AssertRoute(routes[1], At(9500, 6400, 6000), At(9500, 5200, 6000), At(11500, 5200, 6000), At(11500, 4000, 6000));
            AssertRoute(routes[2], At(5500, 4000, 6000), At(5500, 5200, 6000), At(1500, 5200, 6000), At(1500, 4000, 6000));
        }

        [Fact]
        public void AGridRouteStaysInItsAreaAndGoesRoundAWallAndARestrictedMapLeavesTheOriginalUntouched()
        {
            Document doc = TestModel.OpenExample("evacuation.json").Document;
            var plan = (ViewPlan)doc.ActiveView;
            // A 6 m square with a wall from the bottom edge up to (3000, 4000); 500 mm cells.
            var bounds = new List<Curve>
            {
                Line.CreateBound(At(0, 0, 0), At(6000, 0, 0)), Line.CreateBound(At(6000, 0, 0), At(6000, 6000, 0)),
                Line.CreateBound(At(6000, 6000, 0), At(0, 6000, 0)), Line.CreateBound(At(0, 6000, 0), At(0, 0, 0)),
                Line.CreateBound(At(3000, 0, 0), At(3000, 4000, 0)),
            };
            MapDataInfo map = SafePath.GetMapData(doc, plan, bounds, 500);
            int walkable = map.PointGroups.Count(x => x.IsWalk);

            List<AstirsLine> route = SafePath.GetPath(doc, At(1500, 1500, 0), At(4500, 1500, 0), map, 500);
            Assert.True(route.First().Start.IsAlmostEqualTo(At(1500, 1500, 0), 1e-6) && route.Last().End.IsAlmostEqualTo(At(4500, 1500, 0), 1e-6));
            // It crosses x = 3000 only above the wall's end, in the first row of cells clear of it.
            AstirsLine crossing = route.Single(l => (l.Start.X - 3000 * Mm) * (l.End.X - 3000 * Mm) < 0);
            Assert.Equal(4750 * Mm, crossing.Start.Y, 6);
            Assert.Equal(4750 * Mm, crossing.End.Y, 6);

            // Kept to the lower half, the way round is cut: no route. The map passed in keeps its cells.
            var lowerHalf = new List<Curve>
            {
                Line.CreateBound(At(0, 0, 0), At(6000, 0, 0)), Line.CreateBound(At(6000, 0, 0), At(6000, 3000, 0)),
                Line.CreateBound(At(6000, 3000, 0), At(0, 3000, 0)), Line.CreateBound(At(0, 3000, 0), At(0, 0, 0)),
            };
            MapDataInfo lower = SafePath.SetMapData(map, lowerHalf);
            Assert.Empty(SafePath.GetPath(doc, At(1500, 1500, 0), At(4500, 1500, 0), lower, 500));
            Assert.Equal(walkable, map.PointGroups.Count(x => x.IsWalk));
            Assert.Equal(route.Count, SafePath.GetPath(doc, At(1500, 1500, 0), At(4500, 1500, 0), map, 500).Count);

            // A point 150 mm out from the square's east side (in its wall, say): the route runs in the square on the row
            // of its start (moved onto it within its cells) out to the point's line, and square to it onto the point.
            List<AstirsLine> toSide = SafePath.GetPath(doc, plan, At(4500, 1500, 0), At(6150, 1600, 0), bounds, 500);
            AssertRoute(toSide, At(4500, 1500, 0), At(6150, 1500, 0), At(6150, 1600, 0));

            // Toward an existing route (x = 4500): the search stops at the first cell beside it and the route ends at
            // the point of the route it joins.
            List<AstirsLine> toRoute = SafePath.GetPath(doc, At(1500, 1500, 0), new List<Curve> { Line.CreateBound(At(4500, 500, 0), At(4500, 5500, 0)) },
                map, out XYZ joined, 500);
            Assert.True(joined.IsAlmostEqualTo(At(4500, 4750, 0), 1e-6));
            AssertRoute(toRoute, At(1500, 1500, 0), At(1500, 4750, 0), joined);
        }
    }
}
