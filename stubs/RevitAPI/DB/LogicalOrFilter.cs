// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements that pass any of the filters.</summary>
    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> filters;

        public LogicalOrFilter(IList<ElementFilter> filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException(nameof(filters));
            }
            this.filters = new List<ElementFilter>(filters);
        }

        internal override bool Passes(Element element)
        {
            return filters.Exists(f => f.Passes(element));
        }
    }
}
