/*
 * Maps each ColorType value to a fixed Revit RGB Color, so colours can be chosen by enum instead
 * of by component values.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtAutodeskColor
    {
        public static Color GetColor(this ColorType colorType)
        {
            switch (colorType)
            {
                case ColorType.Red:
                    return new Color(255, 0, 0);
                case ColorType.Green:
                    return new Color(0, 128, 0);
                case ColorType.Yellow:
                    return new Color(255, 255, 0);
                case ColorType.Cyan:
                    return new Color(0, 255, 255);
                case ColorType.Blue:
                    return new Color(0, 0, 255);
                case ColorType.BlueViolet:
                    return new Color(138, 43, 226);
                case ColorType.Orange:
                    return new Color(255, 165, 0);
                case ColorType.Gainsboro:
                    return new Color(220, 220, 220);
                case ColorType.Lime:
                    return new Color(0, 255, 0);
                // Any ColorType value without a case here returns null, so callers must check for
                // null before passing the result to Revit.
                default:
                    return null;
            }
        }
    }
}
