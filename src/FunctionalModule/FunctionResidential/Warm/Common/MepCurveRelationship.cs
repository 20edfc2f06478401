/*
 * Pairwise relationship tests between two pipe or duct curves. Parallel and collinear checks are
 * forwarded to CurveRelationUtil. IsVertical first rejects parallel pairs. It then projects the
 * first curve's endpoint nearest the second curve onto the second curve and accepts only when the
 * foot lands strictly between the reference's ends. It tests where the projection lands, not the
 * angle.
 */
using System;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common

{
    /// <summary>
    /// MEP类型管线关系判断
    /// </summary>
    public static class MepCurveRelationship
    {

        /// <summary>
        /// 两条线是否平行
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="mEPCurve2"></param>
        /// <param name="unbound">是否虚拟长度</param>
        /// <returns></returns>
        public static bool IsParallel(this MEPCurve mEPCurve, MEPCurve mEPCurve2, bool unbound = true)
        {
            return CurveRelationUtil.IsParallel(mEPCurve.GetCurve(), mEPCurve2.GetCurve(), unbound);
        }


        /// <summary>
        /// 两条线是否共线 分为重合和同方向
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="mEPCurve2"></param>
        /// <returns></returns>
        public static bool CollinearJudgment(this MEPCurve mEPCurve, MEPCurve mEPCurve2)
        {
            return CurveRelationUtil.CollinearJudgment(mEPCurve.GetCurve() as Line, mEPCurve2.GetCurve() as Line);
        }

        /// <summary>
        /// 垂直线的判断(切比雪夫相似原理)
        /// </summary>
        /// <param name="mEPCurve"> line1</param>
        /// <param name="mEPCurve2">reference</param>
        /// <returns></returns>
        public static bool IsVertical(this MEPCurve mEPCurve, MEPCurve mEPCurve2)
        {
            var curve = mEPCurve.GetCurve();
            var curve2 = mEPCurve2.GetCurve();
            // Uses the default unbound = true, so parallel lines are rejected even when their
            // bounded segments do not overlap.
            if (mEPCurve.IsParallel(mEPCurve2))
            {
                return false;
            }
            XYZ point = null;
            // When both endpoints are equally distant, the second endpoint is chosen.
            if (curve2.Distance(curve.GetEndPoint(0)) < curve2.Distance(curve.GetEndPoint(1)))

            {
                point = curve.GetEndPoint(0);
            }
            else
            {
                point = curve.GetEndPoint(1);
            }
            if (point != null)
            {
                // Projecting onto a bound curve gives its nearest point, which is clamped to an
                // end. Example: with a reference from (0,0,0) to (10,0,0), the point (12,3,0)
                // projects to (10,0,0), so b = 0 and the result is false. The point (4,3,0) gives
                // a = 4 and b = 6, so the result is true. A 45° line whose near end is (2,1,0)
                // also gives true.
                var newPoint = curve2.Project(point).XYZPoint;
                //基准线长度
                var curve2Length = curve2.Length;
                //投影点到A的距离
                var projectionPointToPoint = curve2.GetEndPoint(0).DistanceTo(newPoint);
                //投影点到基准线两端点的距离
                var a = Math.Round(newPoint.DistanceTo(curve2.GetEndPoint(0)), 2);
                var b = Math.Round(newPoint.DistanceTo(curve2.GetEndPoint(1)), 2);              

                //考虑到三维投影点后如果基准线长度大于投影点到基准线A的距离并且投影点到基准线两端点的距离均大于误差0.01 那么为垂线
                if (curve2Length > projectionPointToPoint && a > 0.01 && b > 0.01)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
