// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>The elements selected in the host's window, and the picks the user makes.</summary>
    public class Selection
    {
        private List<ElementId> ids = new List<ElementId>();

        public ICollection<ElementId> GetElementIds()
        {
            return new List<ElementId>(ids);
        }

        /// <summary>Replaces the selection with the given elements.</summary>
        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            ids = new List<ElementId>(elementIds);
        }

        public Reference PickObject(ObjectType objectType)
        {
            throw new NotImplementedException("Selection.PickObject");
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            throw new NotImplementedException("Selection.PickObject");
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            throw new NotImplementedException("Selection.PickObject");
        }

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter)
        {
            throw new NotImplementedException("Selection.PickObjects");
        }

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            throw new NotImplementedException("Selection.PickObjects");
        }

        /// <summary>A pick that starts with the given references selected; the user adds or removes some.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt,
            IList<Reference> pPreSelected)
        {
            throw new NotImplementedException("Selection.PickObjects");
        }

        public XYZ PickPoint()
        {
            throw new NotImplementedException("Selection.PickPoint");
        }
    }
}
