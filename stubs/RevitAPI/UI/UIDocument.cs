// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>A document as shown in the host's window: its active view, the views open, the selection.</summary>
    public class UIDocument
    {
        private readonly List<ElementId> openViewIds = new List<ElementId>();

        /// <summary>Where the host shows each open view: its window on the screen and the model corners it shows.</summary>
        internal Dictionary<ElementId, KeyValuePair<Rectangle, XYZ[]>> Windows { get; } = new Dictionary<ElementId, KeyValuePair<Rectangle, XYZ[]>>();

        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(this);
            if (document?.ActiveView != null)
            {
                openViewIds.Add(document.ActiveView.Id);
            }
        }

        public Document Document { get; }

        /// <summary>The picks and the selection; the host queues the user's picks on it.</summary>
        public Selection.Selection Selection { get; }

        /// <summary>The view shown; setting it (with no transaction open) makes another view active and opens it.</summary>
        public View ActiveView
        {
            get => Document.ActiveView;
            set
            {
                if (value == null || value.IsTemplate)
                {
                    throw new ArgumentException("Only a view of the document that is not a template can be active.", nameof(value));
                }
                if (Document.IsModifiable)
                {
                    throw new InvalidOperationException("The active view cannot change while a transaction is open.");
                }
                Document.SetActiveView(value);
                if (!openViewIds.Contains(value.Id))
                {
                    openViewIds.Add(value.Id);
                }
            }
        }

        /// <summary>The windows of the views open (the active one and those made active before).</summary>
        public IList<UIView> GetOpenUIViews()
        {
            openViewIds.RemoveAll(id => !(Document.Lookup(id) is View));
            return openViewIds.Select(id => new UIView(this, id)).ToList();
        }

        /// <summary>Zooms to the element (the stand-in has no window: it checks the element exists).</summary>
        public void ShowElements(ElementId elementId)
        {
            ShowElements(new List<ElementId> { elementId });
        }

        /// <summary>Zooms to the elements (the stand-in has no window: it checks they exist).</summary>
        public void ShowElements(ICollection<ElementId> elementIds)
        {
            if (elementIds == null || elementIds.Count == 0 || elementIds.Any(id => Document.Lookup(id) == null))
            {
                throw new ArgumentException("The elements to show must be elements of the document.", nameof(elementIds));
            }
        }

        /// <summary>The host's part: places the window of the view on the screen (pixels) showing the model from lowerLeft to upperRight.</summary>
        internal void PlaceWindow(ElementId viewId, int left, int top, int right, int bottom, XYZ lowerLeft, XYZ upperRight)
        {
            if (!openViewIds.Contains(viewId))
            {
                openViewIds.Add(viewId);
            }
            Windows[viewId] = new KeyValuePair<Rectangle, XYZ[]>(new Rectangle(left, top, right, bottom), new[] { lowerLeft, upperRight });
        }

        /// <summary>Closes the window of the view (the last one cannot be closed).</summary>
        internal bool CloseView(ElementId viewId)
        {
            if (openViewIds.Count <= 1 || !openViewIds.Remove(viewId))
            {
                return false;
            }
            if (Document.ActiveView?.Id == viewId)
            {
                Document.SetActiveView((View)Document.Lookup(openViewIds[0]));
            }
            return true;
        }
    }
}
