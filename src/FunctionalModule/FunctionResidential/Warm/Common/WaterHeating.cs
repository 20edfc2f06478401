/*
 * Has two options: Water is 1 and Warm is implicitly 2, so zero is unnamed.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public enum WaterHeating
    {
        Water = 1, Warm
    }
}
