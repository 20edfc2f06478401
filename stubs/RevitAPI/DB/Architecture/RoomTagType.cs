// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room tag type.</summary>
    public class RoomTagType : FamilySymbol
    {
        internal RoomTagType()
        {
        }
    }
}
