// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How much detail geometry is extracted at.</summary>
    public enum ViewDetailLevel
    {
        Medium,
        Fine,
    }
}
