// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Which graphics of a category a style sets.</summary>
    public enum GraphicsStyleType
    {
        Projection,
    }
}
