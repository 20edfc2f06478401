/*
 * Formats exceptions as text and routes them to Revit task dialogs and log files. Three shared
 * loggers write to fixed file names in one fixed folder. ExceptionMessage builds the text that
 * both private handlers read. Each handler matches substrings in that text to decide whether to
 * show a prompt before logging. ExportLog writes to a log chosen per call, and DeleteLog removes
 * the fixed log files.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.LogHelper;
namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtException
    {
        /// <summary>
        /// These static loggers are built once, when the class is first used, and every caller
        /// shares them.
        /// </summary>
        private static DebugLog CADLog = new DebugLog("CADlog.log", @"D:\");
        private static DebugLog Log = new DebugLog("Exportlog.log", @"D:\");
        private static DebugLog RevitLog = new DebugLog("Revitlog.log", @"D:\");

        public static void ShowExceptionMessage(this Exception ex,string msg=null)
        {
            // A null msg concatenates as empty, so the dialog text then starts with two line
            // breaks.
            TaskDialog.Show("错误提示",msg+ "\n\n" + ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace + "\n");
        }
        public static string ExceptionMessage(this Exception ex, string msg = null)
        {
            string message = ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace + "\n";
            // For example, a msg of "Load" and an ex.Message of "x" give "Load:\n\nx\n", followed
            // by the source and stack trace; a null msg drops the header and its colon.
            return msg == null ? message : (msg + ":\n\n" + message);
        }

        private static void DeleteLog(string path = null)
        {
            var rvtlogfile = @"D:\CADlog.log";
            var logfile = @"D:\log.txt";
            var cadlogfile = @"D:\Revitlog.log";
            var exportLogFile = @"D:\Exportlog.log";

            JtIO.DeleteFile(logfile);
            JtIO.DeleteFile(rvtlogfile);
            JtIO.DeleteFile(cadlogfile);
            JtIO.DeleteFile(exportLogFile);

            // The extra path is deleted only when given, and only after the four fixed files.
            if (path!=null)
            JtIO.DeleteFile(path);
        }
        public static void ExportLog(string stringMessages,string logFileName)
        {
            // A null name falls back to the same file as the static Log field, but each call
            // builds a fresh DebugLog instance.
            var log = logFileName == null ? new DebugLog("Exportlog.log", @"D:\") : new DebugLog(logFileName, @"D:\");
            log.Info(stringMessages);
      }
        private static void RVTErrorHandling(this Exception exception, string addInformation = null)
        {
            // Because the text includes the source and stack trace, a marker in either of those
            // also triggers a match below.
            var message = ExceptionMessage(exception);
            if (addInformation != null)
            {
                message = addInformation + "\n\n" + message;
            }

            // The checks run in order and the first match wins. Every branch logs the full
            // message, and only some of them show a prompt first.
            if (message.Contains("Curve length is too small for Revit's tolerance"))
            {
                RevitLog.Error(message);
            }
            else if (message.Contains("初始化失败，请检查 !"))
            {
                TaskDialog.Show("恒远提示", "初始化失败，请检查 !");
                RevitLog.Error(message);
            }
            else if (message.Contains("拾取失败，请检查 ！"))
            {
                TaskDialog.Show("恒远提示", "拾取失败，请检查图纸是否存在问题 ！");
                RevitLog.Error(message);
            }
            else if (message.Contains("转化失败! 请检查导入图纸与楼层是否错误 。"))
            {
                TaskDialog.Show("恒远提示", "转化失败! 请检查导入图纸与楼层是否错误 。");
                RevitLog.Error(message);
            }

            else if (message.Contains("图层全部清空失败 ！"))
            {
                TaskDialog.Show("恒远提示", "图层全部清空失败 ！");
                RevitLog.Error(message);
            }

            else if (message.Contains("设置偏移量失败 ！"))
            {
                TaskDialog.Show("恒远提示", "设置偏移量失败 ！");
                RevitLog.Error(message);
            }
            else if (message.Contains("This curve will make the loop not contiguous."))
            {
                // Here the prompt differs from the matched text and points the user at the outer
                // walls.
                TaskDialog.Show("恒远提示", "请检查模型外墙体是否完整 ！");
                RevitLog.Error(message);
            }
            else
            {
                RevitLog.Error(message);
            }
        }

        private static void CADErrorHandling(this Exception exception)
        {
            var message = ExceptionMessage(exception);
            // Only the file-open and version cases show a dialog here. Every other branch,
            // including the fallback, only writes to CADLog.
            if (message.Contains("eExplodeBeforeTransform"))
            {
                CADLog.Error(message);
            }
            else if (message.Contains("eCantOpenFile"))
            {
                TaskDialog.Show("恒远提示", "检查图纸是否存在问题或者图纸被占用 !");
                CADLog.Error(message);
            }
            else if (message.Contains("eInvalidFileVersion"))
            {
                TaskDialog.Show("恒远提示", "检查图纸是版本是否正确，请检查!");
                CADLog.Error(message);
            }
            else if (message.Contains("The input point lies outside of Revit design limits."))
            {
                CADLog.Error(message);
            }
            else if (message.Contains("外部组件发生异常。"))
            {
                CADLog.Error(message);
            }
            else
            {
                CADLog.Error(message);
            }
        }
    }
}
