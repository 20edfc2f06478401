/*
 * Pairs a door that passed the reachability check with the path length accumulated up to it, which
 * later searches continue from.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
   public class CloseDoorData
    {

        public CloseDoorData()
        {

        }
        public CloseDoorData(FamilyInstance door,double userDistance)
        {
            this.Door = door;
            this.UserDistance = userDistance;
        }
        public FamilyInstance Door { get; set; }
        public double UserDistance { get; set; }
    }
}
