/*
 * Marks a side as Inside (1) or Outer (2); the default value 0 matches neither member.
 */
using System.ComponentModel;

namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    public enum InOutType
    {
        [Description("Inside")]
        Inside = 1,
        [Description("Outer")]
        Outer = 2
    }
}
