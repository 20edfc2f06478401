// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>The structural kind of a placed family instance.</summary>
    public enum StructuralType
    {
        NonStructural,
    }
}
