using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 地图的一个格子：是否可行走、真实坐标（格子中心，英尺）及虚拟坐标
    /// </summary>
    public class PointGroup
    {
        public PointGroup(bool isWalk, XYZ real, AstairUV @virtual)
        {
            IsWalk = isWalk;
            Real = real;
            Virtual = @virtual;
        }

        /// <summary>
        /// 是否可行走
        /// </summary>
        public bool IsWalk { get; set; }

        /// <summary>
        /// 真实坐标（格子中心）
        /// </summary>
        public XYZ Real { get; set; }

        /// <summary>
        /// 虚拟坐标（行列号）
        /// </summary>
        public AstairUV Virtual { get; set; }
    }
}
