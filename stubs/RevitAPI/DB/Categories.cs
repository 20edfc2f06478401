// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    /// <summary>The categories of a document.</summary>
    public class Categories : APIObject
    {
        private readonly List<Category> categories = new List<Category>();

        internal Categories()
        {
        }

        /// <summary>The built-in category, or null when the document lacks it.</summary>
        [IndexerName("Category")]
        public Category this[BuiltInCategory categoryId] => get_Item(categoryId);

        /// <summary>The built-in category, or null when the document lacks it.</summary>
        public Category get_Item(BuiltInCategory categoryId)
        {
            return categories.Find(c => c.Id.IntegerValue == (int)categoryId);
        }

        /// <summary>Adds a subcategory (for lines: a line style, with its graphics styles) to the category.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            throw new NotImplementedException("Categories.NewSubcategory");
        }

        internal void Add(Category category)
        {
            categories.Add(category);
        }
    }
}
