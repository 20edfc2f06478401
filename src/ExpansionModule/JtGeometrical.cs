using System;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 几何关系判断
    /// </summary>
    public static class JtGeometrical
    {
        /// <summary>
        /// 两向量夹角余弦的容差（约0.06度）
        /// </summary>
        private const double AngleCosineTolerance = 0.001;

        /// <summary>
        /// 判断两个向量是否垂直：两个向量都不为零且夹角为直角（单位化后点积近似为 0）
        /// </summary>
        /// <param name="v">第一个向量</param>
        /// <param name="w">第二个向量</param>
        /// <returns>垂直返回true，否则（含零向量）返回false</returns>
        public static bool IsPerpendicular(XYZ v, XYZ w)
        {
            double lengthV = v.GetLength();
            double lengthW = w.GetLength();
            if (lengthV < 1e-9 || lengthW < 1e-9)
            {
                return false;
            }
            double cosine = v.DotProduct(w) / (lengthV * lengthW);
            return Math.Abs(cosine) < AngleCosineTolerance;
        }
    }
}
