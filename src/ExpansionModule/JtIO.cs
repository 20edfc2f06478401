/*
 * Wraps the Win32 private-profile functions to read and write ini keys, adds folder clearing and
 * file deletion, and combines the ini pieces in RevitiniImport. That method locates the
 * per-version Revit.ini under APPDATA, reads a key, prepends a "name=path, " entry when the path
 * exists and the name is absent, and reports problems as text in an out StringBuilder whose
 * emptiness decides the result.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// API操作类
    /// </summary>
    public static class JtIO
    {
        [DllImport("kernel32")]
        public static extern long WritePrivateProfileString(
          string section,
          string key,
          string val,
          string filepath );

        /// <summary>
        /// retval receives at most size characters, and def is returned when the key, section or
        /// file is missing.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(
          string section,
          string key,
          string def,
          StringBuilder retval,
          int size,
          string filePath );

        /// <summary>
        /// 获取特定ini中的Section对应Key值
        /// </summary>
        /// <param name="Section">节段</param>
        /// <param name="key">键</param>
        /// <param name="iniFilePath">Ini文件路径</param>
        /// <returns></returns>
        public static string GetContentValue( string Section, string key, string iniFilePath )
        {
            // The 1024-character buffer caps the value, so longer values come back truncated, and
            // a missing key yields an empty string.
            StringBuilder temp = new StringBuilder( 1024 );
            GetPrivateProfileString( Section, key, "", temp, 1024, iniFilePath );
            return temp.ToString();
        }
        /// <summary>
        /// 获取revitinifilepath
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string GetiniFilePath( this string version )
        {
            string strAPPDATAFile;
            string iniFilePath;
            strAPPDATAFile = Environment.GetEnvironmentVariable( "APPDATA" );
            // E.g. version "V" gives %APPDATA%\Autodesk\Revit\Autodesk Revit V\Revit.ini; the
            // file's existence is not checked here.
            iniFilePath = strAPPDATAFile + @"\Autodesk\Revit\Autodesk Revit " + version + @"\Revit.ini";
            return iniFilePath;
        }
        /// <summary>
        /// 写入里Revit.ini新的值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filepath"></param>
        /// <param name="cathMessage"></param>
        /// <returns></returns>
        public static bool WrietIniValue( string section, string key, string val, string filepath, out StringBuilder cathMessage )
        {
            cathMessage = new StringBuilder();
            try
            {
                // The native return value is discarded, so true only means no exception was
                // thrown; an exception's message goes into cathMessage.
                WritePrivateProfileString( section, key, val, filepath );
                return true;
            }
            catch( Exception ex )
            {
                JtString.AddLine( cathMessage, JtException.ExceptionMessage( ex, null ) );
                return false;
            }
        }
        /// <summary>
        /// 删除文件夹而且删除文件夹下所有目录和文件
        /// </summary>
        /// <param name="tempFile"></param>
        public static void DeleteFolder( string tempFile )
        {
            // A missing path does nothing; only the folder's contents are removed and the folder
            // itself stays.
            if( Directory.Exists( tempFile ) )
            {
                foreach( string file in Directory.GetFileSystemEntries( tempFile ) )
                {
                    if( File.Exists( file ) )
                    {
                        FileInfo fi = new FileInfo( file );
                        // Attributes.ToString() lists flags such as "ReadOnly, Archive"; a
                        // read-only file is reset to Normal because File.Delete refuses read-only
                        // files.
                        if( fi.Attributes.ToString().IndexOf( "ReadOnly" ) != -1 )
                            fi.Attributes = FileAttributes.Normal;
                        File.Delete( file );
                    }
                    else
                    {
                        DirectoryInfo di = new DirectoryInfo( file );
                        // Non-empty subfolders are emptied recursively first, because
                        // Directory.Delete without the recursive flag requires an empty folder.
                        if( di.GetFileSystemInfos().Length != 0 )
                        {
                            JtIO.DeleteFolder( di.FullName );
                        }
                        Directory.Delete( file );
                    }
                }
            }

        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static bool DeleteFile( string fileFullPath )
        {
            // Returns true when a file existed at the path and was deleted, false when nothing was
            // there.
            if( File.Exists( fileFullPath ) )
            {
                FileAttributes attr = File.GetAttributes( fileFullPath );
                if( attr == FileAttributes.Directory )
                {
                    Directory.Delete( fileFullPath, true );
                }
                else
                {
                    File.Delete( fileFullPath );
                }
                File.Delete( fileFullPath );
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 导入Revit.ini
        /// </summary>
        /// <param name="version"></param>
        /// <param name="tempName"></param>
        /// <param name="fileName"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="cathMessage"></param>
        /// <returns></returns>
        public static bool RevitiniImport( string version, string tempName, string fileName, string section, string key, out StringBuilder cathMessage )
        {
            cathMessage = new StringBuilder();
            string val;
            string iniFilePath = GetiniFilePath( version );
            // A missing Revit.ini ends the import with false and a message.
            if( File.Exists( iniFilePath ) )
            {
                val = GetContentValue( section, key, iniFilePath );

            }
            else
            {
                JtString.AddLine( cathMessage, "ini文件 不存在" );
                return false;
            }
            try
            {

                // E.g. tempName "T", fileName p and stored value v become "T=p, v", so the new
                // entry goes first.
                string val0 = tempName + "=" + fileName + ", ";
                if( File.Exists( fileName ) )
                {
                    // The write is skipped when fileName does not exist or tempName already occurs
                    // anywhere in the value as a plain substring; both cases still return true.
                    if( !val.Contains( tempName ) )
                    {
                        StringBuilder temp;
                        WrietIniValue( section, key, val0 + val, iniFilePath, out temp );
                        JtString.AddLine( cathMessage, temp );
                    }

                }

            }
            catch( Exception ex )
            {
                JtString.AddLine( cathMessage, JtException.ExceptionMessage( ex, null ) );
            }

            // Success is judged only by whether any message was collected.
            if( cathMessage.Length == 0 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
