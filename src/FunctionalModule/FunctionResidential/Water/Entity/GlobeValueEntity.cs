/*
 * Holds one candidate valve placement: its point, the routed path lines, their summed length and a
 * rotation angle.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity
{
    public class GlobeValueEntity
    {
        public XYZ PlaceXyz { get; set; }

        public List<Line> RouteLines { get; set; }

        public double LinesLength { get; set; }

        public double RotationAngle { get; set; }
    }
}
