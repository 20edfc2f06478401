// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The closed regions that the walls and room separation lines of a level enclose.</summary>
    public class PlanTopology : APIObject
    {
        private readonly Level level;

        internal PlanTopology(Level level)
        {
            this.level = level;
        }

        /// <summary>The level (a new object for it at each call, as Revit gives).</summary>
        public Level Level => Document.Wrap(level);

        /// <summary>The regions of the level's plan as it is now, one circuit each.</summary>
        public PlanCircuitSet Circuits
        {
            get
            {
                RoomRegions.Plan plan = RoomRegions.PlanOf(level.Document, level, SpatialElementBoundaryLocation.Finish, false);
                return new PlanCircuitSet(plan.Regions.Select(r => r.InteriorPoint(level.Elevation)).Where(p => p != null)
                    .Select(p => new PlanCircuit(level, p)));
            }
        }
    }
}
