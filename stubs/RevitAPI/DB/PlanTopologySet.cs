// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The plan topologies of a document.</summary>
    public class PlanTopologySet : APIObject, IEnumerable
    {
        private readonly List<PlanTopology> topologies = new List<PlanTopology>();

        internal PlanTopologySet(IEnumerable<PlanTopology> topologies)
        {
            this.topologies.AddRange(topologies);
        }

        public IEnumerator GetEnumerator() => topologies.GetEnumerator();
    }
}
