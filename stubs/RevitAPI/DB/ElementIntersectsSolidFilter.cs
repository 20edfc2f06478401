// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements whose solid geometry meets the solid (or, inverted, does not).</summary>
    public class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid solid;
        private readonly bool inverted;

        public ElementIntersectsSolidFilter(Solid solid)
            : this(solid, false)
        {
        }

        public ElementIntersectsSolidFilter(Solid solid, bool inverted)
        {
            this.solid = solid ?? throw new ArgumentNullException(nameof(solid));
            this.inverted = inverted;
        }

        internal override bool Passes(Element element)
        {
            throw new NotImplementedException("ElementIntersectsSolidFilter");
        }
    }
}
