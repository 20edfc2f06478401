using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.CopyElement.Entity
{
    /// <summary>
    /// 实体模型信息
    /// </summary>
    public class ModelInfo
    {
        /// <summary>
        /// 复制元素所在视图
        /// </summary>
        public View View { get; set; }

        /// <summary>
        /// 实体元素信息
        /// </summary>
        public List<ModelInfoElement> ElcEntities = new List<ModelInfoElement>();     
    }


    /// <summary>
    /// 实体元素信息
    /// </summary>
    public class ModelInfoElement
    {
        /// <summary>
        /// ElementId
        /// </summary>
        public ElementId ElementId { get; set; }

        /// <summary>
        /// 元素插入点
        /// </summary>
        public XYZ Point { get; set; }
        /// <summary>
        /// 正面朝向
        /// </summary>
        public XYZ FacingOrientation { get; set; }
        /// <summary>
        /// 手部朝向
        /// </summary>
        public XYZ HandOrientation { get; set; }
        /// <summary>
        /// 旋转角度
        /// </summary>
        public double Rotation { get; set; }

        /// <summary>
        /// 族类型名称
        /// </summary>
        public string FamilyName { get; set; }
        /// <summary>
        /// 族实例名称
        /// </summary>
        public string SymbolName { get; set; }

        /// <summary>
        /// 转换实例
        /// </summary>
        public Transform InsTransform { get; set; } 
    }


}
