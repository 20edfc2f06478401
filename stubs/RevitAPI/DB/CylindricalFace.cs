// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The side face swept by an arc of a profile moved along the extrusion (the side of a curved wall or room):
    /// the point at (u, v) is the arc's point at the angle u moved v along the extrusion direction.
    /// </summary>
    public class CylindricalFace : Face
    {
        private readonly Arc arc;
        private readonly XYZ shift;

        internal CylindricalFace(Arc arc, XYZ shift, EdgeArrayArray edgeLoops, IList<CurveLoop> curveLoops)
            : base(edgeLoops, curveLoops)
        {
            this.arc = arc;
            this.shift = shift;
        }

        /// <summary>Arc length times the extent across it: ∫ |tangent × extrusion| ds.</summary>
        public override double Area
        {
            get
            {
                // Simpson's rule over the angle; exact for an extrusion square to the arc's plane.
                const int steps = 64;
                double start = arc.GetEndParameter(0), end = arc.GetEndParameter(1);
                double h = (end - start) / steps, sum = 0;
                for (int i = 0; i <= steps; i++)
                {
                    double weight = i == 0 || i == steps ? 1 : i % 2 == 1 ? 4 : 2;
                    sum += weight * arc.TangentAt(start + i * h).CrossProduct(shift).GetLength();
                }
                return sum * h / 3 * arc.Radius;
            }
        }

        public override XYZ Evaluate(UV point) => arc.Evaluate(point.U, false).Add(shift.Normalize().Multiply(point.V));

        /// <summary>tangent × extrusion direction: outward, as the profile's outer loop runs counter-clockwise.</summary>
        public override XYZ ComputeNormal(UV point) => arc.TangentAt(point.U).CrossProduct(shift).Normalize();

        public override BoundingBoxUV GetBoundingBox()
        {
            return new BoundingBoxUV(arc.GetEndParameter(0), 0, arc.GetEndParameter(1), shift.GetLength());
        }

        /// <summary>One flat strip per chord of the arc's tessellation.</summary>
        internal override IList<PlanarFace> Facets()
        {
            var facets = new List<PlanarFace>();
            IList<XYZ> points = arc.Tessellate();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                XYZ p = points[i], q = points[i + 1];
                XYZ along = q.Subtract(p).Normalize();
                XYZ outward = along.CrossProduct(shift).Normalize();
                var loop = new CurveLoop();
                loop.Append(Line.CreateBound(p, q));
                loop.Append(Line.CreateBound(q, q.Add(shift)));
                loop.Append(Line.CreateBound(q.Add(shift), p.Add(shift)));
                loop.Append(Line.CreateBound(p.Add(shift), p));
                facets.Add(new PlanarFace(p, along, outward.CrossProduct(along).Normalize(), new EdgeArrayArray(),
                    new List<CurveLoop> { loop }));
            }
            return facets;
        }

        internal override Face Transformed(Transform transform, IDictionary<Edge, Edge> edgeMap)
        {
            return new CylindricalFace((Arc)arc.CreateTransformed(transform), transform.OfVector(shift), MapEdges(edgeMap),
                MapLoops(transform));
        }
    }
}
