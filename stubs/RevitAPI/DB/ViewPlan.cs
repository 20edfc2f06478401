// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A plan view (floor, ceiling or area plan) of a level.</summary>
    public class ViewPlan : View
    {
        internal ViewPlan()
        {
        }
    }
}
