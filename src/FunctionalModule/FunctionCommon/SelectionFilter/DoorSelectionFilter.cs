/*
 * Selection filter that lets the user pick only family instances in the Doors category, and no
 * references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    public class DoorSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            FamilyInstance fsymbol = elem as FamilyInstance;
            if (fsymbol != null)
            {
                // The category's integer id is cast to BuiltInCategory and compared with the Doors
                // value.
                BuiltInCategory categoryID = (BuiltInCategory)fsymbol.Category.Id.IntegerValue;
                if (categoryID == BuiltInCategory.OST_Doors)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returning false refuses every sub-element reference, so only whole elements can be
        /// picked.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
