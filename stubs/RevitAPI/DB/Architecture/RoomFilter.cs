// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>Passes the rooms.</summary>
    public class RoomFilter : ElementFilter
    {
        public RoomFilter()
        {
        }

        internal override bool Passes(Element element)
        {
            return element is Room;
        }
    }
}
