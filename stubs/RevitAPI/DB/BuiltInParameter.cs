// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The host's built-in parameters; the value is the parameter's id.</summary>
    public enum BuiltInParameter
    {
        ALL_MODEL_INSTANCE_COMMENTS = -1150001,
        CASEWORK_WIDTH = -1150002,
        DIM_TEXT_VISIBLE = -1150003,
        DOOR_HEIGHT = -1150004,
        DOOR_WIDTH = -1150005,
        ELEM_TYPE_PARAM = -1150006,
        FAMILY_BASE_LEVEL_OFFSET_PARAM = -1150007,
        FAMILY_ROUGH_WIDTH_PARAM = -1150008,
        FAMILY_WIDTH_PARAM = -1150009,
        /// <summary>The height of a family instance or type (SmokeCommon writes it as -1001364).</summary>
        GENERIC_HEIGHT = -1001364,
        GENERIC_WIDTH = -1150010,
        HOST_AREA_COMPUTED = -1150011,
        INSTANCE_ELEVATION_PARAM = -1150012,
        LINEAR_DIM_LINETYPE = -1150013,
        LINEAR_DIM_OVERRIDE_ORIGINLINE_OFFSET = -1150014,
        LINEAR_DIM_TICK_MARK = -1150015,
        LINEAR_DIM_TICK_SIZE = -1150016,
        LINEAR_DIM_USE_OVERRIDE_ORIGINLINE = -1150017,
        LINE_ARROW_HEAD = -1150018,
        /// <summary>The colour of lines or text (SmokeCommon writes it as -1006304).</summary>
        LINE_COLOR = -1006304,
        LINE_PEN_WIDTH = -1150019,
        NEW_BREAK_HEIGHT = -1150020,
        RBS_OFFSET_PARAM = -1150021,
        RBS_PIPE_DIAMETER_PARAM = -1150022,
        RBS_PIPE_SLOPE = -1150023,
        RBS_PIPING_SYSTEM_TYPE_PARAM = -1150024,
        RBS_START_LEVEL_PARAM = -1150025,
        RBS_SYSTEM_CLASSIFICATION_PARAM = -1150026,
        ROOM_HEIGHT = -1150027,
        ROOM_NAME = -1150028,
        SPOT_ELEV_SYMBOL_POSITION = -1150029,
        SYMBOL_ID_PARAM = -1150030,
        /// <summary>Text background: 0 opaque, 1 transparent (SmokeCommon writes it as -1006314).</summary>
        TEXT_BACKGROUND = -1006314,
        TEXT_BOX_WIDTH = -1150031,
        TEXT_COLOR = -1150032,
        TEXT_FONT = -1150033,
        TEXT_RECT_HEIGHT = -1150034,
        TEXT_SIZE = -1150035,
        TEXT_TYPE_ID = -1150036,
        TEXT_WIDTH_SCALE = -1150037,
        VIEW_TEMPLATE = -1150038,
        WALL_ATTR_WIDTH_PARAM = -1150039,
        WALL_BASE_OFFSET = -1150040,
    }
}
