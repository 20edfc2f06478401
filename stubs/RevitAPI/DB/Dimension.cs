// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A dimension between references, drawn along a line in its view.</summary>
    public class Dimension : Element
    {
        internal Dimension()
        {
            AddTypeParameter();
        }

        /// <summary>The references the dimension measures between.</summary>
        public ReferenceArray References { get => Get<ReferenceArray>(); internal set => Set(value); }

        /// <summary>The line the dimension is drawn along.</summary>
        internal Curve Line { get => Get<Curve>(); set => Set(value); }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            Line = Line?.CreateTransformed(transform);
        }

        internal override IEnumerable<XYZ> BoxPoints()
        {
            return Line != null && Line.IsBound ? new[] { Line.GetEndPoint(0), Line.GetEndPoint(1) } : base.BoxPoints();
        }
    }
}
