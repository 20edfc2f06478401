/*
 * Names the half-axes and quadrants of the XY plane: 1 to 4 are positive X, negative X, positive Y
 * and negative Y, 5 to 8 are the four quadrants, and None is -1.
 */
using System.ComponentModel;

namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    /// <summary>
    /// 象限类型
    /// </summary>
    public enum QuadrantType
    {
        [Description("null")]
        None = -1,
        [Description("正 X 轴")]
        BasisX = 1,
        [Description("负 X 轴")]
        BasisXNegate,
        [Description("正 Y 轴")]
        BasisY,
        [Description("负 Y 轴")]
        BasisYNegate,
        [Description("第一象限")]
        FirstQuadrant,
        [Description("第二象限")]
        SecondQuadrant,
        [Description("第三象限")]
        ThirdQuadrant,
        [Description("第四象限")]
        FourthQuadrant
    }
}
