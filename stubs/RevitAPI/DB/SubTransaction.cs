// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A part of an open transaction that can be committed or rolled back on its own.</summary>
    public class SubTransaction : IDisposable
    {
        public SubTransaction(Document document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        internal Document Document { get; }

        /// <summary>True from Start until the end (commit or rollback).</summary>
        internal bool Started { get; set; }

        public void Start()
        {
            throw new NotImplementedException("SubTransaction.Start");
        }

        public void Commit()
        {
            throw new NotImplementedException("SubTransaction.Commit");
        }

        internal void RollBack()
        {
            throw new NotImplementedException("SubTransaction.RollBack");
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
