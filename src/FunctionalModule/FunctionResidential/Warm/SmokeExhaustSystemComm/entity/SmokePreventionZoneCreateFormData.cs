using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.SmokeExhaustSystemComm.entity
{
    /// <summary>
    /// 防烟分区创建表单数据
    /// </summary>
    public class SmokePreventionZoneCreateFormData
    {
        /// <summary>
        /// 防烟分区名称
        /// </summary>
        public string SmokeName { get; set; }

        /// <summary>
        /// 防烟分区位置
        /// </summary>
        public string  Place { get; set; }
    }
}
