/*
 * Names nine material colours for model elements, numbered 0 (Red) through 8 (Lime) in declared
 * order.
 */
namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    /// <summary>
    /// 模型图元材质颜色
    /// </summary>
    public enum ColorType
    {
        Red=0,
        Green,
        Yellow,
        Cyan,
        Blue,
        BlueViolet,
        Orange,
        Gainsboro,
        Lime
    }
}
