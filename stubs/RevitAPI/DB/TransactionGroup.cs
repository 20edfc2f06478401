// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Transactions run one after another as one change: <see cref="Assimilate"/> keeps them as one,
    /// <see cref="RollBack"/> undoes them all (the document is as it was at <see cref="Start"/>). It starts and
    /// ends with no transaction open. Disposing a started group rolls it back.
    /// </summary>
    public class TransactionGroup : IDisposable
    {
        private ModelSnapshot snapshot;

        public TransactionGroup(Document document, string name)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Name = name;
        }

        internal Document Document { get; }

        /// <summary>True from Start until the end (assimilation or rollback).</summary>
        internal bool Started { get; set; }

        internal string Name { get; }

        public void Start()
        {
            if (Started)
            {
                throw new InvalidOperationException("The transaction group has already started.");
            }
            Document.BeginGroup(this);
            snapshot = ModelSnapshot.Capture(Document);
            Started = true;
        }

        /// <summary>Ends the group and keeps its transactions as one.</summary>
        public void Assimilate()
        {
            EnsureStarted();
            Document.EndGroup(this);
            Started = false;
            snapshot = null;
        }

        /// <summary>Ends the group and undoes its committed transactions.</summary>
        public void RollBack()
        {
            EnsureStarted();
            Document.EndGroup(this);
            snapshot.Restore();
            Started = false;
            snapshot = null;
        }

        /// <summary>Rolls back a started group (and a transaction left open in it).</summary>
        public void Dispose()
        {
            if (Started)
            {
                Document.OpenTransaction?.RollBack();
                RollBack();
            }
        }

        private void EnsureStarted()
        {
            if (!Started)
            {
                throw new InvalidOperationException("The transaction group has not been started.");
            }
        }
    }
}
