// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.UI
{
    /// <summary>Commands of the host that an add-in may post.</summary>
    public enum PostableCommand
    {
        ModelLine,
        TileViews,
    }
}
