// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a view. The value 0 stands for the kinds not named here (3D views, schedules, ...).</summary>
    public enum ViewType
    {
        FloorPlan = 1,
        CeilingPlan,
        AreaPlan,
        Elevation,
        Section,
    }
}
