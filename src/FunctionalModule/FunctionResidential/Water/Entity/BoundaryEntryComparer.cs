using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity
{
    /// <summary>
    /// Keys of the element → boundary-curve tables of WaterGetRoomCurves: every entry stands alone,
    /// as the element objects that GetElement gives for the boundary segments are each their own
    /// object in Revit. A wall that bounds two rooms (or one room twice) gives two entries; the tables
    /// are only walked, never looked up by key.
    /// </summary>
    public class BoundaryEntryComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return false;
        }

        public int GetHashCode(Element obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
