/*
 * Defines mouse window-message codes, plus the structs a mouse hook callback reads: a screen
 * point, wheel or button data, flags, a hit-test code and extra info.
 */
using System;

namespace ObnoRex.RevitCommon.Hook
{
    [Flags]
    public enum MouseMessage
    {
        WM_LBUTTONDOWN = 0x201,
        WM_LBUTTONDBLCLK = 0x203,
        WM_LBUTTONUP = 0x202,
        WM_RBUTTONDOWN = 0x204,
        WM_RBUTTONDBLCLK = 0x206,
        WM_RBUTTONUP = 0x205,
        WM_MBUTTONDBLCLK = 0x209,
        WM_MBUTTONDOWN = 0x207,
        WM_MBUTTONUP = 0x208,
        WM_XBUTTONDBLCLK = 0x20D,
        WM_XBUTTONDOWN = 0x20B,
        WM_XBUTTONUP = 0x20C,
        WM_MOUSEMOVE = 0x200,
        /// <summary>
        /// WM_MOUSEWHEEL carries the vertical wheel; WM_MOUSEHWHEEL below is the horizontal one.
        /// </summary>
        WM_MOUSEWHEEL = 0x20A,
        WM_MOUSEHWHEEL = 0x20E,
        WM_CAPTURECHANGED = 0x0215,
        WM_MOUSEACTIVATE = 0x0021,
        WM_MOUSEHOVER = 0x02A1
    }

    internal struct MouseHookStruct
    {
        public Point pt;

        public int mouseData;

        public int flags;

        public uint wHitTestCode;

        public int dwExtraInfo;
    }

    /// <summary>
    /// Two 32-bit ints in sequence, matching the Win32 POINT layout that MouseHookStruct embeds as
    /// pt.
    /// </summary>
    public struct Point
    {
        public int X;

        public int Y;
    }
}
