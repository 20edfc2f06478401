/*
 * Picks, from a list of points, the one farthest from a given point. It starts the best distance
 * at double.MinValue, so the first point always wins the first comparison, and an empty list
 * returns null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water {
    public static class WaterXyz {
        /// <summary>
        /// 得到与某个点距离最远的点.
        /// </summary>
        /// <param name="point">一个点.</param>
        /// <param name="xYZs">点的集合.</param>
        /// <returns>最远的点.</returns>
        public static XYZ GetFarPointByPoint(this XYZ point, List<XYZ> xYZs) {
            XYZ gatherXyz = null;
            double distanceDouble = double.MinValue;
            foreach (XYZ cenXyz in xYZs) {
                double judge = point.DistanceTo(cenXyz);
                // Strict greater-than keeps the earliest point on a tie.
                if (judge > distanceDouble) {
                    distanceDouble = judge;
                    gatherXyz = cenXyz;
                }
            }
            return gatherXyz;
        }
    }
}
