// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A region of a view filled with a pattern, bounded by closed loops.</summary>
    public class FilledRegion : Element
    {
        internal FilledRegion()
        {
        }

        /// <summary>The boundary loops, as set when the region is made.</summary>
        internal List<CurveLoop> Boundaries { get; } = new List<CurveLoop>();

        /// <summary>A new filled region of the type in the view, bounded by the loops.</summary>
        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            throw new NotImplementedException("FilledRegion.Create");
        }

        /// <summary>The boundary loops of the region.</summary>
        public IList<CurveLoop> GetBoundaries()
        {
            return new List<CurveLoop>(Boundaries);
        }
    }
}
