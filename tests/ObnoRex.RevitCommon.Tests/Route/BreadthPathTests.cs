using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Route
{
    /// <summary>F5: the shortest path over a network of segments (feet).</summary>
    public class BreadthPathTests
    {
        private static readonly XYZ A = new XYZ(0, 0, 0), B = new XYZ(10, 0, 0), C = new XYZ(10, 10, 0), D = new XYZ(3, 5, 0);
        private static readonly XYZ E = new XYZ(20, 20, 0), G = new XYZ(25, 20, 0);

        /// <summary>A–B–C round two sides of the square, A–D–C across it (drawn either way), and E–G apart from the rest.</summary>
        private static List<Curve> Network() => new List<Curve>
        {
            Line.CreateBound(A, B), Line.CreateBound(C, B), Line.CreateBound(D, A), Line.CreateBound(D, C), Line.CreateBound(E, G),
        };

        [Fact]
        public void TheShortestWayRunsAcrossTheSquareThroughD()
        {
            List<Line> path = BreadthPath.GetNearPathByPath(Network(), A, C, out double distance);

            // A–D–C is 5.83 + 8.60 = 14.43, shorter than the 20 round A–B–C.
            Assert.Equal(2, path.Count);
            Assert.True(path[0].GetEndPoint(0).IsAlmostEqualTo(A) && path[0].GetEndPoint(1).IsAlmostEqualTo(D));
            Assert.True(path[1].GetEndPoint(0).IsAlmostEqualTo(D) && path[1].GetEndPoint(1).IsAlmostEqualTo(C));
            Assert.Equal(A.DistanceTo(D) + D.DistanceTo(C), distance, 9);
        }

        [Fact]
        public void AnEndNotJoinedToTheStartGivesNoPath()
        {
            Assert.Empty(BreadthPath.GetNearPathByPath(Network(), A, G, out double distance));
            Assert.Equal(0, distance);
            // An end that is no vertex of the network at all.
            Assert.Empty(BreadthPath.GetNearPathPointsByPath(Network(), A, new XYZ(5, 5, 0), out distance));
        }
    }
}
