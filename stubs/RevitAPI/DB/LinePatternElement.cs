// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A line pattern stored in the document, under the pattern's name.</summary>
    public class LinePatternElement : Element
    {
        internal LinePatternElement()
        {
        }

        /// <summary>The pattern.</summary>
        internal LinePattern Pattern { get => Get<LinePattern>(); set => Set(value); }

        /// <summary>A new line pattern element holding the pattern; its name must not be taken.</summary>
        public static LinePatternElement Create(Document document, LinePattern linePattern)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (linePattern == null || string.IsNullOrEmpty(linePattern.Name))
            {
                throw new ArgumentException("The line pattern has no name.", nameof(linePattern));
            }
            if (document.Elements.OfType<LinePatternElement>().Any(e => e.Name == linePattern.Name))
            {
                throw new ArgumentException("A line pattern named " + linePattern.Name + " exists already.", nameof(linePattern));
            }
            var pattern = new LinePattern(linePattern.Name);
            pattern.SetSegments(linePattern.GetSegments());
            return document.AddElement(new LinePatternElement { Name = linePattern.Name, Pattern = pattern });
        }
    }
}
