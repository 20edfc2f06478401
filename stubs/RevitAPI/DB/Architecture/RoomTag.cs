// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A tag of a room.</summary>
    public class RoomTag : SpatialElementTag
    {
        internal RoomTag()
        {
            AddParameter(BuiltInParameter.SYMBOL_ID_PARAM, e => e.TypeId, (e, v) => e.TypeId = (ElementId)v);
        }

        /// <summary>The id of the tagged room.</summary>
        internal ElementId RoomId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || RoomId == id;
        }
    }
}
