// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a connector; Physical covers End and Curve.</summary>
    public enum ConnectorType
    {
        End = 1,
        Curve = 2,
        Physical = End | Curve,
    }
}
