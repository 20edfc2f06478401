/*
 * Holds a door with an optional path length. The one-argument constructor leaves UserDistance at
 * zero, and GetRoomNextDoors uses that constructor for every door it returns.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
   public class DoorTurnData
    {
        public DoorTurnData()
        {

        }
        public DoorTurnData(FamilyInstance door)
        {
            this.Door = door;
        }
        public DoorTurnData(FamilyInstance door, double userDistance)
        {
            this.Door = door;
            this.UserDistance = userDistance;
        }

        public FamilyInstance Door { get; set; }
        public double UserDistance { get; set; }
    }
}
