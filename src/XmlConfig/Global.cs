/*
 * Process-wide settings and folder locations for the add-in, held in static members. Folder
 * getters build paths from the executing assembly's folder, the roaming application-data folder or
 * the TEMP and TMP variables. Each getter creates its folder when it is missing, so every read may
 * touch the disk. The OBNOREX path builders call GetDriveLetterExceptC, which lists local drives
 * through GetRemovableDeviceID and takes the first one other than C:.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.ExternalEventHelper;
using ObnoRex.RevitCommon.LogHelper;

namespace ObnoRex.RevitCommon.XmlConfig
{
    public class Global
    {
        /// <summary>
        /// false部署到生产环境，true调试模式
        /// </summary>
        public const bool DEV_MODE = true;
        /// <summary>
        /// Static, so one instance is shared by every caller in the process.
        /// </summary>
        public static BimTempData BimTempData { set; get; }
        /// <summary>
        /// 部件包域名
        /// </summary>
        public static string APP_URL = "";

        /// <summary>
        /// api接口地址
        /// </summary>
        public static string API_URL = "http://localhost:8080/api/";




        public static string tabname = "revit商店";

        /// <summary>
        /// 配置目录路径
        /// </summary>
        public static string ConfigPath
        {
            get
            {


                // IsDebug is a private static field set to false at its declaration. When true,
                // the assembly's folder is returned; when false, a fixed subfolder under the
                // roaming application-data folder is returned and created if needed.
                if (IsDebug)
                {
                    return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
                else
                {
                    string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                    string configPath = $"{appdata}\\dfRevitStore";
                    if (!Directory.Exists(configPath))
                    {
                        Directory.CreateDirectory(configPath);
                    }
                    return configPath;
                }
            }
        }

        /// <summary>
        /// 数据目录路径
        /// </summary>
        public static string DataPath
        {
            get
            {
                // Each access rebuilds the path from the assembly location and creates the data
                // subfolder when it is absent.
                string location = Assembly.GetExecutingAssembly().Location;
                string path = Directory.GetParent(location).FullName;
                path += "\\data";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// 指令目录路径
        /// </summary>
        public static string PluginPath
        {
            get
            {
                string location = Assembly.GetExecutingAssembly().Location;
                string path = Directory.GetParent(location).FullName;
                path += "\\plugins";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// 插件运行路径
        /// </summary>
        public static string ProgramPath
        {
            get
            {
                // Returns the assembly's own folder; GetProgramPath below does the same work as a
                // method.
                string location = Assembly.GetExecutingAssembly().Location;
                string path = Directory.GetParent(location).FullName;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// 插件运行路径
        /// </summary>
        public static string GetProgramPath()
        {
            string location = Assembly.GetExecutingAssembly().Location;
            string path = Directory.GetParent(location).FullName;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }





        /// <summary>
        /// 系统临时目录路径
        /// </summary>
        public static string GetSystemTempPath
        {
            get
            {
                // Falls back from TEMP to TMP and then to a fixed folder on C:, creating whichever
                // is chosen if it is missing; FullName gives the absolute path.
                string systemTemp = Environment.GetEnvironmentVariable("TEMP");
                if (String.IsNullOrEmpty(systemTemp))
                {
                    systemTemp = Environment.GetEnvironmentVariable("TMP");
                }
                if (String.IsNullOrEmpty(systemTemp))
                {
                    systemTemp = @"C:\templogs\";
                }


                DirectoryInfo directory = new DirectoryInfo(systemTemp);
                if (!directory.Exists)
                {
                    directory.Create();
                }

                return directory.FullName;
            }

        }

        private static bool IsDebug = false;

        /// <summary>
        /// 设备号（U盘为唯一标识）
        /// </summary>
        /// <returns></returns>
        public static List<string> GetRemovableDeviceID()
        {
            List<string> strDriveID = new List<string>();
            // Win32_LogicalDisk lists every logical drive. DriveType arrives as an object and is
            // parsed from its text into an int to compare with the DiskType values.
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT  *  From  Win32_LogicalDisk ");
            ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();
            foreach (ManagementObject m in managementObjectCollection)
            {
                switch (int.Parse(m["DriveType"].ToString()))
                {
                    // Hard disks and removable disks both add their DeviceID, such as C:; every
                    // other drive type is skipped.
                    case (int)DiskType.HardDisk:
                        strDriveID.Add(m["DeviceID"].ToString());
                        break;
                    case (int)DiskType.RemovableDisk:
                        strDriveID.Add(m["DeviceID"].ToString());
                        break;
                    case (int)DiskType.CompactDisc:
                        break;
                    case (int)DiskType.NetworkDrive:
                        break;
                    case (int)DiskType.RamOrMemoryDisk:
                        break;
                    case (int)DiskType.UnknownType:
                        break;
                    default:
                        break;
                }
            }
            return strDriveID;
        }
        /// <summary>
        /// 排除C盘的另一个盘符(程序离开C盘使用)
        /// </summary>
        /// <returns></returns>
        public static string GetDriveLetterExceptC()
        {
            List<string> listStrDriveID = GetRemovableDeviceID();
            for (int i = 0; i < listStrDriveID.Count; i++)
            {
                // Only the first exact, case-sensitive "C:" entry is removed. For example, [C:,
                // D:, E:] returns D:, and a list with nothing left returns null.
                if (listStrDriveID[i].Equals(@"C:"))
                {
                    listStrDriveID.RemoveAt(i);
                    break;
                }
            }
            if (listStrDriveID.Count == 0)
            {
                return null;
            }
            else
            {
                var drive = listStrDriveID.First();

                return drive;
            }


        }
        /// <summary>
        /// 获取DFBim指令集根路径
        /// </summary>
        /// <param name="softWareType"></param>
        /// <returns></returns>
        public static string GetDFTxtPath(SoftWareType softWareType)
        {
            // The layout is drive\OBNOREX\software description\2018\txt\ with a trailing
            // separator.
            string dFTxtPath = GetDriveLetterExceptC() + "\\OBNOREX\\" + softWareType.GetDescription();
            dFTxtPath += "\\2018";

            dFTxtPath += "\\txt\\";
            return dFTxtPath;
        }

        /// <summary>
        /// 获取服务器下载数据的路径
        /// </summary>
        /// <param name="softWareType"></param>
        /// <returns></returns>
        public static string GetDFRevitStorePath(SoftWareType softWareType)
        {
            // Uses the same prefix as GetDFTxtPath and differs only in ending with RevitStore plus
            // a trailing separator; none of these builders create the folder.
            string dFTxtPath = GetDriveLetterExceptC() + "\\OBNOREX\\" + softWareType.GetDescription();
            dFTxtPath += "\\2018";

            dFTxtPath += "\\RevitStore\\";
            return dFTxtPath;
        }

        /// <summary>
        /// 获取DFBim日志根路径
        /// </summary>
        /// <param name="softWareType"></param>
        /// <returns></returns>
        public static string GetDFLogPath(SoftWareType softWareType)
        {
            // Same prefix again, ending in log with a trailing separator.
            string dFTxtPath = GetDriveLetterExceptC() + "\\OBNOREX\\" + softWareType.GetDescription();
            dFTxtPath += "\\2018";

            dFTxtPath += "\\log\\";
            return dFTxtPath;
        }

    }
}
