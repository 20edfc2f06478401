// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A work plane that model curves are drawn on.</summary>
    public class SketchPlane : Element
    {
        internal SketchPlane()
        {
        }

        /// <summary>A new sketch plane on the plane.</summary>
        public static SketchPlane Create(Document document, Plane plane)
        {
            throw new NotImplementedException("SketchPlane.Create");
        }

        /// <summary>A new sketch plane on the level (or on the datum with that id).</summary>
        public static SketchPlane Create(Document document, ElementId datumId)
        {
            throw new NotImplementedException("SketchPlane.Create");
        }
    }
}
