using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 地图的平面范围：左下角、右上角及宽（X 方向）、高（Y 方向），单位英尺
    /// </summary>
    public class BoundData
    {
        public XYZ MIN { get; set; }

        public XYZ MAX { get; set; }

        public double WIDTH { get; set; }

        public double HEIGHT { get; set; }
    }
}
