using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water {
    /// <summary>
    /// 关于墙体的计算数据.
    /// </summary>
    public static class WaterWall {
        /// <summary>
        /// 得到门窗是否是某个墙的门窗.
        /// </summary>
        /// <param name="wall">墙体.</param>
        /// <param name="familyInstances">门窗集合.</param>
        /// <returns></returns>
        public static List<FamilyInstance> GetDoorWindowsDoorByWall(this Wall wall, List<FamilyInstance> familyInstances) {
            // Keeps the given doors and windows whose host is this wall, matched by ElementId.
            List<FamilyInstance> familiedoors = new List<FamilyInstance>();
            foreach (FamilyInstance familyInstance in familyInstances) {
                Element hostWall = familyInstance.Host;
                // Instances without a host are skipped.
                if (hostWall == null)
                    continue;
                if (hostWall is null && hostWall.Id.IntegerValue != -1) continue;
                if (hostWall.Id == wall.Id) {
                    familiedoors.Add(familyInstance);
                }
            }
            // Returns null rather than an empty list when no instance is hosted by the wall, so
            // callers must check for null.
            if (familiedoors.Count > 0) {
                return familiedoors;
            } else {
                return null;
            }
        }
    }
}
