// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A failure raised in a transaction: its kind, severity and the elements it is about.</summary>
    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId failureDefinitionId;
        private readonly FailureSeverity severity;

        internal FailureMessageAccessor(FailureDefinitionId failureDefinitionId, FailureSeverity severity)
        {
            this.failureDefinitionId = failureDefinitionId;
            this.severity = severity;
        }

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
