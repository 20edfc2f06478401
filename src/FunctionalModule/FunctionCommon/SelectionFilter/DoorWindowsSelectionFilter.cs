/*
 * Selection filter that accepts family instances whose category is Doors or Windows, and rejects
 * other elements and every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    public class DoorWindowsSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            FamilyInstance fsymbol = elem as FamilyInstance;
            if (fsymbol != null)
            {
                BuiltInCategory categoryID = (BuiltInCategory)fsymbol.Category.Id.IntegerValue;
                // Either category passes; any other family instance falls through to false.
                if (categoryID == BuiltInCategory.OST_Windows || categoryID == BuiltInCategory.OST_Doors)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picking stays at whole-element level because references are always refused.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
