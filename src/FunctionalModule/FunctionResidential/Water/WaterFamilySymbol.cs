/*
 * Finds a family type in a document by category and by a fragment of its type name or family name.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water
{
    /// <summary>
    /// 族和族类型方法的集合。
    /// </summary>
    public static class WaterFamilySymbol
    {
        /// <summary>
        /// 根据类型名称和族类型获取族类型符号。
        /// </summary>
        /// <param name="Doc">项目文档</param>
        /// <param name="builtInCategory">族或类型类别</param>
        /// <param name="name">族类型名称</param>
        /// <returns>FamilySymbol</returns>
        public static FamilySymbol GetSymbolByCategory(Document Doc, BuiltInCategory builtInCategory, string name)
        {
            // A symbol matches if its type name or family name contains name, case-sensitively;
            // with several matches the first in collector order is returned, and null if there are
            // none.
            var familys = new FilteredElementCollector(Doc).OfClass(typeof(FamilySymbol)).OfCategory(builtInCategory).Cast<FamilySymbol>().Where(x => x.Name.Contains(name) || x.FamilyName.Contains(name)).ToList();
            if (familys.Count > 0)
            {
                return familys.FirstOrDefault();
            }
            else
            {
                return null;
            }
        }
    }
}
