// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Units a value is shown in (see UnitUtils).</summary>
    public enum DisplayUnitType
    {
        DUT_METERS,
        DUT_CENTIMETERS,
        DUT_MILLIMETERS,
        DUT_DECIMAL_FEET,
        DUT_FEET_FRACTIONAL_INCHES,
        DUT_FRACTIONAL_INCHES,
        DUT_DECIMAL_INCHES,
        DUT_METERS_CENTIMETERS,
        DUT_SQUARE_FEET,
        DUT_SQUARE_METERS,
        DUT_CUBIC_FEET,
        DUT_CUBIC_METERS,
        DUT_DECIMAL_DEGREES,
    }
}
