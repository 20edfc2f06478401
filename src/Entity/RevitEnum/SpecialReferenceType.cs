/*
 * Names reference-plane positions: Left, CenterLR and Right; Front, CenterFB and Back; Bottom,
 * CenterElevation and Top; plus StrongReference. Values run 0 to 9 in declared order, and the
 * Description attributes carry the Chinese names.
 */
namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    /// <summary>
    /// 参照平面名称常量
    /// </summary>
    public enum SpecialReferenceType
    {
        [System.ComponentModel.Description("左")]
        Left,
        [System.ComponentModel.Description("左中")]
        CenterLR,
        [System.ComponentModel.Description("右")]
        Right,
        [System.ComponentModel.Description("前")]
        Front,
        [System.ComponentModel.Description("中")]
        CenterFB,
        [System.ComponentModel.Description("后")]
        Back,
        [System.ComponentModel.Description("下")]
        Bottom,
        [System.ComponentModel.Description("中心高程")]
        CenterElevation,
        [System.ComponentModel.Description("上")]
        Top,
        [System.ComponentModel.Description("强参照")]
        StrongReference,//强参照

    }
}
