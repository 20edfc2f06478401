// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The failures of a transaction as it ends, given to a failures preprocessor.</summary>
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> failures;

        /// <summary>An accessor over the transaction's list of failures: deleting or resolving one takes it from the list.</summary>
        internal FailuresAccessor(List<FailureMessageAccessor> failures)
        {
            this.failures = failures;
        }

        public IList<FailureMessageAccessor> GetFailureMessages()
        {
            return new List<FailureMessageAccessor>(failures);
        }

        public IList<FailureMessageAccessor> GetFailureMessages(FailureSeverity severity)
        {
            return failures.Where(f => f.GetSeverity() == severity).ToList();
        }

        /// <summary>Drops a warning.</summary>
        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure == null)
            {
                throw new ArgumentNullException(nameof(failure));
            }
            if (failure.GetSeverity() != FailureSeverity.Warning)
            {
                throw new ArgumentException("Only a warning can be deleted.", nameof(failure));
            }
            failures.Remove(failure);
        }

        /// <summary>Applies the failure's default resolution (for instance, deletes the failing element).</summary>
        public void ResolveFailure(FailureMessageAccessor failure)
        {
            if (failure == null)
            {
                throw new ArgumentNullException(nameof(failure));
            }
            if (failures.Remove(failure))
            {
                failure.Resolution?.Invoke();
            }
        }

        public void ResolveFailures(IList<FailureMessageAccessor> failures)
        {
            foreach (FailureMessageAccessor failure in failures.ToList())
            {
                ResolveFailure(failure);
            }
        }
    }
}
