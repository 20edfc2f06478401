// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>The content of a ribbon panel.</summary>
    public class RibbonPanelSource
    {
        public string Id { get; set; }

        internal List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }
}
