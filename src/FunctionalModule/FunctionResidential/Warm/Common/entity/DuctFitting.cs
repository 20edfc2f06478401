/*
 * Plain data holder pairing a width and height with a Revit RoutingPreferenceRuleGroupType; the
 * get/set properties store whatever values they are given, with no checks.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    public class DuctFitting
    {
        double width;
        double height;
        RoutingPreferenceRuleGroupType routingPreferenceRuleGroupType;

        public double Width { get => width; set => width = value; }
        public double Height { get => height; set => height = value; }
        public RoutingPreferenceRuleGroupType RoutingPreferenceRuleGroupType { get => routingPreferenceRuleGroupType; set => routingPreferenceRuleGroupType = value; }
    }
}
