// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A closed body bounded by faces that share their edges. Besides its faces it keeps itself as a union of
    /// convex pieces, on which containment and the meeting of two solids are worked out.
    /// </summary>
    public class Solid : GeometryObject
    {
        private readonly List<ConvexBlock> blocks;

        internal Solid(IList<Face> faces, IList<Edge> edges, double volume, IEnumerable<ConvexBlock> blocks)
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
            this.blocks = new List<ConvexBlock>(blocks);
        }

        public FaceArray Faces { get; }

        /// <summary>Each edge once.</summary>
        public EdgeArray Edges { get; }

        public double Volume { get; }

        /// <summary>True when the insides of the two solids share a volume (touching faces do not count).</summary>
        internal bool Meets(Solid other)
        {
            return blocks.Any(a => other.blocks.Any(a.Overlaps));
        }

        /// <summary>
        /// The nearest point at or after the ray's origin where the ray meets a face, with its distance along the
        /// (unit) direction; null when it meets none.
        /// </summary>
        internal KeyValuePair<double, XYZ>? FirstHit(XYZ origin, XYZ direction)
        {
            KeyValuePair<double, XYZ>? first = null;
            foreach (Face face in Faces)
            {
                foreach (PlanarFace facet in face.Facets())
                {
                    XYZ normal = facet.FaceNormal;
                    double rate = direction.DotProduct(normal);
                    if (Math.Abs(rate) < 1.0e-12)
                    {
                        continue;
                    }
                    double t = -origin.Subtract(facet.Origin).DotProduct(normal) / rate;
                    if (t < -ConvexBlock.Tolerance || (first != null && t >= first.Value.Key))
                    {
                        continue;
                    }
                    t = Math.Max(t, 0);
                    XYZ point = origin.Add(direction.Multiply(t));
                    if (facet.Contains(point))
                    {
                        first = new KeyValuePair<double, XYZ>(t, point);
                    }
                }
            }
            return first;
        }

        /// <summary>
        /// The solids with volume of an element that has solid geometry in the stand-in (walls, floors, roofs,
        /// family instances, rooms), those of its instances placed in the model; none for other elements.
        /// </summary>
        internal static List<Solid> Of(Element element)
        {
            var solids = new List<Solid>();
            if (!(element is Wall || element is Floor || element is RoofBase || element is FamilyInstance || element is Room))
            {
                return solids;
            }
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry == null)
            {
                return solids;
            }
            foreach (GeometryObject item in geometry)
            {
                IEnumerable<GeometryObject> parts = item is GeometryInstance instance
                    ? instance.GetInstanceGeometry()
                    : (IEnumerable<GeometryObject>)new[] { item };
                solids.AddRange(parts.OfType<Solid>().Where(s => s.Volume > 0));
            }
            return solids;
        }

        /// <summary>
        /// A room's volume: its boundary loops (finish faces) extruded from its level up by its height; null when
        /// the room has no boundary (unplaced, not enclosed or redundant).
        /// </summary>
        internal static Solid OfRoom(Room room)
        {
            IList<IList<BoundarySegment>> loops = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            if (loops.Count == 0)
            {
                return null;
            }
            return GeometryCreationUtilities.ExtrudeUp(loops.Select(loop => loop.Select(segment => segment.GetCurve())),
                room.BaseElevation, room.Height);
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
            return new Solid(faces, edges, Volume * Math.Abs(transform.Determinant), blocks.Select(b => b.Transformed(transform)));
        }
    }
}
