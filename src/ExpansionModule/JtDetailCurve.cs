/*
 * Assigns a named line style to a detail curve and returns the same curve. When the Lines category
 * has no subcategory with that name, one is created in the given colour, which defaults to green.
 * The matching GraphicsStyle is then found and its id is written to the curve's line-style
 * parameter, which is looked up by its localised name.
 */
using Autodesk.Revit.DB;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 详图线扩展类
    /// </summary>
    public static class JtDetailCurve
    {
        /// <summary>
        /// 根据颜色与图样名字创建详图线图例
        /// </summary>
        public static Element SetLineColor(this DetailCurve detailCurve, Document Doc, string styleName, Color color = null)
        {
            if (color == null)
            {
                // 绿色
                color = new Color(0, 255, 0);
            }

            var category = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            // 尝试创建子类别，存在则不新建
            if (!category.SubCategories.Contains(styleName))
            {
                // The colour only applies to a newly created subcategory; an existing one keeps
                // its current colour.
                var subCategory = Doc.Settings.Categories.NewSubcategory(category, styleName);
                subCategory.LineColor = color;
            }

            // 查找对应名字的样式
            var green = (new FilteredElementCollector(Doc).OfClass(typeof(GraphicsStyle))
                    .First(m => m as GraphicsStyle != null && (m as GraphicsStyle).GraphicsStyleCategory.Name == styleName)
                as GraphicsStyle);

            // 设置线样式
            var lineStyle = detailCurve.LookupParameter("线样式");
            // The earlier First throws InvalidOperationException when no GraphicsStyle category
            // has styleName. If the curve has no such parameter, nothing is set but the curve is
            // still returned.
            if (lineStyle != null)
            {
                lineStyle.Set(green.Id);
            }
            return detailCurve;
        }
    }
}
