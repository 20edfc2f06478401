// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Builds solids from profiles.</summary>
    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// The solid swept by the planar profile (an outer loop and any holes) moved by
        /// <paramref name="extrusionDist"/> along <paramref name="extrusionDir"/>. Its faces: the bottom (the
        /// profile), the top, then one side face per profile curve.
        /// </summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (profileLoops == null || profileLoops.Count == 0)
            {
                throw new ArgumentException("The profile has no loops.", nameof(profileLoops));
            }
            if (extrusionDist <= 0)
            {
                throw new ArgumentException("The extrusion distance must be positive.", nameof(extrusionDist));
            }
            XYZ direction = extrusionDir.Normalize();
            if (direction.IsZeroLength())
            {
                throw new ArgumentException("The extrusion direction is the zero vector.", nameof(extrusionDir));
            }
            foreach (CurveLoop loop in profileLoops)
            {
                if (loop.NumberOfCurves() == 0 || loop.IsOpen())
                {
                    throw new ArgumentException("A profile loop is not closed.", nameof(profileLoops));
                }
                foreach (Curve curve in loop)
                {
                    if (!(curve is Line))
                    {
                        throw new NotImplementedException("GeometryCreationUtilities.CreateExtrusionGeometry with curved profiles");
                    }
                }
            }
            XYZ normal = ProfileNormal(profileLoops, direction);
            double along = normal.DotProduct(direction);
            if (along < 1.0e-9)
            {
                throw new ArgumentException("The extrusion direction lies in the plane of the profile.", nameof(extrusionDir));
            }
            XYZ shift = direction.Multiply(extrusionDist);

            // The outer loop (the largest) counter-clockwise about the normal, the holes clockwise.
            int outerIndex = 0;
            for (int i = 1; i < profileLoops.Count; i++)
            {
                if (Math.Abs(profileLoops[i].SignedArea(normal)) > Math.Abs(profileLoops[outerIndex].SignedArea(normal)))
                {
                    outerIndex = i;
                }
            }
            var loops = new List<List<Line>>();
            double area = 0;
            for (int i = 0; i < profileLoops.Count; i++)
            {
                double signedArea = profileLoops[i].SignedArea(normal);
                bool wantCounterclockwise = i == outerIndex;
                var lines = new List<Line>();
                foreach (Curve curve in profileLoops[i])
                {
                    lines.Add((Line)curve.Clone());
                }
                if ((signedArea > 0) != wantCounterclockwise)
                {
                    lines.Reverse();
                    for (int k = 0; k < lines.Count; k++)
                    {
                        lines[k] = (Line)lines[k].CreateReversed();
                    }
                }
                area += wantCounterclockwise ? Math.Abs(signedArea) : -Math.Abs(signedArea);
                if (i == outerIndex)
                {
                    loops.Insert(0, lines);
                }
                else
                {
                    loops.Add(lines);
                }
            }

            var edges = new List<Edge>();
            var faces = new List<Face>();
            var bottomEdges = new List<List<Edge>>();
            var topEdges = new List<List<Edge>>();
            var sideEdges = new List<List<Edge>>();
            foreach (List<Line> lines in loops)
            {
                var bottom = new List<Edge>();
                var top = new List<Edge>();
                var side = new List<Edge>();
                foreach (Line line in lines)
                {
                    bottom.Add(new Edge(line));
                    top.Add(new Edge(Line.CreateBound(line.GetEndPoint(0).Add(shift), line.GetEndPoint(1).Add(shift))));
                    side.Add(new Edge(Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(0).Add(shift))));
                }
                bottomEdges.Add(bottom);
                topEdges.Add(top);
                sideEdges.Add(side);
                edges.AddRange(bottom);
            }
            foreach (List<Edge> top in topEdges)
            {
                edges.AddRange(top);
            }
            foreach (List<Edge> side in sideEdges)
            {
                edges.AddRange(side);
            }

            XYZ xVector = loops[0][0].Direction;
            // Bottom: the profile seen from below, so every loop runs the other way.
            var bottomLoops = new EdgeArrayArray();
            var bottomCurves = new List<CurveLoop>();
            for (int l = 0; l < loops.Count; l++)
            {
                var edgeLoop = new EdgeArray();
                var curveLoop = new CurveLoop();
                for (int k = loops[l].Count - 1; k >= 0; k--)
                {
                    edgeLoop.Append(bottomEdges[l][k]);
                    curveLoop.Append(loops[l][k].CreateReversed());
                }
                bottomLoops.Append(edgeLoop);
                bottomCurves.Add(curveLoop);
            }
            faces.Add(new PlanarFace(loops[0][0].GetEndPoint(0), xVector, normal.Negate().CrossProduct(xVector).Normalize(),
                bottomLoops, bottomCurves));

            var topLoops = new EdgeArrayArray();
            var topCurves = new List<CurveLoop>();
            for (int l = 0; l < loops.Count; l++)
            {
                var edgeLoop = new EdgeArray();
                var curveLoop = new CurveLoop();
                for (int k = 0; k < loops[l].Count; k++)
                {
                    edgeLoop.Append(topEdges[l][k]);
                    curveLoop.Append(topEdges[l][k].Curve);
                }
                topLoops.Append(edgeLoop);
                topCurves.Add(curveLoop);
            }
            faces.Add(new PlanarFace(loops[0][0].GetEndPoint(0).Add(shift), xVector, normal.CrossProduct(xVector).Normalize(),
                topLoops, topCurves));

            for (int l = 0; l < loops.Count; l++)
            {
                int count = loops[l].Count;
                for (int k = 0; k < count; k++)
                {
                    Line line = loops[l][k];
                    int next = (k + 1) % count;
                    XYZ p = line.GetEndPoint(0), q = line.GetEndPoint(1);
                    XYZ outward = line.Direction.CrossProduct(direction).Normalize();
                    var edgeLoop = new EdgeArray();
                    edgeLoop.Append(bottomEdges[l][k]);
                    edgeLoop.Append(sideEdges[l][next]);
                    edgeLoop.Append(topEdges[l][k]);
                    edgeLoop.Append(sideEdges[l][k]);
                    var edgeLoops = new EdgeArrayArray();
                    edgeLoops.Append(edgeLoop);
                    var curveLoop = new CurveLoop();
                    curveLoop.Append(Line.CreateBound(p, q));
                    curveLoop.Append(Line.CreateBound(q, q.Add(shift)));
                    curveLoop.Append(Line.CreateBound(q.Add(shift), p.Add(shift)));
                    curveLoop.Append(Line.CreateBound(p.Add(shift), p));
                    faces.Add(new PlanarFace(p, line.Direction, outward.CrossProduct(line.Direction).Normalize(),
                        edgeLoops, new List<CurveLoop> { curveLoop }));
                }
            }
            return new Solid(faces, edges, area * extrusionDist * along);
        }

        /// <summary>The unit normal of the profile's plane on the side of the extrusion; throws when the profile is not flat.</summary>
        private static XYZ ProfileNormal(IList<CurveLoop> profileLoops, XYZ direction)
        {
            // Newell's method over the largest loop.
            XYZ best = XYZ.Zero;
            var points = new List<XYZ>();
            foreach (CurveLoop loop in profileLoops)
            {
                double nx = 0, ny = 0, nz = 0;
                var loopPoints = new List<XYZ>();
                foreach (Curve curve in loop)
                {
                    loopPoints.Add(curve.GetEndPoint(0));
                }
                for (int i = 0; i < loopPoints.Count; i++)
                {
                    XYZ a = loopPoints[i], b = loopPoints[(i + 1) % loopPoints.Count];
                    nx += (a.Y - b.Y) * (a.Z + b.Z);
                    ny += (a.Z - b.Z) * (a.X + b.X);
                    nz += (a.X - b.X) * (a.Y + b.Y);
                }
                var n = new XYZ(nx, ny, nz);
                if (n.GetLength() > best.GetLength())
                {
                    best = n;
                }
                points.AddRange(loopPoints);
            }
            if (best.GetLength() < 1.0e-12)
            {
                throw new ArgumentException("The profile encloses no area.", nameof(profileLoops));
            }
            XYZ normal = best.Normalize();
            if (normal.DotProduct(direction) < 0)
            {
                normal = normal.Negate();
            }
            foreach (XYZ point in points)
            {
                if (Math.Abs(point.Subtract(points[0]).DotProduct(normal)) > Curve.VertexTolerance)
                {
                    throw new ArgumentException("The profile is not planar.", nameof(profileLoops));
                }
            }
            return normal;
        }
    }
}
