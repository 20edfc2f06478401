// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The profile of a connector; electrical connectors have none (Invalid).</summary>
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
    }
}
