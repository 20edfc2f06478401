// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    /// <summary>A placed instance of a family type: a door, a window, a fixture, a fitting.</summary>
    public class FamilyInstance : Instance
    {
        internal FamilyInstance()
        {
        }

        /// <summary>The family type of the instance.</summary>
        public FamilySymbol Symbol
        {
            get { return Document?.GetElement(TypeId) as FamilySymbol; }
        }

        /// <summary>The element that hosts the instance (the wall of a door or window); null when unhosted.</summary>
        public Element Host
        {
            get { return Document?.GetElement(HostId); }
        }

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The unit vector the instance faces (for a door, its outward side).</summary>
        public XYZ FacingOrientation { get; internal set; }

        /// <summary>The unit vector of the instance's hand side.</summary>
        public XYZ HandOrientation { get; internal set; }

        /// <summary>The room the door or window leads out of (behind its facing side); null when none.</summary>
        public Room FromRoom
        {
            get { throw new NotImplementedException("FamilyInstance.FromRoom"); }
        }

        /// <summary>The room the door or window leads into (on its facing side); null when none.</summary>
        public Room ToRoom
        {
            get { throw new NotImplementedException("FamilyInstance.ToRoom"); }
        }

        /// <summary>The room the instance stands in; null when none.</summary>
        public Room Room
        {
            get { throw new NotImplementedException("FamilyInstance.Room"); }
        }

        /// <summary>The MEP side of the instance (its connectors); null when the family has none.</summary>
        public MEPModel MEPModel { get; internal set; }
    }
}
