using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class LevelUtil
    {
        /// <summary>
        /// 获取XYZ 最近的楼层
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="z"></param>
        /// <param name="levels">如果没有传入则通过doc查询</param>
        /// <returns></returns>
        public static Level GetXYZShortNearestLevel(Document doc, double z, List<Level> levels = null)
        {
            if (levels == null)
            {
                levels = doc.GetLevels().Cast<Level>().ToList();
            }
            double minDistance = double.MaxValue;
            Level retLevel = null;
            foreach (var item in levels)
            {
                // Only levels at or below z count, so a level exactly at z is kept.
                if (item.Elevation <= z)
                {
                    // Keeps the highest level at or below z. For example, with z = 12 and levels at 0
                    // and 10, the level at 10 is returned.
                    if (z - item.Elevation < minDistance)
                    {
                        minDistance = z - item.Elevation;
                        retLevel = item;
                    }
                }
            }
            // Null when no level lies at or below z or the list is empty.
            return retLevel;
        }
    }
}
