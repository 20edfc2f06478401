// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The closed regions of a plan topology.</summary>
    public class PlanCircuitSet : APIObject, IEnumerable
    {
        private readonly List<PlanCircuit> circuits;

        internal PlanCircuitSet(IEnumerable<PlanCircuit> circuits)
        {
            this.circuits = new List<PlanCircuit>(circuits);
        }

        public IEnumerator GetEnumerator()
        {
            return circuits.GetEnumerator();
        }
    }
}
