/*
 * Overrides of XmlConfigBase supply an empty collection of deduction rule nodes as the default
 * configuration and name the config file by a relative path.
 */
using ObnoRex.RevitCommon.XmlConfig;
using System.Collections.ObjectModel;

namespace ObnoRex.Calculation.Entity
{
    /// <summary>
    /// 扣减规则配置
    /// </summary>
    public class Deduction_Info_XML : XmlConfigBase
    {
        private ObservableCollection<DeductionRuleNodeItem> _level_info;

        public override object InitConfig()
        {
            return new ObservableCollection<DeductionRuleNodeItem>();
        }
        public override void SetConfigFile()
        {
            this.ConfigFile = "CalculationCost\\DeductionInfo_XML.config";
        }

        public ObservableCollection<DeductionRuleNodeItem> Level_Info
        {
            // Creates an empty collection on first read, so Level_Info never returns null, even
            // after being set to null.
            get { return _level_info ?? (_level_info = new ObservableCollection<DeductionRuleNodeItem>()); }
            set { _level_info = value; }
        }

    }

}
