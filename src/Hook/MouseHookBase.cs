using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// 线程鼠标钩子（WH_MOUSE）：左键双击时引发MouseDoubleClick，处理结果非0时拦截该消息，否则交给下一个钩子
    /// </summary>
    public abstract class MouseHookBase : HookBase
    {
        /// <summary>
        /// HC_ACTION：消息正从队列中取出；其他代码（HC_NOREMOVE）只交给下一个钩子
        /// </summary>
        private const int HC_ACTION = 0;

        #region 构造函数

        /// <summary>
        /// 创建一个线程的WH_MOUSE钩子实例
        /// </summary>
        /// <param name="threadId">线程ID，0为安装时的当前线程</param>
        protected MouseHookBase(int threadId)
            : base(threadId, HookType.WH_MOUSE)
        {
        }

        #endregion

        /// <summary>
        /// 鼠标左键双击事件
        /// </summary>
        public event HookHandler<MouseEventArgs> MouseDoubleClick;

        /// <summary>
        /// 处理钩子消息，实现HookBase的抽象方法
        /// </summary>
        protected override int HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HC_ACTION && MouseDoubleClick != null && (MouseMessage)(int)wParam == MouseMessage.WM_LBUTTONDBLCLK)
            {
                MouseHookStruct mouse = ((AppMouseStruct)Marshal.PtrToStructure(lParam, typeof(AppMouseStruct))).ToMouseStruct();
                int result = MouseDoubleClick(this, new MouseEventArgs(MouseButtons.Left, 2, mouse.pt.X, mouse.pt.Y, 0));
                if (result != 0)
                {
                    return result;
                }
            }
            return HookHelper.CallNextHookEx(m_HookId, nCode, wParam, lParam);
        }
    }
}
