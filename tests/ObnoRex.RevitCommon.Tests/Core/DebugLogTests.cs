using System.IO;
using ObnoRex.RevitCommon.LogHelper;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Core
{
    /// <summary>K5: the debug log.</summary>
    public class DebugLogTests
    {
        [Fact]
        public void WritesEachEntryToItsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var log = new DebugLog("k5.log", folder);

            log.Info("开始");
            log.Error("失败");

            string[] lines = File.ReadAllLines(Path.Combine(folder, "k5.log"));
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("[INFO] 开始", lines[0]);
            Assert.EndsWith("[ERROR] 失败", lines[1]);
            Directory.Delete(folder, true);
        }

    }
}
