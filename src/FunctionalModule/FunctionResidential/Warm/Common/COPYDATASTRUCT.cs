/*
 * Mirrors the Win32 COPYDATASTRUCT layout: dwData is a caller-chosen value, cbData a byte count,
 * and lpData is marshalled as an ANSI string.
 */
using System.Runtime.InteropServices;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    // 定义要传递的数据结构
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public System.IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
