using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// 包围盒工具
    /// </summary>
    public static class BoundingBoxHelp
    {
        /// <summary>
        /// 获取与图元包围盒相交的图元
        /// The box is the element's box in the view (its model box when the view gives none);
        /// min and max, when given, replace its corners. With a view only the elements that view
        /// shows are searched. INVALID searches every category.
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
        /// 获取图元包围盒的四条边线
        /// The plan outline of the element's box in the view, as four lines at height z running
        /// counter-clockwise from the min corner. No box gives an empty list.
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
            List<XYZ> points = new List<XYZ>
            {
                new XYZ(box.Min.X, box.Min.Y, z),
                new XYZ(box.Max.X, box.Min.Y, z),
                new XYZ(box.Max.X, box.Max.Y, z),
                new XYZ(box.Min.X, box.Max.Y, z)
            };
            for (int i = 0; i < points.Count; i++)
            {
                result.Add(Line.CreateBound(points[i], points[(i + 1) % points.Count]) as T);
            }
            return result;
        }

        /// <summary>
        /// The element's box in the view, or its model box when the view gives none.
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
