using System;
using System.Runtime.InteropServices;
using ObnoRex.RevitCommon.Hook;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Hook
{
    /// <summary>
    /// K10: the keyboard hook's reading of key messages. Raising a key event first reads the modifier keys
    /// (GetKeyState); a message not raised goes on to the next hook (CallNextHookEx).
    /// </summary>
    public class KeyboardHookTests
    {
        /// <summary>A thread keyboard hook never installed, whose hook procedure the test calls.</summary>
        private sealed class UninstalledKeyboardHook : KeyboardHook
        {
            public int Send(int code, int key, uint flags) => HookProc(code, (IntPtr)key, (IntPtr)unchecked((int)flags));
        }

        /// <summary>A low-level keyboard hook never installed.</summary>
        private sealed class UninstalledLowLevelHook : KeyboardHookBase
        {
            public UninstalledLowLevelHook()
                : base(IntPtr.Zero)
            {
            }

            public int Send(KeyboardMessage message, int key)
            {
                IntPtr lParam = Win32.Pointer(new KeyboardStruct { vkCode = key });
                try
                {
                    return HookProc(0, (IntPtr)(int)message, lParam);
                }
                finally
                {
                    Marshal.FreeHGlobal(lParam);
                }
            }
        }

        private const int KeyA = 0x41, KeyF = 0x46;

        private static int Never(object sender, WKeyboardEventArgs e) => throw new InvalidOperationException("raised without the modifier keys");

        [Fact]
        public void PressesAndReleasesAreToldApartByTheKeyFlags()
        {
            if (!Win32.Missing)
            {
                return;
            }
            const uint press = 0x001E0001, repeat = 0x401E0001, release = 0xC01E0001;
            var downOnly = new UninstalledKeyboardHook();
            downOnly.KeyDown += Never;
            var upOnly = new UninstalledKeyboardHook();
            upOnly.KeyUp += Never;

            Assert.Equal("GetKeyState", Win32.Reached(() => downOnly.Send(3, KeyA, press)));
            Assert.Equal("CallNextHookEx", Win32.Reached(() => downOnly.Send(3, KeyA, repeat)));
            Assert.Equal("CallNextHookEx", Win32.Reached(() => downOnly.Send(3, KeyA, release)));
            Assert.Equal("CallNextHookEx", Win32.Reached(() => downOnly.Send(-1, KeyA, press)));
            Assert.Equal("GetKeyState", Win32.Reached(() => upOnly.Send(3, KeyA, release)));
            Assert.Equal("CallNextHookEx", Win32.Reached(() => upOnly.Send(3, KeyA, press)));

            var lowLevel = new UninstalledLowLevelHook();
            lowLevel.KeyDown += Never;
            Assert.Equal("GetKeyState", Win32.Reached(() => lowLevel.Send(KeyboardMessage.WM_SYSKEYDOWN, KeyF)));
            Assert.Equal("CallNextHookEx", Win32.Reached(() => lowLevel.Send(KeyboardMessage.WM_KEYUP, KeyF)));
        }
    }
}
