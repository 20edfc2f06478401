/*
 * Pairs an integer id with a name; ToString shows only the name, null until set.
 */
namespace ObnoRex.Calculation.Entity
{
    /// <summary>
    /// 工程量
    /// </summary>
    public class EngQuota
    {
        public int eng_id { get; set; }
        public string eng_name { get; set; }
        public override string ToString()
        {
            return eng_name;
        }
    }
}
