// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Finds the elements of a document (or those a view shows) that pass the filters added to it. The
    /// filter methods add to this collector and return it. As in Revit, the elements it gives are new objects at
    /// each call (see <see cref="Element.Wrap"/>).
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly ElementId viewId;
        private readonly List<Func<Element, bool>> filters = new List<Func<Element, bool>>();

        /// <summary>All the elements of the document.</summary>
        public FilteredElementCollector(Document document)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
        }

        /// <summary>The elements the view shows.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
            : this(document)
        {
            this.viewId = viewId ?? throw new ArgumentNullException(nameof(viewId));
            if (!(document.Lookup(viewId) is View))
            {
                throw new ArgumentException("The id " + viewId + " is not a view of the document.", nameof(viewId));
            }
        }

        /// <summary>Keeps the elements of the class or of a class derived from it.</summary>
        public FilteredElementCollector OfClass(Type type)
        {
            return WherePasses(new ElementClassFilter(type));
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            return WherePasses(new ElementCategoryFilter(category));
        }

        /// <summary>Drops the element types.</summary>
        public FilteredElementCollector WhereElementIsNotElementType()
        {
            filters.Add(e => !(e is ElementType));
            return this;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
            filters.Add(filter.Passes);
            return this;
        }

        public IList<Element> ToElements()
        {
            return Collect().Select(Document.Wrap).ToList();
        }

        public ICollection<ElementId> ToElementIds()
        {
            return Collect().Select(e => e.Id).ToList();
        }

        public FilteredElementIterator GetElementIterator()
        {
            return new FilteredElementIterator(Collect().Select(Document.Wrap));
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return Collect().Select(Document.Wrap).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<Element> Collect()
        {
            return Candidates().Where(e => filters.All(f => f(e))).ToList();
        }

        /// <summary>The elements of the document, or those the view shows (<see cref="View.Shows"/>), in id order.</summary>
        private IEnumerable<Element> Candidates()
        {
            IEnumerable<Element> all = document.Elements.OrderBy(e => e.Id.IntegerValue);
            if (viewId == null)
            {
                return all;
            }
            var view = document.Lookup(viewId) as View
                ?? throw new ArgumentException("The id " + viewId + " is not a view of the document.", nameof(viewId));
            return all.Where(view.Shows);
        }
    }
}
