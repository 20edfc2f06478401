namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 项目信息
    /// </summary>
    public class DFProjectInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DFProjectInfo()
        {

        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="project_name">项目名称</param>
        /// <param name="address">项目地址</param>
        /// <param name="project_number">项目编号</param>
        /// <param name="principal">负责人</param>
        /// <param name="client_name">客户姓名</param>
        /// <param name="measuring_NORTHSOUTH_PARAM">测量点南北偏差参数</param>
        /// <param name="measuring_EASTWEST">测量点东西偏差参数</param>
        /// <param name="measuring_ELEVATION">测量点高程偏差参数</param>
        /// <param name="base_NORTHSOUTH_PARAM">基点南北偏差参数</param>
        /// <param name="base_EASTWEST">基点东西偏差参数</param>
        /// <param name="base_ELEVATION">基点高程偏差参数</param>
        /// <param name="angle">正北角度</param>
        public DFProjectInfo(string project_name, string address, string project_number, string principal, string client_name, string measuring_NORTHSOUTH_PARAM, string measuring_EASTWEST, string measuring_ELEVATION, string base_NORTHSOUTH_PARAM, string base_EASTWEST, string base_ELEVATION, string angle)
        {
            // Every value, including the offsets and the north angle, is held as text; no parsing
            // or validation is done here.
            Project_name = project_name;
            Address = address;
            Project_number = project_number;
            Principal = principal;
            Client_name = client_name;
            Measuring_NORTHSOUTH_PARAM = measuring_NORTHSOUTH_PARAM;
            Measuring_EASTWEST = measuring_EASTWEST;
            Measuring_ELEVATION = measuring_ELEVATION;
            Base_NORTHSOUTH_PARAM = base_NORTHSOUTH_PARAM;
            Base_EASTWEST = base_EASTWEST;
            Base_ELEVATION = base_ELEVATION;
            Angle = angle;
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string Project_name { get; set; }

        /// <summary>
        /// 项目地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public string Project_number { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public string Principal { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string Client_name { get; set; }

        /// <summary>
        /// 测量点南北偏差参数
        /// </summary>
        public string Measuring_NORTHSOUTH_PARAM { get; set; }

        /// <summary>
        /// 测量点东西偏差参数
        /// </summary>
        public string Measuring_EASTWEST { get; set; }

        /// <summary>
        /// 测量点高程偏差参数
        /// </summary>
        public string Measuring_ELEVATION { get; set; }

        /// <summary>
        /// 基点南北偏差参数
        /// </summary>
        public string Base_NORTHSOUTH_PARAM { get; set; }

        /// <summary>
        /// 基点东西偏差参数
        /// </summary>
        public string Base_EASTWEST { get; set; }

        /// <summary>
        /// 基点高程偏差参数
        /// </summary>
        public string Base_ELEVATION { get; set; }

        /// <summary>
        /// 正北角度
        /// </summary>
        public string Angle { get; set; }
    }
}
