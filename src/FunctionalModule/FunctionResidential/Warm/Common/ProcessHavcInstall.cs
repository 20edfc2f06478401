using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Process = System.Diagnostics.Process;
using Point = System.Drawing.Point;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class ProcessHavcInstall
    {
        //调用sendMessage接口，此处采用阻塞式的模式
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam); 
        ///< summary>
        //查找目标子窗口
        //The FindWindow function retrieves a handle to the top-level window whose class
        //name and window name match the specified strings. This function does not search
        //child windows.This function does not perform a case-sensitive search.
        //</summary>
        /// <param name="lpClassName">类名 如果为NULL，则按窗口标题查找</param>
        /// <param name="lpWindowName">目标窗口标题，如果为NULL，则按类名查找</param>
        /// <returns> 若函数成功，则返回值为具有指定类名和目标窗口名的顶层窗口的句柄。
        //若函数失败，则返回值为NULL</returns>
        [DllImport("User32.dll", EntryPoint = "FindWindow" )]
        private static extern int FindWindow(string lpClassName, string lpWindowName); 
        ///调用sendMessage接口，发送整型参数
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage2(int hWnd, int msg, int wParam, int lParam); 
        //移动窗体 X Y为偏移值
        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint); 

        private const int WM_COPYDATA = 74; //要使用的消息
        
        /// <summary>
        /// 打开窗体
        /// </summary>
        /// <param name="form">确定窗体弹出的位置</param>
        /// <returns></returns>
        public static IntPtr OpenProcess(System.Windows.Forms.Form form)
        {
            return OpenProcess(form.Location, form.Width, form.Height);
        }

        /// <summary>
        /// 打开窗体
        /// </summary>
        /// <param name="window">确定窗体弹出的位置</param>
        /// <returns></returns>
        public static IntPtr OpenProcess(System.Windows.Window window)
        {
            // WPF coordinates are doubles, so they are truncated to whole pixels before sharing
            // the WinForms path.
            var point = new System.Drawing.Point((int)window.Left,(int)window.Top);
            return OpenProcess(point, (int)window.Width,(int)window.Height);
        }

        public static IntPtr OpenProcess(System.Drawing.Point point, int width, int height)
        {

            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = HVACCommonPath.ProgramPath + @"\YJMsgApp.exe";
            info.Arguments = " process";
            Process proc = new Process();
            proc.StartInfo = info;
            proc.Start();
            IntPtr hWnd = proc.MainWindowHandle;
            //确认本窗体是否开启
            while (hWnd.ToInt32() > 0)
            {
                break;
            }

            var needActive = true;
            // Gives the new process time to create its window, in steps of 800 ms and at most ten
            // steps. The handle is then looked up by title, replacing MainWindowHandle, which may
            // not exist yet.
            int tries = 0;
            do
            {
                Thread.Sleep(800);
                hWnd = new IntPtr(FindWindow(null, "DF-正在处理..."));
            } while (hWnd == IntPtr.Zero && !proc.HasExited && ++tries < 10);
            // Centres the 444 x 109 progress window on the caller. For a dialog at (100, 200)
            // sized 800 x 600: left = 100 + 400 - 222 = 278, top = 200 + 300 - 54 = 446.
            var left = point.X + width / 2 - 222;
            var top = point.Y + height / 2 - 54;
            MoveWindow(hWnd, left,top, 444, 109, true);
            return hWnd;
        }


        /// <summary>
        /// 往窗体发送信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="hWnd"></param>
        public static void SendMsg(string message,int hWnd = -1)
        {
            // A handle of -1 means the caller has none, so the progress window is found by its
            // title.
            if (hWnd == -1) hWnd = FindWindow(null, "DF-正在处理...");
            int length = message.Length;
            var arr = Encoding.Default.GetBytes(message);
            COPYDATASTRUCT cpd;
            cpd.dwData = (IntPtr)100;
            cpd.lpData = message;
            // The byte count comes from the Encoding.Default length plus one for a terminator, not
            // from the character count.
            cpd.cbData = arr.Length+1;
            SendMessage(hWnd, WM_COPYDATA, 0, ref cpd);
        }

        public static void CloseProcess(int hWnd = -1)
        {
            // With no handle given, the window is found by title. If no such window exists,
            // FindWindow returns 0.
            if (hWnd == -1) hWnd = FindWindow(null, "DF-正在处理...");
            // The close request sent to the progress window is WM_TEST with wParam 99.
            SendMessage2(hWnd, Message.WM_TEST, 99, -1);
        }
    }

    public class Message
    {
        /// <summary>
        /// Private messages start at WM_USER so they do not collide with system message numbers.
        /// </summary>
        public const int USER = 0x0400;
        public const int WM_TEST = USER + 101;
        public const int WM_MSG = USER + 102;
    }
}
