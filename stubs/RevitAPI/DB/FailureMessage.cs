// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A warning left in a document by a committed transaction (<see cref="Document.GetWarnings"/>).</summary>
    public class FailureMessage
    {
        private readonly FailureMessageAccessor failure;

        internal FailureMessage(FailureMessageAccessor failure)
        {
            this.failure = failure;
        }

        public FailureDefinitionId GetFailureDefinitionId() => failure.GetFailureDefinitionId();

        public FailureSeverity GetSeverity() => failure.GetSeverity();

        public string GetDescriptionText() => failure.Description;

        public ICollection<ElementId> GetFailingElements() => new List<ElementId>(failure.FailingElementIds);
    }
}
