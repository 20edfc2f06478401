using System.Diagnostics;

namespace ObnoRex.RevitCommon.Security
{
    /// <summary>
    /// 进程检测与启动
    /// </summary>
    public static class ProcessUtil
    {
        public static bool DetectProcess(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        public static void StartProcessWork(string exePath)
        {
            Process.Start(exePath);
        }
    }
}
