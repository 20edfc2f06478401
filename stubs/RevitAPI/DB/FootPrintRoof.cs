// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A roof made from a footprint sketch: one or more closed loops of model curves.</summary>
    public class FootPrintRoof : RoofBase
    {
        internal FootPrintRoof()
        {
        }

        /// <summary>The loops of the footprint sketch, as set when the roof is made.</summary>
        internal ModelCurveArrArray Profiles { get; set; } = new ModelCurveArrArray();

        public ModelCurveArrArray GetProfiles()
        {
            return Profiles;
        }
    }
}
