/*
 * Wraps a door that has not been reached yet and must be checked again from a later position;
 * unlike CloseDoorData it has no distance.
 */
using Autodesk.Revit.DB;
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
   /// <summary>
   /// 开放的门
   /// </summary>
   public class OpenDoorData
    {
        public OpenDoorData()
        {

        }
        public OpenDoorData(FamilyInstance door)
        {
            this.Door = door;
        }
        public FamilyInstance Door { get; set; }
    }
}
