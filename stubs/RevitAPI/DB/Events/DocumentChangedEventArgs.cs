// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Events
{
    /// <summary>What a transaction changed in a document.</summary>
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly List<ElementId> addedElementIds;

        internal DocumentChangedEventArgs(Document document, IEnumerable<ElementId> addedElementIds)
        {
            Document = document;
            this.addedElementIds = new List<ElementId>(addedElementIds);
        }

        internal Document Document { get; }

        /// <summary>The ids of the elements the transaction added.</summary>
        public ICollection<ElementId> GetAddedElementIds()
        {
            return new List<ElementId>(addedElementIds);
        }
    }
}
