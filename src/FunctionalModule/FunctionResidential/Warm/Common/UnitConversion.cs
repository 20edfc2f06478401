/*
 * Thin wrappers over UnitUtils that convert between Revit's internal units (radians, feet, square
 * feet) and degrees, millimetres and square metres. Each pair is symmetric: one method calls
 * ConvertToInternalUnits and its partner calls ConvertFromInternalUnits with the same
 * DisplayUnitType.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class UnitConversion
    {
        /// <summary>
        /// 角度转换 
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double ToRadian(double angle)
        {
            // The argument is in degrees and the result is in radians, so 180 gives π.
            return UnitUtils.ConvertToInternalUnits(angle, DisplayUnitType.DUT_DECIMAL_DEGREES);
        }
        /// <summary>
        /// 角度转换 
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double ToDegree(double angle)
        {
            return UnitUtils.ConvertFromInternalUnits(angle, DisplayUnitType.DUT_DECIMAL_DEGREES);
        }
        /// <summary>
        /// 长度转化为毫米
        /// </summary>
        /// <param name="foot"></param>
        /// <returns></returns>
        public static double ToMm(double foot)
        {
            // Internal feet become millimetres, so 1 ft gives 304.8.
            return UnitUtils.ConvertFromInternalUnits(foot, DisplayUnitType.DUT_MILLIMETERS);
        }
        /// <summary>
        /// 长度（毫米）转化为英尺
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        public static double ToFoot(double mm)
        {
            return UnitUtils.ConvertToInternalUnits(mm, DisplayUnitType.DUT_MILLIMETERS);
        }
        public static double ToSquareMeter(double squareFeet)
        {
            // Internal square feet become square metres, so 1 sq ft gives about 0.0929 m².
            return UnitUtils.ConvertFromInternalUnits(squareFeet, DisplayUnitType.DUT_SQUARE_METERS);
        }
        public static double ToSquareFeet(double squareMeter)
        {
            // Square metres become internal square feet, so 1 m² gives about 10.764 sq ft.
            return UnitUtils.ConvertToInternalUnits(squareMeter, DisplayUnitType.DUT_SQUARE_METERS);
        }
    }
}
