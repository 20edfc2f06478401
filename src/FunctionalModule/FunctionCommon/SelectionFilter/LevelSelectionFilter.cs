using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only levels; references are refused.
    /// </summary>
    public class LevelSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Level;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
