using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// 安装一个Windows钩子，消息交给HookProc处理：按进程创建时为该进程主模块的低级（全局）钩子，
    /// 按线程创建时为该线程的钩子（0为调用Install的线程）
    /// </summary>
    public abstract class HookBase : IHook
    {
        #region 成员变量

        /// <summary>
        /// 钩子句柄，未安装时为0
        /// </summary>
        protected int m_HookId;

        private readonly HookType m_HookType;

        private readonly IntPtr m_ProcessId;

        private readonly int m_ThreadId;

        private readonly bool m_Global;

        /// <summary>
        /// 安装期间保持交给Windows的委托不被回收
        /// </summary>
        private HookProc m_HookProc;

        #endregion

        #region 构造函数

        /// <summary>
        /// 创建进程的低级钩子（IntPtr.Zero为当前进程）
        /// </summary>
        protected HookBase(IntPtr processId, HookType type)
        {
            m_ProcessId = processId;
            m_HookType = type;
            m_Global = true;
        }

        /// <summary>
        /// 创建线程钩子（0为安装时的当前线程）
        /// </summary>
        protected HookBase(int threadId, HookType type)
        {
            m_ThreadId = threadId;
            m_HookType = type;
            m_Global = false;
        }

        #endregion

        /// <summary>
        /// 安装钩子；已安装时不重复安装
        /// </summary>
        public void Install()
        {
            if (m_HookId != 0)
            {
                return;
            }
            m_HookProc = HookProc;
            IntPtr hInstance = IntPtr.Zero;
            int threadId = 0;
            if (m_Global)
            {
                Process process = m_ProcessId == IntPtr.Zero ? Process.GetCurrentProcess() : Process.GetProcessById(m_ProcessId.ToInt32());
                hInstance = HookHelper.GetModuleHandle(process.MainModule.ModuleName);
            }
            else
            {
                threadId = m_ThreadId == 0 ? HookHelper.GetCurrentThreadId() : m_ThreadId;
            }
            m_HookId = HookHelper.SetWindowsHookEx((int)m_HookType, m_HookProc, hInstance, threadId);
            if (m_HookId == 0)
            {
                m_HookProc = null;
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// 卸载钩子；未安装时不做任何事
        /// </summary>
        public void Uninstall()
        {
            if (m_HookId == 0)
            {
                return;
            }
            HookHelper.UnhookWindowsHookEx(m_HookId);
            m_HookId = 0;
            m_HookProc = null;
        }

        /// <summary>
        /// 处理钩子消息；不处理的消息应交给HookHelper.CallNextHookEx
        /// </summary>
        protected abstract int HookProc(int nCode, IntPtr wParam, IntPtr lParam);
    }
}
