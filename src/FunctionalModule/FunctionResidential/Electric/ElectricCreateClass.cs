/*
 * Draws a set of lines or curves as colored detail curves in the active view so they can be
 * inspected, then by default removes them. Each overload commits the new curves and shows a modal
 * dialog titled with the given name that lists their element ids. When flag is true it then
 * deletes them in a second commit of the same transaction after the dialog closes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    /// <summary>
    /// 创建对象
    /// </summary>
    public static class ElectricCreateClass
    {
        /// <summary>
        /// 创建详图线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="lines"></param>
        /// <param name="name"></param>
        /// <param name="flag"></param>
        public static void CreateDetailCurve(this Document doc, List<Line> lines, string name, Color color, bool flag = true)
        {
            // One Transaction object serves both the creation and the optional deletion, started
            // and committed twice in sequence.
            using (var tran = new Transaction(doc, "Create DetailCurve"))
            {
                try
                {
                    tran.Start();
                    var idStr = new System.Text.StringBuilder();
                    var ids = new List<ElementId>();
                    foreach (var line in lines)
                    {
                        // Each curve is created in doc.ActiveView, so that view must accept detail
                        // curves; the result of SetLineColor is cast to DetailCurve and its Id is
                        // kept for the dialog text and the later delete.
                        var detailCurve = doc.Create.NewDetailCurve(doc.ActiveView, line).SetLineColor(doc, name, color) as DetailCurve;
                        idStr.Append(detailCurve.Id?.ToString() + ";");
                        ids.Add(detailCurve.Id);
                    }
                    tran.Commit();
                    // The dialog is shown after the first commit, so the curves stay visible while
                    // it is open; with flag false they remain in the model.
                    TaskDialog.Show(name, idStr.ToString());
                    if (flag)
                    {
                        tran.Start();
                        doc.Delete(ids);
                        doc.Regenerate();
                        tran.Commit();
                    }
                }
                catch (Exception e)
                {
                    // A failure is only reported through ShowExceptionMessage and is not rethrown
                    // to the caller.
                    e.ShowExceptionMessage();
                }
            }
        }

        /// <summary>
        /// 创建详图线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curves"></param>
        /// <param name="name"></param>
        /// <param name="flag"></param>
        public static void CreateDetailCurve(this Document doc, List<Curve> curves, string name, Color color, bool flag = true)
        {
            // Same flow as the Line overload, taking any curve type.
            using (var tran = new Transaction(doc, "Create DetailCurve"))
            {
                try
                {
                    tran.Start();
                    var idStr = new System.Text.StringBuilder();
                    var ids = new List<ElementId>();
                    foreach (var curve in curves)
                    {
                        var detailCurve = doc.Create.NewDetailCurve(doc.ActiveView, curve).SetLineColor(doc, name, color) as DetailCurve;
                        idStr.Append(detailCurve.Id?.ToString() + ";");
                        ids.Add(detailCurve.Id);
                    }
                    tran.Commit();
                    TaskDialog.Show(name, idStr.ToString());
                    if (flag)
                    {
                        tran.Start();
                        doc.Delete(ids);
                        doc.Regenerate();
                        tran.Commit();
                    }
                }
                catch (Exception e)
                {
                    e.ShowExceptionMessage();
                }
            }
        }
    }
}
