/*
 * Marks a point as End (0) or Process (1).
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.cmd
{
    public enum PointType
    {
        End = 0,
        Process = 1
    }
}
