// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A line pattern stored in the document.</summary>
    public class LinePatternElement : Element
    {
        internal LinePatternElement()
        {
        }

        /// <summary>A new line pattern element holding the pattern.</summary>
        public static LinePatternElement Create(Document document, LinePattern linePattern)
        {
            throw new NotImplementedException("LinePatternElement.Create");
        }
    }
}
