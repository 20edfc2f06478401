// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The groups of routing preference rules of a pipe type, one per kind of fitting.</summary>
    public enum RoutingPreferenceRuleGroupType
    {
        Undefined = -1,
        Elbows,
        Junctions,
        Crosses,
        Unions,
    }
}
