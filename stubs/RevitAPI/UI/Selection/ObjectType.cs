// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.UI.Selection
{
    /// <summary>What a pick takes: a whole element or a point on one.</summary>
    public enum ObjectType
    {
        Element = 1,
        PointOnElement = 2,
    }
}
