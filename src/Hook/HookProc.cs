/*
 * Delegate with the hook-callback parameters nCode, wParam and lParam, returning an int.
 */
namespace ObnoRex.RevitCommon.Hook
{
    public delegate int HookProc(int nCode, System.IntPtr wParam, System.IntPtr lParam);
}
