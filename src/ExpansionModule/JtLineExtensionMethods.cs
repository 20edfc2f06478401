/*
 * Point-on-segment test via endpoint distances and the triangle inequality.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtLineExtensionMethods
    {
        public static bool Contains( this Line line, XYZ p, double tolerance = 1e-9 )
        {
            XYZ p1 = line.GetEndPoint( 0 );
            XYZ p2 = line.GetEndPoint( 1 );

            double bbLength = p1.DistanceTo( p2 );
            double sum = p1.DistanceTo( p ) + p.DistanceTo( p2 );

            // Excess path length times line length; (0,0,0)-(2,0,0) with p=(1,1,0) gives
            // 0.83×2≈1.66, so false.
            return (sum - bbLength) * bbLength < tolerance;
        }
    }
}
