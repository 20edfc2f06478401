// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The plan topologies of a document: one per level, in the order the levels were added.</summary>
    public class PlanTopologySet : APIObject, IEnumerable
    {
        private readonly List<PlanTopology> topologies = new List<PlanTopology>();

        internal PlanTopologySet(IEnumerable<PlanTopology> topologies)
        {
            this.topologies.AddRange(topologies);
        }

        /// <summary>The topologies of the document's levels.</summary>
        internal static PlanTopologySet Of(Document document)
        {
            return new PlanTopologySet(document.Elements.OfType<Level>().Select(l => new PlanTopology(l)));
        }

        public IEnumerator GetEnumerator() => topologies.GetEnumerator();
    }
}
