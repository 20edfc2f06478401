/*
 * Serves as the base for Revit external commands: Execute rejects the run when no document is
 * open, caches the command data, application, UI document and document in static fields, then
 * calls the subclass's DoWork. The fields are static, so all derived commands share them and each
 * run overwrites them. Private helpers match this machine's code against a PostgreSQL table, and
 * check that a client process is running and has written login data to shared memory.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.DBHelper.PGData;
using ObnoRex.RevitCommon.Security;
using ObnoRex.RevitCommon.Security.MachineCodeGenerate;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Npgsql;

namespace ObnoRex.RevitCommon.Command
{

    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for the command, so DoWork must
    /// start its own before it changes the model.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public abstract class YjBaseCommand : IExternalCommand
    {
        protected static ExternalCommandData commandData;
        protected static Document Doc;//当前Revit项目主体对象
        protected static UIDocument UIDoc;//当前UI视图
        protected static UIApplication UIApp;
        /// <summary>
        /// The field has the same name as Revit's TaskDialog type, and C# binds TaskDialog.Show in
        /// Execute to the type's static method, so that call does not read this field.
        /// </summary>
        protected static TaskDialog TaskDialog;
        public abstract Result DoWork(ExternalCommandData commandData, ref string message, ElementSet elements);

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The checks short-circuit left to right, so each property is read only when the one
            // before it is non-null.
            if (commandData.Application == null || commandData.Application.ActiveUIDocument == null ||
                commandData.Application.ActiveUIDocument.Document == null)
            {
                TaskDialog.Show("青禾提示", "请打开文档！");
                // Returning Cancelled skips DoWork and leaves the static fields holding whatever
                // the previous run stored.
                return Result.Cancelled;
            }

            // The class name is needed because the parameter of the same name hides the static
            // field.
            YjBaseCommand.commandData = commandData;
            UIApp = commandData.Application;
            UIDoc = UIApp.ActiveUIDocument;
            Doc = UIDoc.Document;
            return DoWork(commandData, ref message, elements);
        }

        #region 检查ukey是否有权限
        /// <summary>
        /// 检查ukey是否有权限
        /// </summary>
        /// <returns></returns>
        private bool CheckMachineCode(ref string message)
        {
            string mNum = MachineCode.GetMNum();
            PGDBHelper.SetConnectionStr("dev.pgserver.example", "5432", "bim_platform", "<db-user>", "<db-password>");
            NpgsqlParameter[] parameter = new NpgsqlParameter[] { };
            string sql = @"SELECT machine_code FROM t_software_certification";
            var res = PGDBHelper.ExecuteDataTable(sql, parameter);
            for (int i = 0; i < res.Rows.Count; i++)
            {
                string machine_code = res.Rows[i]["machine_code"].ToString();
                // String.Equals here is an ordinal, case-sensitive match; if no row matches,
                // including when the table is empty, the loop ends and the failure message is set.
                if (mNum.Equals(machine_code))
                {
                    return true;
                }
            }

            message = "未授予软件权限！";
            return false;
        }
        #endregion

        #region 检测客户端是否启动正常
        /// <summary>
        /// 检测客户端是否启动正常
        /// </summary>
        /// <returns></returns>
        private bool CheckClient(ref string message)
        {
            if (!ProcessUtil.DetectProcess("OBNOREX.Client"))
            {
                string path = Assembly.GetExecutingAssembly().Location;
                var directoryInfo = Directory.GetParent(path).FullName + "\\OBNOREX.Client.exe";
                if (!File.Exists(directoryInfo))
                {
                    message = "未登录青禾客户端！";
                }
                else
                {
                    //启动客户端
                    ProcessUtil.StartProcessWork(directoryInfo);
                }
                // Returns false even after launching the client, so the check passes only when a
                // later call finds the process already running.
                return false;
            }
            else
            {
                ShareMemory shareMemory = new ShareMemory();
                shareMemory.Init("dafengbim_client_shareMemory_data", 10240L);
                byte[] data = new byte[10240];
                var read_rst = shareMemory.Read(ref data, 0, 10240);
                string dataStr = System.Text.Encoding.Default.GetString(data);
                var authorizationInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(dataStr);
                //检测客户端，是否登录等
                if (authorizationInfo != null && authorizationInfo.Count > 0)
                {
                    // Any non-empty JSON object read from the shared memory counts as a logged-in
                    // client.
                    return true;
                }
                message = "没获取到用户信息，请先登录！";
                return false;
            }
        }
        /// <summary>
        /// 检查证书
        /// </summary>
        /// <returns></returns>
        private bool CheckLicense(ref string message)
        {
            return true;
        }
        #endregion
    }
}
