// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A tag of a room or area.</summary>
    public class SpatialElementTag : Element
    {
        internal SpatialElementTag()
        {
        }
    }
}
