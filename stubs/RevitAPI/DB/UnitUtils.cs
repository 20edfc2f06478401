// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Conversions between display units and the internal ones (feet, square and cubic feet, radians).</summary>
    public static class UnitUtils
    {
        private const double FootInMeters = 0.3048;

        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit)
        {
            if (Kind(currentDisplayUnit) != Kind(desiredDisplayUnit))
            {
                throw new ArgumentException("The units measure different quantities.", nameof(desiredDisplayUnit));
            }
            return ConvertFromInternalUnits(ConvertToInternalUnits(value, currentDisplayUnit), desiredDisplayUnit);
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) => value * InternalPerUnit(displayUnit);

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) => value / InternalPerUnit(displayUnit);

        /// <summary>How many internal units one display unit is.</summary>
        private static double InternalPerUnit(DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_DECIMAL_FEET:
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                    return 1;
                case DisplayUnitType.DUT_DECIMAL_INCHES:
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                    return 1 / 12.0;
                case DisplayUnitType.DUT_METERS:
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    return 1 / FootInMeters;
                case DisplayUnitType.DUT_CENTIMETERS:
                    return 1 / (FootInMeters * 100);
                case DisplayUnitType.DUT_MILLIMETERS:
                    return 1 / (FootInMeters * 1000);
                case DisplayUnitType.DUT_SQUARE_FEET:
                    return 1;
                case DisplayUnitType.DUT_SQUARE_METERS:
                    return 1 / (FootInMeters * FootInMeters);
                case DisplayUnitType.DUT_CUBIC_FEET:
                    return 1;
                case DisplayUnitType.DUT_CUBIC_METERS:
                    return 1 / (FootInMeters * FootInMeters * FootInMeters);
                case DisplayUnitType.DUT_DECIMAL_DEGREES:
                    return Math.PI / 180;
                default:
                    throw new ArgumentException("Unknown display unit " + unit + ".", nameof(unit));
            }
        }

        /// <summary>The quantity a unit measures: 1 length, 2 area, 3 volume, 0 angle.</summary>
        private static int Kind(DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_SQUARE_FEET:
                case DisplayUnitType.DUT_SQUARE_METERS:
                    return 2;
                case DisplayUnitType.DUT_CUBIC_FEET:
                case DisplayUnitType.DUT_CUBIC_METERS:
                    return 3;
                case DisplayUnitType.DUT_DECIMAL_DEGREES:
                    return 0;
                default:
                    return 1;
            }
        }
    }
}
