/*
 * Small general helpers: a character-class test for digit-only strings, and LINQ-style extensions
 * that pick the element with the smallest key and build HashSets. The MinBy and ToHashSet
 * overloads each funnel into their fullest overload, which does the argument checks and the work.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class RevitExtMethod
    {
        public static bool IsNumeric(string str)
        {
            // Every character must be a Unicode number, so "-1" and "1.5" are false, while an
            // empty string is true and a null string throws on enumeration.
            foreach (char c in str)
            {
                if (!Char.IsNumber(c))
                {
                    return false;
                }
                if (Char.IsUpper(c))
                {
                    return false;
                }
                if (Char.IsLower(c))
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// 排序扩展
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// 求
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="tkey"></typeparam>
        /// <param name="source"></param>
        /// <param name="selector"></param>
        /// <returns></returns>
        public static TSource MinBy<TSource, tkey>(this IEnumerable<TSource> source, Func<TSource, tkey> selector)
        {
            // Comparer<tkey>.Default orders keys by the key type's own comparison.
            return source.MinBy(selector, Comparer<tkey>.Default);
        }
        /// <summary>
        /// Arguments are checked before enumeration starts, so a null argument throws even when the
        /// sequence would be empty.
        /// </summary>
        public static TSource MinBy<TSource, tkey>(this IEnumerable<TSource> source, Func<TSource, tkey> selector, IComparer<tkey> comparer)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (selector == null)
                throw new ArgumentNullException("selector");
            if (comparer == null)
                throw new ArgumentNullException("comparer");
            using (var sourceIterator = source.GetEnumerator())
            {
                // An empty sequence has no minimum and throws instead of returning a default.
                if (!sourceIterator.MoveNext())
                    throw new InvalidOperationException("Sequence was empty");
                var min = sourceIterator.Current;
                var minKey = selector(min);
                while (sourceIterator.MoveNext())
                {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    // Strict less-than keeps the earliest of equal keys: keys [3, 1, 1] return the
                    // second element.
                    if (comparer.Compare(candidateProjected, minKey) < 0)
                    {
                        min = candidate;
                        minKey = candidateProjected;
                    }
                }
                return min;
            }
        }
        public static HashSet<TElement> ToHashSet<TSource, TElement>(this IEnumerable<TSource> source, Func<TSource, TElement> elementSelector, IEqualityComparer<TElement> comparer)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (elementSelector == null)
                throw new ArgumentNullException("elementSelector");
            // A null comparer makes the HashSet use TElement's default equality, and duplicates
            // produced by the selector collapse to one entry.
            return new HashSet<TElement>(source.Select(elementSelector), comparer);
        }
        public static HashSet<TSource> ToHashSet<TSource>(this IEnumerable<TSource> source)
        {
            // The identity selector lets the plain overloads reuse the projecting one and its null
            // checks.
            return source.ToHashSet(item => item, null);
        }

        public static HashSet<TSource> ToHashSet<TSource>(this IEnumerable<TSource> source, IEqualityComparer<TSource> comparer)
        {
            return source.ToHashSet(item => item, comparer);
        }

        public static HashSet<TElement> ToHashSet<TSource, TElement>(this IEnumerable<TSource> source, Func<TSource, TElement> elementSelector)
        {
            return source.ToHashSet(elementSelector, null);
        }
    }
}
