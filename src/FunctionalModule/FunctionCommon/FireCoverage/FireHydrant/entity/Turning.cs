/*
 * Describes a node with a point, a travel distance and an IsInstance flag. It holds child Turning
 * objects, so chains of turnings can nest to any depth.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.entity
{
    public class Turning
    {
        public Turning(XYZ point, double travelDistance, bool isInstance, List<Turning> turnings = default)
        {
            Point = point;
            IsInstance = isInstance;
            TravelDistance = travelDistance;
            // A null or omitted list becomes a new empty one, so Turnings is never null right
            // after construction.
            if (turnings == null)
            {
                Turnings = new List<Turning>();
            }
            else
            {
                Turnings = turnings;
            }
        }

        public XYZ Point { get; set; }
        public double TravelDistance { get; set; }
        public bool IsInstance { get; set; }
        public List<Turning> Turnings { get; set; }
    }
}
