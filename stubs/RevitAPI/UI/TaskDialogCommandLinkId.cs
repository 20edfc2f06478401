// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.UI
{
    /// <summary>The command links of a dialog; the same numbers as the matching <see cref="TaskDialogResult"/>.</summary>
    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001,
        CommandLink2 = 1002,
    }
}
