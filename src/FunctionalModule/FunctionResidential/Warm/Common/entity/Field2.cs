/*
 * Pairs a field name with a value of any type, held as an untyped object.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    public class Field2
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 字段值
        /// </summary>
        public object Value { get; set; }
    }
}
