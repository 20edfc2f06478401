using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json.Linq;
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

        private static string Evacuation([CallerFilePath] string thisFile = "") =>
            File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "..", "example", "evacuation.json"));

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

        [Fact]
        public void ALegAlongTheCorridorThatMeetsNoDoorIsMovedOntoTheCorridorCentre()
        {
            // The east staircase's wall moved to x = 15000: the routes stop in the corridor's last grid cell (centre
            // 14800) before its door at (15000, 6300), on a leg that passes no door.
            JObject model = JObject.Parse(Evacuation());
            model["walls"][7]["start"] = new JArray(15000, 5200);
            model["walls"][7]["end"] = new JArray(15000, 7000);
            model["doors"][1]["point"] = new JArray(15000, 6300);
            Document doc = TestModel.Open(model.ToString()).Document;

            List<List<AstirsLine>> routes = SafePath.GetPath(doc, (ViewPlan)doc.ActiveView, (List<Room>)null, SearchType.LeastInflection);

            // Walls 5300 and 6900 on either side: the leg runs at 6100, half way (the grid put it at 6400).
            AssertRoute(routes[1], At(8700, 7000), At(8700, 6100), At(14800, 6100));
            AssertRoute(routes[2], At(13500, 7000), At(13500, 6100), At(14800, 6100));
            // The west routes still run through the doors.
            AssertRoute(routes[0], At(4500, 7000), At(4500, 6300), At(1700, 6300), At(1700, 5200));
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
            Assert.True(route.First().Start.DistanceTo(At(1500, 1500, 0)) < 400 * Mm && route.Last().End.DistanceTo(At(4500, 1500, 0)) < 400 * Mm);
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

            // A point 150 mm out from the square's east side (in its wall, say): the route keeps to the square and ends in
            // one of the cells inside nearest to it (centres at x = 5250; those beyond the side's cells are nearer, but
            // outside).
            List<AstirsLine> toSide = SafePath.GetPath(doc, plan, At(4500, 1500, 0), At(6150, 1600, 0), bounds, 500);
            Assert.Equal(5250 * Mm, toSide.Last().End.X, 6);

            // Toward an existing route (x = 4500): the search stops at the first cell beside it and gives the point
            // of the route it joins.
            List<AstirsLine> toRoute = SafePath.GetPath(doc, At(1500, 1500, 0), new List<Curve> { Line.CreateBound(At(4500, 500, 0), At(4500, 5500, 0)) },
                map, out XYZ joined, 500);
            Assert.True(toRoute.Last().End.IsAlmostEqualTo(At(4250, 4750, 0), 1e-6));
            Assert.True(joined.IsAlmostEqualTo(At(4500, 4750, 0), 1e-6));
        }
    }
}
