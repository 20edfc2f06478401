/*
 * Tags stair lines as one of four kinds, numbered 0 to 3 in declared order.
 */
namespace ObnoRex.RevitCommon.Entity.StairsEntity
{
    public enum StairsLineType
    {
        RngLine,
        ExtendRngLine,
        RestingPlatformLine,
        InterlayerPlatformLine
    }
}
