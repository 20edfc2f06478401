// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The classification of a system type.</summary>
    public enum MEPSystemClassification
    {
        SupplyHydronic = 1,
        ReturnHydronic,
    }
}
