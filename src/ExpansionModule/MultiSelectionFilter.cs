using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 组合选择过滤器：元素与引用分别交给两个判断函数，引用判断为 null 时不限制引用
    /// </summary>
    public class MultiSelectionFilter : ISelectionFilter
    {
        private readonly Func<Element, bool> elementFunc;
        private readonly Func<Reference, bool> referenceFunc;

        /// <summary>
        /// 创建过滤器
        /// </summary>
        /// <param name="elementFunc">元素判断</param>
        /// <param name="referenceFunc">引用判断（null 表示允许所有引用）</param>
        public MultiSelectionFilter(Func<Element, bool> elementFunc, Func<Reference, bool> referenceFunc = null)
        {
            this.elementFunc = elementFunc;
            this.referenceFunc = referenceFunc;
        }

        /// <summary>
        /// 元素是否可选
        /// </summary>
        public bool AllowElement(Element elem)
        {
            return elementFunc(elem);
        }

        /// <summary>
        /// 引用是否可选（位置不参与判断）
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            if (referenceFunc == null)
            {
                return true;
            }
            return referenceFunc(reference);
        }
    }
}
