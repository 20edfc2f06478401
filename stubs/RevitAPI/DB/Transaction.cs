// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Linq;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A change of a document: started, then committed (kept) or rolled back (the document is as it was at
    /// <see cref="Start"/>). Only one is open in a document at a time; it can be started again after it ended.
    /// Disposing a started transaction rolls it back. At commit the failures posted in it go to the failures
    /// preprocessor of its options; an error left unresolved rolls the transaction back, warnings left stay in the
    /// document (<see cref="Document.GetWarnings"/>) and are reported to the host (printed).
    /// </summary>
    public class Transaction : IDisposable
    {
        /// <summary>How often the failures are handed to the preprocessor again when it asks to commit again.</summary>
        private const int MaxFailurePasses = 100;

        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();
        private ModelSnapshot snapshot;

        public Transaction(Document document, string name)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Name = name;
        }

        internal Document Document { get; }

        /// <summary>True from Start until the end (commit or rollback).</summary>
        internal bool Started { get; set; }

        internal string Name { get; }

        public void Start()
        {
            if (Started)
            {
                throw new InvalidOperationException("The transaction has already started.");
            }
            Document.BeginTransaction(this);
            snapshot = ModelSnapshot.Capture(Document);
            Started = true;
        }

        public void Commit()
        {
            EnsureStarted();
            if (Document.HasOpenSubTransactions)
            {
                throw new InvalidOperationException("A sub-transaction is still open.");
            }
            var failures = Document.PostedFailures;
            IFailuresPreprocessor preprocessor = failureHandlingOptions.FailuresPreprocessor;
            for (int pass = 0; pass < MaxFailurePasses && failures.Count > 0 && preprocessor != null; pass++)
            {
                if (preprocessor.PreprocessFailures(new FailuresAccessor(failures)) != FailureProcessingResult.ProceedWithCommit)
                {
                    break;
                }
            }
            FailureMessageAccessor error = failures.FirstOrDefault(f => f.GetSeverity() == FailureSeverity.Error);
            if (error != null)
            {
                Console.WriteLine("Error: " + error.Description + " (the transaction \"" + Name + "\" is rolled back)");
                RollBack();
                return;
            }
            foreach (FailureMessageAccessor warning in failures)
            {
                Console.WriteLine("Warning: " + warning.Description);
            }
            Document.AddWarnings(failures.Select(f => new FailureMessage(f)).ToList());
            var added = Document.Elements.Select(e => e.Id).Where(id => !snapshot.ElementIds.Contains(id)).ToList();
            Document.EndTransaction(this);
            Started = false;
            snapshot = null;
            Document.Application?.OnDocumentChanged(new DocumentChangedEventArgs(Document, added));
        }

        public void RollBack()
        {
            EnsureStarted();
            snapshot.Restore();
            Document.EndTransaction(this);
            Started = false;
            snapshot = null;
        }

        /// <summary>How failures are handled when the transaction ends.</summary>
        public FailureHandlingOptions GetFailureHandlingOptions()
        {
            return failureHandlingOptions.Clone();
        }

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            failureHandlingOptions = (options ?? throw new ArgumentNullException(nameof(options))).Clone();
        }

        public void Dispose()
        {
            if (Started)
            {
                RollBack();
            }
        }

        private void EnsureStarted()
        {
            if (!Started)
            {
                throw new InvalidOperationException("The transaction has not been started.");
            }
        }
    }
}
