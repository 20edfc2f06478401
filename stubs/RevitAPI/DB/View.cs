// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A view of the model: a plan, section, elevation, 3D view or schedule.</summary>
    public class View : Element
    {
        private static readonly Dictionary<ViewType, string> ViewKindNames = new Dictionary<ViewType, string>
        {
            [ViewType.FloorPlan] = "楼层平面",
            [ViewType.CeilingPlan] = "天花板平面",
            [ViewType.AreaPlan] = "面积平面",
            [ViewType.Elevation] = "立面",
            [ViewType.Section] = "剖面",
        };

        private readonly Dictionary<ElementId, OverrideGraphicSettings> overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        internal View()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.VIEW_TEMPLATE, ElementId.InvalidElementId);
        }

        public ViewType ViewType { get => Get<ViewType>(); internal set => Set(value); }

        /// <summary>The level a plan view belongs to; null for views without one.</summary>
        public Level GenLevel
        {
            get { return Document?.GetElement(LevelId) as Level; }
        }

        /// <summary>The view's title as shown in the project browser (its kind and its name).</summary>
        public string Title => (ViewKindNames.TryGetValue(ViewType, out string kind) ? kind + ": " : string.Empty) + Name;

        /// <summary>The unit vector from the screen toward the viewer.</summary>
        public XYZ ViewDirection { get => Get<XYZ>(); internal set => Set(value); }

        /// <summary>The unit vector pointing right on the screen.</summary>
        public XYZ RightDirection { get => Get<XYZ>(); internal set => Set(value); }

        /// <summary>The unit vector pointing up on the screen.</summary>
        public XYZ UpDirection { get => Get<XYZ>(); internal set => Set(value); }

        /// <summary>The origin of the view's plane.</summary>
        public XYZ Origin { get => Get<XYZ>(); internal set => Set(value); }

        /// <summary>The work plane of the view.</summary>
        public SketchPlane SketchPlane
        {
            get { return Document?.GetElement(SketchPlaneId) as SketchPlane; }
            set
            {
                Document?.EnsureModifiable();
                SketchPlaneId = value?.Id ?? ElementId.InvalidElementId;
            }
        }

        internal ElementId SketchPlaneId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        public bool IsTemplate { get => Get<bool>(); internal set => Set(value); }

        public bool CanBePrinted { get => Get<bool>(); internal set => Set(value); }

        /// <summary>A copy of the graphic overrides of the element in this view (empty when none).</summary>
        public OverrideGraphicSettings GetElementOverrides(ElementId elementId)
        {
            return overrides.TryGetValue(elementId, out OverrideGraphicSettings settings)
                ? settings.Copy()
                : new OverrideGraphicSettings();
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Document?.EnsureModifiable();
            overrides[elementId] = overrideGraphicSettings.Copy();
        }

        /// <summary>
        /// True when the view shows the element: the elements it owns, and the model elements
        /// (<see cref="Element.IsModelGraphic"/>, not owned by a view). A plan (a view with a level) shows those on its level and the
        /// level-less ones (grids, reference planes, elevation markers) but not levels, and areas only in area
        /// plans; a 3D view shows all but levels; sections and elevations show all. Templates show nothing.
        /// </summary>
        internal virtual bool Shows(Element element)
        {
            if (IsTemplate)
            {
                return false;
            }
            if (element.OwnerViewId != ElementId.InvalidElementId)
            {
                return element.OwnerViewId == Id;
            }
            if (!element.IsModelGraphic)
            {
                return false;
            }
            if (LevelId != ElementId.InvalidElementId)
            {
                if (element is Area && ViewType != ViewType.AreaPlan)
                {
                    return false;
                }
                return element.LevelId == LevelId || (element.LevelId == ElementId.InvalidElementId && !(element is Level));
            }
            return !(this is View3D && element is Level);
        }
    }
}
