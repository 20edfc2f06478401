// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How a transaction handles the failures (warnings, errors) raised when it ends.</summary>
    public class FailureHandlingOptions
    {
        internal FailureHandlingOptions()
        {
        }

        /// <summary>True (the default) when failures are dropped after a rollback.</summary>
        internal bool ClearAfterRollback { get; private set; } = true;

        /// <summary>Called with the failures before the host handles them; null when none.</summary>
        internal IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            ClearAfterRollback = clearAfterRollback;
            return this;
        }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }

        internal FailureHandlingOptions Clone()
        {
            return new FailureHandlingOptions
            {
                ClearAfterRollback = ClearAfterRollback,
                FailuresPreprocessor = FailuresPreprocessor,
            };
        }
    }
}
