using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 项目坐标
    /// </summary>
    public class DFProjectCoordinates
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DFProjectCoordinates()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="basePoint">基点坐标</param>
        /// <param name="measuringPoint">测量点</param>
        public DFProjectCoordinates(XYZ basePoint, XYZ measuringPoint)
        {
            // Both points are stored as given, and either may be null.
            BasePoint = basePoint;
            MeasuringPoint = measuringPoint;
        }
        /// <summary>
        /// 基点坐标
        /// </summary>
        public XYZ BasePoint { get; set; }
        /// <summary>
        /// 测量点
        /// </summary>
        public XYZ MeasuringPoint { get; set; }

    }
}
