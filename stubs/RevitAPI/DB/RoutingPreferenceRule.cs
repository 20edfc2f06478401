// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>One routing preference: the part (a fitting's family symbol, for example) to use.</summary>
    public class RoutingPreferenceRule
    {
        internal RoutingPreferenceRule(ElementId mepPartId)
        {
            MEPPartId = mepPartId;
        }

        public ElementId MEPPartId { get; }
    }
}
