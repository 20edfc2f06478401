// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Windows
{
    /// <summary>The host's ribbon: its tabs, one of them active (shown).</summary>
    public class RibbonControl
    {
        internal List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>The tab shown; the host sets it.</summary>
        internal RibbonTab ActiveTab { get; set; }

        /// <summary>
        /// The item with the id (or with the text, when <paramref name="useTextAsId"/>), with the panel and tab that
        /// hold it, searching the active tab only or all tabs in order; null (and null panel and tab) when none has it.
        /// </summary>
        public RibbonItem FindItem(string itemId, bool useTextAsId, out RibbonPanel parentPanel, out RibbonTab parentTab,
            bool searchActiveTabOnly)
        {
            IEnumerable<RibbonTab> tabs = searchActiveTabOnly ? new[] { ActiveTab }.Where(t => t != null) : Tabs;
            foreach (RibbonTab tab in tabs)
            {
                foreach (RibbonPanel panel in tab.Panels)
                {
                    RibbonItem item = panel.Source?.Items.FirstOrDefault(i =>
                        string.Equals(useTextAsId ? i.Text : i.Id, itemId, StringComparison.Ordinal));
                    if (item != null)
                    {
                        parentPanel = panel;
                        parentTab = tab;
                        return item;
                    }
                }
            }
            parentPanel = null;
            parentTab = null;
            return null;
        }
    }
}
