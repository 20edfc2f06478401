// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Builds solids from profiles.</summary>
    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// The solid swept by the planar profile (an outer loop and any holes; lines and arcs) moved by
        /// <paramref name="extrusionDist"/> along <paramref name="extrusionDir"/>. Its faces: the bottom (the
        /// profile), the top, then one side face per profile curve, the outer loop's first: a
        /// <see cref="PlanarFace"/> along a line, a <see cref="CylindricalFace"/> along an arc. Each edge keeps one
        /// direction: up the sides, along the profile at the bottom and back along it at the top (as the side faces
        /// go round them); the top and bottom faces list their edges head to tail, against their own loops.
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
            if (extrusionDir == null || extrusionDir.IsZeroLength())
            {
                throw new ArgumentException("The extrusion direction is the zero vector.", nameof(extrusionDir));
            }
            XYZ direction = extrusionDir.Normalize();
            foreach (CurveLoop loop in profileLoops)
            {
                if (loop == null || loop.NumberOfCurves() == 0 || loop.IsOpen())
                {
                    throw new ArgumentException("A profile loop is not closed.", nameof(profileLoops));
                }
            }
            XYZ normal = ProfileNormal(profileLoops, direction);
            double along = normal.DotProduct(direction);
            if (along < 1.0e-9)
            {
                throw new ArgumentException("The extrusion direction lies in the plane of the profile.", nameof(extrusionDir));
            }
            XYZ shift = direction.Multiply(extrusionDist);
            Transform lift = Transform.CreateTranslation(shift);

            // The outer loop (the largest) counter-clockwise about the normal, the holes clockwise.
            int outerIndex = 0;
            for (int i = 1; i < profileLoops.Count; i++)
            {
                if (Math.Abs(profileLoops[i].SignedArea(normal)) > Math.Abs(profileLoops[outerIndex].SignedArea(normal)))
                {
                    outerIndex = i;
                }
            }
            var loops = new List<List<Curve>>();
            double area = 0;
            for (int i = 0; i < profileLoops.Count; i++)
            {
                double signedArea = profileLoops[i].SignedArea(normal);
                bool wantCounterclockwise = i == outerIndex;
                List<Curve> curves = profileLoops[i].Select(c => c.Clone()).ToList();
                if ((signedArea > 0) != wantCounterclockwise)
                {
                    curves.Reverse();
                    curves = curves.Select(c => c.CreateReversed()).ToList();
                }
                area += wantCounterclockwise ? Math.Abs(signedArea) : -Math.Abs(signedArea);
                loops.Insert(i == outerIndex ? 0 : loops.Count, curves);
            }

            var edges = new List<Edge>();
            var bottomEdges = new List<List<Edge>>();
            var topEdges = new List<List<Edge>>();
            var sideEdges = new List<List<Edge>>();
            foreach (List<Curve> curves in loops)
            {
                bottomEdges.Add(curves.Select(c => new Edge(c)).ToList());
                topEdges.Add(curves.Select(c => new Edge(c.CreateTransformed(lift).CreateReversed())).ToList());
                sideEdges.Add(curves.Select(c => new Edge(Line.CreateBound(c.GetEndPoint(0), c.GetEndPoint(0).Add(shift)))).ToList());
            }
            edges.AddRange(bottomEdges.SelectMany(e => e));
            edges.AddRange(topEdges.SelectMany(e => e));
            edges.AddRange(sideEdges.SelectMany(e => e));

            XYZ origin = loops[0][0].GetEndPoint(0);
            XYZ xVector = PlaneDirection(loops[0], normal);
            var faces = new List<Face>();

            // Bottom: the profile seen from below, so every loop runs the other way; its edges (listed head to
            // tail) run with the profile. The top's loops run with the profile, its edges back along it.
            var bottomLoops = new EdgeArrayArray();
            var bottomCurves = new List<CurveLoop>();
            for (int l = 0; l < loops.Count; l++)
            {
                var edgeLoop = new EdgeArray();
                var curveLoop = new CurveLoop();
                for (int k = loops[l].Count - 1; k >= 0; k--)
                {
                    edgeLoop.Append(bottomEdges[l][loops[l].Count - 1 - k]);
                    curveLoop.Append(loops[l][k].CreateReversed());
                }
                bottomLoops.Append(edgeLoop);
                bottomCurves.Add(curveLoop);
            }
            faces.Add(new PlanarFace(origin, xVector, normal.Negate().CrossProduct(xVector).Normalize(), bottomLoops, bottomCurves));

            var topLoops = new EdgeArrayArray();
            var topCurves = new List<CurveLoop>();
            for (int l = 0; l < loops.Count; l++)
            {
                var edgeLoop = new EdgeArray();
                var curveLoop = new CurveLoop();
                for (int k = 0; k < loops[l].Count; k++)
                {
                    edgeLoop.Append(topEdges[l][loops[l].Count - 1 - k]);
                    curveLoop.Append(loops[l][k].CreateTransformed(lift));
                }
                topLoops.Append(edgeLoop);
                topCurves.Add(curveLoop);
            }
            faces.Add(new PlanarFace(origin.Add(shift), xVector, normal.CrossProduct(xVector).Normalize(), topLoops, topCurves));

            for (int l = 0; l < loops.Count; l++)
            {
                int count = loops[l].Count;
                for (int k = 0; k < count; k++)
                {
                    Curve curve = loops[l][k];
                    int next = (k + 1) % count;
                    XYZ p = curve.GetEndPoint(0), q = curve.GetEndPoint(1);
                    var edgeLoop = new EdgeArray();
                    edgeLoop.Append(bottomEdges[l][k]);
                    edgeLoop.Append(sideEdges[l][next]);
                    edgeLoop.Append(topEdges[l][k]);
                    edgeLoop.Append(sideEdges[l][k]);
                    var edgeLoops = new EdgeArrayArray();
                    edgeLoops.Append(edgeLoop);
                    var curveLoop = new CurveLoop();
                    curveLoop.Append(curve.Clone());
                    curveLoop.Append(Line.CreateBound(q, q.Add(shift)));
                    curveLoop.Append(curve.CreateTransformed(lift).CreateReversed());
                    curveLoop.Append(Line.CreateBound(p.Add(shift), p));
                    var curveLoops = new List<CurveLoop> { curveLoop };
                    if (curve is Arc arc)
                    {
                        faces.Add(new CylindricalFace(arc, shift, edgeLoops, curveLoops));
                    }
                    else
                    {
                        var line = (Line)curve;
                        XYZ outward = line.Direction.CrossProduct(direction).Normalize();
                        faces.Add(new PlanarFace(p, line.Direction, outward.CrossProduct(line.Direction).Normalize(), edgeLoops, curveLoops));
                    }
                }
            }
            return new Solid(faces, edges, area * extrusionDist * along, ConvexPieces(loops, origin, xVector, normal, shift));
        }

        /// <summary>
        /// The loops extruded upwards from their plan position at <paramref name="baseElevation"/> by
        /// <paramref name="height"/> (walls, floors, roofs, rooms); null when the loops enclose nothing.
        /// </summary>
        internal static Solid ExtrudeUp(IEnumerable<IEnumerable<Curve>> loops, double baseElevation, double height)
        {
            var profile = new List<CurveLoop>();
            foreach (IEnumerable<Curve> loop in loops)
            {
                var curveLoop = new CurveLoop();
                foreach (Curve curve in loop)
                {
                    double z = curve.GetEndPoint(0).Z;
                    curveLoop.Append(curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, baseElevation - z))));
                }
                if (curveLoop.NumberOfCurves() > 0)
                {
                    profile.Add(curveLoop);
                }
            }
            if (profile.Count == 0 || height <= 0)
            {
                return null;
            }
            return CreateExtrusionGeometry(profile, XYZ.BasisZ, height);
        }

        /// <summary>
        /// The profile cut into convex pieces: it is split into strips across its plan at every vertex, and each
        /// strip into the trapezoids between the crossings of its middle line with the loops (inside between
        /// the first and second, the third and fourth, ...); each piece swept by the extrusion. Arcs are followed by
        /// the chords of their tessellation.
        /// </summary>
        private static List<ConvexBlock> ConvexPieces(List<List<Curve>> loops, XYZ origin, XYZ xVector, XYZ normal, XYZ shift)
        {
            XYZ yVector = normal.CrossProduct(xVector).Normalize();
            var segments = new List<KeyValuePair<UV, UV>>();
            double fuzz = 0;
            foreach (List<Curve> loop in loops)
            {
                var points = new List<UV>();
                foreach (Curve curve in loop)
                {
                    IList<XYZ> tessellation = curve.Tessellate();
                    if (curve is Arc arc)
                    {
                        // The sagitta of the tessellation's chords.
                        fuzz = Math.Max(fuzz, arc.Radius * (1 - Math.Cos(arc.Sweep / (tessellation.Count - 1) / 2)));
                    }
                    for (int i = 0; i + 1 < tessellation.Count; i++)
                    {
                        XYZ v = tessellation[i].Subtract(origin);
                        points.Add(new UV(v.DotProduct(xVector), v.DotProduct(yVector)));
                    }
                }
                for (int i = 0; i < points.Count; i++)
                {
                    segments.Add(new KeyValuePair<UV, UV>(points[i], points[(i + 1) % points.Count]));
                }
            }
            List<double> cuts = segments.Select(s => s.Key.U).OrderBy(u => u).ToList();
            var stops = new List<double>();
            foreach (double u in cuts)
            {
                if (stops.Count == 0 || u - stops[stops.Count - 1] > 1.0e-9)
                {
                    stops.Add(u);
                }
            }
            var blocks = new List<ConvexBlock>();
            for (int k = 0; k + 1 < stops.Count; k++)
            {
                double u0 = stops[k], u1 = stops[k + 1], middle = (u0 + u1) / 2;
                var crossings = new List<double[]>();
                foreach (KeyValuePair<UV, UV> segment in segments)
                {
                    UV a = segment.Key, b = segment.Value;
                    if ((a.U - middle) * (b.U - middle) >= 0)
                    {
                        continue;
                    }
                    Func<double, double> at = u => a.V + (b.V - a.V) * (u - a.U) / (b.U - a.U);
                    crossings.Add(new[] { at(u0), at(u1), at(middle) });
                }
                crossings.Sort((x, y) => x[2].CompareTo(y[2]));
                for (int i = 0; i + 1 < crossings.Count; i += 2)
                {
                    double[] low = crossings[i], high = crossings[i + 1];
                    var corners = new List<UV> { new UV(u0, low[0]), new UV(u1, low[1]) };
                    if (high[1] - low[1] > 1.0e-9)
                    {
                        corners.Add(new UV(u1, high[1]));
                    }
                    if (high[0] - low[0] > 1.0e-9)
                    {
                        corners.Add(new UV(u0, high[0]));
                    }
                    if (corners.Count < 3 || (u1 - u0) * (high[2] - low[2]) < 1.0e-12)
                    {
                        continue;
                    }
                    blocks.Add(new ConvexBlock(
                        corners.Select(c => origin.Add(xVector.Multiply(c.U)).Add(yVector.Multiply(c.V))).ToList(), shift, fuzz));
                }
            }
            return blocks;
        }

        /// <summary>A unit vector in the profile's plane: along the first chord of the loop.</summary>
        private static XYZ PlaneDirection(List<Curve> loop, XYZ normal)
        {
            foreach (Curve curve in loop)
            {
                IList<XYZ> points = curve.Tessellate();
                XYZ chord = points[1].Subtract(points[0]);
                chord = chord.Subtract(normal.Multiply(chord.DotProduct(normal)));
                if (chord.GetLength() > 1.0e-9)
                {
                    return chord.Normalize();
                }
            }
            throw new ArgumentException("The profile encloses no area.");
        }

        /// <summary>The unit normal of the profile's plane on the side of the extrusion; throws when the profile is not flat.</summary>
        private static XYZ ProfileNormal(IList<CurveLoop> profileLoops, XYZ direction)
        {
            // Newell's method over the largest loop, through the points of its tessellation.
            XYZ best = XYZ.Zero;
            var points = new List<XYZ>();
            foreach (CurveLoop loop in profileLoops)
            {
                double nx = 0, ny = 0, nz = 0;
                var loopPoints = new List<XYZ>();
                foreach (Curve curve in loop)
                {
                    IList<XYZ> tessellation = curve.Tessellate();
                    loopPoints.AddRange(tessellation.Take(tessellation.Count - 1));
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
