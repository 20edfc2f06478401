// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a category.</summary>
    public enum CategoryType
    {
        Model = 1,
        Annotation = 2,
    }
}
