/*
 * Finds neighbouring levels by elevation, lists a document's levels, and groups stored level
 * records into aliases. The Document overloads collect levels through JtFilter.GetFilter and sort
 * them by Elevation, while the List overloads use the caller's order as is. Each neighbour lookup
 * finds baseLevel by Id, records the indices before and after it, and returns the level at one of
 * them or null. GetEntityLevels reads level records through StoreDateInfoRepair.RevitDateGet and
 * maps their names to model levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtLevel
    {
        /// <summary>
        /// 获取上层标高
        /// </summary>
        /// <param name="baseLevel"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Level GetTopLevel(this Autodesk.Revit.DB.Level baseLevel, Autodesk.Revit.DB.Document Doc)
        {
            Autodesk.Revit.DB.Level target;
            var type = new[] { typeof(Level) };
            // OrderBy is stable, so levels sharing an elevation keep collector order and one of
            // them can be returned as the level above another.
            var levels = JtFilter.GetFilter(Doc, type).Cast<Level>().OrderBy(x => x.Elevation).ToList();
            int bottomIndex = -1;
            int topIndex =  -1;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Id.Equals(baseLevel.Id))
                {
                    // Lowest level: only topIndex is set; this branch also catches a single-level
                    // list, where i is both first and last.
                    if (i == 0)
                    {
                        topIndex = i + 1;
                        break;
                    }
                    else if (i == levels.Count - 1)
                    {
                        bottomIndex = i - 1;
                        break;
                    }
                    else
                    {
                        bottomIndex = i - 1;
                        topIndex = i + 1;
                        break;
                    }
                }
            }
            // E.g. elevations [0, 3, 6] with base at 3 give index 1 and return the level at 6; the
            // highest level, a lone level or a base not in the list gives null.
            if (topIndex != -1 && topIndex < levels.Count)
            {
                target = levels[topIndex];
            }
            else
            {
                target = null;
            }
            return target;
        }

        /// <summary>
        /// Neighbour means the next list element, so levels must be ordered low to high for the
        /// result to be the level above; nothing is sorted here.
        /// </summary>
        public static Autodesk.Revit.DB.Level GetTopLevel(this Autodesk.Revit.DB.Level baseLevel, List<Autodesk.Revit.DB.Level> levels)
        {
            Autodesk.Revit.DB.Level target;
            int bottomIndex = -1;
            int topIndex = -1;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Id.Equals(baseLevel.Id))
                {
                    if (i == 0)
                    {
                        topIndex = i + 1;
                        break;
                    }
                    else if (i == levels.Count - 1)
                    {
                        bottomIndex = i - 1;
                        break;
                    }
                    else
                    {
                        bottomIndex = i - 1;
                        topIndex = i + 1;
                        break;
                    }
                }
            }
            if (topIndex != -1 && topIndex < levels.Count)
            {
                target = levels[topIndex];
            }
            else
            {
                target = null;
            }
            return target;
        }

        /// <summary>
        /// 获取下层标高
        /// </summary>
        /// <param name="baseLevel"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Level GetBottomLevel(this Autodesk.Revit.DB.Level baseLevel, Autodesk.Revit.DB.Document Doc)
        {
            Autodesk.Revit.DB.Level target = null;
            var type = new[] { typeof(Level) };
            var levels = JtFilter.GetFilter(Doc, type).Cast<Level>().OrderBy(x => x.Elevation).ToList();
            int bottomIndex = -1;
            int topIndex = -1;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Id.Equals(baseLevel.Id))
                {
                    if (i == 0)
                    {
                        topIndex = i + 1;
                        break;
                    }
                    else if (i == levels.Count - 1)
                    {
                        bottomIndex = i - 1;
                        break;
                    }
                    else
                    {
                        bottomIndex = i - 1;
                        topIndex = i + 1;
                        break;
                    }
                }
            }
            // bottomIndex is set only when baseLevel is not first, so the lowest level, a lone
            // level or an unmatched base returns null; with [0, 3, 6] and base 3 the level at 0
            // comes back.
            if (bottomIndex != -1)
            {
                target = levels[bottomIndex];
            }
            else
            {
                target = null;
            }
            return target;
        }

        /// <summary>
        /// Same lookup on the caller's list, whose order defines "below" since it is not sorted
        /// here.
        /// </summary>
        public static Autodesk.Revit.DB.Level GetBottomLevel(this Autodesk.Revit.DB.Level baseLevel, List<Autodesk.Revit.DB.Level> levels)
        {
            Autodesk.Revit.DB.Level target = null;
            int bottomIndex = -1;
            int topIndex = -1;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Id.Equals(baseLevel.Id))
                {
                    if (i == 0)
                    {
                        topIndex = i + 1;
                        break;
                    }
                    else if (i == levels.Count - 1)
                    {
                        bottomIndex = i - 1;
                        break;
                    }
                    else
                    {
                        bottomIndex = i - 1;
                        topIndex = i + 1;
                        break;
                    }
                }
            }
            if (bottomIndex != -1)
            {
                target = levels[bottomIndex];
            }
            else
            {
                target = null;
            }
            return target;
        }
        /// <summary>
        /// 获取标高
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<Element> GetLevels(this Document doc)
        {
            // Returns every Level in the document as Element, in collector order with no sorting.
            FilteredElementCollector flt = new FilteredElementCollector(doc);
            List<Element> list = flt.OfClass(typeof(Autodesk.Revit.DB.Level)).ToList();
            return list;
        }

        /// <summary>
        /// 调用数据库上下楼层的标记
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static Dictionary<string,List<Level>> GetEntityLevels(Document Doc)
        {
            // Keys are stored level names and each value lists the model levels grouped under that
            // name.
            var LayerAliasDictionary = new Dictionary<string, List<Level>>();
            List<DFLevelMsg> dFLevels = new List<DFLevelMsg>();
            // The list handed to RevitDateGet is read back and ordered by LevelHeight, so each
            // group is keyed by its lowest stored record.
            FunctionalModule.FunctionCommon.StoreDateInfoRepair.RevitDateGet(Doc, dFLevels);
            dFLevels = dFLevels.OrderBy(x => x.LevelHeight).ToList();

            //当前标高顺序和数据库存储可能存在差异
            var type = new[] { typeof(Level) };
            var levels = JtFilter.GetFilter(Doc, type).Cast<Level>().ToList();

            // Names already placed in a marker group, so their own records are skipped later.
            List<string> names = new List<string>();
            foreach (var dFLevel in dFLevels)
            {
                    if (names.Contains(dFLevel.LevelName))
                    {
                        continue;
                    }

                    // First throws InvalidOperationException when no model level carries the
                    // stored name, so every stored name must exist in the model.
                    Level ele1 = levels.Where(x => x.Name.Equals(dFLevel.LevelName)).First();
                    // A non-empty MarkerLevel gathers every record sharing it, this one included;
                    // e.g. A(0,""), B(3,"M"), C(6,"M") give {"A":[A], "B":[B, C]}.
                    if (dFLevel.MarkerLevel != "")
                    {
                        List<Level> levels1 = new List<Level>();
                        foreach (var dFLevel1 in dFLevels)
                        {
                            if (dFLevel1.MarkerLevel.Equals(dFLevel.MarkerLevel))
                            {
                                Level level = levels.Where(x => x.Name.Equals(dFLevel1.LevelName)).First();
                                levels1.Add(level);
                                names.Add(dFLevel1.LevelName);
                            }
                        }
                        LayerAliasDictionary.Add(dFLevel.LevelName, levels1);
                    }
                    else
                    {
                        // Unmarked records map to their own level; names are recorded only for
                        // marker groups, so two unmarked records with the same name make Add throw
                        // ArgumentException.
                        LayerAliasDictionary.Add(dFLevel.LevelName, new List<Level>() { ele1 });
                    }

            }
            return LayerAliasDictionary;
        }

    }
}
