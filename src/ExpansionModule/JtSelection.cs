/*
 * Extension helpers put Revit elements into the UI selection, optionally bring them into view, and
 * read, set or clear the selection through reflection. The public methods turn each item into its
 * ElementId and hand the list to Selection.SetElementIds, then optionally to ShowElements. The
 * reflection helpers look up either the GetElementIds/SetElementIds methods or an Elements
 * collection property on the Selection at run time and use whichever exists. SetSelection2 calls
 * ClearSelection2 before writing, so the selection is emptied before new items are added.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 选择模块
    /// </summary>
    public static class JtSelection
    {
        #region 选中，显示

        /// <summary>
        /// 选择构件共有方法,支持泛型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements"></param>
        /// <param name="UIDoc"></param>
        public static bool SelectionElements<T>(this List<T> elements, UIDocument UIDoc, bool IsShow = false)
        {

            List<ElementId> elems = new List<ElementId>();
            // Each item is cast with as Element, so T must be Element or a subclass; anything else
            // becomes null and reading Id throws.
            elems = elements.Select(x => (x as Element).Id).ToList();
            // SetElementIds replaces the whole current selection with these ids; it does not add
            // to it.
            UIDoc.Selection.SetElementIds(elems);
            if (IsShow)
            {
                UIDoc.ShowElements(elems);
            }
            // The result is always true; callers learn nothing from it.
            return true;
        }
        public static bool SelectionElements<T>(this T element, UIDocument UIDoc, bool IsShow = false)
        {
            List<ElementId> elems = new List<ElementId>();

            // Single-element overload: it wraps the one Id in a list so the same selection and
            // show calls apply.
            elems.Add((element as Element).Id);

            UIDoc.Selection.SetElementIds(elems);
            if (IsShow)
            {
                UIDoc.ShowElements(elems);
            }
            return true;

        }

        /// <summary>
        /// Returns false only when no matching elements are found in the view; when an exception is
        /// caught, its text goes to cathMessage and the method still returns true, so callers must
        /// also check the message.
        /// </summary>
        public static bool SetPositioningElement(UIDocument UIDoc, Type[] types, ViewPlan viewPlan, out StringBuilder cathMessage)
        {
            cathMessage = new StringBuilder();
            try
            {
                // Elements of the given types are collected by JtFilter.GetFilter for the plan
                // view's Id, then reduced to their ids for ShowElements.
                List<Element> pipes = JtFilter.GetFilter(UIDoc.Document, types, viewPlan.Id);
                List<ElementId> ids = pipes.Select(x => x.Id).ToList();
                if (ids.Count == 0)
                {
                    JtString.AddLine(cathMessage, "请检查当前视图是否为活动视图,请刷新。");
                    return false;
                }
                UIDoc.ShowElements(ids);
            }
            catch (Exception ex)
            {
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
            }
            return true;
        }
        #endregion

        #region 反射 Selection 当前选中 版本差异扩展方法

        /// <summary>
        /// 获取选中集,兼容所有版本
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        static List<Element> GetSelection2(this Selection sel, Document doc)
        {
            List<Element> ele = new List<Element>();
            sel.GetElementIds();
            Type t = sel.GetType();
            // The method form is preferred; the Elements property is read only when no
            // GetElementIds method is found.
            if (t.GetMethod("GetElementIds") != null)
            {
                MethodInfo mi = t.GetMethod("GetElementIds");

                // Each returned id is resolved back to an Element through doc.GetElement.
                ele = (mi.Invoke(sel, null) as ICollection<ElementId>).Select(a => doc.GetElement(a)).ToList();
            }
            else
            {
                ele = (t.GetProperty("Elements").GetValue(sel, null) as System.Collections.IEnumerable).Cast<Element>().ToList();
            }
            return ele;
        }

        /// <summary>
        /// 设置选中,兼容所有版本
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="doc"></param>
        /// <param name="elementos"></param>
        static void SetSelection2(this Selection sel, Document doc, ICollection<ElementId> elementos)
        {
            sel.ClearSelection2();
            object[] o = { elementos };
            // Argument types for the method lookup come from the runtime type of the collection
            // passed in.
            var t = o.Select(a => a.GetType()).ToArray();
            var mi = sel.GetType().GetMethod("SetElementIds", t);
            if (mi != null)
                mi.Invoke(sel, o);
            else
            {
                var ss = sel.GetType().GetProperty("Elements");
                object coll = ss.GetValue(sel, null);
                // With an empty input the collection is cleared explicitly and the loop below adds
                // nothing.
                if (elementos.Count == 0)
                {
                    mi = coll.GetType().GetMethod("Clear");
                    mi.Invoke(coll, null);
                }
                foreach (ElementId elem in elementos)
                {
                    Element ele = doc.GetElement(elem);
                    o = new object[] { ele };
                    t = o.Select(a => a.GetType()).ToArray();
                    // The Add method is looked up again for each element, using that element's
                    // runtime type.
                    mi = coll.GetType().GetMethod("Add", t);
                    mi.Invoke(coll, o);
                }
            }
        }

        /// <summary>
        /// 清空选中,兼容所有版本
        /// </summary>
        /// <param name="sel"></param>
        private static void ClearSelection2(this Selection sel)
        {
            // This checks the Elements property first, the reverse of SetSelection2's order.
            if (sel.GetType().GetProperty("Elements") != null)
            {
                PropertyInfo pInfo = sel.GetType().GetProperty("Elements");
                object coll = pInfo.GetValue(sel, null);
                MethodInfo mi = coll.GetType().GetMethod("Clear");
                mi.Invoke(coll, null);
            }
            else
            {
                // When no Elements property exists, the selection is cleared by passing an empty
                // list to SetElementIds.
                ICollection<ElementId> empty = new List<ElementId>();
                MethodInfo mi = sel.GetType().GetMethod("SetElementIds", new[] { empty.GetType() });
                mi.Invoke(sel, new object[] { empty });
            }
        }
        #endregion
    }
}
