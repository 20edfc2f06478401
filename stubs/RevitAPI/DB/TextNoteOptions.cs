// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The type and alignment of a text note to be made.</summary>
    public class TextNoteOptions
    {
        /// <summary>The id of the text note type.</summary>
        public ElementId TypeId { get; set; }

        public HorizontalTextAlignment HorizontalAlignment { get; set; }
    }
}
