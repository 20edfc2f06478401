// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A closed region of a level's plan, bounded by walls and room separation lines; known by a point well inside
    /// it, so what it holds is read from the current model.
    /// </summary>
    public class PlanCircuit : APIObject
    {
        internal PlanCircuit(Level level, XYZ pointInside)
        {
            Level = level;
            PointInside = pointInside;
        }

        /// <summary>The level whose plan the circuit belongs to.</summary>
        internal Level Level { get; }

        /// <summary>A point well inside the region (where a room placed in the circuit stands).</summary>
        internal XYZ PointInside { get; }

        /// <summary>Whether a room already stands in the region.</summary>
        public bool IsRoomLocated
        {
            get { return Level.Document != null && RoomRegions.RoomAt(Level.Document, Level, PointInside.X, PointInside.Y) != null; }
        }
    }
}
