using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// Thread mouse hook (WH_MOUSE) that raises MouseDoubleClick for the double-click messages. A
    /// nonzero handler result keeps the message from the window; otherwise it is passed on.
    /// </summary>
    public abstract class MouseHookBase : HookBase
    {
        /// <summary>
        /// HC_ACTION: the message is being removed from the queue. Other codes (HC_NOREMOVE) see
        /// the same message again later and are only passed on.
        /// </summary>
        private const int HC_ACTION = 0;

        /// <summary>
        /// XBUTTON1 in the high word of mouseData.
        /// </summary>
        private const int XBUTTON1 = 0x0001;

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
        /// 鼠标双击事件
        /// </summary>
        public event HookHandler<MouseEventArgs> MouseDoubleClick;

        /// <summary>
        /// 处理钩子消息，实现HookBase的抽象方法
        /// </summary>
        protected override int HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HC_ACTION && MouseDoubleClick != null)
            {
                MouseButtons button = GetDoubleClickButton((MouseMessage)(int)wParam, lParam);
                if (button != MouseButtons.None)
                {
                    MouseHookStruct mouse = ((AppMouseStruct)Marshal.PtrToStructure(lParam, typeof(AppMouseStruct))).ToMouseStruct();
                    int result = MouseDoubleClick(this, new MouseEventArgs(button, 2, mouse.pt.X, mouse.pt.Y, 0));
                    if (result != 0)
                    {
                        return result;
                    }
                }
            }
            return HookHelper.CallNextHookEx(m_HookId, nCode, wParam, lParam);
        }

        /// <summary>
        /// The button of a double-click message, or None for any other message.
        /// </summary>
        private static MouseButtons GetDoubleClickButton(MouseMessage message, IntPtr lParam)
        {
            switch (message)
            {
                case MouseMessage.WM_LBUTTONDBLCLK:
                    return MouseButtons.Left;
                case MouseMessage.WM_RBUTTONDBLCLK:
                    return MouseButtons.Right;
                case MouseMessage.WM_MBUTTONDBLCLK:
                    return MouseButtons.Middle;
                case MouseMessage.WM_XBUTTONDBLCLK:
                    MouseHookStruct mouse = ((AppMouseStruct)Marshal.PtrToStructure(lParam, typeof(AppMouseStruct))).ToMouseStruct();
                    return mouse.mouseData == XBUTTON1 ? MouseButtons.XButton1 : MouseButtons.XButton2;
                default:
                    return MouseButtons.None;
            }
        }
    }
}
