// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A run of a stair; deleting the stair deletes it.</summary>
    public class StairsRun : Element
    {
        internal StairsRun()
        {
        }

        /// <summary>The stair the run belongs to.</summary>
        internal ElementId StairsId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        /// <summary>The walking path of the run, at the stair's base elevation.</summary>
        internal CurveLoop StairsPath { get => Get<CurveLoop>(); set => Set(value); }

        /// <summary>The walking path of the run (its line or lines, in walking order) at the stair's base elevation.</summary>
        public CurveLoop GetStairsPath()
        {
            var copy = new CurveLoop();
            foreach (Curve curve in StairsPath)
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
