/*
 * Helpers for locating assemblies and reading screen bounds. GetAssemblyPath and
 * GetFindAssemblyPath work from the executing assembly and the app domain. GetFindAssemblyPath
 * tries candidate locations for a DLL in a fixed order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// revit application
    /// </summary>
    public static class JtApplication
    {
        /// <summary>
        /// GetAssemblyPath
        /// </summary>
        /// <returns></returns>
        public static string GetAssemblyPath()
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The display name and the file location are joined with a newline, so callers get two
            // lines in one string.
            string assemblyName = assembly.GetName()?.ToString() + "\n";
            string assemblyPath = assembly.Location;
            return assemblyName + assemblyPath;
        }

        /// <summary>
        /// 查找同目录下的dll
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        public static string GetFindAssemblyPath(string assemblyName)
        {

            // A null name throws here, since EndsWith is called on it; a name without the ".dll"
            // suffix gets it appended.
            if (!assemblyName.EndsWith(".dll"))
            {
                assemblyName = assemblyName = $"{assemblyName}.dll";
            }

            string resultPath = assemblyName;
            // First candidate is the name as given, so an absolute path or a path relative to the
            // current working directory wins.
            if (!File.Exists(resultPath))
            {
                resultPath = $"{AppDomain.CurrentDomain.BaseDirectory}{assemblyName}";
            }

            if (!File.Exists(resultPath))
            {
                // When none of the candidates exist, this last path is still returned, so callers
                // must check existence themselves.
                resultPath = $"{Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)}\\{assemblyName}";
            }
            return resultPath;
        }


        /// <summary>
        /// GetDrawingArea
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        private static Rectangle GetDrawingArea2(this UIApplication ui)
        {
            // The UIApplication argument is not read; the result is always the primary screen's
            // full bounds.
            Rectangle rec = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            return rec;
        }
    }
}
