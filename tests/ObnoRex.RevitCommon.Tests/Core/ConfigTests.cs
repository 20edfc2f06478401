using System.IO;
using ObnoRex.Calculation.Entity;
using ObnoRex.RevitCommon.XmlConfig;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Core
{
    /// <summary>K4: configuration files and folders.</summary>
    public class ConfigTests
    {
        [Fact]
        public void ConfigSavedIsLoadedBack()
        {
            string file = Path.GetTempFileName();
            var config = new Deduction_Info_XML();
            config.Level_Info.Add(new DeductionRuleNodeItem());
            config.Level_Info.Add(new DeductionRuleNodeItem());

            config.Save(config, file);
            Deduction_Info_XML loaded = new Deduction_Info_XML().Load<Deduction_Info_XML>(file);

            Assert.Equal(2, loaded.Level_Info.Count);
            Assert.Equal("CalculationCost\\DeductionInfo_XML.config", loaded.ConfigFile);
            File.Delete(file);
        }

    }
}
