using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 复合墙层信息
    /// </summary>
    public class RevitStructureLayer
    {
        /// <summary>
        /// One layer of a compound wall with its function and thickness.
        /// </summary>
        public RevitStructureLayer()
        {
        }

        /// <summary>
        /// 带参构造参数
        /// </summary>
        /// <param name="compoundStructureLayer">复合墙层</param>
        /// <param name="function">复合墙用途</param>
        /// <param name="width">厚度</param>
        public RevitStructureLayer(CompoundStructureLayer compoundStructureLayer, MaterialFunctionAssignment function, double width)
        {
            // Width is passed in separately and is not read from the layer, so the two may differ.
            CompoundStructureLayer = compoundStructureLayer;
            Function = function;
            Width = width;
        }
        /// <summary>
        /// 复合墙层
        /// </summary>
        public CompoundStructureLayer CompoundStructureLayer { get; set; }
        /// <summary>
        /// 复合墙用途
        /// </summary>
        public MaterialFunctionAssignment Function { get; set; }
        /// <summary>
        /// 厚度
        /// </summary>
        public double Width { get; set; }
    }
}
