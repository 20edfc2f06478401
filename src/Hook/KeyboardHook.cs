using System.Security.Permissions;
using System.Windows.Forms;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// This always installs the thread hook (WH_KEYBOARD). The threadId defaults to 0.
    /// </summary>
    public class KeyboardHook : KeyboardHookBase
    {
        #region 构造函数

        /// <summary>
        /// 创建一个线程的WH_KEYBOARD钩子实例
        /// </summary>
        /// <param name="threadId">线程ID</param>
        public KeyboardHook(int threadId = 0)
            : base(threadId)
        {

        }

        #endregion
    }
}
