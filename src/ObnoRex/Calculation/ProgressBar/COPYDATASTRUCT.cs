/*
 * Declares the Win32 COPYDATASTRUCT layout for passing data with a window message: a tag, a byte
 * count and an ANSI string.
 */
using System;
using System.Runtime.InteropServices;

namespace ObnoRex.Calculation.ProgressBar
{
    using System;
    using System.Runtime.InteropServices;

    // 定义要传递的数据结构
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }

}
