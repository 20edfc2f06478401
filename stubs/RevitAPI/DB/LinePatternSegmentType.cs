// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a line pattern segment.</summary>
    public enum LinePatternSegmentType
    {
        Dash,
        Space,
    }
}
