/*
 * Numbers four directions from Left = 1, so Down is 4.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity
{
    public enum LeftUpRightDown
    {
        Left = 1,
        Up,
        Right,
        Down
    }
}
