// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An imported or linked CAD drawing.</summary>
    public class ImportInstance : Instance
    {
        internal ImportInstance()
        {
        }
    }
}
