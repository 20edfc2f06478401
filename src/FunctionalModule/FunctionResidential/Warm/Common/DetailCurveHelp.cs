/*
 * Extension helpers that turn a list of geometric curves into detail curves drawn in a view,
 * optionally restyled, and read the geometry back out of a list of detail curves.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class DetailCurveHelp
    {
        /// <summary>
        /// 批量生成详图线
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="document"></param>
        /// <param name="view"></param>
        /// <param name="graphicsStyle"></param>
        /// <returns></returns>
        public static List<DetailCurve> CreateDetailCurves<T>(this List<T> curves, Document document, View view = null, GraphicsStyle graphicsStyle = null) where T : Curve
        {
            List<DetailCurve> detailCurves = new List<DetailCurve>();
            // With no view given, the curves go into the document's active view; like any model
            // change, creating them needs an open transaction.
            if (view == null)
            {
                view = document.ActiveView;
            }
            foreach (var item in curves)
            {
                var curve = item as Curve;
                DetailCurve detailCurve = document.Create.NewDetailCurve(view, curve);
                // Without a style the new curve keeps its default line style; the returned list
                // keeps the input order.
                if (graphicsStyle != null)
                {
                    detailCurve.LineStyle = graphicsStyle;
                }
                detailCurves.Add(detailCurve);
            }
            return detailCurves;
        }
        /// <summary>
        /// 获取详图线曲线List
        /// </summary>
        /// <param name="detailCurves"></param>
        /// <returns></returns>
        public static List<Curve> GetCurves(this List<DetailCurve> detailCurves)
        {
            return detailCurves.ConvertAll(x => x.GetCurve());
        }
    }
}
