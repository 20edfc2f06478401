// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A filled region style: its pattern, colour and background.</summary>
    public class FilledRegionType : ElementType
    {
        internal FilledRegionType()
        {
        }

        public FilledRegionBackground Background { get => Get<FilledRegionBackground>(); set => Set(value); }

        /// <summary>The colour of the pattern lines.</summary>
        public Color Color { get => Get<Color>(); set => Set(value); }

        /// <summary>The id of the fill pattern element.</summary>
        public ElementId FillPatternId { get => Get<ElementId>(); set => Set(value); }
    }
}
