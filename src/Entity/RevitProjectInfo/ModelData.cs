using System.Collections.Generic;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 集合设置实体类
    /// </summary>
    public class ModelData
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
        public List<ModelData> SubModelDatas { get; set; }

        /// <summary>
        /// 基础数据类型声明
        /// </summary>
        public SimpleType SimpleType { get; set; }

        /// <summary>
        /// 值类型
        /// </summary>
        public UnitType SetUnitType { get; set; }
    }
}
