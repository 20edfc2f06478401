// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The type of a group; groups of one type share their members' layout.</summary>
    public class GroupType : ElementType
    {
        internal GroupType()
        {
        }
    }
}
