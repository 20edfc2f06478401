/*
 * Selection filter that accepts only family instances in the Windows category and refuses every
 * reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    public class WindowsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            FamilyInstance fsymbol = elem as FamilyInstance;
            if (fsymbol != null)
            {
                // Other family instances and non-instance elements all end at false.
                BuiltInCategory categoryID = (BuiltInCategory)fsymbol.Category.Id.IntegerValue;
                if (categoryID == BuiltInCategory.OST_Windows)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only whole elements are pickable.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
