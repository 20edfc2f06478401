/*
 * Extension methods that use reflection to read text attached to enum fields. GetDescription reads
 * a DescriptionAttribute and GetRemark reads a RemarkAttribute. Both fall back to the value's
 * ToString() when the field carries no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ObnoRex.RevitCommon.Entity.RemarkEnum;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 擴展方法，用來擴展枚舉
    /// </summary>
    public static class JtEnum
    {
        /// <summary>
        /// 獲取枚舉的描述
        /// </summary>
        /// <param name="descriptionAttribute">枚舉的定義字段</param>
        /// <returns>定義枚舉的描述，如果沒有描述，返回枚舉的字符串值</returns>
        public static string GetDescription(this Enum descriptionAttribute)
        {
            // GetField looks the value up by its ToString() name. A value with no matching named
            // field, such as a flags combination printing "A, B" or an undefined number printing
            // "7", gives null, and the chained call then throws NullReferenceException.
            object[] attributes = descriptionAttribute
                .GetType()
                .GetField(descriptionAttribute.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), true);
            if (attributes.Length == 0)
            {
                return descriptionAttribute.ToString();
            }

            DescriptionAttribute attribute = attributes[0] as DescriptionAttribute;

            return attribute.Description;
        }

        /// <summary>
        /// 获取枚举的备注
        /// </summary>
        /// <param name="remarkAttribute">枚举值</param>
        /// <returns>枚举的备注，如果没有备注，返回枚举的字符串值</returns>
        public static string GetRemark(this Enum remarkAttribute)
        {
            //获取类型
            Type t = remarkAttribute.GetType();
            //根据枚举名称name获取备注
            FieldInfo      field       = t.GetField(remarkAttribute.ToString());
            // IsDefined is checked before the cast, so GetCustomAttribute returns an attribute
            // here. The null-field case described for GetDescription applies to this method too.
            if (field.IsDefined(typeof (RemarkAttribute), true))
            {
                RemarkAttribute attr = (RemarkAttribute) field.GetCustomAttribute(typeof (RemarkAttribute), true);
                return attr.GetRemark();
            }
            return remarkAttribute.ToString();
        }
    }
}
