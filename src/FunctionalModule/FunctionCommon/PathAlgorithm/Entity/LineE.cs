using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 路径段避开墙和门前（oldL）、后（newL）的线
    /// </summary>
    public class LineE
    {
        public LineE(Line oldL, Line newL)
        {
            this.oldL = oldL;
            this.newL = newL;
        }

        /// <summary>
        /// 原始线
        /// </summary>
        public Line oldL { get; set; }

        /// <summary>
        /// 调整后的线
        /// </summary>
        public Line newL { get; set; }
    }
}
