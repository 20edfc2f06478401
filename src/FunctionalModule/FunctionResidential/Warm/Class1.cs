/*
 * Declares an empty public class with no members, fields or behavior.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm
{
    public class Class1
    {
    }
}
