// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using Autodesk.Windows;

namespace UIFramework
{
    /// <summary>The host's helpers for ribbon items.</summary>
    public static class ControlHelper
    {
        /// <summary>The command id bound to the item; null when it has none.</summary>
        public static string GetCommandId(RibbonItem item)
        {
            return (item ?? throw new ArgumentNullException(nameof(item))).CommandId;
        }

        /// <summary>Binds the item to the command id.</summary>
        public static void SetCommandId(RibbonItem item, string commandId)
        {
            (item ?? throw new ArgumentNullException(nameof(item))).CommandId = commandId;
        }
    }
}
