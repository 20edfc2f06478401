/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace ObnoRex.RevitCommon.ExternalEventHelper
{
    public delegate void ExecutedDelegate();
}
