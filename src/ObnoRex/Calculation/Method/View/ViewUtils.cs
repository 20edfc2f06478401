/*
 * Extension method that finds a plan view on a given level whose title contains given text.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Linq;

namespace ObnoRex.Calculation.Method.View
{
    public static class ViewUtils
    {
        public static ViewPlan GetViewPlanByLevel(this Level level, Document doucment, string name)
        {
            ElementId levelId = level.Id;

            // Contains is a case-sensitive ordinal match; when several plans match, the first in
            // GetAllViewPlan's order is returned, and null when none match.
            var plans = doucment.GetAllViewPlan()
                .Where(x => x.GenLevel.Id.Equals(levelId) && x.Title.Contains(name))
                .ToList();

            if (plans.Count == 0) return null;
            else return plans.First();
        }
    }
}
