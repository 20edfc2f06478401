using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.TubeWellPipes
{
    /// <summary>
    /// 构件相关的信息
    /// </summary>
    public class PointRelatedInformation
    {
        /// <summary>
        /// 面盆的排出点
        /// </summary>
        public XYZ pipePoint { get; set; }

        /// <summary>
        /// 构建系统类型
        /// </summary>
        public string systemType { get; set; }

        /// <summary>
        /// pipeHight 
        /// </summary>
        public double pipeDistance { get; set; }

        /// <summary>
        /// tubeWell ElementId
        /// </summary>
        public ElementId tubeWellId { get; set; }
    }
}
