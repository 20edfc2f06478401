// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>A 2D point or vector (a face's parameters, or plan coordinates in feet).</summary>
    public class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public double DistanceTo(UV source)
        {
            double du = U - source.U, dv = V - source.V;
            return Math.Sqrt(du * du + dv * dv);
        }

        public static UV operator +(UV left, UV right) => new UV(left.U + right.U, left.V + right.V);

        public static UV operator /(UV left, double value) => new UV(left.U / value, left.V / value);

        public override string ToString()
        {
            return "(" + U.ToString("F9", CultureInfo.InvariantCulture) + ", "
                + V.ToString("F9", CultureInfo.InvariantCulture) + ")";
        }
    }
}
