// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A flat face: the point at (u, v) is Origin + u·XVector + v·YVector; FaceNormal = XVector × YVector points out.</summary>
    public class PlanarFace : Face
    {
        internal PlanarFace(XYZ origin, XYZ xVector, XYZ yVector, EdgeArrayArray edgeLoops, IList<CurveLoop> curveLoops)
            : base(edgeLoops, curveLoops)
        {
            Origin = origin;
            XVector = xVector;
            YVector = yVector;
        }

        public XYZ Origin { get; }

        public XYZ XVector { get; }

        public XYZ YVector { get; }

        public XYZ FaceNormal => XVector.CrossProduct(YVector);

        /// <summary>The area within the outer loop less the holes.</summary>
        public override double Area
        {
            get
            {
                double area = 0;
                foreach (CurveLoop loop in CurveLoops)
                {
                    area += loop.SignedArea(FaceNormal);
                }
                return area;
            }
        }

        public override XYZ Evaluate(UV point) => Origin.Add(XVector.Multiply(point.U)).Add(YVector.Multiply(point.V));

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public override BoundingBoxUV GetBoundingBox()
        {
            double minU = double.MaxValue, minV = double.MaxValue, maxU = double.MinValue, maxV = double.MinValue;
            foreach (CurveLoop loop in CurveLoops)
            {
                foreach (Curve curve in loop)
                {
                    foreach (XYZ point in curve.Tessellate())
                    {
                        UV uv = ToUV(point);
                        minU = Math.Min(minU, uv.U);
                        minV = Math.Min(minV, uv.V);
                        maxU = Math.Max(maxU, uv.U);
                        maxV = Math.Max(maxV, uv.V);
                    }
                }
            }
            return new BoundingBoxUV(minU, minV, maxU, maxV);
        }

        /// <summary>The face parameters of the point's projection onto the plane.</summary>
        internal UV ToUV(XYZ point)
        {
            XYZ v = point.Subtract(Origin);
            return new UV(v.DotProduct(XVector), v.DotProduct(YVector));
        }

        /// <summary>True when the point's projection onto the plane lies on the face (its boundary included).</summary>
        internal bool Contains(XYZ point)
        {
            UV uv = ToUV(point);
            bool inside = false;
            foreach (CurveLoop loop in CurveLoops)
            {
                var polygon = new List<UV>();
                foreach (Curve curve in loop)
                {
                    IList<XYZ> points = curve.Tessellate();
                    for (int i = 0; i < points.Count - 1; i++)
                    {
                        polygon.Add(ToUV(points[i]));
                    }
                }
                for (int i = 0; i < polygon.Count; i++)
                {
                    UV a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                    if (DistanceToSegment(uv, a, b) <= Curve.VertexTolerance)
                    {
                        return true;
                    }
                    if ((a.V > uv.V) != (b.V > uv.V)
                        && uv.U < a.U + (uv.V - a.V) * (b.U - a.U) / (b.V - a.V))
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        internal override IList<PlanarFace> Facets() => new[] { this };

        internal override Face Transformed(Transform transform, IDictionary<Edge, Edge> edgeMap)
        {
            return new PlanarFace(transform.OfPoint(Origin), transform.OfVector(XVector).Normalize(),
                transform.OfVector(YVector).Normalize(), MapEdges(edgeMap), MapLoops(transform));
        }

        private static double DistanceToSegment(UV p, UV a, UV b)
        {
            double du = b.U - a.U, dv = b.V - a.V;
            double lengthSquared = du * du + dv * dv;
            double t = lengthSquared <= 0 ? 0 : ((p.U - a.U) * du + (p.V - a.V) * dv) / lengthSquared;
            t = Math.Max(0, Math.Min(1, t));
            return p.DistanceTo(new UV(a.U + t * du, a.V + t * dv));
        }
    }
}
