using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// Plan extent of a map: lower-left and upper-right corners and the width (X) and height (Y), in feet.
    /// </summary>
    public class BoundData
    {
        public XYZ MIN { get; set; }

        public XYZ MAX { get; set; }

        public double WIDTH { get; set; }

        public double HEIGHT { get; set; }
    }
}
