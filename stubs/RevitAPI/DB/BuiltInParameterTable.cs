// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The definitions of the built-in parameters: the name the host shows (its Chinese interface, as the add-in
    /// runs there) and the data type, from which the storage type follows. Element classes add the parameters
    /// they carry in their constructors (<see cref="Element.AddParameter(BuiltInParameter, object)"/>).
    /// </summary>
    internal static class BuiltInParameterTable
    {
        private static readonly Dictionary<BuiltInParameter, InternalDefinition> definitions = new Dictionary<BuiltInParameter, InternalDefinition>
        {
            [BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS] = Define(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "注释", ParameterType.Text),
            [BuiltInParameter.CASEWORK_WIDTH] = Define(BuiltInParameter.CASEWORK_WIDTH, "宽度", ParameterType.Length),
            [BuiltInParameter.DIM_TEXT_VISIBLE] = Define(BuiltInParameter.DIM_TEXT_VISIBLE, "显示尺寸标注值", ParameterType.YesNo),
            [BuiltInParameter.DOOR_HEIGHT] = Define(BuiltInParameter.DOOR_HEIGHT, "高度", ParameterType.Length),
            [BuiltInParameter.DOOR_WIDTH] = Define(BuiltInParameter.DOOR_WIDTH, "宽度", ParameterType.Length),
            [BuiltInParameter.ELEM_TYPE_PARAM] = Define(BuiltInParameter.ELEM_TYPE_PARAM, "类型", ParameterType.Invalid),
            [BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM] = Define(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, "偏移", ParameterType.Length),
            [BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM] = Define(BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM, "粗略宽度", ParameterType.Length),
            [BuiltInParameter.FAMILY_WIDTH_PARAM] = Define(BuiltInParameter.FAMILY_WIDTH_PARAM, "宽度", ParameterType.Length),
            [BuiltInParameter.GENERIC_HEIGHT] = Define(BuiltInParameter.GENERIC_HEIGHT, "高度", ParameterType.Length),
            [BuiltInParameter.GENERIC_WIDTH] = Define(BuiltInParameter.GENERIC_WIDTH, "宽度", ParameterType.Length),
            [BuiltInParameter.HOST_AREA_COMPUTED] = Define(BuiltInParameter.HOST_AREA_COMPUTED, "面积", ParameterType.Area),
            [BuiltInParameter.INSTANCE_ELEVATION_PARAM] = Define(BuiltInParameter.INSTANCE_ELEVATION_PARAM, "立面", ParameterType.Length),
            [BuiltInParameter.LINEAR_DIM_LINETYPE] = Define(BuiltInParameter.LINEAR_DIM_LINETYPE, "尺寸界线记号", ParameterType.Invalid),
            [BuiltInParameter.LINEAR_DIM_OVERRIDE_ORIGINLINE_OFFSET] = Define(BuiltInParameter.LINEAR_DIM_OVERRIDE_ORIGINLINE_OFFSET, "尺寸界线长度", ParameterType.Length),
            [BuiltInParameter.LINEAR_DIM_TICK_MARK] = Define(BuiltInParameter.LINEAR_DIM_TICK_MARK, "记号", ParameterType.Invalid),
            [BuiltInParameter.LINEAR_DIM_TICK_SIZE] = Define(BuiltInParameter.LINEAR_DIM_TICK_SIZE, "尺寸标注线延长", ParameterType.Length),
            [BuiltInParameter.LINEAR_DIM_USE_OVERRIDE_ORIGINLINE] = Define(BuiltInParameter.LINEAR_DIM_USE_OVERRIDE_ORIGINLINE, "尺寸界线控制点", ParameterType.Integer),
            [BuiltInParameter.LINE_ARROW_HEAD] = Define(BuiltInParameter.LINE_ARROW_HEAD, "箭头", ParameterType.Invalid),
            [BuiltInParameter.LINE_COLOR] = Define(BuiltInParameter.LINE_COLOR, "颜色", ParameterType.Integer),
            [BuiltInParameter.LINE_PEN_WIDTH] = Define(BuiltInParameter.LINE_PEN_WIDTH, "线宽", ParameterType.Integer),
            [BuiltInParameter.NEW_BREAK_HEIGHT] = Define(BuiltInParameter.NEW_BREAK_HEIGHT, "尺寸标注线捕捉距离", ParameterType.Length),
            [BuiltInParameter.RBS_OFFSET_PARAM] = Define(BuiltInParameter.RBS_OFFSET_PARAM, "偏移", ParameterType.Length),
            [BuiltInParameter.RBS_PIPE_DIAMETER_PARAM] = Define(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, "直径", ParameterType.Length),
            [BuiltInParameter.RBS_PIPE_SLOPE] = Define(BuiltInParameter.RBS_PIPE_SLOPE, "坡度", ParameterType.Number),
            [BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM] = Define(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, "系统类型", ParameterType.Invalid),
            [BuiltInParameter.RBS_START_LEVEL_PARAM] = Define(BuiltInParameter.RBS_START_LEVEL_PARAM, "参照标高", ParameterType.Invalid),
            [BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM] = Define(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM, "系统分类", ParameterType.Text),
            [BuiltInParameter.ROOM_HEIGHT] = Define(BuiltInParameter.ROOM_HEIGHT, "无限制高度", ParameterType.Length),
            [BuiltInParameter.ROOM_NAME] = Define(BuiltInParameter.ROOM_NAME, "名称", ParameterType.Text),
            [BuiltInParameter.SPOT_ELEV_SYMBOL_POSITION] = Define(BuiltInParameter.SPOT_ELEV_SYMBOL_POSITION, "文字位置", ParameterType.Integer),
            [BuiltInParameter.SYMBOL_ID_PARAM] = Define(BuiltInParameter.SYMBOL_ID_PARAM, "类型 ID", ParameterType.Invalid),
            [BuiltInParameter.TEXT_BACKGROUND] = Define(BuiltInParameter.TEXT_BACKGROUND, "背景", ParameterType.Integer),
            [BuiltInParameter.TEXT_BOX_WIDTH] = Define(BuiltInParameter.TEXT_BOX_WIDTH, "记号线宽", ParameterType.Length),
            [BuiltInParameter.TEXT_COLOR] = Define(BuiltInParameter.TEXT_COLOR, "文字颜色", ParameterType.Integer),
            [BuiltInParameter.TEXT_FONT] = Define(BuiltInParameter.TEXT_FONT, "文字字体", ParameterType.Text),
            [BuiltInParameter.TEXT_RECT_HEIGHT] = Define(BuiltInParameter.TEXT_RECT_HEIGHT, "文字偏移", ParameterType.Integer),
            [BuiltInParameter.TEXT_SIZE] = Define(BuiltInParameter.TEXT_SIZE, "文字大小", ParameterType.Length),
            [BuiltInParameter.TEXT_TYPE_ID] = Define(BuiltInParameter.TEXT_TYPE_ID, "记号类型", ParameterType.Invalid),
            [BuiltInParameter.TEXT_WIDTH_SCALE] = Define(BuiltInParameter.TEXT_WIDTH_SCALE, "宽度系数", ParameterType.Number),
            [BuiltInParameter.VIEW_TEMPLATE] = Define(BuiltInParameter.VIEW_TEMPLATE, "视图样板", ParameterType.Invalid),
            [BuiltInParameter.WALL_ATTR_WIDTH_PARAM] = Define(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "厚度", ParameterType.Length),
            [BuiltInParameter.WALL_BASE_OFFSET] = Define(BuiltInParameter.WALL_BASE_OFFSET, "底部偏移", ParameterType.Length),
        };

        internal static InternalDefinition Definition(BuiltInParameter parameterId) => definitions[parameterId];

        /// <summary>How a value of the data type is stored.</summary>
        internal static StorageType StorageOf(ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ParameterType.Invalid:
                    return StorageType.ElementId;
                case ParameterType.Text:
                    return StorageType.String;
                case ParameterType.Integer:
                case ParameterType.YesNo:
                    return StorageType.Integer;
                default:
                    return StorageType.Double;
            }
        }

        private static InternalDefinition Define(BuiltInParameter parameterId, string name, ParameterType parameterType)
        {
            return new InternalDefinition(name, parameterType, parameterId);
        }
    }
}
