// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Windows
{
    /// <summary>A button or other item on the ribbon.</summary>
    public class RibbonItem
    {
        public string Id { get; set; }

        public string Text { get; set; }

        /// <summary>The id of the host command the item runs (see UIFramework.ControlHelper); null when it has none.</summary>
        internal string CommandId { get; set; }
    }
}
