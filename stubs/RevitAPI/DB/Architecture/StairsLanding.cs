// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A landing of a stair; deleting the stair deletes it.</summary>
    public class StairsLanding : Element
    {
        internal StairsLanding()
        {
        }

        /// <summary>The stair the landing belongs to.</summary>
        internal ElementId StairsId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        internal CurveLoop FootprintBoundary { get => Get<CurveLoop>(); set => Set(value); }

        /// <summary>The elevation of the landing's base above the stair's base, in feet.</summary>
        public double BaseElevation { get => Get<double>(); internal set => Set(value); }

        /// <summary>The outline of the landing in plan, at the stair's base elevation.</summary>
        public CurveLoop GetFootprintBoundary()
        {
            var copy = new CurveLoop();
            foreach (Curve curve in FootprintBoundary)
            {
                copy.Append(curve.Clone());
            }
            return copy;
        }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || StairsId == id;
        }
    }
}
