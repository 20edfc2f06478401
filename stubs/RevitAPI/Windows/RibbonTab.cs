// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Windows
{
    /// <summary>A tab of the ribbon.</summary>
    public class RibbonTab
    {
        public string Id { get; set; }
    }
}
