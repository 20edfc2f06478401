using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util
{
    /// <summary>
    /// A link already walked between two points, with the distance covered when it was recorded.
    /// </summary>
    public class RelationShip
    {
        /// <summary>
        /// Points holds the two ends in the order given.
        /// </summary>
        public RelationShip(double distance, XYZ p1, XYZ p2)
        {
            Distance = distance;
            Points = new List<XYZ> { p1, p2 };
        }

        public double Distance { get; set; }
        public List<XYZ> Points { get; set; }

        /// <summary>
        /// Callers dispose right after storing the link, so nothing is released here.
        /// </summary>
        public void Dispose()
        { }
    }
}
