/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.Atlas
{
    public class AtlasUtil
    {
        public AtlasUtil()
        {
        }
    }
}
