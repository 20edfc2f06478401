// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A dimension style: its tick mark, line and text settings.</summary>
    public class DimensionType : ElementType
    {
        internal DimensionType()
        {
            AddParameter(BuiltInParameter.LINEAR_DIM_TICK_MARK, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.LINEAR_DIM_LINETYPE, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.LINEAR_DIM_TICK_SIZE, 0.0);
            AddParameter(BuiltInParameter.LINEAR_DIM_USE_OVERRIDE_ORIGINLINE, 0);
            AddParameter(BuiltInParameter.LINEAR_DIM_OVERRIDE_ORIGINLINE_OFFSET, 0.0);
            AddParameter(BuiltInParameter.DIM_TEXT_VISIBLE, 1);
            AddParameter(BuiltInParameter.LINE_COLOR, 0);
            AddParameter(BuiltInParameter.LINE_PEN_WIDTH, 1);
            AddParameter(BuiltInParameter.TEXT_COLOR, 0);
            AddParameter(BuiltInParameter.TEXT_FONT, "Arial");
            AddParameter(BuiltInParameter.TEXT_SIZE, 2.5 / 304.8);
            AddParameter(BuiltInParameter.TEXT_WIDTH_SCALE, 1.0);
            AddParameter(BuiltInParameter.TEXT_BACKGROUND, 1);
            AddParameter(BuiltInParameter.TEXT_RECT_HEIGHT, 0);
            AddParameter(BuiltInParameter.TEXT_TYPE_ID, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.TEXT_BOX_WIDTH, 0.0);
            AddParameter(BuiltInParameter.NEW_BREAK_HEIGHT, 0.0);
        }
    }
}
