// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>What a ray search reports its hits as.</summary>
    public enum FindReferenceTarget
    {
        Element = 0,
    }
}
