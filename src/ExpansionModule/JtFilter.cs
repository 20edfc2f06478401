/*
 * Helpers for finding Revit elements by class, by category or by both, either across the whole
 * document or only within one view, plus a lookup that turns a FilterType value into an
 * ISelectionFilter for picking. Each query method builds its own FilteredElementCollector, narrows
 * it with Revit filters and copies the result into a new list. The methods share no state and can
 * be called in any order.
 */
using Autodesk.Revit.Exceptions;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 过滤
    /// 过滤器
    /// </summary>
    public static class JtFilter
    {
        /// <summary>
        /// 统一根据视图/类型/类别 获取指定类型
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="category">类别(可设置为全部)</param>
        /// <param name="viewId">视图ID(null为整个文档)</param>
        /// <returns></returns>
        public static List<T> GetElementsByClassAndCategory<T>(this Document doc, BuiltInCategory category = (BuiltInCategory)(-1), ElementId viewId = null)
        {
            // A null viewId searches the whole document; a view id limits the collector to
            // elements visible in that view.
            FilteredElementCollector collector = viewId != null ? new FilteredElementCollector(doc, viewId) : new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(T));
            // The default value -1 means "no category", so the category step is skipped and only
            // the class filter applies; any other value narrows the result to that class and that
            // category together.
            if (category != (BuiltInCategory)(-1))
            {
                collector = collector.OfCategory(category);
            }
            // The cast depends on OfClass(typeof(T)) having already kept only elements of type T.
            var result = collector.Cast<T>().ToList();
            return result;
        }
        /// <summary>
        /// 统一根据视图/类型/类别 获取指定类型ID集合
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="category">类别(可设置为全部)</param>
        /// <param name="viewId">视图ID(null为整个文档)</param>
        /// <returns></returns>
        public static List<ElementId> GetElementIdsByClassAndCategory<T>(Document doc, BuiltInCategory category = (BuiltInCategory)(-1), ElementId viewId = null)
        {
            // This works the same way as GetElementsByClassAndCategory but is not an extension
            // method, so it is called as JtFilter.GetElementIdsByClassAndCategory<T>(doc, ...).
            var collector = viewId != null ? new FilteredElementCollector(doc, viewId) : new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(T));
            if (category != (BuiltInCategory)(-1))
            {
                collector = collector.OfCategory(category);
            }
            // Only the ids are collected, so the elements themselves are never built into a list.
            var result = collector.ToElementIds().ToList();
            return result;
        }
        /// <summary>
        /// 根据多图元类别筛选
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="categories">图元类别集合</param>
        /// <param name="viewId">筛选范围(null为整个文档)</param>
        /// <returns></returns>
        public static List<Element> GetFilter(Document Doc, BuiltInCategory[] categories, ElementId viewId = null)
        {
            List<Element> elems;
            var filters = new List<ElementFilter>();
            // Each category becomes its own filter. For example, walls and doors give two filters,
            // and the OR below keeps an element if it belongs to either category.
            foreach (var category in categories)
            {
                var filter = new ElementCategoryFilter(category);
                filters.Add(filter);
            }
            var leftFilter = new LogicalOrFilter(filters);
            // The view-scope rule is the same as in the generic methods: null means the whole
            // document.
            elems = (viewId is null ? new FilteredElementCollector(Doc) : new FilteredElementCollector(Doc, viewId)).
                WherePasses(leftFilter).
                ToElements().ToList();
            return elems;
        }
        /// <summary>
        /// 根据多图元类型筛选
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="elementTypes">图元类型集合</param>
        /// <param name="viewId">筛选范围(null为整个文档)</param>
        /// <returns></returns>
        public static List<Element> GetFilter(Document Doc, Type[] elementTypes, ElementId viewId = null)
        {
            List<Element> elems;
            var filters = new List<ElementFilter>();
            // Each type becomes an ElementClassFilter, and the OR filter keeps an element that
            // matches any one of the listed classes.
            foreach (var etype in elementTypes)
            {
                var filter = new ElementClassFilter(etype);
                filters.Add(filter);
            }
            var leftFilter = new LogicalOrFilter(filters);
            // ToElements returns the matched elements in Revit's collector order, which is then
            // copied into a List.
            elems = (viewId is null ? new FilteredElementCollector(Doc) : new FilteredElementCollector(Doc, viewId)).
                WherePasses(leftFilter).
                ToElements().ToList();
            return elems;
        }
        /// <summary>
        /// 获取筛选器
        /// </summary>
        /// <param name="filterEnum"></param>
        /// <returns></returns>
        public static ISelectionFilter GetSelectFilter(this FilterType filterEnum)
        {
            // res stays null for FilterType.None and for any value without a matching case, so
            // callers must check for null before passing the result to a pick method.
            ISelectionFilter res = null;
            switch (filterEnum)
            {
                case FilterType.None: break;
                case FilterType.WallFilter:
                    res = new WallSelectionFilter();
                    break;
                case FilterType.DoorFilter:
                    res = new DoorSelectionFilter();
                    break;
                case FilterType.WindowsFilter:
                    res = new WindowsSelectionFilter();
                    break;
                // The combined door-and-window filter is a separate class, not built from the door
                // filter and the window filter.
                case FilterType.DoorWindowsFilter:
                    res = new DoorWindowsSelectionFilter();
                    break;
                case FilterType.FloorFilter:
                    res = new FloorSelectionFilter();
                    break;
                case FilterType.RoomFilter:
                    res = new RoomSelectionFilter();
                    break;
                case FilterType.FamilyInstanceFilter:
                    res = new FamilyInstanceSelectionFilter();
                    break;
                case FilterType.DetailCurveFilter:
                    res = new DetailCurveSelectionFilter();
                    break;
                case FilterType.SectionFilter:
                    res = new SectionSelectionFilter();
                    break;
                case FilterType.ReferencePlaneFilter:
                    res = new ReferencePlaneSelectionFilter();
                    break;
                case FilterType.ImportInstanceFilter:
                    res = new ImportInstanceSelectionFilter();
                    break;
                // Unlike the other cases, this enum member's name ends in SelectionFilter, and it
                // maps to LevelSelectionFilter.
                case FilterType.LevelSelectionFilter:
                    res = new LevelSelectionFilter();
                    break;
            }
            return res;
        }
    }
}
