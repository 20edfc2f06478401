// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The routing preferences of a pipe type: per group, the rules in order of preference.</summary>
    public class RoutingPreferenceManager
    {
        private readonly Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>> groups =
            new Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>>();

        public int GetNumberOfRules(RoutingPreferenceRuleGroupType groupType)
        {
            return groups.TryGetValue(groupType, out List<RoutingPreferenceRule> rules) ? rules.Count : 0;
        }

        public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType groupType, int index)
        {
            if (index < 0 || index >= GetNumberOfRules(groupType))
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return groups[groupType][index];
        }

        /// <summary>Appends a rule, the least preferred, to the group.</summary>
        internal void AddRule(RoutingPreferenceRuleGroupType groupType, RoutingPreferenceRule rule)
        {
            if (!groups.TryGetValue(groupType, out List<RoutingPreferenceRule> rules))
            {
                rules = new List<RoutingPreferenceRule>();
                groups.Add(groupType, rules);
            }
            rules.Add(rule);
        }
    }
}
