// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A convex piece of a solid: a flat convex polygon swept along a vector. A solid is the union of its pieces
    /// (they meet only on their sides), which is what containment and the overlap of two solids are worked out on.
    /// Where the solid's profile has arcs, the pieces follow their chords, and the piece carries the most the chords
    /// fall short of the arcs (its fuzz): overlaps no deeper than the fuzz of both pieces are taken as touches.
    /// </summary>
    internal sealed class ConvexBlock
    {
        /// <summary>Overlaps thinner than this (feet) are touches, not overlaps.</summary>
        internal const double Tolerance = 1.0e-6;

        private readonly XYZ[] bottom;
        private readonly XYZ shift;
        private readonly XYZ[] vertices;
        private readonly List<KeyValuePair<XYZ, double>> planes = new List<KeyValuePair<XYZ, double>>();
        private readonly List<XYZ> directions = new List<XYZ>();

        internal ConvexBlock(IList<XYZ> bottom, XYZ shift, double fuzz)
        {
            this.bottom = bottom.ToArray();
            this.shift = shift;
            Fuzz = fuzz;
            vertices = this.bottom.Concat(this.bottom.Select(p => p.Add(shift))).ToArray();
            Min = new XYZ(vertices.Min(p => p.X), vertices.Min(p => p.Y), vertices.Min(p => p.Z));
            Max = new XYZ(vertices.Max(p => p.X), vertices.Max(p => p.Y), vertices.Max(p => p.Z));

            // The polygon's normal on the side of the sweep (Newell's method), and its edges counter-clockwise about it.
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < this.bottom.Length; i++)
            {
                XYZ a = this.bottom[i], b = this.bottom[(i + 1) % this.bottom.Length];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            XYZ turn = new XYZ(nx, ny, nz);
            XYZ normal = turn.DotProduct(shift) >= 0 ? turn.Normalize() : turn.Normalize().Negate();
            bool counterclockwise = turn.DotProduct(normal) > 0;
            AddPlane(normal.Negate(), this.bottom[0]);
            AddPlane(normal, this.bottom[0].Add(shift));
            directions.Add(shift.Normalize());
            for (int i = 0; i < this.bottom.Length; i++)
            {
                XYZ a = this.bottom[i], b = this.bottom[(i + 1) % this.bottom.Length];
                XYZ along = b.Subtract(a);
                if (along.GetLength() < Tolerance)
                {
                    continue;
                }
                XYZ outward = along.CrossProduct(shift).Normalize();
                AddPlane(counterclockwise ? outward : outward.Negate(), a);
                directions.Add(along.Normalize());
            }
        }

        internal XYZ Min { get; }

        /// <summary>How far the chords of the profile's arcs fall short of them at most (0 without arcs).</summary>
        internal double Fuzz { get; }

        internal XYZ Max { get; }

        /// <summary>True when the insides of the two blocks share a volume (no plane of the separating-axis test parts them).</summary>
        internal bool Overlaps(ConvexBlock other)
        {
            double tolerance = Tolerance + Fuzz + other.Fuzz;
            if (Min.X >= other.Max.X - tolerance || other.Min.X >= Max.X - tolerance
                || Min.Y >= other.Max.Y - tolerance || other.Min.Y >= Max.Y - tolerance
                || Min.Z >= other.Max.Z - tolerance || other.Min.Z >= Max.Z - tolerance)
            {
                return false;
            }
            var axes = new List<XYZ>();
            axes.AddRange(planes.Select(p => p.Key));
            axes.AddRange(other.planes.Select(p => p.Key));
            foreach (XYZ a in directions)
            {
                foreach (XYZ b in other.directions)
                {
                    XYZ axis = a.CrossProduct(b);
                    if (axis.GetLength() > 1.0e-9)
                    {
                        axes.Add(axis.Normalize());
                    }
                }
            }
            foreach (XYZ axis in axes)
            {
                double minA = vertices.Min(p => p.DotProduct(axis)), maxA = vertices.Max(p => p.DotProduct(axis));
                double minB = other.vertices.Min(p => p.DotProduct(axis)), maxB = other.vertices.Max(p => p.DotProduct(axis));
                if (Math.Min(maxA, maxB) - Math.Max(minA, minB) <= tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        internal ConvexBlock Transformed(Transform transform)
        {
            return new ConvexBlock(bottom.Select(transform.OfPoint).ToList(), transform.OfVector(shift),
                Fuzz * transform.BasisX.GetLength());
        }

        private void AddPlane(XYZ normal, XYZ point)
        {
            planes.Add(new KeyValuePair<XYZ, double>(normal, normal.DotProduct(point)));
        }
    }
}
