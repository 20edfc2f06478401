// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A wall along its location line (at its level's elevation, the base offset above); its width is that of its
    /// type's layers, its height the parameter 无连接高度 (unconnected height).
    /// </summary>
    public class Wall : HostObject
    {
        /// <summary>The name of the height parameter.</summary>
        internal const string HeightParameter = "无连接高度";

        internal Wall()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, e => ((Wall)e).WallType?.GetCompoundStructure()?.GetWidth(), null);
            AddParameter(BuiltInParameter.WALL_BASE_OFFSET, 0.0);
            AddParameter(HeightParameter, ParameterType.Length, 10.0);
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, string.Empty);
        }

        /// <summary>
        /// A new wall of the document's first wall type along <paramref name="curve"/> on the level, as high as the
        /// distance to the next level up (10 ft when there is none).
        /// </summary>
        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            if (curve == null || !curve.IsBound)
            {
                throw new ArgumentException("The wall needs a bound curve.", nameof(curve));
            }
            var level = document.Lookup(levelId ?? throw new ArgumentNullException(nameof(levelId))) as Level
                ?? throw new ArgumentException("The id " + levelId + " is not a level of the document.", nameof(levelId));
            WallType type = document.Elements.OfType<WallType>().FirstOrDefault()
                ?? throw new InvalidOperationException("The document has no wall type.");
            var wall = new Wall
            {
                Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_Walls),
                LevelId = level.Id,
                TypeId = type.Id,
                Location = new LocationCurve(curve.Clone()),
            };
            Level above = document.Elements.OfType<Level>().Where(l => l.Elevation > level.Elevation + 1.0e-9)
                .OrderBy(l => l.Elevation).FirstOrDefault();
            wall.LookupParameter(HeightParameter).Initialize(above != null ? above.Elevation - level.Elevation : 10.0);
            return document.AddElement(wall);
        }

        /// <summary>The wall's type; setting it changes the type of the wall.</summary>
        public WallType WallType
        {
            get { return Document?.GetElement(TypeId) as WallType; }
            set
            {
                Document?.EnsureModifiable();
                TypeId = (value ?? throw new ArgumentNullException(nameof(value))).Id;
            }
        }

        /// <summary>The thickness of the wall in feet.</summary>
        public double Width
        {
            get
            {
                CompoundStructure structure = WallType?.GetCompoundStructure();
                if (structure == null)
                {
                    throw new InvalidOperationException("The wall has no type with a layer structure.");
                }
                return structure.GetWidth();
            }
        }

        /// <summary>The unconnected height in feet.</summary>
        internal double Height => LookupParameter(HeightParameter).AsDouble();

        /// <summary>The elevation of the wall's base in feet.</summary>
        internal double BaseElevation =>
            ((Document?.Lookup(LevelId) as Level)?.Elevation ?? 0) + get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();

        /// <summary>
        /// The wall's solid: its footprint (the location line ± half the width; arcs for a curved wall) extruded from
        /// its base up by its height. Openings are not cut.
        /// </summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var objects = new List<GeometryObject>();
            double half = (WallType?.GetCompoundStructure()?.GetWidth() ?? 0) / 2;
            if (Location is LocationCurve location && half > 0)
            {
                Curve side = location.Curve.CreateOffset(half, XYZ.BasisZ);
                Curve otherSide = location.Curve.CreateOffset(-half, XYZ.BasisZ);
                var footprint = new List<Curve>
                {
                    side,
                    Line.CreateBound(side.GetEndPoint(1), otherSide.GetEndPoint(1)),
                    otherSide.CreateReversed(),
                    Line.CreateBound(otherSide.GetEndPoint(0), side.GetEndPoint(0)),
                };
                Solid solid = GeometryCreationUtilities.ExtrudeUp(new[] { footprint }, BaseElevation, Height);
                if (solid != null)
                {
                    objects.Add(solid);
                }
            }
            return new GeometryElement(objects);
        }

        /// <summary>The corners of the wall's footprint (location line ± half the width) at its base and top.</summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            if (!(Location is LocationCurve location))
            {
                return Enumerable.Empty<XYZ>();
            }
            double half = (WallType?.GetCompoundStructure()?.GetWidth() ?? 0) / 2;
            var points = new List<XYZ>();
            IList<XYZ> line = location.Curve.Tessellate();
            for (int i = 0; i < line.Count; i++)
            {
                XYZ along = (i + 1 < line.Count ? line[i + 1] - line[i] : line[i] - line[i - 1]).Normalize();
                XYZ side = XYZ.BasisZ.CrossProduct(along).Multiply(half);
                foreach (XYZ p in new[] { line[i] + side, line[i] - side })
                {
                    points.Add(new XYZ(p.X, p.Y, BaseElevation));
                    points.Add(new XYZ(p.X, p.Y, BaseElevation + Height));
                }
            }
            return points;
        }
    }
}
