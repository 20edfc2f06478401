/*
 * Converts lengths, areas and volumes between metric units and the decimal feet Revit uses
 * internally, through UnitUtils.Convert. It also converts between radians, degrees and tangents
 * with plain arithmetic. CovertFromAPI and CovertToAPI instead scale by a fixed units-per-foot
 * ratio from ImperialDutRatio. They multiply when leaving internal feet and divide when entering
 * them, so for the same unit one undoes the other.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;

namespace ObnoRex.RevitCommon.ExpansionModule;

/// <summary>
/// 长度转换
/// </summary>
public static class JtUnitConversion
{
    /// <summary>
    /// 毫米-英尺
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double MmToFoot(this int value)
    {
        // The int is widened to double; 1000 mm gives about 3.2808 ft.
        return UnitUtils
            .Convert(value, DisplayUnitType.DUT_MILLIMETERS, DisplayUnitType.DUT_DECIMAL_FEET)
            ;
    }

    /// <summary>
    /// 毫米-英尺
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double MmToFoot(this double value)
    {
        return UnitUtils
            .Convert(value, DisplayUnitType.DUT_MILLIMETERS, DisplayUnitType.DUT_DECIMAL_FEET)
            ;
    }

    /// <summary>
    /// 米转英尺
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double MToFoot(this double value)
    {
        // For example, 1 m gives about 3.2808 ft, and FootToM reverses it.
        return UnitUtils
            .Convert(value, DisplayUnitType.DUT_METERS, DisplayUnitType.DUT_DECIMAL_FEET)
            ;
    }

    /// <summary>
    /// 英尺-毫米
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double FootToMm(this double value)
    {
        return UnitUtils
            .Convert(value, DisplayUnitType.DUT_DECIMAL_FEET, DisplayUnitType.DUT_MILLIMETERS)
            ;
    }

    /// <summary>
    /// 英尺转米
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double FootToM(this double value)
    {
        return UnitUtils
            .Convert(value, DisplayUnitType.DUT_DECIMAL_FEET, DisplayUnitType.DUT_METERS)
            ;
    }

    public static double SquareFeetToSquareMeter(this double value)
    {
        // One square metre is about 10.764 square feet, so passing 10.764 returns about 1.
        var PlanArea = UnitUtils.Convert(value, DisplayUnitType.DUT_SQUARE_FEET,
            DisplayUnitType.DUT_SQUARE_METERS);

        return PlanArea;
    }

    public static double SquareMeterToSquareFeet(this double value)
    {
        var PlanArea = UnitUtils.Convert(value, DisplayUnitType.DUT_SQUARE_METERS,
            DisplayUnitType.DUT_SQUARE_FEET);

        return PlanArea;
    }

    public static double CubeMeterToCubeFeet(this double value)
    {
        // One cubic metre is about 35.315 cubic feet.
        var PlanArea = UnitUtils.Convert(value, DisplayUnitType.DUT_CUBIC_METERS,
            DisplayUnitType.DUT_CUBIC_FEET);

        return PlanArea;
    }

    public static double CubeFeetToCubeMeter(this double value)
    {
        var PlanArea = UnitUtils.Convert(value, DisplayUnitType.DUT_CUBIC_FEET,
            DisplayUnitType.DUT_CUBIC_METERS);

        return PlanArea;
    }

    /// <summary>
    /// 弧度转角度
    /// </summary>
    /// <param name="radins"></param>
    /// <returns></returns>
    public static double RadianToAngle(this double radins)
    {
        // For example, Math.PI / 2 gives 90 and Math.PI gives 180.
        var angl = radins * 180 / Math.PI;
        return angl;
    }

    /// <summary>
    /// 角度转弧度
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static double AngleToRadian(this double angle)
    {
        // This is the inverse of RadianToAngle: 180 gives Math.PI.
        var rad = angle / 180 * Math.PI;
        return rad;
    }

    /// <summary>
    /// 正切值转角度
    /// </summary>
    /// <param name="tanx"></param>
    /// <returns></returns>
    public static double TanToAngle(this double tanx)
    {
        // Math.Atan returns values strictly between -π/2 and π/2, so the angle lies strictly
        // between -90 and 90 degrees. For example, tanx 1 gives 45, and any negative tangent gives
        // a negative angle.
        var rad = TanToRadian(tanx);
        return RadianToAngle(rad);
    }

    /// <summary>
    /// 正切值转弧度
    /// </summary>
    /// <param name="tanx"></param>
    /// <returns></returns>
    public static double TanToRadian(this double tanx)
    {
        var rad = Math.Atan(tanx);
        return rad;
    }

    /// <summary>
    /// 从API转换值
    /// </summary>
    /// <param name="to"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double CovertFromAPI(DisplayUnitType to, double value)
    {
        // The input is in feet, so 2 ft with DUT_MILLIMETERS gives 2 × 304.8 = 609.6.
        return value = value * ImperialDutRatio(to);
    }

    /// <summary>
    /// 转换值到API
    /// </summary>
    /// <param name="value"></param>
    /// <param name="from"></param>
    /// <returns></returns>
    public static double CovertToAPI(double value, DisplayUnitType from)
    {
        // Dividing by the ratio, 609.6 with DUT_MILLIMETERS gives back 2 ft.
        return value = value / ImperialDutRatio(from);
    }

    /// <summary>
    /// 系数
    /// </summary>
    /// <param name="dut"></param>
    /// <returns></returns>
    private static double ImperialDutRatio(DisplayUnitType dut)
    {
        // Each ratio is units per foot. Fractional and mixed display units share the ratio of
        // their base unit, and any unit not listed falls back to 1, which leaves the value
        // unchanged as if it were in feet.
        switch (dut)
        {
            case DisplayUnitType.DUT_DECIMAL_FEET:
                return 1;
            case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                return 1;
            case DisplayUnitType.DUT_DECIMAL_INCHES:
                return 12;
            case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                return 12;
            case DisplayUnitType.DUT_METERS:
                return 0.3048;
            case DisplayUnitType.DUT_CENTIMETERS:
                return 30.48;
            case DisplayUnitType.DUT_MILLIMETERS:
                return 304.8;
            case DisplayUnitType.DUT_METERS_CENTIMETERS:
                return 0.3048;
            default:
                return 1;
        }
    }
}
