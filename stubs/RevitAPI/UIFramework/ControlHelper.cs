// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using Autodesk.Windows;

namespace UIFramework
{
    /// <summary>The host's helpers for ribbon items.</summary>
    public static class ControlHelper
    {
        /// <summary>The command id bound to the item; empty or null when it has none.</summary>
        public static string GetCommandId(RibbonItem item)
        {
            throw new NotImplementedException("ControlHelper.GetCommandId");
        }

        public static void SetCommandId(RibbonItem item, string commandId)
        {
            throw new NotImplementedException("ControlHelper.SetCommandId");
        }
    }
}
