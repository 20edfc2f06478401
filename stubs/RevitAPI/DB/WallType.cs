// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A wall type; its thickness (厚度, WALL_ATTR_WIDTH_PARAM) is that of its layers.</summary>
    public class WallType : HostObjAttributes
    {
        internal WallType()
        {
            AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, e => ((WallType)e).GetCompoundStructure()?.GetWidth(), null);
        }
    }
}
