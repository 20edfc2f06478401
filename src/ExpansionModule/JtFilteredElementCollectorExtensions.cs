/*
 * Generic shorthands for filtering a FilteredElementCollector by element class, plus a
 * BuiltInCategory helper that derives a singular lowercase label from the enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtFilteredElementCollectorExtensions
    {
        public static FilteredElementCollector OfClass<T>(
          this FilteredElementCollector collector )
          where T : Element
        {
            return collector.OfClass( typeof( T ) );
        }
        public static IEnumerable<T> OfType<T>(this FilteredElementCollector collector) where T : Element
        {
            // Enumerable.OfType is named explicitly because collector.OfClass<T>().OfType<T>()
            // would bind back to this extension and recurse.
            return Enumerable.OfType<T>(collector.OfClass<T>());

        }
    }

    public static class JtBuiltInCategoryExtensionMethods
    {
        public static string Description(
          this BuiltInCategory bic )
        {
            string s = bic.ToString().ToLower();
            s = s.Substring( 4 ); // 'O','S','T','_'
            System.Diagnostics.Debug.Assert( s.EndsWith( "s" ),
              "expected plural suffix 's'" );
            // E.g. OST_Walls gives "ost_walls", then "walls", then "wall"; the assert is
            // debug-only, so the last character is cut regardless.
            s = s.Substring( 0, s.Length - 1 );
            return s;
        }
    }
}
