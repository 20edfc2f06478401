using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    /// <summary>
    /// 暖通存储数据实体类
    /// </summary>
    public class ModelDataWarm
    {
        /// <summary>
        /// 参数名称
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// 需要存储的数据
        /// </summary>
        public string DateToStore { get; set; }

        /// <summary>
        /// 对象字段声明
        /// </summary>
        public List<ModelDataWarm> SubModelDatas { get; set; }

        /// <summary>
        /// 基础数据类型声明
        /// </summary>
        public SimpleType SimpleType { get; set; }
    }
}
