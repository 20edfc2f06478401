// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Whether a filled region hides what lies behind it. The value 0 (the default) is opaque.</summary>
    public enum FilledRegionBackground
    {
        Transparent = 1,
    }
}
