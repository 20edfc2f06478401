// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A stair made of runs and landings.</summary>
    public class Stairs : Element
    {
        internal Stairs()
        {
        }

        internal List<ElementId> RunIds { get; } = new List<ElementId>();

        internal List<ElementId> LandingIds { get; } = new List<ElementId>();

        /// <summary>The elevation of the stair's base in feet (its level's elevation and its base offset).</summary>
        public double BaseElevation { get => Get<double>(); internal set => Set(value); }

        public ICollection<ElementId> GetStairsRuns()
        {
            return new List<ElementId>(RunIds);
        }

        public ICollection<ElementId> GetStairsLandings()
        {
            return new List<ElementId>(LandingIds);
        }
    }
}
