// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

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

        /// <summary>The element's curve; setting it reshapes the element (and what is joined to it).</summary>
        public Curve Curve
        {
            get => curve;
            set => throw new NotImplementedException("LocationCurve.Curve");
        }
    }
}
