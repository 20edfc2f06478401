// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>A view window open in the host.</summary>
    public class UIView
    {
        private readonly UIDocument uiDocument;

        internal UIView(UIDocument uiDocument, ElementId viewId)
        {
            this.uiDocument = uiDocument;
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        /// <summary>Closes the window; the last window open cannot be closed.</summary>
        public void Close()
        {
            if (!uiDocument.CloseView(ViewId))
            {
                throw new InvalidOperationException("The last open view cannot be closed.");
            }
        }

        /// <summary>The window's extent on the screen, in pixels, where the host placed it.</summary>
        public Rectangle GetWindowRectangle()
        {
            return Placed().Key;
        }

        /// <summary>The model points at the lower left and upper right corners of the window.</summary>
        public IList<XYZ> GetZoomCorners()
        {
            return Placed().Value.ToList();
        }

        /// <summary>Zooms so that the window shows the boxes of all the view shows (its corners are those of their union).</summary>
        public void ZoomToFit()
        {
            Document document = uiDocument.Document;
            var view = (View)document.Lookup(ViewId);
            List<BoundingBoxXYZ> boxes = document.Elements.Where(view.Shows).Select(e => e.get_BoundingBox(view)).Where(b => b != null).ToList();
            if (boxes.Count == 0 || !uiDocument.Windows.TryGetValue(ViewId, out KeyValuePair<Rectangle, XYZ[]> window))
            {
                return;
            }
            window.Value[0] = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z));
            window.Value[1] = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z));
        }

        private KeyValuePair<Rectangle, XYZ[]> Placed()
        {
            if (!uiDocument.Windows.TryGetValue(ViewId, out KeyValuePair<Rectangle, XYZ[]> window))
            {
                throw new InvalidOperationException("The host has not placed the window of the view.");
            }
            return window;
        }
    }
}
