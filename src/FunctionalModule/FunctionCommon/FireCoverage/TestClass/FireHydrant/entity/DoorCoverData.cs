/*
 * Splits doors into two lists after a reachability check; GetExportDoorCovers always fills both,
 * while the default constructor leaves them null.
 */
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.TestClass.FireHydrant.entity
{
  public  class DoorCoverData
    {

        /// <summary>
        /// 没有被直达的门集合
        /// </summary>
        public List<OpenDoorData> OpenDoors { get; set; }
        /// <summary>
        /// 被直达的门集合
        /// </summary>
        public List<CloseDoorData> CloseDoors { get; set; }
    }
}
