/*
 * Pairs a Revit point with a curve so that both can be carried together as a single value.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric.entity
{
    public class PointCurveInfo
    {
        public XYZ point { get; set; }

        public Curve curve { get; set; }

        public PointCurveInfo(XYZ point, Curve curve)
        {
            this.point = point;
            this.curve = curve;
        }
    }
}
