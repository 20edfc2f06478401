// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A placed instance of a family type: a door, a window, a fixture, a fitting. Its facing and hand
    /// orientations turn with it; a door or window in a wall hands along the wall and faces its exterior side
    /// (left of the wall's direction) unless flipped.
    /// </summary>
    public class FamilyInstance : Instance
    {
        /// <summary>How far beyond its wall's face the rooms of a door or window are looked for (ft).</summary>
        private const double ProbeBeyondFace = 0.1;

        internal FamilyInstance()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, string.Empty);
            MEPModel = new MEPModel(null);
            FacingOrientation = XYZ.BasisY;
            HandOrientation = XYZ.BasisX;
        }

        /// <summary>The family type of the instance.</summary>
        public FamilySymbol Symbol
        {
            get { return Document?.GetElement(TypeId) as FamilySymbol; }
        }

        /// <summary>The element that hosts the instance (the wall of a door or window); null when unhosted.</summary>
        public Element Host
        {
            get { return Document?.GetElement(HostId); }
        }

        internal ElementId HostId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        /// <summary>The unit vector the instance faces (for a door, its outward side).</summary>
        public XYZ FacingOrientation { get => Get<XYZ>(); internal set => Set(value); }

        /// <summary>The unit vector of the instance's hand side.</summary>
        public XYZ HandOrientation { get => Get<XYZ>(); internal set => Set(value); }

        /// <summary>
        /// The room a door or window leads out of: the one beyond its wall's face on the side opposite its facing
        /// orientation (a flip swaps the rooms); null when none stands there or the instance is not in a wall.
        /// </summary>
        public Room FromRoom
        {
            get { return Document.Wrap(RoomBeside(-1)); }
        }

        /// <summary>The room a door or window leads into: the one beyond its wall's face on its facing side; null when none.</summary>
        public Room ToRoom
        {
            get { return Document.Wrap(RoomBeside(1)); }
        }

        /// <summary>
        /// The room the instance stands in: for a door or window in a wall, the room it leads into (its point lies in
        /// the wall); for others the room whose volume holds the location point; null when none.
        /// </summary>
        public Room Room
        {
            get
            {
                if (Document == null || !(Location is LocationPoint location))
                {
                    return null;
                }
                if (Document.Lookup(HostId) is Wall)
                {
                    return ToRoom;
                }
                return Document.Wrap(Document.Elements.OfType<Room>().FirstOrDefault(r => r.IsPointInRoom(location.Point)));
            }
        }

        /// <summary>The MEP side of the instance: its connectors (a null manager when the family has none).</summary>
        public MEPModel MEPModel { get => Get<MEPModel>(); internal set => Set(value); }

        /// <summary>
        /// The offset of the instance above its level, which moves its point: INSTANCE_ELEVATION_PARAM of an unhosted
        /// instance, FAMILY_BASE_LEVEL_OFFSET_PARAM of one in a wall.
        /// </summary>
        internal void AddElevationParameter(BuiltInParameter parameterId = BuiltInParameter.INSTANCE_ELEVATION_PARAM)
        {
            AddParameter(parameterId,
                e => e.Location is LocationPoint p ? p.Point.Z - LevelElevation(e) : (object)null,
                (e, v) =>
                {
                    if (e.Location is LocationPoint p)
                    {
                        p.Point = new XYZ(p.Point.X, p.Point.Y, LevelElevation(e) + (double)v);
                    }
                });
        }

        /// <summary>
        /// The instance's geometry: an instance of its symbol's box (the instance's box in its own axes: origin at its
        /// point, X along its hand, Y along its facing); empty when that box encloses no volume.
        /// </summary>
        public override GeometryElement get_Geometry(Options options)
        {
            var objects = new System.Collections.Generic.List<GeometryObject>();
            BoundingBoxXYZ box = get_BoundingBox(null);
            if (box != null && Location is LocationPoint point)
            {
                Transform placement = Transform.Identity;
                placement.Origin = point.Point;
                placement.BasisX = HandOrientation;
                placement.BasisY = FacingOrientation;
                Transform inverse = placement.Inverse;
                var corners = new System.Collections.Generic.List<XYZ>();
                foreach (double x in new[] { box.Min.X, box.Max.X })
                {
                    foreach (double y in new[] { box.Min.Y, box.Max.Y })
                    {
                        foreach (double z in new[] { box.Min.Z, box.Max.Z })
                        {
                            corners.Add(inverse.OfPoint(new XYZ(x, y, z)));
                        }
                    }
                }
                XYZ min = new XYZ(corners.Min(c => c.X), corners.Min(c => c.Y), corners.Min(c => c.Z));
                XYZ max = new XYZ(corners.Max(c => c.X), corners.Max(c => c.Y), corners.Max(c => c.Z));
                if (max.X - min.X > Curve.ShortCurveTolerance && max.Y - min.Y > Curve.ShortCurveTolerance && max.Z - min.Z > 0)
                {
                    XYZ[] plan = { min, new XYZ(max.X, min.Y, min.Z), new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z) };
                    var outline = new Curve[4];
                    for (int i = 0; i < 4; i++)
                    {
                        outline[i] = Line.CreateBound(plan[i], plan[(i + 1) % 4]);
                    }
                    Solid solid = GeometryCreationUtilities.ExtrudeUp(new[] { outline }, min.Z, max.Z - min.Z);
                    objects.Add(new GeometryInstance(new GeometryElement(new GeometryObject[] { solid }), placement));
                }
            }
            return new GeometryElement(objects);
        }

        /// <summary>The room just beyond the host wall's face on the facing side (1) or the other (-1).</summary>
        private Room RoomBeside(int side)
        {
            if (Document == null || !(Document.Lookup(HostId) is Wall wall) || !(Location is LocationPoint location)
                || !(Document.Lookup(LevelId) is Level level))
            {
                return null;
            }
            double reach = (wall.WallType?.GetCompoundStructure()?.GetWidth() ?? 0) / 2 + ProbeBeyondFace;
            XYZ facing = new XYZ(FacingOrientation.X, FacingOrientation.Y, 0);
            if (facing.IsZeroLength())
            {
                return null;
            }
            XYZ probe = location.Point + facing.Normalize() * (side * reach);
            return RoomRegions.RoomAt(Document, level, probe.X, probe.Y);
        }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || HostId == id;
        }

        /// <summary>
        /// The points the box encloses: the location's; for an unhosted instance whose type (or itself) gives a
        /// 宽度 and 深度, the corners of that footprint centred on its point (width along its hand, depth along its
        /// facing) up to its 高度; and the connectors' (a fitting reaches to its ends).
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<XYZ> BoxPoints()
        {
            System.Collections.Generic.IEnumerable<XYZ> points = base.BoxPoints();
            double width = Size("宽度"), depth = Size("深度");
            if (HostId == ElementId.InvalidElementId && width > 0 && depth > 0 && Location is LocationPoint placed)
            {
                XYZ hand = HandOrientation * (width / 2), facing = FacingOrientation * (depth / 2), up = XYZ.BasisZ * Size("高度");
                points = points.Concat(new[] { hand + facing, hand - facing, -hand + facing, -hand - facing }
                    .SelectMany(corner => new[] { placed.Point + corner, placed.Point + corner + up })).ToList();
            }
            ConnectorManager connectors = MEPModel?.ConnectorManager;
            return connectors == null ? points : points.Concat(connectors.Connectors.Cast<Connector>().Select(c => c.Origin));
        }

        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            FacingOrientation = transform.OfVector(FacingOrientation).Normalize();
            HandOrientation = transform.OfVector(HandOrientation).Normalize();
        }

        /// <summary>The length parameter of the name on the instance, else on its type; 0 when neither has it.</summary>
        private double Size(string name)
        {
            Parameter size = LookupParameter(name) ?? Symbol?.LookupParameter(name);
            return size != null && size.StorageType == StorageType.Double ? size.AsDouble() : 0;
        }

        private static double LevelElevation(Element element)
        {
            return (element.Document?.Lookup(element.LevelId) as Level)?.Elevation ?? 0;
        }
    }
}
