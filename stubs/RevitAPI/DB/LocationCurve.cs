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

        /// <summary>A copy of the element's curve; setting it reshapes the element (in an open transaction).</summary>
        public Curve Curve
        {
            get => curve.Clone();
            set
            {
                Owner?.Document?.EnsureModifiable();
                curve = (value ?? throw new System.ArgumentNullException(nameof(value))).Clone();
            }
        }

        internal override void Transform(Transform transform)
        {
            curve = curve.CreateTransformed(transform);
        }
    }
}
