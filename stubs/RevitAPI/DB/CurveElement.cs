// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An element drawn along a curve: a model or detail line or arc, a room separation line.</summary>
    public class CurveElement : Element
    {
        internal CurveElement()
        {
        }

        /// <summary>The line style (a <see cref="GraphicsStyle"/>) the curve is drawn with.</summary>
        public Element LineStyle
        {
            get { return Document?.GetElement(LineStyleId); }
            set { LineStyleId = value?.Id ?? ElementId.InvalidElementId; }
        }

        internal ElementId LineStyleId { get; set; } = ElementId.InvalidElementId;
    }
}
