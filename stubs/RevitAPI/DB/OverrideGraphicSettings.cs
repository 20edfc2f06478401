// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Graphic overrides of an element in a view.</summary>
    public class OverrideGraphicSettings
    {
        /// <summary>The projection line colour; null when not overridden.</summary>
        internal Color ProjectionLineColor { get; private set; }

        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            ProjectionLineColor = color;
            return this;
        }

        internal OverrideGraphicSettings Copy()
        {
            return new OverrideGraphicSettings { ProjectionLineColor = ProjectionLineColor };
        }
    }
}
