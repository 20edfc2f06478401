/*
 * Describes a turning point: its coordinates, the room holding it and a distance. It has the same
 * shape as TurningPointCoverData, but only a default constructor.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
  public  class TurningData
    {
        /// <summary>
        /// 转角的坐标
        /// </summary>
        public XYZ Point { get; set; }
        /// <summary>
        /// 转角所属的房间
        /// </summary>
        public Room InRoom { get; set; }
        /// <summary>
        /// 距离
        /// </summary>
        public double UserDistance { get; set; }
    }
}
