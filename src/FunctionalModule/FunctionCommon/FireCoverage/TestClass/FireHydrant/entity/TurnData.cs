/*
 * Groups open and close doors as DoorTurnData, so that each entry can carry a distance.
 */
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
  public  class TurnData
    {
        public List<DoorTurnData> OpenDoors { get; set; }

        public List<DoorTurnData> CloseDoors { get; set; }
    }
}
