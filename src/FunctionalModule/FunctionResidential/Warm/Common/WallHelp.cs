/*
 * Wall geometry helpers for Revit: picking which broad face of a wall looks toward a room point,
 * finding a face's lowest non-vertical edge, and measuring between two walls. GetInteriorWall
 * reads the wall's solid, ranks its planar faces by area, and compares the horizontal distance
 * from the room point to a non-vertical line on each of the two largest faces. ZMinEdge works on
 * any planar face, such as one returned by GetInteriorWall. GetLengthByWallAndWall projects one
 * wall's curve start onto the other wall's curve and can subtract both half widths. The methods
 * share no state.
 */
using Autodesk.Revit.DB;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class WallHelp
    {
        /// <summary>
        /// Returns whichever of the wall's two largest planar faces is nearer the room point;
        /// null when the first geometry object is not a solid with faces.
        /// </summary>
        public static PlanarFace GetInteriorWall(Wall wall, XYZ roomPoint)
        {
            PlanarFace planarFace = null;
            var geoElement = wall.get_Geometry(new Options() { ComputeReferences = true });
            // The break at the end of this loop means only the first geometry object is examined;
            // if it is not a solid, the result stays null.
            foreach (var geom in geoElement)
            {
                if (geom is Solid)//实体
                {
                    var solid = geom as Solid;
                    if (solid.Faces != null && solid.Faces.Size > 0)
                    {
                        var faceLst = new System.Collections.Generic.List<PlanarFace>();
                        foreach (var face in solid.Faces)
                        {
                            if (face is PlanarFace) faceLst.Add(face as PlanarFace);
                        }

                        //面积从大到小排序
                        var faceLstDesc = faceLst.OrderByDescending(x=>x.Area).ToList();

                        //墙面积最大的两个面
                        var face1 = faceLstDesc[0];
                        // The two largest faces are taken as the wall's two sides; indexing [1]
                        // needs at least two planar faces.
                        var face2 = faceLstDesc[1];

                        //取得两个面的垂直边
                        Edge edge1 = null;
                        Edge edge2 = null;
                        // Keeps a line edge that is not within 0.01 of ±Z. The break leaves only
                        // the inner loop, so a later edge loop holding such an edge replaces one
                        // found earlier.
                        foreach (var edgeArray in face1.EdgeLoops)
                        {
                            foreach (Edge edgeLine in edgeArray)
                            {
                                var line = edgeLine.AsCurve() as Line;
                                if (line != null)
                                {
                                    //不包含z轴方向
                                    if (!line.Direction.IsAlmostEqualTo(XYZ.BasisZ, 0.01) && !line.Direction.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                                    {
                                        edge1 = edgeLine;
                                        break;
                                    }
                                }
                            }
                        }
                        foreach (var edgeArray in face2.EdgeLoops)
                        {
                            foreach (Edge edgeLine in edgeArray)
                            {
                                var line = edgeLine.AsCurve() as Line;
                                if (line != null)
                                {
                                    //不包含z轴方向
                                    if (!line.Direction.IsAlmostEqualTo(XYZ.BasisZ, 0.01) && !line.Direction.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                                    {
                                        edge2 = edgeLine;
                                        break;
                                    }
                                }
                            }
                        }

                        //垂直边曲线
                        var curve1 = edge1.AsCurve().Clone();
                        // Unbounding the cloned line makes Project return the foot of the
                        // perpendicular on the infinite line rather than a point limited to the
                        // edge's ends, and the face's own edge is left untouched.
                        curve1.MakeUnbound();
                        var curve2 = edge2.AsCurve().Clone();
                        curve2.MakeUnbound();

                        //距离最近的垂直边
                        var point1 = curve1.Project(roomPoint).XYZPoint;
                        // Giving the room point the projected point's Z leaves only the horizontal
                        // gap, so the room point's height does not sway the choice.
                        var nearPoint1 = new XYZ(roomPoint.X, roomPoint.Y, point1.Z);

                        var point2 = curve2.Project(roomPoint).XYZPoint;
                        var nearPoint2 = new XYZ(roomPoint.X, roomPoint.Y, point2.Z);

                        // Example: side lines at y = 0 and y = 0.2 with the room point at y = 3
                        // give distances 3 and 2.8, so face2 wins; an exact tie keeps face1.
                        if (point1.DistanceTo(nearPoint1) <= point2.DistanceTo(nearPoint2))
                        {
                            planarFace = face1;
                        }
                        else
                        {
                            planarFace = face2;
                        }
                    }
                }
                break;
            }

            return planarFace;
        }

        /// <summary>
        /// 获取最低端边线
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static Edge ZMinEdge(PlanarFace face)
        {
            Edge edgeOut = null;
            // Starting at double.MaxValue makes the first qualifying edge always taken; the strict
            // < keeps the earliest edge on ties.
            var zValue = double.MaxValue;
            foreach (var edgeArray in face.EdgeLoops)
            {
                foreach (Edge edgeLine in edgeArray)
                {
                    var line = edgeLine.AsCurve() as Line;
                    if (line != null)
                    {
                        // Uses a looser 0.1 tolerance than GetInteriorWall when skipping
                        // near-vertical edges, then ranks the rest by the Z of their midpoint at
                        // normalized parameter 0.5.
                        if (!line.Direction.IsAlmostEqualTo(XYZ.BasisZ, 0.1) && !line.Direction.IsAlmostEqualTo(-XYZ.BasisZ, 0.1))
                        {
                            var midPoint = line.Evaluate(0.5, true);
                            if (midPoint.Z < zValue)
                            {
                                zValue = midPoint.Z;
                                edgeOut = edgeLine;
                            }
                        }
                    }
                }
            }

            // Null when the face has no non-vertical line edge, for example one bounded only by
            // arcs.
            return edgeOut;
        }

        /// <summary>
        /// 墙距离墙长度
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="wall2"></param>
        /// <param name="isRemoveWallWidth"></param>
        /// <param name="unitZ"></param>
        /// <returns></returns>
        public static double GetLengthByWallAndWall(this Wall wall, Wall wall2, bool isRemoveWallWidth = false, bool unitZ = true)
        {
            double length = 0;

            var curveWall1 = wall.GetClone(false);
            // Distance is measured from the start point of the first wall's curve to its
            // projection on the second wall's curve.
            var wallPoint = curveWall1.GetEndPoint(0);
            var curveWall2 = wall2.GetClone(true);
            var nearWallPoint = curveWall2.Project(wallPoint).XYZPoint;
            if (unitZ)
            {
                // With unitZ set, the projected point goes through Unite_Z with the start point's
                // Z before measuring.
                nearWallPoint = nearWallPoint.Unite_Z(wallPoint.Z);
            }

            length = nearWallPoint.DistanceTo(wallPoint);

            if (isRemoveWallWidth)
            {
                // Example: a measured 3.0 with widths 0.2 and 0.3 gives 3.0 − 0.1 − 0.15 = 2.75;
                // the result is not clamped and can go below zero.
                length -= wall.Width / 2;
                length -= wall2.Width / 2;
            }

            return length;
        }

    }
}
