namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// Passes threadId directly to MouseHookBase. It defaults to 0.
    /// </summary>
    public class MouseHook : MouseHookBase
    {
        #region 构造函数

        /// <summary>
        /// 创建一个鼠标钩子实例
        /// </summary>
        /// <param name="threadId">线程ID</param>
        public MouseHook(int threadId = 0)
            : base(threadId)
        {

        }

        #endregion
    }
}
