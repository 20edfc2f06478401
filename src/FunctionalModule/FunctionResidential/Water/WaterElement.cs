using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water
{
    /// <summary>
    /// 元素扩展方法集合
    /// </summary> 
    public static class WaterElement
    {
        /// <summary>
        /// 获取元素偏移量
        /// </summary>
        /// <param name="element">元素</param>
        /// <returns>元素偏移量</returns>
        public static double GetElementOffset(this Element element)
        {
            // Stays -1 when the set is empty or none of the three parameters is present.
            double offset = -1;
            ParameterSet parameterSet = element.Parameters;
            if (parameterSet.Size > 0)
            {
                // The first matching parameter in iteration order wins, not a fixed priority among
                // the three.
                foreach (Parameter Parameter in parameterSet)
                {
                    if (Parameter.Id == new ElementId(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM))//基于面的族的标高偏移
                    {
                        // The value is in Revit internal length units.
                        offset = element.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).AsDouble();
                        break;
                    }
                    if (Parameter.Id == new ElementId(BuiltInParameter.RBS_OFFSET_PARAM))//管线的偏移
                    {
                        offset = element.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
                        break;
                    }
                    if (Parameter.Id == new ElementId(BuiltInParameter.INSTANCE_ELEVATION_PARAM))//族实例的偏移
                    {
                        offset = element.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).AsDouble();
                        break;
                    }
                }
            }
            return offset;
        }

        /// <summary>
        /// 设置管件偏移量
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="offset">偏移量</param>
        public static void SetEmentOffset(this Element element, double offset)
        {
            // Other element types are left unchanged without any error.
            if (element is FamilyInstance)
            {
                // Set must run inside an open transaction. If the instance lacks the parameter,
                // get_Parameter yields null and the call throws.
                element.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).Set(offset);
            }
            else if (element is MEPCurve)
            {
                element.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(offset);
            }
        }
    }
}
