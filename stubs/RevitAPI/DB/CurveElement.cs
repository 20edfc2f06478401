// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element drawn along a curve: a model or detail line or arc, a room separation line. Its line style is a
    /// <see cref="GraphicsStyle"/> of a subcategory of the Lines category, shown also as the parameter 线样式.
    /// </summary>
    public class CurveElement : Element
    {
        internal CurveElement()
        {
            AddParameter("线样式", ParameterType.Invalid, e => ((CurveElement)e).LineStyleId,
                (e, v) => ((CurveElement)e).LineStyleId = (ElementId)v);
        }

        /// <summary>The line style (a <see cref="GraphicsStyle"/>) the curve is drawn with.</summary>
        public Element LineStyle
        {
            get { return Document?.GetElement(LineStyleId); }
            set
            {
                Document?.EnsureModifiable();
                LineStyleId = value?.Id ?? ElementId.InvalidElementId;
            }
        }

        internal ElementId LineStyleId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        /// <summary>The sketch plane a model curve lies on; InvalidElementId for a detail curve.</summary>
        internal ElementId SketchPlaneId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || SketchPlaneId == id;
        }
    }
}
