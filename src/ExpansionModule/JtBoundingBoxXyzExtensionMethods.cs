/*
 * Grows a Revit bounding box in place so it encloses a point or another box; the box overload
 * reduces to two point calls.
 */
using System;
using System.Linq;

using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtBoundingBoxXyzExtensionMethods
    {
        /// <summary>
        /// 扩大外边界
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="p"></param>
        public static void ExpandToContain( this BoundingBoxXYZ bb, XYZ p )
        {
            // Each axis widens on its own; e.g. box (0,0,0)-(1,1,1) with p=(2,-1,0.5) becomes
            // (0,-1,0)-(2,1,1).
            bb.Min = new XYZ(
              Math.Min( bb.Min.X, p.X ),
              Math.Min( bb.Min.Y, p.Y ),
              Math.Min( bb.Min.Z, p.Z ) );

            bb.Max = new XYZ(
              Math.Max( bb.Max.X, p.X ),
              Math.Max( bb.Max.Y, p.Y ),
              Math.Max( bb.Max.Z, p.Z ) );
        }
        /// <summary>
        /// 扩大外边界
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="other"></param>
        public static void ExpandToContain( this BoundingBoxXYZ bb, BoundingBoxXYZ other )
        {
            // Min and Max are taken as raw coordinates; neither box's Transform is applied.
            bb.ExpandToContain( other.Min );
            bb.ExpandToContain( other.Max );
        }
    }
}
