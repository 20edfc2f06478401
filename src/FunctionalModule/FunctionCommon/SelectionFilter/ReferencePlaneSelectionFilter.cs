/*
 * Selection filter that accepts only reference planes in the OST_CLines category, and refuses all
 * references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    public class ReferencePlaneSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            ReferencePlane refPlane = elem as ReferencePlane;
            if (refPlane != null)
            {
                // The cast already limits the type to reference planes; the category check also
                // requires OST_CLines.
                BuiltInCategory categoryID = (BuiltInCategory)refPlane.Category.Id.IntegerValue;
                if (categoryID == BuiltInCategory.OST_CLines)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// No reference picks are allowed.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
