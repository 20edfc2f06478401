/*
 * Orders DFLevelMsg items by their Level value with in-place bubble sorts, either descending or
 * ascending. The max and min helpers reuse the same sorts and then read the first item. Every
 * method reorders the caller's collection itself and returns that same instance, not a copy.
 */
using System.Collections.ObjectModel;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.Orderby
{
    public class RArchOrderBy
    {
        /// <summary>
        /// 递减
        /// </summary>
        /// <param name="levelMsgs"></param>
        /// <returns></returns>
        public static ObservableCollection<DFLevelMsg> OrderByDFLevelMsg(ObservableCollection<DFLevelMsg> levelMsgs)
        {
            // Count-1 full passes over adjacent pairs are enough to sort n items. For example,
            // Levels 3, 9, 5 become 9, 3, 5 after the first pass and 9, 5, 3 after the second.
            for (int i = 1; i < levelMsgs.Count; i++)
            {
                for (int j = 0; j < levelMsgs.Count - 1; j++)
                {
                    if (levelMsgs[j].Level < levelMsgs[j + 1].Level)
                    {
                        DFLevelMsg temp = new DFLevelMsg();
                        temp = levelMsgs[j];
                        levelMsgs[j] = levelMsgs[j + 1];
                        levelMsgs[j + 1] = temp;
                    }
                }
            }
            return levelMsgs;
        }

        /// <summary>
        /// 递增
        /// </summary>
        /// <param name="levelMsgs"></param>
        /// <returns></returns>
        public static ObservableCollection<DFLevelMsg> OrderUpByDFLevelMsg(ObservableCollection<DFLevelMsg> levelMsgs)
        {
            for (int i = 1; i < levelMsgs.Count; i++)
            {
                for (int j = 0; j < levelMsgs.Count - 1; j++)
                {
                    // Items swap only when strictly greater, so items with equal Level keep their
                    // relative order.
                    if (levelMsgs[j].Level > levelMsgs[j + 1].Level)
                    {
                        DFLevelMsg temp = new DFLevelMsg();
                        temp = levelMsgs[j];
                        levelMsgs[j] = levelMsgs[j + 1];
                        levelMsgs[j + 1] = temp;
                    }
                }
            }
            return levelMsgs;
        }

        /// <summary>
        /// 获取属性中最大高度
        /// </summary>
        /// <param name="levelMsgs"></param>
        /// <returns></returns>
        public static double GetMaxNumByDFLevelMsg(ObservableCollection<DFLevelMsg> levelMsgs)
        {
            double maxNumber;
            // This sorts the caller's collection in descending order as a side effect before
            // reading the maximum.
            for (int i = 1; i < levelMsgs.Count; i++)
            {
                for (int j = 0; j < levelMsgs.Count - 1; j++)
                {
                    if (levelMsgs[j].Level < levelMsgs[j + 1].Level)
                    {
                        DFLevelMsg temp = new DFLevelMsg();
                        temp = levelMsgs[j];
                        levelMsgs[j] = levelMsgs[j + 1];
                        levelMsgs[j + 1] = temp;
                    }
                }
            }
            // After the descending sort the first item holds the largest Level; an empty
            // collection makes this index throw.
            maxNumber = levelMsgs[0].Level;
            return maxNumber;
        }

        /// <summary>
        /// 获取属性中最小高度
        /// </summary>
        /// <param name="levelMsgs"></param>
        /// <returns></returns>
        public static double GetMinNumByDFLevelMsg(ObservableCollection<DFLevelMsg> levelMsgs)
        {
            double maxNumber;
            for (int i = 1; i < levelMsgs.Count; i++)
            {
                for (int j = 0; j < levelMsgs.Count - 1; j++)
                {
                    if (levelMsgs[j].Level > levelMsgs[j + 1].Level)
                    {
                        DFLevelMsg temp = new DFLevelMsg();
                        temp = levelMsgs[j];
                        levelMsgs[j] = levelMsgs[j + 1];
                        levelMsgs[j + 1] = temp;
                    }
                }
            }
            // After the ascending sort the first item holds the smallest Level, even though the
            // variable is named maxNumber; an empty collection makes this index throw.
            maxNumber = levelMsgs[0].Level;
            return maxNumber;
        }
    }
}
