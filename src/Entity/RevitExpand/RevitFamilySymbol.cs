namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 族类型模型
    /// </summary>
    public class RevitFamilySymbol
    {
        /// <summary>
        /// Family type row, tied to its family through Familycode.
        /// </summary>
        public RevitFamilySymbol()
        {
            
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="id">族ID</param>
        /// <param name="familycode">族编码</param>
        /// <param name="code">统一编码</param>
        /// <param name="name">名称</param>
        /// <param name="remarker">备注</param>
        public RevitFamilySymbol(int id, string familycode, string code, string name, string remarker)
        {
            // Stored unchecked; Id is the family ID, as the parameter doc says.
            Id = id;
            Familycode = familycode;
            Code = code;
            Name = name;
            Remarker = remarker;
        }

        /// <summary>
        /// 族ID
        /// </summary>
        public int Id { set; get; }
        /// <summary>
        /// 族编码
        /// </summary>
        public string Familycode { set; get; }
        /// <summary>
        /// 统一编码
        /// </summary>
        public string Code { set; get; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarker { set; get; }
    }
}
