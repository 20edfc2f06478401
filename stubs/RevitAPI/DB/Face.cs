// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A bounded face of a solid. Its loops run counter-clockwise (outer) and clockwise (inner) about the outward
    /// normal; the edges are shared with the neighbouring faces and keep their own direction (see
    /// <see cref="GeometryCreationUtilities.CreateExtrusionGeometry"/>), which may run against a face's loop.
    /// </summary>
    public abstract class Face : GeometryObject
    {
        private readonly List<CurveLoop> curveLoops;

        internal Face(EdgeArrayArray edgeLoops, IList<CurveLoop> curveLoops)
        {
            EdgeLoops = edgeLoops;
            this.curveLoops = new List<CurveLoop>(curveLoops);
        }

        /// <summary>The edges of each loop, in the loop's order, the outer loop first.</summary>
        public EdgeArrayArray EdgeLoops { get; }

        public abstract double Area { get; }

        /// <summary>The point at the face parameters.</summary>
        public abstract XYZ Evaluate(UV point);

        /// <summary>The outward unit normal at the face parameters.</summary>
        public abstract XYZ ComputeNormal(UV point);

        /// <summary>The range of the face parameters over the face.</summary>
        public abstract BoundingBoxUV GetBoundingBox();

        /// <summary>The loops as curves running the way the face goes round them.</summary>
        public IList<CurveLoop> GetEdgesAsCurveLoops()
        {
            var loops = new List<CurveLoop>();
            foreach (CurveLoop loop in curveLoops)
            {
                var copy = new CurveLoop();
                foreach (Curve curve in loop)
                {
                    copy.Append(curve);
                }
                loops.Add(copy);
            }
            return loops;
        }

        internal IList<CurveLoop> CurveLoops => curveLoops;

        /// <summary>The face as flat pieces (itself when flat; strips along a curved face) for rays and containment.</summary>
        internal abstract IList<PlanarFace> Facets();

        /// <summary>The face mapped by the transform, its edges replaced by their images in <paramref name="edgeMap"/>.</summary>
        internal abstract Face Transformed(Transform transform, IDictionary<Edge, Edge> edgeMap);

        /// <summary>Maps the edge loops through the edge map (used by the transforms of faces).</summary>
        internal EdgeArrayArray MapEdges(IDictionary<Edge, Edge> edgeMap)
        {
            var loops = new EdgeArrayArray();
            foreach (EdgeArray loop in EdgeLoops)
            {
                var mapped = new EdgeArray();
                foreach (Edge edge in loop)
                {
                    mapped.Append(edgeMap[edge]);
                }
                loops.Append(mapped);
            }
            return loops;
        }

        /// <summary>The curve loops mapped by the transform.</summary>
        internal IList<CurveLoop> MapLoops(Transform transform)
        {
            var loops = new List<CurveLoop>();
            foreach (CurveLoop loop in curveLoops)
            {
                var mapped = new CurveLoop();
                foreach (Curve curve in loop)
                {
                    mapped.Append(curve.CreateTransformed(transform));
                }
                loops.Add(mapped);
            }
            return loops;
        }
    }
}
