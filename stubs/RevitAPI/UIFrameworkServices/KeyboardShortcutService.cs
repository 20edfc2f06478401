// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace UIFrameworkServices
{
    /// <summary>The host's keyboard shortcuts.</summary>
    public static class KeyboardShortcutService
    {
        /// <summary>Applies the shortcuts, keyed by command id.</summary>
        public static void applyShortcutChanges(Dictionary<string, ShortcutItem> shortcuts)
        {
            throw new NotImplementedException("KeyboardShortcutService.applyShortcutChanges");
        }
    }
}
