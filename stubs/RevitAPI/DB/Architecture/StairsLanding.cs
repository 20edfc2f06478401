// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A landing of a stair.</summary>
    public class StairsLanding : Element
    {
        internal StairsLanding()
        {
        }

        internal CurveLoop FootprintBoundary { get; set; }

        /// <summary>The elevation of the landing's base in feet.</summary>
        public double BaseElevation { get; internal set; }

        /// <summary>The outline of the landing in plan.</summary>
        public CurveLoop GetFootprintBoundary()
        {
            return FootprintBoundary;
        }
    }
}
