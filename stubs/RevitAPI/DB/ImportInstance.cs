// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An imported or linked CAD drawing: its lines in the drawing's own coordinates, placed in the model by a
    /// transform. Its geometry is one <see cref="GeometryInstance"/> of the lines with that transform.
    /// </summary>
    public class ImportInstance : Instance
    {
        internal ImportInstance()
        {
            Placement = Transform.Identity;
        }

        /// <summary>From the drawing's coordinates to the model's (where it was placed, how it was turned).</summary>
        internal Transform Placement { get => Get<Transform>(); set => Set(value); }

        /// <summary>The drawing's lines, in its own coordinates.</summary>
        internal List<Curve> Curves { get; } = new List<Curve>();

        /// <summary>One instance of the drawing's lines, placed by the import's transform.</summary>
        public override GeometryElement get_Geometry(Options options)
        {
            return new GeometryElement(new GeometryObject[] { new GeometryInstance(new GeometryElement(Curves), Placement) });
        }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            Placement = transform.Multiply(Placement);
        }

        /// <summary>The drawing's lines in the model.</summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            return Curves.SelectMany(c => c.Tessellate()).Select(Placement.OfPoint).ToList();
        }
    }
}
