// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A closed body bounded by faces that share their edges.</summary>
    public class Solid : GeometryObject
    {
        internal Solid(IList<Face> faces, IList<Edge> edges, double volume)
        {
            Faces = new FaceArray();
            foreach (Face face in faces)
            {
                Faces.Append(face);
            }
            Edges = new EdgeArray();
            foreach (Edge edge in edges)
            {
                Edges.Append(edge);
            }
            Volume = volume;
        }

        public FaceArray Faces { get; }

        /// <summary>Each edge once.</summary>
        public EdgeArray Edges { get; }

        public double Volume { get; }

        /// <summary>True when the point lies inside the solid or on its boundary (planar faces).</summary>
        internal bool Contains(XYZ point)
        {
            // Counts the faces crossed by a ray in a direction unlikely to graze an edge.
            XYZ ray = new XYZ(1, 2.0001, 3.0003).Normalize();
            int crossings = 0;
            foreach (Face face in Faces)
            {
                if (!(face is PlanarFace planar))
                {
                    throw new NotImplementedException("Solid.Contains with curved faces");
                }
                XYZ normal = planar.FaceNormal;
                double height = point.Subtract(planar.Origin).DotProduct(normal);
                if (Math.Abs(height) <= Curve.VertexTolerance && planar.Contains(point))
                {
                    return true;
                }
                double rate = ray.DotProduct(normal);
                if (Math.Abs(rate) < 1.0e-12)
                {
                    continue;
                }
                double t = -height / rate;
                if (t > 0 && planar.Contains(point.Add(ray.Multiply(t))))
                {
                    crossings++;
                }
            }
            return crossings % 2 == 1;
        }

        internal override GeometryObject CreateTransformedObject(Transform transform)
        {
            var edgeMap = new Dictionary<Edge, Edge>();
            var edges = new List<Edge>();
            foreach (Edge edge in Edges)
            {
                var mapped = (Edge)edge.CreateTransformedObject(transform);
                edgeMap[edge] = mapped;
                edges.Add(mapped);
            }
            var faces = new List<Face>();
            foreach (Face face in Faces)
            {
                faces.Add(face.Transformed(transform, edgeMap));
            }
            return new Solid(faces, edges, Volume * Math.Abs(transform.Determinant));
        }
    }
}
