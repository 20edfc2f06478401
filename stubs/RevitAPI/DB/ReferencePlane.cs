// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A reference plane, drawn as a line from its bubble end to its free end (category 参照平面).</summary>
    public class ReferencePlane : Element
    {
        internal ReferencePlane()
        {
        }

        internal XYZ BubbleEnd { get => Get<XYZ>(); set => Set(value); }

        internal XYZ FreeEnd { get => Get<XYZ>(); set => Set(value); }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            BubbleEnd = transform.OfPoint(BubbleEnd);
            FreeEnd = transform.OfPoint(FreeEnd);
        }

        internal override IEnumerable<XYZ> BoxPoints()
        {
            return new[] { BubbleEnd, FreeEnd };
        }
    }
}
