/*
 * Selection filter that lets the user pick only duct fittings with exactly three connectors;
 * references are not restricted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class DuctTreeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            //采暖功能模块过滤
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
            {
                FamilyInstance familyInstance = elem as FamilyInstance;
                // Counting connectors separates three-way fittings from elbows, transitions and
                // other fittings with a different count.
                if (familyInstance.MEPModel.ConnectorManager.Connectors.Size == 3)
                {
                    return true;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
