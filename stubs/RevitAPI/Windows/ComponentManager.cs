// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Windows
{
    /// <summary>The host's window components.</summary>
    public static class ComponentManager
    {
        /// <summary>The host's ribbon; the host (example or test) fills it with tabs, panels and items.</summary>
        public static RibbonControl Ribbon { get; internal set; } = new RibbonControl();
    }
}
