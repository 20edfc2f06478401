// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A placed instance of a family type: a door, a window, a fixture, a fitting. Its facing and hand
    /// orientations turn with it; a door or window in a wall hands along the wall and faces its exterior side
    /// (left of the wall's direction) unless flipped.
    /// </summary>
    public class FamilyInstance : Instance
    {
        internal FamilyInstance()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, string.Empty);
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
        public XYZ FacingOrientation { get; internal set; } = XYZ.BasisY;

        /// <summary>The unit vector of the instance's hand side.</summary>
        public XYZ HandOrientation { get; internal set; } = XYZ.BasisX;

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

        /// <summary>The offset of an unhosted instance above its level (INSTANCE_ELEVATION_PARAM), which moves its point.</summary>
        internal void AddElevationParameter()
        {
            AddParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM,
                e => e.Location is LocationPoint p ? p.Point.Z - LevelElevation(e) : (object)null,
                (e, v) =>
                {
                    if (e.Location is LocationPoint p)
                    {
                        p.Point = new XYZ(p.Point.X, p.Point.Y, LevelElevation(e) + (double)v);
                    }
                });
        }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || HostId == id;
        }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            FacingOrientation = transform.OfVector(FacingOrientation).Normalize();
            HandOrientation = transform.OfVector(HandOrientation).Normalize();
        }

        private static double LevelElevation(Element element)
        {
            return (element.Document?.GetElement(element.LevelId) as Level)?.Elevation ?? 0;
        }
    }
}
