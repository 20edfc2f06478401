// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The horizontal alignment of text about its position. The value 0 (the default) is left alignment.</summary>
    public enum HorizontalTextAlignment
    {
        Center = 1,
    }
}
