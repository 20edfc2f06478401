/*
 * Selection filter that accepts elements in the Viewers category and refuses every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    public class SectionSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // There is no type check, so any element of that category passes.
            return elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Viewers;
        }


        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
