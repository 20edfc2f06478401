// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>A tab of the ribbon.</summary>
    public class RibbonTab
    {
        public string Id { get; set; }

        internal List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }
}
