using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// Turns keyboard hook messages into KeyDown and KeyUp events; a handler's return value becomes
    /// the hook's return value.
    /// </summary>
    public abstract class KeyboardHookBase : HookBase
    {
        #region 成员变量

        /// <summary>
        /// Selects how HookProc reads its arguments: the low-level hook gets the message in wParam
        /// and a struct pointer in lParam, the thread hook gets the key in wParam and key flags in
        /// lParam.
        /// </summary>
        private bool Global = false;

        #endregion

        #region 构造函数

       /// <summary>
       /// The processId overload installs the low-level WH_KEYBOARD_LL hook.
       /// </summary>
       protected KeyboardHookBase(IntPtr processId)
         :base(processId,HookType.WH_KEYBOARD_LL)
        {
            Global = true;
        }
       /// <summary>
       /// The threadId overload installs the thread-level WH_KEYBOARD hook.
       /// </summary>
       protected KeyboardHookBase(int threadId)
           : base(threadId, HookType.WH_KEYBOARD)
       {
           Global = false;
       }
        #endregion
        #region 事件数据定义

        /// <summary>
        /// 定义键盘按下处理事件
        /// </summary>
        public event HookHandler<WKeyboardEventArgs> KeyDown;
        /// <summary>
        /// 定义键盘松开处理事件
        /// </summary>
        public event HookHandler<WKeyboardEventArgs> KeyUp;
        /// <summary>
        /// 定义键盘按入处理事件
        /// </summary>
        public event HookHandler<WKeyboardEventArgs> KeyPress;

        #endregion

        /// <summary>
        /// 处理钩子消息，实现HookBase的抽象方法
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        protected override int HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            //如果该消息被丢弃（nCode<0）则转到下一个钩子
            if (nCode < 0)
            {
                // Windows hook rules require a negative code to be passed on without processing.
                return HookHelper.CallNextHookEx(m_HookId, nCode, wParam, lParam);
            }
            else
            {
                if (!Global)
                {
                    // 按照MSDN，有两种情况应理解为消息的产生：keyDown之后钩子以Lparam识别；keyUp之后钩子ipDown识别为0.
                    //在发生KeyDown事件时，WM_KEYDOWN仅在SetWindowsHookEx以WH_KEYBORAD方式创建时有效。以WH_KEYBOARD_LL方式创建的钩子，KeyDown
                    //会在所有Key Message中监视
                    // 另外：在所有钩子事件中，唯有WH_KEYBOARD_LL监视了WM_SYSKeyDown消息。
                    if (nCode == 3)
                    {
                        //computing bit 30
                        //The C# compiler requires that you convert between int and IntPtr explicitly.
                        int setbit30 = (int)lParam;
                        //If the return is 0 ,it is either KeyDown or Keyup.
                        //each condition has it's individual purpose.
                        int previousKeyState = setbit30 >> 30;
                        // The arithmetic shift keeps bits 31 and 30. A value of 0 is a first
                        // press; auto-repeat gives 1 and raises nothing. A value of -1 is a
                        // release, with both bits set.
                        if (previousKeyState == 0)//KeyDown
                        {
                            // With no subscriber, execution falls through to CallNextHookEx at the
                            // end.
                            if (KeyDown != null)
                            {
                                // In the thread hook, wParam is the virtual-key code itself.
                                WKeyboardEventArgs keyEventArg = new WKeyboardEventArgs((Keys)(Int32)wParam);

                                keyEventArg.Shift = GetShiftPressed();
                                keyEventArg.Control = GetCtrlPressed();
                                keyEventArg.Alt = GetAltPressed();
                                // The next hook is not called. A nonzero handler result keeps the
                                // key from reaching the window.
                                return OnRaiseKeyDown(keyEventArg);
                            }
                        }
                        //if return value -1 ,it is keyup 
                        if (previousKeyState == -1)//KeyUp
                        {
                            if (KeyUp != null)
                            {
                                WKeyboardEventArgs keyEventArg = new WKeyboardEventArgs((Keys)(Int32)wParam);

                                keyEventArg.Shift = GetShiftPressed();
                                keyEventArg.Control = GetCtrlPressed();
                                keyEventArg.Alt = GetAltPressed();
                                return OnRaiseKeyUp(keyEventArg);
                            }
                        }
                    }
                }
                else
                {
                    KeyboardMessage message = (KeyboardMessage)(Int32)wParam;
                    // lParam points to a struct whose first int is the virtual-key code. Only that
                    // field is read.
                    Keys skey = (Keys)System.Runtime.InteropServices.Marshal.ReadInt32((IntPtr)lParam);
                    // System key messages, sent while Alt is held, count as presses and releases
                    // too.
                    if (message == KeyboardMessage.WM_KEYDOWN || message == KeyboardMessage.WM_SYSKEYDOWN)
                    {
                        if (KeyDown != null)
                        {
                            
                            WKeyboardEventArgs keyEventArg = new WKeyboardEventArgs((Keys)skey);
                            keyEventArg.Shift = GetShiftPressed();
                            keyEventArg.Control = GetCtrlPressed();
                            keyEventArg.Alt = GetAltPressed();
                            return OnRaiseKeyDown(keyEventArg);

                        }
                    }
                    if (message == KeyboardMessage.WM_KEYUP || message == KeyboardMessage.WM_SYSKEYUP)
                    {
                        if (KeyUp != null)
                        {
                            WKeyboardEventArgs keyEventArg = new WKeyboardEventArgs(skey);
                            keyEventArg.Shift = GetShiftPressed();
                            keyEventArg.Control = GetCtrlPressed();
                            keyEventArg.Alt = GetAltPressed();
                            return OnRaiseKeyUp(keyEventArg);
                        }
                    }
                }
            }
            // Any message that was not raised as an event is passed on unchanged.
            return HookHelper.CallNextHookEx(m_HookId, nCode, wParam, lParam);
        }

        /// <summary>
        /// Returns 0 when nothing is subscribed. Otherwise it returns the handler's result as an
        /// int.
        /// </summary>
        private int OnRaiseKeyDown(WKeyboardEventArgs keyEventArgs)
        {
            if (KeyDown != null)
            {
                return (int)KeyDown(this, keyEventArgs);
            }
            return 0;
        }

        private int OnRaiseKeyUp(WKeyboardEventArgs keyEventArgs)
        {
            if (KeyUp != null)
            {
                return (int)KeyUp(this, keyEventArgs);
            }
            return 0;
        }




        #region 附加操作

        /// <summary>
        /// 大写CapsLock检测.
        /// </summary>
        /// <returns></returns>
        public static bool GetCapslock()
        {
            // Nonzero, and so true, when the key is toggled on or is currently held down.
            return Convert.ToBoolean(GetKeyState(Keys.Capital));
        }
        /// <summary>
        /// Numlock检测.
        /// </summary>
        /// <returns></returns>
        public static bool GetNumlock()
        {
            return Convert.ToBoolean(GetKeyState(Keys.NumLock));
        }
        /// <summary>
        /// ScrollLock检测.
        /// </summary>
        /// <returns></returns>
        public static bool GetScrollLock()
        {
            return Convert.ToBoolean(GetKeyState(Keys.Scroll));
        }
        /// <summary>
        /// Shift检测.
        /// </summary>
        /// <returns></returns>
        public static bool GetShiftPressed()
        {
            int state = KeyboardHookBase.GetKeyState(Keys.ShiftKey);
            // A key that is up yields 0 or 1 (the toggle bit only). A key that is down sets the
            // high bit, giving a negative short such as -128 or -127.
            if (state > 1 || state < -1) return true;
            return false;
        }
        /// <summary>
        /// Ctrl检测.
        /// </summary>
        /// <returns></returns>
        public static bool GetCtrlPressed()
        {
            int state = KeyboardHookBase.GetKeyState(Keys.ControlKey);
            if (state > 1 || state < -1) return true;
            return false;
        }
        /// <summary>
        /// Alt检测.
        /// </summary>
        /// <returns></returns>
        public static bool GetAltPressed()
        {
            int state = KeyboardHookBase.GetKeyState(Keys.Menu);
            if (state > 1 || state < -1) return true;
            return false;
        }
        /// <summary>
        /// 获取按键的状态。
        /// 下述代码的返回值的计算结果如下：
        /// 第一个bit：0表示当前键未按；1表示当前键已按。
        /// 第二个bit：0表示关闭状态；1表示激活。
        /// 由于程序要正常工作，必须捕获键盘消息。当让钩子无法捕获时，按键检测将不会起作用。
        /// </summary>
        /// <param name="keyCode">按键码</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto,
            CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern short GetKeyState(Keys nVirtKey);
        #endregion
    }
}
