namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// These are the Win32 WH_* hook identifiers and must keep these exact numbers. The low-level
    /// hooks, 13 and 14, can only be installed globally, not for a single thread.
    /// </summary>
    public enum HookType
    {
        /// <summary>
        /// 用于监视发生在消息框或滚动条，与活动菜单，或与对话程序中的 MessageBox（消息框）与 Scroll Bar（滚动条）相关的消息
        /// </summary>
        WH_MSGFILTER = (-1),

        /// <summary>
        /// 用于记录发送到系统消息队列（system message queue）的筛选事件。本钩子可用于记录宏
        /// </summary>
        WH_JOURNALRECORD = 0,

        /// <summary>
        /// 用于回放 WH_JOURNALRECORD Hook 记录的事件。这是一个全局的系统 Hook，不能用来作为指定的线程 Hook
        /// </summary>
        WH_JOURNALPLAYBACK = 1,

        /// <summary>
        /// 用于监视 WM_KEYUP 与 WM_KEYDOWN 消息。为了过滤与回放（Plying Back）WH_JOURNALRECORD Hook 记录的击键消息，此处需要使用这个 Hook。WH_JOURNALPLAYBACK Hook 是一个全局 Hook，并且不能作为一个指定线程 Hook 来使用
        /// </summary>
        WH_KEYBOARD = 2,
        /// <summary>
        /// Monitors messages an application retrieves through GetMessage or PeekMessage.
        /// </summary>
        WH_GETMESSAGE = 3,

        /// <summary>
        /// 用于监视发送到某个窗口过程的消息
        /// </summary>
        WH_CALLWNDPROC = 4,

        /// <summary>
        /// 用于接受对一个 WH_CBT Hook 有用的消息
        /// </summary>
        WH_CBT = 5,

        /// <summary>
        /// 用于监视发生在消息框（message box）、菜单（menu）、滚动块（scroll bar）中的输入消息，与 WH_MSGFILTER 很类似
        /// </summary>
        WH_SYSMSGFILTER = 6,

        /// <summary>
        /// 用于监视鼠标消息
        /// </summary>
        WH_MOUSE = 7,

        /// <summary>
        /// 类似WH_JOURNALRECORD
        /// </summary>
        WH_HARDWARE = 8,

        /// <summary>
        /// 用于调试其它 Hook（The debug hook is used to debug other hook procedures）
        /// </summary>
        WH_DEBUG = 9,

        /// <summary>
        /// 每当 shell 应用程序（applicaton）接受到一个重要的消息，该 Hook 被调用
        /// </summary>
        WH_SHELL = 10,

        /// <summary>
        /// 用于调度低级优先级线程（low priority thread）在空闲（foreground thread is about to become idle）时，需要执行的工作
        /// </summary>
        WH_FOREGROUNDIDLE = 11,

        /// <summary>
        /// 用于监视已经被目标窗口过程（target window procedure）处理了的消息
        /// </summary>
        WH_CALLWNDPROCRET = 12,

        /// <summary>
        /// 用来监视键盘输入事件，回调函数（LowLevelKeyboardProc）
        /// </summary>
        WH_KEYBOARD_LL = 13,

        /// <summary>
        /// 用来监视鼠标输入消息，回调函数（LowLevelMouseProc）
        /// </summary>
        WH_MOUSE_LL = 14
    } //end of HookType
}
