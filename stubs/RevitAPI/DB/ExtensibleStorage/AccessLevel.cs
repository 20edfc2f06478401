// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Who may read or write the data of a schema.</summary>
    public enum AccessLevel
    {
        Public = 1,
        Vendor = 2,
    }
}
