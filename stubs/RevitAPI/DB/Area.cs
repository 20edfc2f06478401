// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An area of an area plan (e.g. a fire compartment): the region its level's area boundary lines enclose round its point.</summary>
    public class Area : SpatialElement
    {
        internal Area()
        {
        }
    }
}
