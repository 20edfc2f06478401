using Autodesk.Revit.UI;
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using UIFramework;
using UIFrameworkServices;

namespace ObnoRex.RevitCommon.Hook.ShortKey
{
    public static class ShortKeyHelper
    {
        #region 第一种方式

        /// <summary>
        /// Reaches the AdWindows item behind the button through its non-public getRibbonItem
        /// method. Returns false when the button or the item is missing.
        /// </summary>
        public static bool SetShortCut(this Autodesk.Revit.UI.RibbonButton btn, string key)
        {
            if (btn == null) return false;

            object obj = btn.GetType().InvokeMember("getRibbonItem", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, Type.DefaultBinder, btn, null);

            if (obj == null) return false;
            return SetShortCut(obj as Autodesk.Windows.RibbonItem, key);
        }
        #endregion

        #region 第二种方式
       /// <summary>
       /// 为按钮设置快捷键
       /// </summary>
       /// <param name="commandItem">按钮</param>
       /// <param name="key">快捷键</param>
       /// <returns></returns>
        public static bool SetShortCut(this Autodesk.Windows.RibbonItem commandItem, string key)
        {
            if (commandItem == null || string.IsNullOrEmpty(key)) return false;

             RibbonTab tab = null;
             Autodesk.Windows.RibbonPanel panel = null;
            // Returns false when the item is not found in any tab or panel.
            ComponentManager.Ribbon.FindItem(commandItem.Id, false, out panel, out tab, true);
            if (tab == null || panel == null) return false;

            //选项卡区域路径
            string Path = string.Format("{0}>{1}", tab.Id, panel.Source.Id);
            // The shortcut is keyed on the command id. An item without one gets a new GUID stored
            // on the item, so later calls reuse it.
            string commandId = ControlHelper.GetCommandId(commandItem);
            if (string.IsNullOrEmpty(commandId))
            {
                commandId = Guid.NewGuid().ToString();
                ControlHelper.SetCommandId(commandItem, commandId);
            }

            // The path has the form "tabId>panelSourceId", for example "Add-Ins>Tools".
            ShortcutItem add = new ShortcutItem(commandItem.Text, commandId, key,Path);
            add.ShortcutType = StType.ST_REVIT_KEYBOARD;
            // Only this single entry is applied.
            KeyboardShortcutService.applyShortcutChanges(new Dictionary<string, ShortcutItem> { { commandId, add } });
            return true;
        }

        #endregion
    }
}
