// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>The type of a cable tray.</summary>
    public class CableTrayType : MEPCurveType
    {
    }
}
