using System;
using System.IO;
using ObnoRex.RevitCommon.XmlConfig;

namespace ObnoRex.RevitCommon.LogHelper
{
    /// <summary>
    /// 调试日志：每条记录追加一行（时间、级别、内容）到日志文件；写入失败时忽略
    /// </summary>
    public class DebugLog
    {
        private static readonly object fileLock = new object();
        private readonly Func<string> directory;
        private readonly string fileName;

        public DebugLog(string fileName, string directory)
        {
            this.fileName = fileName;
            this.directory = () => directory;
        }

        /// <summary>
        /// 日志放在该软件的日志目录下，文件名为 name.log
        /// </summary>
        public DebugLog(string name, SoftWareType type)
        {
            fileName = name + ".log";
            directory = () => Global.GetDFLogPath(type);
        }

        public void Info(string message)
        {
            Write("INFO", message);
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void Debug(string message)
        {
            Write("DEBUG", message);
        }

        private void Write(string level, string message)
        {
            try
            {
                // The folder is made from the joined path, so under Mono a Windows folder (D:\) is
                // mapped the same way as the file written in it.
                string path = Path.Combine(directory(), fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {message}{Environment.NewLine}";
                lock (fileLock)
                {
                    File.AppendAllText(path, line);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
