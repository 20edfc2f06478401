/*
 * Flattens a closed loop of edges into one vertex list by tessellating each edge in order and
 * joining the pieces end to end.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Revit.DB;

using Color = Autodesk.Revit.DB.Color;
using Solid = Autodesk.Revit.DB.Solid;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtEdgeArrayExtensionMethods
    {
        /// <summary>
        /// 获取边数组组成的多边形顶点
        /// </summary>
        /// <param name="ea"></param>
        /// <returns></returns>
        public static List<XYZ> GetPolygon( this EdgeArray ea )
        {
            int n = ea.Size;
            var pts = new List<XYZ>( n );

            foreach( Edge e in ea )
            {
                IList<XYZ> iPts = e.Tessellate();

                n = pts.Count;

                if( 0 < n )
                {
                    Debug.Assert( iPts[0].IsAlmostEqualTo( pts[n - 1] ),
                      "expected last edge end point to equal next "
                      + "edge start point" );

                    // Consecutive edges share an endpoint, so the previous end is dropped before
                    // appending; a square of four two-point edges yields 2+1+1+1 = 5 points.
                    pts.RemoveAt( n - 1 );
                }
                pts.AddRange( iPts );
            }

            // At least one edge is needed; with none, pts is empty and the indexing below fails.
            n = pts.Count;

            Debug.Assert( pts[0].IsAlmostEqualTo( pts[n - 1] ),
            "expected first edge start point to equal last edge end point" );

            // The last point repeats the first, so removing it leaves the 4 distinct corners of
            // the square example.
            pts.RemoveAt( n - 1 );

            return pts;
        }
    }
}
