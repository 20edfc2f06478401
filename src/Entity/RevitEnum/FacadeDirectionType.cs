/*
 * Names the four compass facades East through North as 1 to 4, with Null at -1; Description
 * attributes hold Chinese labels.
 */
namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    public enum FacadeDirectionType
    {
        [System.ComponentModel.Description("null")]
        Null = -1,
        [System.ComponentModel.Description("东")]
        East = 1,
        [System.ComponentModel.Description("南")]
        South = 2,
        [System.ComponentModel.Description("西")]
        West = 3,
        [System.ComponentModel.Description("北")]
        North = 4
    }
}
