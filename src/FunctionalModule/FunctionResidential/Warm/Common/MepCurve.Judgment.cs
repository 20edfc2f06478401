/*
 * Direction tests for the straight line that a pipe or duct runs along. IsHorizontal accepts a
 * line that is not along ±Z and whose plan endpoints differ, so sloped runs count as horizontal,
 * and IsZMepCurve is its negation. HorizontalOrVertical checks a direction vector against the four
 * plan axes only. The IsX and IsY family pass the element's curve, cast to Line, and the same
 * tolerance to CurveRelationUtil.
 */
using System;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class MepCurveCheck
    {
        /// <summary>
        /// 是否为水平走向
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsHorizontal(MEPCurve mEPCurve)
        {
            if (mEPCurve != null)
            {
                // Only straight locations are tested, so an arc or spline location falls through
                // to false.
                if ((mEPCurve.Location as LocationCurve).Curve is Line line)
                {
                    var StartPoint = line.GetEndPoint(0);
                    var EndPoint = line.GetEndPoint(1);
                    // Example: (0,0,0) to (0,0,3) has direction BasisZ and gives false. (0,0,0) to
                    // (0,0.000001,3) also gives false because X and Y agree to 5 decimals. (0,0,0)
                    // to (5,0,2) gives true even though it slopes.
                    if (!line.Direction.IsAlmostEqualTo(XYZ.BasisZ) && !line.Direction.IsAlmostEqualTo(-XYZ.BasisZ)
                        && !(Math.Round(StartPoint.X, 5) == Math.Round(EndPoint.X, 5) && Math.Round(StartPoint.Y, 5) == Math.Round(EndPoint.Y, 5)
                        ))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 是否为水平或垂直走向
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool HorizontalOrVertical(XYZ direction, double tolerance = 0.1)
        {

            // Z is not matched, so BasisZ gives false; a diagonal such as (0.707,0.707,0) also
            // fails all four tests at the default tolerance of 0.1.
            if (direction.IsAlmostEqualTo(XYZ.BasisY, tolerance)
              || direction.IsAlmostEqualTo(-XYZ.BasisY, tolerance)
              || direction.IsAlmostEqualTo(XYZ.BasisX, tolerance)
              || direction.IsAlmostEqualTo(-XYZ.BasisX, tolerance)
              )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否在Z平面
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsZMepCurve(this MEPCurve mEPCurve)
        {
            // True for a null element, for a non-line location and for a line with coinciding plan
            // endpoints, because all of these make IsHorizontal false.
            return !IsHorizontal(mEPCurve);
        }

        /// <summary>
        /// 判断管道是X轴正方向或负方向(用于有偏移的情况)
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsXOrNegateX(this MEPCurve mEPCurve, double tolerance = 0.1)
        {
            // The cast gives null when the location curve is not a Line; the tolerance is
            // forwarded unchanged.
            return CurveRelationUtil.IsXOrNegateX(mEPCurve.GetCurve() as Line, tolerance);
        }

        /// <summary>
        /// 判断管道是X轴正方向(用于有偏移的情况)
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsX(this MEPCurve mEPCurve, double tolerance = 0.1)
        {
            return CurveRelationUtil.IsX(mEPCurve.GetCurve() as Line, tolerance);
        }

        /// <summary>
        /// 判断管道是X轴负方向(用于有偏移的情况)
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsNegateX(this MEPCurve mEPCurve, double tolerance = 0.1)
        {
            return CurveRelationUtil.IsNegateX(mEPCurve.GetCurve() as Line, tolerance);
        }
        /// <summary>
        /// 判断管道是Y轴正方向或负方向(用于有偏移的情况)
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsYOrNegateY(this MEPCurve mEPCurve, double tolerance = 0.1)
        {
            return CurveRelationUtil.IsYOrNegateY(mEPCurve.GetCurve() as Line, tolerance);
        }
        /// <summary>
        /// 判断管道是Y轴正方向(用于有偏移的情况)
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsY(this MEPCurve mEPCurve, double tolerance = 0.1)
        {
            return CurveRelationUtil.IsY(mEPCurve.GetCurve() as Line, tolerance);
        }

        /// <summary>
        /// 判断管道是Y轴负方向(用于有偏移的情况)
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static bool IsNegateY(this MEPCurve mEPCurve, double tolerance = 0.1)
        {
            return CurveRelationUtil.IsNegateY(mEPCurve.GetCurve() as Line, tolerance);
        }
    }
}
