/*
 * Holds a group of curves with an id and an area, plus a list of child RectangleCurves, so groups
 * can nest.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle.Enity
{
    public class RectangleCurves
    {
        /// <summary>
        /// Starts as an empty list for the constructor that takes no list; the other two
        /// constructors assign the caller's list itself.
        /// </summary>
        public List<RectangleCurves> curvesList = new List<RectangleCurves>();
        public RectangleCurves(int id, List<Curve> curves)
        {
            this.id = id;
            this.curves = curves;
        }

        /// <summary>
        /// This constructor leaves id at 0.
        /// </summary>
        public RectangleCurves(List<Curve> curves, List<RectangleCurves> curvesList)
        {
            this.curves = curves;
            this.curvesList = curvesList;
        }

        public RectangleCurves(int id, List<Curve> curves, List<RectangleCurves> curvesList)
        {
            this.id = id;
            this.curves = curves;
            this.curvesList = curvesList;
        }

        public int id { get; set; }
        public List<Curve> curves { get; set; }
        /// <summary>
        /// No constructor sets area; it stays 0 until assigned.
        /// </summary>
        public double area { get; set; }
    }
}
