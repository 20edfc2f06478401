/*
 * Lists five engineering disciplines, numbered 0 to 4 in declared order.
 */
namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    public enum ProfessionType
    {
        Architecture,
        Structure,
        Water,
        HVAC,
        Electric
    }
}
