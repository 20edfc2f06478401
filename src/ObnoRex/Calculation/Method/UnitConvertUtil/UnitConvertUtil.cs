/*
 * Extension methods on double that convert Revit's internal feet-based values to metric and back
 * through UnitUtils.Convert with DisplayUnitType units. Area and volume use the matching square
 * and cubic units, e.g. 1.0.FootToMeters() gives 0.3048 and 1.0.FeetToMetersArea() about 0.0929.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ObnoRex.Calculation.Method.UnitConvertUtil
{
    public static class UnitConvertUtil
    {
        public static double FootToMeters(this double value)
        {
            return UnitUtils.Convert(value, DisplayUnitType.DUT_DECIMAL_FEET, DisplayUnitType.DUT_METERS);
        }
        public static double FootToMillMeters(this double value)
        {
            return UnitUtils.Convert(value, DisplayUnitType.DUT_DECIMAL_FEET, DisplayUnitType.DUT_MILLIMETERS);
        }

        /// <summary>
        /// Inverse of FootToMillMeters, e.g. 100 mm gives about 0.328 ft.
        /// </summary>
        public static double MillMetersToFoot(this double value)
        {
            return UnitUtils.Convert(value, DisplayUnitType.DUT_MILLIMETERS, DisplayUnitType.DUT_DECIMAL_FEET);
        }
        /// <summary>
        /// 平方英尺转换为平方米
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double FeetToMetersArea(this double value)
        {
            return UnitUtils.Convert(value, DisplayUnitType.DUT_SQUARE_FEET, DisplayUnitType.DUT_SQUARE_METERS);
        }
        /// <summary>
        /// 立方英尺转换为立方米
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double FeetToMetersCubic(this double value)
        {
            return UnitUtils.Convert(value, DisplayUnitType.DUT_CUBIC_FEET, DisplayUnitType.DUT_CUBIC_METERS);
        }
    }
}
