// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The failures of a transaction as it ends, given to a failures preprocessor.</summary>
    public class FailuresAccessor
    {
        internal FailuresAccessor()
        {
        }

        public IList<FailureMessageAccessor> GetFailureMessages()
        {
            throw new NotImplementedException("FailuresAccessor.GetFailureMessages");
        }

        public IList<FailureMessageAccessor> GetFailureMessages(FailureSeverity severity)
        {
            throw new NotImplementedException("FailuresAccessor.GetFailureMessages");
        }

        /// <summary>Drops a warning.</summary>
        public void DeleteWarning(FailureMessageAccessor failure)
        {
            throw new NotImplementedException("FailuresAccessor.DeleteWarning");
        }

        /// <summary>Applies the failure's default resolution (for instance, deletes the failing element).</summary>
        public void ResolveFailure(FailureMessageAccessor failure)
        {
            throw new NotImplementedException("FailuresAccessor.ResolveFailure");
        }

        public void ResolveFailures(IList<FailureMessageAccessor> failures)
        {
            throw new NotImplementedException("FailuresAccessor.ResolveFailures");
        }
    }
}
