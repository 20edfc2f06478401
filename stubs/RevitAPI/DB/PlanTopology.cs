// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The closed regions that the walls and room separation lines of a level enclose.</summary>
    public class PlanTopology : APIObject
    {
        internal PlanTopology(Level level)
        {
            Level = level;
        }

        public Level Level { get; }

        /// <summary>The regions of the level's plan as it is now, one circuit each.</summary>
        public PlanCircuitSet Circuits
        {
            get
            {
                RoomRegions.Plan plan = RoomRegions.PlanOf(Level.Document, Level, SpatialElementBoundaryLocation.Finish, false);
                return new PlanCircuitSet(plan.Regions.Select(r => r.InteriorPoint(Level.Elevation)).Where(p => p != null)
                    .Select(p => new PlanCircuit(Level, p)));
            }
        }
    }
}
