// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Transactions run one after another as one change: <see cref="Assimilate"/> keeps them as one,
    /// <see cref="RollBack"/> undoes them all. Disposing a started group rolls it back.
    /// </summary>
    public class TransactionGroup : IDisposable
    {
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
            throw new NotImplementedException("TransactionGroup.Start");
        }

        /// <summary>Ends the group and keeps its transactions as one.</summary>
        public void Assimilate()
        {
            throw new NotImplementedException("TransactionGroup.Assimilate");
        }

        /// <summary>Ends the group and undoes its committed transactions.</summary>
        public void RollBack()
        {
            throw new NotImplementedException("TransactionGroup.RollBack");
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
