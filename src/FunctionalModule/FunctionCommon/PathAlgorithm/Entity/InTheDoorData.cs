using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 穿过门的路径段及门洞线
    /// </summary>
    public class InTheDoorData
    {
        public InTheDoorData(Line baseLine, Line doorLine)
        {
            BaseLine = baseLine;
            DoorLine = doorLine;
        }

        /// <summary>
        /// 路径线
        /// </summary>
        public Line BaseLine { get; set; }

        /// <summary>
        /// 门洞线
        /// </summary>
        public Line DoorLine { get; set; }
    }
}
