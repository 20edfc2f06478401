using Autodesk.Revit.DB.ExtensibleStorage;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    /// <summary>
    /// 暖通实体存储设置实体类
    /// </summary>
    public class StoreDataSettingWarm
    {
        /// <summary>
        /// 存储的实体名称
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// 读取权限
        /// </summary>
        public AccessLevel SetReadAccessLevel { get; set; }

        /// <summary>
        /// 写入权限
        /// </summary>
        public AccessLevel SetWriteAccessLevel { get; set; }

        /// <summary>
        /// 设置统一标识符
        /// </summary>
        public string SetVendorId { get; set; }

        /// <summary>
        /// 存储键值对使用说明
        /// </summary>
        public string SetDocumentation { get; set; }
    }
}
