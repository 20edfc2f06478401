// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Categories by name (the subcategories of a category).</summary>
    public class CategoryNameMap : APIObject
    {
        private readonly List<Category> categories = new List<Category>();

        internal CategoryNameMap()
        {
        }

        public bool Contains(string key)
        {
            return categories.Exists(c => c.Name == key);
        }

        /// <summary>The subcategory with this name, or null.</summary>
        internal Category Find(string name)
        {
            return categories.Find(c => c.Name == name);
        }

        internal void Add(Category category)
        {
            categories.Add(category);
        }
    }
}
