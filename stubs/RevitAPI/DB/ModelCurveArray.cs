// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A list of model curves (room boundary lines, ...).</summary>
    public class ModelCurveArray : APIObject, IEnumerable
    {
        private readonly List<ModelCurve> curves;

        internal ModelCurveArray(IEnumerable<ModelCurve> curves)
        {
            this.curves = new List<ModelCurve>(curves);
        }

        public IEnumerator GetEnumerator() => curves.GetEnumerator();
    }
}
