// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A change of a document: started, then committed (kept) or rolled back (the document is as it was at
    /// <see cref="Start"/>). It can be started again after it ended. Disposing a started transaction rolls it back.
    /// </summary>
    public class Transaction : IDisposable
    {
        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();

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
            throw new NotImplementedException("Transaction.Start");
        }

        public void Commit()
        {
            throw new NotImplementedException("Transaction.Commit");
        }

        public void RollBack()
        {
            throw new NotImplementedException("Transaction.RollBack");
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
    }
}
