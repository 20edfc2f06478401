// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>An edge of a solid: a bound curve shared by the faces on either side.</summary>
    public class Edge : GeometryObject
    {
        private readonly Curve curve;

        internal Edge(Curve curve)
        {
            this.curve = curve;
        }

        /// <summary>The edge's curve, in the edge's own direction.</summary>
        public Curve AsCurve() => curve.Clone();

        public IList<XYZ> Tessellate() => curve.Tessellate();

        internal Curve Curve => curve;

        internal override GeometryObject CreateTransformedObject(Transform transform) => new Edge(curve.CreateTransformed(transform));
    }
}
