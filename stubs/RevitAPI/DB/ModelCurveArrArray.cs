// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A list of model curve lists (the loops of a sketch).</summary>
    public class ModelCurveArrArray : APIObject, IEnumerable
    {
        private readonly List<ModelCurveArray> loops = new List<ModelCurveArray>();

        internal ModelCurveArrArray()
        {
        }

        internal void Append(ModelCurveArray loop)
        {
            loops.Add(loop);
        }

        public IEnumerator GetEnumerator()
        {
            return loops.GetEnumerator();
        }
    }
}
