/*
 * Names five progress fields (title, max, min, value and count), numbered 0 to 4.
 */
namespace ObnoRex.RevitCommon.ProgressBar.Entity
{
    public enum DataType
    {
        title = 0,
        max = 1,
        min = 2,
        value = 3,
        count = 4,
    }
}
