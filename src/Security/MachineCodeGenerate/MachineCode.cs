using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace ObnoRex.RevitCommon.Security.MachineCodeGenerate
{
    /// <summary>
    /// 机器码：由处理器编号与主板序列号生成
    /// </summary>
    public static class MachineCode
    {
        public static string GetMNum()
        {
            string source = ReadFirst("Win32_Processor", "ProcessorId") + ReadFirst("Win32_BaseBoard", "SerialNumber");
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder code = new StringBuilder();
                foreach (byte b in hash)
                {
                    code.Append(b.ToString("X2"));
                }
                return code.ToString();
            }
        }

        private static string ReadFirst(string wmiClass, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher($"SELECT {property} FROM {wmiClass}"))
            {
                foreach (ManagementObject m in searcher.Get())
                {
                    return m[property]?.ToString().Trim() ?? string.Empty;
                }
            }
            return string.Empty;
        }
    }
}
