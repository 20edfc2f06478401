/*
 * Carries three string identifiers: an element, a beam member and that member's connector. All
 * three are null until set.
 */
namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    public class DFAngleValueInfoEntity
    {
        public string ElementId { get; set; }

        /// <summary>
        /// 梁构件ID
        /// </summary>
        public string MemberId { get; set; }

        /// <summary>
        /// 梁构件的连接件ID
        /// </summary>
        public string MemberConId { get; set; }
    }
}
