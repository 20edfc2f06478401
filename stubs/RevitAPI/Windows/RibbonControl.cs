// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Windows
{
    /// <summary>The host's ribbon.</summary>
    public class RibbonControl
    {
        /// <summary>The item with the id, with the panel and tab that hold it; null when none has it.</summary>
        public RibbonItem FindItem(string itemId, bool useTextAsId, out RibbonPanel parentPanel, out RibbonTab parentTab,
            bool searchActiveTabOnly)
        {
            throw new NotImplementedException("RibbonControl.FindItem");
        }
    }
}
