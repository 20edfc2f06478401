/*
 * Defines keyboard window-message codes and the record read from low-level keyboard hook data.
 */
using System;

namespace ObnoRex.RevitCommon.Hook
{
    [Flags]
    public enum KeyboardMessage
    {
        WM_KEYDOWN = 0x100,
        WM_KEYUP = 0x101,
        WM_SYSKEYDOWN = 0x104,
        WM_SYSKEYUP = 0x0105,
        WH_KEYBOARD_LL = 13
    }

    /// <summary>
    /// Its fields follow the KBDLLHOOKSTRUCT order, with each declared as a 32-bit int.
    /// </summary>
    public struct KeyboardStruct
    {
        public int vkCode;

        public int scanCode;

        public int flags;

        public int time;

        public int dwExtraInfo;
    }
}
