// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The project information element of a document.</summary>
    public class ProjectInfo : Element
    {
        internal ProjectInfo()
        {
        }
    }
}
