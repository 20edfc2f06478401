/*
 * Identifies element faces: values 1 to 3 name opposite pairs (Top_Bottom, Left_Right,
 * Before_Rear), values 4 to 9 name single faces, and None is -1; Description attributes give
 * Chinese labels.
 */
namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    public enum GeometryFaceType
    {
        [System.ComponentModel.Description("null")]
        None = -1,
        [System.ComponentModel.Description("上下")]
        Top_Bottom = 1,
        [System.ComponentModel.Description("左右")]
        Left_Right = 2,
        [System.ComponentModel.Description("前后")]
        Before_Rear = 3,
        /// <summary>
        /// Single faces start at 4, so no single-face value overlaps a pair value.
        /// </summary>
        [System.ComponentModel.Description("上")]
        Top = 4,
        [System.ComponentModel.Description("下")]
        Bottom = 5,
        [System.ComponentModel.Description("左")]
        Left = 6,
        [System.ComponentModel.Description("右")]
        Right = 7,
        [System.ComponentModel.Description("前")]
        Before = 8,
        [System.ComponentModel.Description("后")]
        Rear = 9
    }
}
