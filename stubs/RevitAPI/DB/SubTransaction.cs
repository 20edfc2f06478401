// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A part of an open transaction that can be committed or rolled back on its own (rolling back restores the
    /// document as it was at its start). Disposing a started sub-transaction rolls it back.
    /// </summary>
    public class SubTransaction : IDisposable
    {
        private ModelSnapshot snapshot;

        public SubTransaction(Document document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        internal Document Document { get; }

        /// <summary>True from Start until the end (commit, rollback, or the end of its transaction).</summary>
        internal bool Started { get; set; }

        public void Start()
        {
            if (Started)
            {
                throw new InvalidOperationException("The sub-transaction has already started.");
            }
            Document.BeginSubTransaction(this);
            snapshot = ModelSnapshot.Capture(Document);
            Started = true;
        }

        public void Commit()
        {
            EnsureStarted();
            Document.EndSubTransaction(this);
            Started = false;
            snapshot = null;
        }

        internal void RollBack()
        {
            EnsureStarted();
            Document.EndSubTransaction(this);
            snapshot.Restore();
            Started = false;
            snapshot = null;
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
                throw new InvalidOperationException("The sub-transaction has not been started.");
            }
        }
    }
}
