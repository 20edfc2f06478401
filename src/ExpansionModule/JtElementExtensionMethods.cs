/*
 * Two Element helpers: one decides from the category whether an element is physical model content,
 * the other replaces the curve of a curve-located element.
 */
#region Namespaces

using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System.Diagnostics;

#endregion

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtElementExtensionMethods
    {
        public static bool IsPhysicalElement(this Element e)
        {
            // No category, or ownership by a single view as with annotations, means not physical.
            if (null == e.Category) return false;
            if (e.ViewSpecific) return false;
            // Exclude specific unwanted categories:
            if (e.Category.Id.IntegerValue==(int)BuiltInCategory.OST_HVAC_Zones)
            {
                return false;
            }
            // Remaining elements qualify only with a model category that allows subcategories.
            return e.Category.CategoryType == CategoryType.Model && e.Category.CanAddSubcategory;
        }

        /// <summary>
        /// The new curve is reversed first when JtCurve.GetNormalVector differs between it and the
        /// current curve from JtElement.GetCurve.
        /// </summary>
        public static void SetCurve(this Element e, Curve curve)
        {
            // Debug-only precondition: Location must be a LocationCurve, since the assignment
            // casts to it.
            Debug.Assert(null != e.Location,
                "expected an element with a valid Location");

            var lc = e.Location as LocationCurve;

            Debug.Assert(null != lc,
                "expected an element with a valid LocationCurve");

            // The orientation or direction of a curve cannot be
            // changed, so restore the original curve direction,
            // should the new curve be oriented differently:



            if (!JtCurve.GetNormalVector(JtElement.GetCurve(e), 5).IsAlmostEqualTo(JtCurve.GetNormalVector(curve, 5)))
                curve = curve.CreateReversed();

            (e.Location as LocationCurve).Curve = curve;
        }
    }
}
