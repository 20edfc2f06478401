// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace UIFrameworkServices
{
    /// <summary>The host's keyboard shortcuts, by command id.</summary>
    public static class KeyboardShortcutService
    {
        /// <summary>The shortcuts in force, by command id (the host reads them).</summary>
        internal static Dictionary<string, ShortcutItem> Shortcuts { get; } = new Dictionary<string, ShortcutItem>();

        /// <summary>Applies the shortcuts, keyed by command id: each replaces the one its command had.</summary>
        public static void applyShortcutChanges(Dictionary<string, ShortcutItem> shortcuts)
        {
            foreach (KeyValuePair<string, ShortcutItem> change in shortcuts ?? throw new ArgumentNullException(nameof(shortcuts)))
            {
                Shortcuts[change.Key] = change.Value;
            }
        }
    }
}
