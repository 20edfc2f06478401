/*
 * Holds fixed double font sizes from 3.0 down to 1.0 in 0.5 steps as compile-time constants.
 */
namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    public class FontSizeType
    {
        public const double FONTSIZE_3 = 3.0;
        public const double FONTSIZE_2_5 = 2.5;
        public const double FONTSIZE_2 = 2.0;
        public const double FONTSIZE_1_5 = 1.5;
        public const double FONTSIZE_1 = 1.0;
    }
}
