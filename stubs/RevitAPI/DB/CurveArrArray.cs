// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A list of curve arrays (for instance the loops of a profile).</summary>
    public class CurveArrArray : APIObject, IEnumerable<CurveArray>
    {
        private readonly List<CurveArray> items = new List<CurveArray>();

        public int Size => items.Count;

        public CurveArray get_Item(int index) => items[index];

        public void Append(CurveArray curveArray) => items.Add(curveArray);

        public IEnumerator<CurveArray> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
