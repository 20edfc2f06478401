/*
 * List-based helpers for ElementId: intersection, difference, equality and containment tests, plus
 * flattening nested lists. Some comparisons use IntegerValue and others ElementId.Equals. Every
 * method does nested linear scans, so cost grows with the product of the list sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtElementId
    {
        /// <summary>
        /// ElementId集合交集 集合取交
        /// </summary>
        public static List<ElementId> GetIntersectionIds(this List<ElementId> elementIds1,List<ElementId> elementIds2)
        {
            // Each match is added, so duplicates multiply: [5] against [5,5] yields [5,5].
            // Comparison uses IntegerValue.
            List<ElementId> IntersectionIds = new List<ElementId>();
            foreach (ElementId id1 in elementIds1)
            {
                foreach (ElementId id2 in elementIds2)
                {
                    if (id1.IsEquals(id2))
                    {
                        IntersectionIds.Add(id1);
                    }
                }
            }
            return IntersectionIds;
        }

        /// <summary>
        /// ElementId集合差集 在前者同时不在后者
        /// </summary>       
        public static List<ElementId> GetSubtractionIds(this List<ElementId> elementIds1, List<ElementId> elementIds2)
        {
            List<ElementId> SubtractionIds = new List<ElementId>();
            foreach (ElementId id1 in elementIds1)
            {
                // An id is dropped as soon as one match is found. [1,2,3] minus [2] gives [1,3],
                // and an empty second list returns every id of the first.
                bool isR = false;
                foreach (ElementId id2 in elementIds2)
                {
                    if (id1.IntegerValue.Equals(id2.IntegerValue))
                    {
                        isR = true;
                        break;
                    }
                }
                if (!isR)
                {
                    SubtractionIds.Add(id1);
                }
            }
            return SubtractionIds;
        }
        /// <summary>
        /// ElementId是否相同
        /// </summary>       
        public static bool IsEquals(this ElementId id1, ElementId id2)
        {
            // Two distinct ElementId objects with the same integer value count as equal.
            if (id1.IntegerValue.Equals(id2.IntegerValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// ElementIds包含ElementId
        /// </summary>    
        public static bool IsContains(this List<ElementId> ids, ElementId id)
        {
            // Uses ElementId.Equals, so matching is by value rather than by object reference.
            foreach (ElementId item in ids)
            {
                if (item.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// ElementId集合是否相同,不考虑顺序是否相同
        /// </summary>    
        public static bool IsEquals(this List<ElementId> ids1,List<ElementId> ids2)
        {
            // Lists of different length are unequal at once. Otherwise each id of the first list
            // needs some equal id in the second. Because counts are not checked per id, [1,1,2]
            // and [1,2,2] compare as equal.
            if (ids1.Count.Equals(ids2.Count))
            {
                foreach (ElementId id1 in ids1)
                {
                    bool flag = false;
                    foreach (ElementId id2 in ids2)
                    {
                        if (id1.Equals(id2))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// ElementId集合包含ElementId集合
        /// </summary>        
        public static bool IsContains(this List<ElementId> ids1, List<ElementId> ids2)
        {
            // Returns true as soon as the lists share any single id: [1,2] and [2,9] give true. An
            // empty list on either side gives false.
            foreach (ElementId id1 in ids1)
            {
                foreach (ElementId id2 in ids2)
                {
                    if (id1.Equals(id2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// List&lt;List&lt;T&gt;&gt;转换为List&lt;T&gt;
        /// </summary>    
        public static List<T> MergeCollection<T>(this List<List<T>> idss)
        {
            // Concatenates the inner lists in order without removing duplicates.
            List<T> ids = new List<T>();
            foreach(List<T> id in idss)
            {
                ids.AddRange(id);
            }
            return ids;
        }
    }
}
