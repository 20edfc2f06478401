// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>One piece of a room or area boundary and the element that bounds it there.</summary>
    public class BoundarySegment : APIObject
    {
        private readonly Curve curve;

        internal BoundarySegment(ElementId elementId, Curve curve)
        {
            ElementId = elementId;
            this.curve = curve;
        }

        /// <summary>The bounding element (wall, separation line); InvalidElementId when none.</summary>
        public ElementId ElementId { get; }

        public Curve GetCurve()
        {
            return curve;
        }
    }
}
