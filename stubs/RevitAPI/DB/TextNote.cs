// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A text note in a view: its text at a point, of a text note type.</summary>
    public class TextNote : TextElement
    {
        internal TextNote()
        {
            AddTypeParameter();
        }

        /// <summary>How the text lines up about its point.</summary>
        internal HorizontalTextAlignment HorizontalAlignment { get => Get<HorizontalTextAlignment>(); set => Set(value); }

        /// <summary>A new text note of the type in the view, placed at the point.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            return Create(document, viewId, position, text, new TextNoteOptions { TypeId = typeId });
        }

        /// <summary>A new text note in the view, placed at the point, with the type and alignment of the options.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (!(document.Lookup(viewId ?? throw new ArgumentNullException(nameof(viewId))) is View))
            {
                throw new ArgumentException("The id " + viewId + " is not a view of the document.", nameof(viewId));
            }
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("The text is empty.", nameof(text));
            }
            if (!(document.Lookup(options?.TypeId ?? ElementId.InvalidElementId) is TextNoteType))
            {
                throw new ArgumentException("The type is not a text note type of the document.", nameof(options));
            }
            var note = new TextNote
            {
                OwnerViewId = viewId,
                TypeId = options.TypeId,
                Location = new LocationPoint(position ?? throw new ArgumentNullException(nameof(position)), 0),
                Text = text,
                HorizontalAlignment = options.HorizontalAlignment,
            };
            return document.AddElement(note);
        }
    }
}
