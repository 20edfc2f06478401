// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How a parameter holds its value.</summary>
    public enum StorageType
    {
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }
}
