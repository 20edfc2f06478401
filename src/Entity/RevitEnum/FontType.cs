/*
 * Lists three font choices, each tagged with a Remark string, valued 0 to 2 in declared order.
 */
using ObnoRex.RevitCommon.Entity.RemarkEnum;

namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    public enum FontType
    {
        [Remark("RomanS")]
        RomanS,
        [Remark("RomanD")]
        RomanD,
        [Remark("仿宋")]
        ImitationSong
    }
}
