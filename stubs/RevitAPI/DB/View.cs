// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A view of the model: a plan, section, elevation, 3D view or schedule.</summary>
    public class View : Element
    {
        private readonly Dictionary<ElementId, OverrideGraphicSettings> overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        internal View()
        {
        }

        public ViewType ViewType { get; internal set; }

        /// <summary>The level a plan view belongs to; null for views without one.</summary>
        public Level GenLevel
        {
            get { return Document?.GetElement(LevelId) as Level; }
        }

        /// <summary>The view's title as shown in the project browser (its kind and its name).</summary>
        public string Title
        {
            get { throw new NotImplementedException("View.Title"); }
        }

        /// <summary>The unit vector from the screen toward the viewer.</summary>
        public XYZ ViewDirection { get; internal set; }

        /// <summary>The unit vector pointing right on the screen.</summary>
        public XYZ RightDirection { get; internal set; }

        /// <summary>The unit vector pointing up on the screen.</summary>
        public XYZ UpDirection { get; internal set; }

        /// <summary>The origin of the view's plane.</summary>
        public XYZ Origin { get; internal set; }

        /// <summary>The work plane of the view.</summary>
        public SketchPlane SketchPlane
        {
            get { return Document?.GetElement(SketchPlaneId) as SketchPlane; }
            set { SketchPlaneId = value?.Id ?? ElementId.InvalidElementId; }
        }

        internal ElementId SketchPlaneId { get; set; } = ElementId.InvalidElementId;

        public bool IsTemplate { get; internal set; }

        public bool CanBePrinted { get; internal set; }

        /// <summary>A copy of the graphic overrides of the element in this view (empty when none).</summary>
        public OverrideGraphicSettings GetElementOverrides(ElementId elementId)
        {
            return overrides.TryGetValue(elementId, out OverrideGraphicSettings settings)
                ? settings.Copy()
                : new OverrideGraphicSettings();
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            overrides[elementId] = overrideGraphicSettings.Copy();
        }
    }
}
