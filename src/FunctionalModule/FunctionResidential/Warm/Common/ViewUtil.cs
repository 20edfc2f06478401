using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// 视图工具
    /// </summary>
    public static class ViewUtil
    {
        /// <summary>
        /// 按标高获取名称包含指定文字的平面视图：键为视图的标高id，同一标高有多个时取找到的第一个，
        /// 跳过没有标高的视图（样板）
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name">视图名称包含的文字</param>
        /// <returns></returns>
        public static Dictionary<ElementId, View> GetViewByLevelKeyValue(Document doc, string name)
        {
            Dictionary<ElementId, View> result = new Dictionary<ElementId, View>();
            foreach (Element element in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)))
            {
                ViewPlan viewPlan = element as ViewPlan;
                if (viewPlan == null || viewPlan.GenLevel == null || !viewPlan.Name.Contains(name))
                {
                    continue;
                }
                if (!result.ContainsKey(viewPlan.GenLevel.Id))
                {
                    result.Add(viewPlan.GenLevel.Id, viewPlan);
                }
            }
            return result;
        }
    }
}
