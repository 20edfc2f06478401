// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The style (projection or cut) of a category or subcategory; line styles are these.</summary>
    public class GraphicsStyle : Element
    {
        internal GraphicsStyle()
        {
        }

        /// <summary>The category or subcategory the style belongs to.</summary>
        public Category GraphicsStyleCategory { get => Get<Category>(); internal set => Set(value); }
    }
}
