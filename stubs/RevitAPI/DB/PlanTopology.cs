// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The closed regions that the walls and room separation lines of a level enclose.</summary>
    public class PlanTopology : APIObject
    {
        public Level Level { get; internal set; }

        public PlanCircuitSet Circuits
        {
            get { throw new NotImplementedException("PlanTopology.Circuits"); }
        }
    }
}
