// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>How a wire is drawn between its vertices.</summary>
    public enum WiringType
    {
        Arc,
    }
}
