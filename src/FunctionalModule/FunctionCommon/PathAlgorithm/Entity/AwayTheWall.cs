using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 只有一侧有墙的路径段
    /// </summary>
    public class AwayTheWall
    {
        public AwayTheWall(Line pathline, Line wallline)
        {
            this.pathline = pathline;
            this.wallline = wallline;
        }

        /// <summary>
        /// 路径线
        /// </summary>
        public Line pathline { get; set; }

        /// <summary>
        /// 墙线
        /// </summary>
        public Line wallline { get; set; }
    }
}
