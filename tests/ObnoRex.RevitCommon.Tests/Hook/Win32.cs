using System;
using System.Runtime.InteropServices;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Hook
{
    /// <summary>
    /// The hooks end in Win32 calls (user32, kernel32), which are not here: Mono throws EntryPointNotFoundException
    /// naming the function at the call. Which function a hook procedure reached shows the path the message took.
    /// </summary>
    internal static class Win32
    {
        public static bool Missing => Type.GetType("Mono.Runtime") != null && Environment.OSVersion.Platform == PlatformID.Unix;

        /// <summary>The name of the Win32 function the call ended in.</summary>
        public static string Reached(Func<int> call)
        {
            var missing = Assert.Throws<EntryPointNotFoundException>(() => call());
            return missing.Message.Split(' ')[0];
        }

        /// <summary>Unmanaged memory holding the structure, for a synthetic lParam; freed by the caller.</summary>
        public static IntPtr Pointer<T>(T structure) where T : struct
        {
            IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            Marshal.StructureToPtr(structure, pointer, false);
            return pointer;
        }
    }
}
