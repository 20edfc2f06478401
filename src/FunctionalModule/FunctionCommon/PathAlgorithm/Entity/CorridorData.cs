using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 路径段所在走廊的一侧：该侧方向、路径段、该侧的边界线及其到路径段的距离
    /// </summary>
    public class CorridorData
    {
        public CorridorData(XYZ direction, Line pathLine, Line boundLine, double length)
        {
            Direction = direction;
            PathLine = pathLine;
            BoundLine = boundLine;
            Length = length;
        }

        /// <summary>
        /// 该侧方向（垂直于路径）
        /// </summary>
        public XYZ Direction { get; set; }

        /// <summary>
        /// 路径线
        /// </summary>
        public Line PathLine { get; set; }

        /// <summary>
        /// 该侧边界线
        /// </summary>
        public Line BoundLine { get; set; }

        /// <summary>
        /// 路径到边界线的距离
        /// </summary>
        public double Length { get; set; }
    }
}
