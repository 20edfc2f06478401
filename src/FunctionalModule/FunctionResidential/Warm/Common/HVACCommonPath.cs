/*
 * Exposes the folder that holds the running assembly, for locating files installed beside it.
 */
using System.IO;
using System.Reflection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class HVACCommonPath
    {
        /// <summary>
        /// 启动程序路径
        /// </summary>
        public static string ProgramPath
        {
            get
            {
                // Location is the assembly file's own path; its parent directory is returned, and
                // it is created first if missing.
                string path = Assembly.GetExecutingAssembly().Location;
                //生成.dll的路径
                string dir = Directory.GetParent(path).FullName;
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                return dir;
            }
        }
    }
}
