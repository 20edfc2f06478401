/*
 * An attribute that attaches one free-text remark to a target. JtEnum.GetRemark reads it from enum
 * fields and returns the text given to the constructor.
 */
using System;

namespace ObnoRex.RevitCommon.Entity.RemarkEnum
{
    public class RemarkAttribute: Attribute
    {
        public string _Remark= null;
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="remark">备注</param>
        public RemarkAttribute(string remark)
        {
            _Remark = remark;
        }
        /// <summary>
        /// 获取备注
        /// </summary>
        /// <returns>备注</returns>
        public string GetRemark()
        {
            return _Remark;
        }
}
}
