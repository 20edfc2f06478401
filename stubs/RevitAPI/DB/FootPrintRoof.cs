// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A roof made from a footprint sketch: one or more closed loops of model curves (the outline and any holes),
    /// lying flat on its level, as thick as its type's layers.
    /// </summary>
    public class FootPrintRoof : RoofBase
    {
        internal FootPrintRoof()
        {
        }

        /// <summary>The loops of the footprint sketch, as set when the roof is made.</summary>
        internal List<List<Curve>> Footprint { get; } = new List<List<Curve>>();

        /// <summary>The loops of the footprint sketch as model curves (of the sketch, not elements of the document).</summary>
        public ModelCurveArrArray GetProfiles()
        {
            var profiles = new ModelCurveArrArray();
            foreach (List<Curve> loop in Footprint)
            {
                profiles.Append(new ModelCurveArray(loop.Select(c => new ModelCurve { Location = new LocationCurve(c.Clone()) })));
            }
            return profiles;
        }

        /// <summary>The roof's solid: the footprint extruded up from the level by the thickness (none when 0 thick).</summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var objects = new List<GeometryObject>();
            Solid solid = GeometryCreationUtilities.ExtrudeUp(Footprint, BaseElevation, Thickness);
            if (solid != null)
            {
                objects.Add(solid);
            }
            return new GeometryElement(objects);
        }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            foreach (List<Curve> loop in Footprint)
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    loop[i] = loop[i].CreateTransformed(transform);
                }
            }
        }

        /// <summary>The footprint at the roof's base and top.</summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            List<XYZ> plan = Footprint.SelectMany(l => l).SelectMany(c => c.Tessellate()).ToList();
            return plan.Select(p => new XYZ(p.X, p.Y, BaseElevation))
                .Concat(plan.Select(p => new XYZ(p.X, p.Y, BaseElevation + Thickness))).ToList();
        }
    }
}
