using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// 包围盒工具
    /// </summary>
    public static class BoundingBoxHelp
    {
        /// <summary>
        /// 获取与图元包围盒相交的图元：包围盒取图元在视图中的包围盒（视图中没有时取模型包围盒），
        /// 给定min、max时以其为角点；给定视图时只查该视图显示的图元
        /// </summary>
        /// <param name="element">图元</param>
        /// <param name="doc">文档</param>
        /// <param name="category">类别，INVALID为全部</param>
        /// <param name="excludeSelf">是否排除图元本身</param>
        /// <param name="min">包围盒最小点</param>
        /// <param name="max">包围盒最大点</param>
        /// <param name="view">视图</param>
        /// <returns>相交的图元，无包围盒时为空</returns>
        public static List<Element> GetBoundingBoxIntersects(Element element, Document doc, BuiltInCategory category = BuiltInCategory.INVALID,
            bool excludeSelf = true, XYZ min = null, XYZ max = null, View view = null)
        {
            List<Element> result = new List<Element>();
            if (min == null || max == null)
            {
                BoundingBoxXYZ box = GetBoundingBox(element, view);
                if (box == null)
                {
                    return result;
                }
                min = min ?? box.Min;
                max = max ?? box.Max;
            }

            FilteredElementCollector collector = view == null
                ? new FilteredElementCollector(doc)
                : new FilteredElementCollector(doc, view.Id);
            collector = collector.WherePasses(new BoundingBoxIntersectsFilter(new Outline(min, max)));
            if (category != BuiltInCategory.INVALID)
            {
                collector = collector.OfCategory(category);
            }
            foreach (Element item in collector)
            {
                if (excludeSelf && element != null && item.Id == element.Id)
                {
                    continue;
                }
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// 获取图元包围盒的四条边线（高度为z），无包围盒时为空
        /// </summary>
        /// <typeparam name="T">Curve或Line</typeparam>
        /// <param name="element">图元</param>
        /// <param name="view">视图</param>
        /// <param name="z">线的高度</param>
        /// <returns></returns>
        public static List<T> GetBoundingBoxCurves<T>(Element element, View view, double z) where T : Curve
        {
            List<T> result = new List<T>();
            BoundingBoxXYZ box = GetBoundingBox(element, view);
            if (box == null)
            {
                return result;
            }
            result.AddRange(box.GetBoxBounds(z).Cast<T>());
            return result;
        }

        /// <summary>
        /// 图元在视图中的包围盒，视图中没有时取模型包围盒
        /// </summary>
        private static BoundingBoxXYZ GetBoundingBox(Element element, View view)
        {
            if (element == null)
            {
                return null;
            }
            BoundingBoxXYZ box = element.get_BoundingBox(view);
            if (box == null && view != null)
            {
                box = element.get_BoundingBox(null);
            }
            return box;
        }
    }
}
