// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A text note in a view.</summary>
    public class TextNote : TextElement
    {
        internal TextNote()
        {
        }

        /// <summary>A new text note of the type in the view, placed at the point.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            throw new NotImplementedException("TextNote.Create");
        }

        /// <summary>A new text note in the view, placed at the point, with the type and alignment of the options.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            throw new NotImplementedException("TextNote.Create");
        }
    }
}
