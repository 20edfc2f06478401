// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A tag of a room.</summary>
    public class RoomTag : SpatialElementTag
    {
        internal RoomTag()
        {
        }
    }
}
