// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A spot dimension style: a dimension style with a symbol (arrow head) and its text position.</summary>
    public class SpotDimensionType : DimensionType
    {
        internal SpotDimensionType()
        {
            AddParameter(BuiltInParameter.LINE_ARROW_HEAD, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.SPOT_ELEV_SYMBOL_POSITION, 0);
        }
    }
}
