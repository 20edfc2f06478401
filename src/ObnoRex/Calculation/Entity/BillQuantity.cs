/*
 * Pairs an integer id with a name; ToString shows only the name, null until set.
 */
namespace ObnoRex.Calculation.Entity
{
    /// <summary>
    /// 构件量
    /// </summary>
    public class BillQuantity
    {
        public int bill_id { get; set; }
        public string bill_name { get; set; }
        public override string ToString()
        {
            return bill_name;
        }

    }
}
