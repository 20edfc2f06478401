/*
 * Times one span with a shared static stopwatch: Start replaces it with a fresh running one, Stop
 * freezes it, and ShowTime reads the seconds elapsed so far.
 */
using System.Diagnostics;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon
{
    public class StopWatchUtil
    {
        /// <summary>
        /// Shared by all callers, so overlapping timings reset each other.
        /// </summary>
        static Stopwatch sw = new Stopwatch();

        /// <summary>
        /// 开始计时
        /// </summary>
        public static void Start()
        {
            sw = new Stopwatch();
            sw.Start();
        }

        /// <summary>
        /// 停止计时
        /// </summary>
        public static void Stop()
        {
            sw.Stop();
        }

        /// <summary>
        /// 打印计时结果
        /// </summary>
        /// <returns>运行秒数</returns>
        public static double ShowTime()
        {
            System.TimeSpan ts = sw.Elapsed;
            // For example, 1500 ms gives 1.5.
            double seconds = ts.TotalMilliseconds/1000;
            return seconds;
        }
    }
}
