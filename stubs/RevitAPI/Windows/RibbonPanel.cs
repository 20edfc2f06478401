// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Windows
{
    /// <summary>A panel of a ribbon tab; its items sit in <see cref="Source"/>.</summary>
    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }
}
