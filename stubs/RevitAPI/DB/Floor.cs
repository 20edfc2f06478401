// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A floor slab: its outline (the sketch it was made from: an outer loop and any holes) with its top on its
    /// level, its type's thickness below. HOST_AREA_COMPUTED shows the area of its top.
    /// </summary>
    public class Floor : HostObject
    {
        internal Floor()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.HOST_AREA_COMPUTED, e => ((Floor)e).TopArea(), null);
        }

        /// <summary>The outline the floor was made from: closed chains of curves, one after another.</summary>
        internal List<Curve> Profile { get; } = new List<Curve>();

        /// <summary>The thickness of the floor's type (its layers); 0 when the type has none.</summary>
        internal double Thickness => (Document?.Lookup(TypeId) as FloorType)?.GetCompoundStructure()?.GetWidth() ?? 0;

        /// <summary>The elevation of the floor's top: its level's.</summary>
        internal double TopElevation => (Document?.Lookup(LevelId) as Level)?.Elevation ?? 0;

        /// <summary>The floor's solid: the outline extruded down from the top by the thickness (none when 0 thick).</summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var objects = new List<GeometryObject>();
            if (Thickness > 0 && Profile.Count > 0)
            {
                objects.Add(GeometryCreationUtilities.ExtrudeUp(Loops(), TopElevation - Thickness, Thickness));
            }
            return new GeometryElement(objects);
        }

        /// <summary>The outline split into its closed loops.</summary>
        internal List<List<Curve>> Loops()
        {
            var loops = new List<List<Curve>>();
            List<Curve> loop = null;
            foreach (Curve curve in Profile)
            {
                if (loop == null)
                {
                    loop = new List<Curve>();
                    loops.Add(loop);
                }
                loop.Add(curve);
                if (curve.GetEndPoint(1).DistanceTo(loop[0].GetEndPoint(0)) <= Curve.VertexTolerance)
                {
                    loop = null;
                }
            }
            return loops;
        }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            for (int i = 0; i < Profile.Count; i++)
            {
                Profile[i] = Profile[i].CreateTransformed(transform);
            }
        }

        /// <summary>The outline at the top, and the same lowered by the type's thickness.</summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            double top = TopElevation, thickness = Thickness;
            List<XYZ> plan = Profile.SelectMany(c => c.Tessellate()).ToList();
            return plan.Select(p => new XYZ(p.X, p.Y, top)).Concat(plan.Select(p => new XYZ(p.X, p.Y, top - thickness))).ToList();
        }

        /// <summary>The area within the outer loop less the holes.</summary>
        private double TopArea()
        {
            List<double> areas = Loops().Select(l => Math.Abs(CurveLoop.Create(l).SignedArea(XYZ.BasisZ))).ToList();
            return areas.Count == 0 ? 0 : 2 * areas.Max() - areas.Sum();
        }
    }
}
