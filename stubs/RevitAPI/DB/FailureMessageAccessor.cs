// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A failure raised in a transaction: its kind, severity and the elements it is about.</summary>
    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId failureDefinitionId;
        private readonly FailureSeverity severity;

        internal FailureMessageAccessor(FailureDefinitionId failureDefinitionId, FailureSeverity severity,
            ICollection<ElementId> failingElementIds, string description, Action resolution)
        {
            this.failureDefinitionId = failureDefinitionId;
            this.severity = severity;
            FailingElementIds = new List<ElementId>(failingElementIds ?? new ElementId[0]);
            Description = description;
            Resolution = resolution;
        }

        internal ICollection<ElementId> FailingElementIds { get; }

        internal string Description { get; }

        /// <summary>What resolving the failure does to the model; null when resolving only clears it.</summary>
        internal Action Resolution { get; }

        public FailureDefinitionId GetFailureDefinitionId()
        {
            return failureDefinitionId;
        }

        public FailureSeverity GetSeverity()
        {
            return severity;
        }
    }
}
