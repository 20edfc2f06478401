/*
 * Holds a Revit point together with a line; the constructor simply stores both references in
 * settable properties.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute.Entity
{
    public class PointLineData
    {
        public PointLineData(XYZ point, Line line)
        {
            Point = point;
            Line = line;
        }

        /// <summary>
        /// 点
        /// </summary>
        public XYZ Point { get; set; }

        /// <summary>
        /// 线
        /// </summary>
        public Line Line { get; set; }

    }
}
