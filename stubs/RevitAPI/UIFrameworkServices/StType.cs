// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace UIFrameworkServices
{
    /// <summary>The kind of a shortcut.</summary>
    public enum StType
    {
        ST_REVIT_KEYBOARD,
    }
}
