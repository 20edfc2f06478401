// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements of a category.</summary>
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId categoryId;

        public ElementCategoryFilter(BuiltInCategory category)
        {
            categoryId = new ElementId(category);
        }

        internal override bool Passes(Element element)
        {
            return element.Category != null && element.Category.Id == categoryId;
        }
    }
}
