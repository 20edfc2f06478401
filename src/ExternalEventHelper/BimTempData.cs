namespace ObnoRex.RevitCommon.ExternalEventHelper
{
    /// <summary>
    /// 外部事件传递的临时数据
    /// </summary>
    public class BimTempData
    {
    }
}
