using System.ComponentModel;

namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    /// <summary>
    /// 共享参数拓展类型
    /// </summary>
    public enum SimpleType
    {
        /// <summary>
        /// None is -1 here, but 0 in Warm.Common.entity.SimpleType. Boolean through Entity carry
        /// the same numbers 1 to 12 in both, so converting by number differs only for None. Each
        /// Description repeats its member name.
        /// </summary>
        [Description("null")]
        None = -1,
        /// <summary>
        /// 是/否
        /// </summary>
        [Description("Boolean")]
        Boolean = 1,
        /// <summary>
        /// 字节数
        /// </summary>
        [Description("Byte")]
        Byte = 2,
        /// <summary>
        /// 短整型
        /// </summary>
        [Description("Int16")]
        Int16 = 3,
        /// <summary>
        /// 整型
        /// </summary>
        [Description("Int32")]
        Int32 = 4,
        /// <summary>
        /// 单精度
        /// </summary>
        [Description("Float")]
        Float = 5,
        /// <summary>
        /// 双精度
        /// </summary>
        [Description("Double")]
        Double = 6,
        /// <summary>
        /// 图元
        /// </summary>
        [Description("ElementId")]
        ElementId = 7,
        /// <summary>
        /// GUID 编号
        /// </summary>
        [Description("GUID")]
        GUID = 8,
        /// <summary>
        /// 字符串
        /// </summary>
        [Description("String")]
        String = 9,
        /// <summary>
        /// XYZ
        /// </summary>
        [Description("XYZ")]
        XYZ = 10,
        /// <summary>
        /// UV
        /// </summary>
        [Description("UV")]
        UV = 11,
        /// <summary>
        /// 实体
        /// </summary>
        [Description("Entity")]
        Entity = 12

    }
}
