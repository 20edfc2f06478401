using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// A route segment before (oldL) and after (newL) it was moved clear of walls and doors.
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
