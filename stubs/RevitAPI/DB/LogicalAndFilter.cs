// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements that pass both filters.</summary>
    public class LogicalAndFilter : ElementFilter
    {
        private readonly ElementFilter filter1;
        private readonly ElementFilter filter2;

        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2)
        {
            this.filter1 = filter1 ?? throw new ArgumentNullException(nameof(filter1));
            this.filter2 = filter2 ?? throw new ArgumentNullException(nameof(filter2));
        }

        internal override bool Passes(Element element)
        {
            return filter1.Passes(element) && filter2.Passes(element);
        }
    }
}
