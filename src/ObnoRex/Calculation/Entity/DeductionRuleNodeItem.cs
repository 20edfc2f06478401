namespace ObnoRex.Calculation.Entity
{
    /// <summary>
    /// 扣减规则节点
    /// </summary>
    public class DeductionRuleNodeItem
    {
    }
}
