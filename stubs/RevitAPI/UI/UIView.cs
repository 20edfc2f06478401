// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>A view window open in the host.</summary>
    public class UIView
    {
        internal UIView(ElementId viewId)
        {
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        public void Close()
        {
            throw new NotImplementedException("UIView.Close");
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

        public void ZoomToFit()
        {
            throw new NotImplementedException("UIView.ZoomToFit");
        }
    }
}
