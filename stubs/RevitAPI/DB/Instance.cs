// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An element placed as an instance of a type (family instances, imports).</summary>
    public class Instance : Element
    {
        internal Instance()
        {
        }
    }
}
