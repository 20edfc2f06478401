// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>A document as shown in the host's window.</summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public Selection.Selection Selection { get; } = new Selection.Selection();

        /// <summary>The view shown; setting it makes another view active.</summary>
        public View ActiveView
        {
            get => throw new NotImplementedException("UIDocument.ActiveView");
            set => throw new NotImplementedException("UIDocument.ActiveView");
        }

        public IList<UIView> GetOpenUIViews()
        {
            throw new NotImplementedException("UIDocument.GetOpenUIViews");
        }

        public void ShowElements(ElementId elementId)
        {
            throw new NotImplementedException("UIDocument.ShowElements");
        }

        public void ShowElements(ICollection<ElementId> elementIds)
        {
            throw new NotImplementedException("UIDocument.ShowElements");
        }
    }
}
