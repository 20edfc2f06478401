/*
 * A turning point reached from a base position, plus its room and UserDistance.
 * GetExportTurningPointCovers computes UserDistance as the incoming distance plus the straight
 * distance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
    public class TurningPointCoverData
    {
        public TurningPointCoverData()
        {
        }
        public TurningPointCoverData(XYZ point,Room room,double userDistance)
        {
            this.Point = point;
            this.Room = room;
            this.UserDistance = userDistance;
        }

        public XYZ Point { get; set; }

        public Room Room { get; set; }

        public double UserDistance { get; set; }
    }
}
