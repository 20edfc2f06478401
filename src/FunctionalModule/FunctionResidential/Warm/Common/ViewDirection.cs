/*
 * Names four compass views as 0 to 3, with NULL last at 4.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public enum ViewDirection
    {
        East = 0,
        West = 1,
        South = 2,
        North = 3,
        NULL = 4
    }
}
