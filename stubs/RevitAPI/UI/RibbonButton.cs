// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.UI
{
    /// <summary>A button the add-in put on the ribbon; it wraps the ribbon's own item.</summary>
    public class RibbonButton
    {
        private readonly Autodesk.Windows.RibbonItem ribbonItem;

        internal RibbonButton(Autodesk.Windows.RibbonItem ribbonItem)
        {
            this.ribbonItem = ribbonItem;
        }

        /// <summary>The ribbon's item behind the button (not public in the host; add-ins reach it by reflection).</summary>
        private Autodesk.Windows.RibbonItem getRibbonItem()
        {
            return ribbonItem;
        }
    }
}
