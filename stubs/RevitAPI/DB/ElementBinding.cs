// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A binding of a parameter to the elements (or element types) of some categories.</summary>
    public abstract class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories)
        {
            Categories = categories;
        }

        /// <summary>The categories whose elements get the parameter.</summary>
        public CategorySet Categories { get; set; }
    }
}
