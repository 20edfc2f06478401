/*
 * Adds a Document extension that turns an element predicate and an optional reference predicate
 * into a MultiSelectionFilter.
 */
using Autodesk.Revit.DB;
using System;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class FilterHelper
    {
        public static MultiSelectionFilter GetSelectionFilter(this Document doc, Func<Element, bool> func1, Func<Reference, bool> func2 = null)
        {
            return new MultiSelectionFilter(func1, func2);
        }
    }
}
