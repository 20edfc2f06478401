// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The location of a curve-driven element (wall, line, pipe, ...).</summary>
    public class LocationCurve : Location
    {
        private Curve curve;

        internal LocationCurve(Curve curve)
        {
            this.curve = curve;
        }

        /// <summary>
        /// A copy of the element's curve; setting it reshapes the element (in an open transaction). An MEP curve's
        /// ends that move lose their joints.
        /// </summary>
        public Curve Curve
        {
            get => curve.Clone();
            set
            {
                Owner?.Document?.EnsureModifiable();
                Curve before = curve;
                curve = (value ?? throw new System.ArgumentNullException(nameof(value))).Clone();
                (Owner as MEPCurve)?.BreakMovedEnds(before, curve);
            }
        }

        /// <summary>Gives the element the curve, its joints left as they are (an MEP curve's end following what it is joined to).</summary>
        internal void Reshape(Curve newCurve)
        {
            curve = newCurve.Clone();
        }

        internal override void Transform(Transform transform)
        {
            curve = curve.CreateTransformed(transform);
        }
    }
}
