// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of categories.</summary>
    public class CategorySet : APIObject, IEnumerable
    {
        private readonly List<Category> categories = new List<Category>();

        /// <summary>Adds the category; false when it is in the set already.</summary>
        public bool Insert(Category category)
        {
            if (Contains(category))
            {
                return false;
            }
            categories.Add(category);
            return true;
        }

        public bool Contains(Category category)
        {
            return categories.Exists(c => ReferenceEquals(c, category) || (c != null && category != null && c.Id == category.Id));
        }

        public IEnumerator GetEnumerator() => categories.GetEnumerator();
    }
}
