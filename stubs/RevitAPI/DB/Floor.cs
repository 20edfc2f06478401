// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A floor slab: its outline (the sketch it was made from) on its level, its type's thickness below.</summary>
    public class Floor : HostObject
    {
        internal Floor()
        {
            AddTypeParameter();
        }

        /// <summary>The outline the floor was made from, as a closed chain of curves.</summary>
        internal List<Curve> Profile { get; } = new List<Curve>();

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            for (int i = 0; i < Profile.Count; i++)
            {
                Profile[i] = Profile[i].CreateTransformed(transform);
            }
        }

        /// <summary>The outline, and the same lowered by the type's thickness.</summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            double thickness = (Document?.GetElement(TypeId) as FloorType)?.GetCompoundStructure()?.GetWidth() ?? 0;
            List<XYZ> top = Profile.SelectMany(c => c.Tessellate()).ToList();
            return top.Concat(top.Select(p => new XYZ(p.X, p.Y, p.Z - thickness))).ToList();
        }
    }
}
