// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Passes the elements whose solids share a volume with the solid (or, inverted, do not); faces that only touch
    /// do not meet. Elements without solid geometry pass neither way.
    /// </summary>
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
            List<Solid> solids = Solid.Of(element);
            return solids.Count > 0 && solids.Any(solid.Meets) != inverted;
        }
    }
}
