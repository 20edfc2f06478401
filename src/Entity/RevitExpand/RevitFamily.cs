namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 族模型
    /// </summary>
    public class RevitFamily
    {
        /// <summary>
        /// Family row with an integer ID, category, name, code and file path.
        /// </summary>
        public RevitFamily()
        {
            
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="id">族ID</param>
        /// <param name="category">族所属类型名称</param>
        /// <param name="name">族名称</param>
        /// <param name="code">族编码</param>
        /// <param name="filepath">族全路径</param>
        public RevitFamily(int id, string category, string name, string code, string filepath)
        {
            // Values are stored as given; Filepath is not checked for existence.
            Id = id;
            Category = category;
            Name = name;
            Code = code;
            Filepath = filepath;
        }

        /// <summary>
        /// 族ID
        /// </summary>
        public int Id { set; get; }

        /// <summary>
        /// 族所属类型名称
        /// </summary>
        public string Category { set; get; }

        /// <summary>
        /// 族名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 族编码
        /// </summary>
        public string Code { set; get; }

        /// <summary>
        /// 族全路径
        /// </summary>
        public string Filepath { set; get; }
    }
}
