// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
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

        /// <summary>The window's extent on the screen, in pixels.</summary>
        public Rectangle GetWindowRectangle()
        {
            throw new NotImplementedException("UIView.GetWindowRectangle");
        }

        /// <summary>The model points at the lower left and upper right corners of the window.</summary>
        public IList<XYZ> GetZoomCorners()
        {
            throw new NotImplementedException("UIView.GetZoomCorners");
        }

        /// <summary>Fits the view's content in the window (the stand-in has no window).</summary>
        public void ZoomToFit()
        {
        }
    }
}
