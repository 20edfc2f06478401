using System;
using System.Runtime.InteropServices;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// Overlays raw hook data. Only the point and one 16-bit field chosen by pointer size are read.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct AppMouseStruct
    {
        [FieldOffset(0)]
        public Point Point;
        [FieldOffset(22)]
        public Int16 MouseData_x86;
        [FieldOffset(34)]
        public Int16 MouseData_x64;

        public MouseHookStruct ToMouseStruct()
        {
            return new MouseHookStruct()
            {
                pt = Point,
                mouseData = IntPtr.Size == 4 ? MouseData_x86 : MouseData_x64,
                dwExtraInfo = System.Environment.TickCount
            };
        }
    }
}
