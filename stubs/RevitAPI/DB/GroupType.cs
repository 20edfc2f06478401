// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The type of a group (named 组 1, 组 2, ... as made).</summary>
    public class GroupType : ElementType
    {
        internal GroupType()
        {
        }
    }
}
