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

        /// <summary>The plane.</summary>
        internal Plane Plane { get => Get<Plane>(); set => Set(value); }

        /// <summary>A new sketch plane on the plane.</summary>
        public static SketchPlane Create(Document document, Plane plane)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            return document.AddElement(new SketchPlane { Plane = plane ?? throw new ArgumentNullException(nameof(plane)) });
        }

        /// <summary>A new sketch plane on the level (or on the datum with that id).</summary>
        public static SketchPlane Create(Document document, ElementId datumId)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            var level = document.Lookup(datumId ?? throw new ArgumentNullException(nameof(datumId))) as Level
                ?? throw new ArgumentException("The id " + datumId + " is not a level of the document.", nameof(datumId));
            var sketchPlane = new SketchPlane
            {
                Name = level.Name,
                LevelId = level.Id,
                Plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level.Elevation)),
            };
            return document.AddElement(sketchPlane);
        }
    }
}
