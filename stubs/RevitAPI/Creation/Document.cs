// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    /// <summary>Makes new elements in a document (<see cref="DB.Document.Create"/>).</summary>
    public class Document
    {
        internal Document(DB.Document document)
        {
            OwnerDocument = document;
        }

        /// <summary>The document the new elements go into.</summary>
        internal DB.Document OwnerDocument { get; }

        /// <summary>
        /// A line (or arc, or full circle) drawn in the view only, in the thin-lines style (细线). A line must be bound;
        /// the curve must lie in a plane parallel to the view.
        /// </summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            CheckView(view);
            if (!(geometryCurve is Arc))
            {
                CheckBound(geometryCurve);
            }
            if (view is View3D || !IsParallelToView(geometryCurve, view))
            {
                throw new ArgumentException("The curve is not in a plane parallel to the view.", nameof(geometryCurve));
            }
            DetailCurve curve = geometryCurve is Line ? new DetailLine() : new DetailCurve();
            curve.OwnerViewId = view.Id;
            return AddCurveElement(curve, geometryCurve);
        }

        /// <summary>A model curve on the sketch plane (it must lie in it), in the thin-lines style, on the plane's level.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            CheckBound(geometryCurve);
            if (!OwnerDocument.Holds(sketchPlane))
            {
                throw new ArgumentException("The sketch plane is not in the document.", nameof(sketchPlane));
            }
            Plane plane = sketchPlane.Plane;
            if (geometryCurve.Tessellate().Any(p => Math.Abs(p.Subtract(plane.Origin).DotProduct(plane.Normal)) > 1.0e-6))
            {
                throw new ArgumentException("The curve does not lie in the sketch plane.", nameof(geometryCurve));
            }
            ModelCurve curve = geometryCurve is Line ? new ModelLine() : new ModelCurve();
            curve.SketchPlaneId = sketchPlane.Id;
            curve.LevelId = sketchPlane.LevelId;
            return AddCurveElement(curve, geometryCurve);
        }

        /// <summary>
        /// Room separation lines along the curves: model curves in the &lt;房间分隔&gt; line style on the sketch plane
        /// (the curves, which must be horizontal, are moved onto it), on its level (the plan view's level when the
        /// plane has none).
        /// </summary>
        public ModelCurveArray NewRoomBoundaryLines(SketchPlane sketchPlane, CurveArray curves, View view)
        {
            if (sketchPlane == null || curves == null || view == null)
            {
                throw new ArgumentNullException(sketchPlane == null ? nameof(sketchPlane) : curves == null ? nameof(curves) : nameof(view));
            }
            if (!OwnerDocument.Holds(sketchPlane))
            {
                throw new ArgumentException("The sketch plane is not in the document.", nameof(sketchPlane));
            }
            CheckView(view);
            Plane plane = sketchPlane.Plane;
            if (Math.Abs(Math.Abs(plane.Normal.Z) - 1) > 1.0e-9)
            {
                throw new ArgumentException("Room separation lines need a horizontal sketch plane.", nameof(sketchPlane));
            }
            ElementId levelId = sketchPlane.LevelId != ElementId.InvalidElementId ? sketchPlane.LevelId : view.LevelId;
            if (!(OwnerDocument.Lookup(levelId) is Level))
            {
                throw new ArgumentException("The view is not a plan of a level.", nameof(view));
            }
            var flat = new List<Curve>();
            foreach (Curve curve in curves)
            {
                CheckBound(curve);
                IList<XYZ> points = curve.Tessellate();
                if (points.Any(p => Math.Abs(p.Z - points[0].Z) > 1.0e-6))
                {
                    throw new ArgumentException("A room separation line must be horizontal.", nameof(curves));
                }
                flat.Add(curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, plane.Origin.Z - points[0].Z))));
            }
            Category lines = OwnerDocument.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            Category separation = lines.SubCategories.Find(RoomRegions.SeparationStyle);
            var made = new List<ModelCurve>();
            foreach (Curve curve in flat)
            {
                ModelCurve line = curve is Line ? new ModelLine() : new ModelCurve();
                line.Category = separation;
                line.LineStyleId = separation.GraphicsStyleId;
                line.SketchPlaneId = sketchPlane.Id;
                line.LevelId = levelId;
                line.Location = new LocationCurve(curve);
                made.Add(OwnerDocument.AddElement(line));
            }
            return new ModelCurveArray(made);
        }

        /// <summary>
        /// A room on the level at the point (named 房间, numbered after the highest number), bounded by the region
        /// that walls and separation lines enclose there. Posts RoomFailures.RoomNotEnclosed when no region holds the
        /// point, RoomFailures.RoomsInSameRegion when another room holds it already.
        /// </summary>
        public Room NewRoom(Level level, UV point)
        {
            if (level == null || point == null)
            {
                throw new ArgumentNullException(level == null ? nameof(level) : nameof(point));
            }
            if (!OwnerDocument.Holds(level))
            {
                throw new ArgumentException("The level is not in the document.", nameof(level));
            }
            return PlaceRoom(level, new XYZ(point.U, point.V, level.Elevation));
        }

        /// <summary>A room in the circuit of a plan topology (a new one when <paramref name="room"/> is null), at a point inside it.</summary>
        public Room NewRoom(Room room, PlanCircuit circuit)
        {
            if (circuit == null)
            {
                throw new ArgumentNullException(nameof(circuit));
            }
            if (room != null)
            {
                throw new ArgumentException("Only new rooms are placed in circuits here; pass null.", nameof(room));
            }
            return PlaceRoom(circuit.Level, circuit.PointInside);
        }

        /// <summary>A tag of the room at the point in the plan view (at the view's level), of the first room tag type.</summary>
        public RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            if (roomId == null || point == null || viewId == null)
            {
                throw new ArgumentNullException(roomId == null ? nameof(roomId) : point == null ? nameof(point) : nameof(viewId));
            }
            var room = OwnerDocument.Lookup(roomId.HostElementId) as Room
                ?? throw new ArgumentException("The id is not a room of the document.", nameof(roomId));
            var view = OwnerDocument.Lookup(viewId) as View;
            CheckView(view);
            if (view.GenLevel == null)
            {
                throw new ArgumentException("Room tags go in plan views.", nameof(viewId));
            }
            var tag = new RoomTag
            {
                Category = OwnerDocument.Settings.Categories.get_Item(BuiltInCategory.OST_RoomTags),
                OwnerViewId = view.Id,
                RoomId = room.Id,
                TypeId = OwnerDocument.Elements.OfType<RoomTagType>().FirstOrDefault()?.Id ?? ElementId.InvalidElementId,
                Location = new LocationPoint(new XYZ(point.U, point.V, view.GenLevel.Elevation), 0),
            };
            return OwnerDocument.AddElement(tag);
        }

        /// <summary>An instance of the (active) symbol at the point on the level, turned by none.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            FamilyInstance instance = MakeInstance(symbol, level, new LocationPoint(location ?? throw new ArgumentNullException(nameof(location)), 0));
            instance.AddElevationParameter();
            return AddInstance(instance);
        }

        /// <summary>
        /// An instance of the symbol in the host (a door or window in a wall): its point goes onto the wall's
        /// location line (at the height given); it hands along the wall and faces the wall's exterior side. One that is
        /// no door or window has its offset above the level (FAMILY_BASE_LEVEL_OFFSET_PARAM).
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }
            if (!OwnerDocument.Holds(host))
            {
                throw new ArgumentException("The host is not in the document.", nameof(host));
            }
            level = level ?? OwnerDocument.Lookup(host.LevelId) as Level;
            XYZ point = location;
            XYZ along = XYZ.BasisX;
            if (host.Location is LocationCurve hostCurve && hostCurve.Curve is Line line)
            {
                along = new XYZ(line.Direction.X, line.Direction.Y, 0).Normalize();
                XYZ onLine = line.Project(new XYZ(location.X, location.Y, line.GetEndPoint(0).Z)).XYZPoint;
                point = new XYZ(onLine.X, onLine.Y, location.Z);
            }
            FamilyInstance instance = MakeInstance(symbol, level, new LocationPoint(point, Math.Atan2(along.Y, along.X)));
            instance.HostId = host.Id;
            instance.HandOrientation = along;
            instance.FacingOrientation = XYZ.BasisZ.CrossProduct(along);
            int category = symbol.Category?.Id.IntegerValue ?? 0;
            if (category != (int)BuiltInCategory.OST_Doors && category != (int)BuiltInCategory.OST_Windows)
            {
                instance.AddElevationParameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
            }
            return AddInstance(instance);
        }

        /// <summary>An instance of a line-based symbol along the curve on the level.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            CheckBound(curve);
            return AddInstance(MakeInstance(symbol, level, new LocationCurve(curve.Clone())));
        }

        /// <summary>
        /// A group of the elements (a new group type, 组 1, 组 2, ...): a detail group in their view when all are drawn
        /// in one view, a model group when none is.
        /// </summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            if (elementIds == null || elementIds.Count == 0)
            {
                throw new ArgumentException("A group needs elements.", nameof(elementIds));
            }
            List<Element> members = elementIds.Distinct().Select(id => OwnerDocument.Lookup(id)
                ?? throw new ArgumentException("The element " + id + " does not exist in the document.", nameof(elementIds))).ToList();
            List<ElementId> views = members.Select(e => e.OwnerViewId).Distinct().ToList();
            if (views.Count > 1)
            {
                throw new ArgumentException("Model elements and elements of different views cannot be grouped together.", nameof(elementIds));
            }
            int number = 1;
            while (OwnerDocument.Elements.OfType<GroupType>().Any(t => t.Name == "组 " + number))
            {
                number++;
            }
            GroupType type = OwnerDocument.AddElement(new GroupType { Name = "组 " + number, FamilyName = "组" });
            var group = new Group { TypeId = type.Id, OwnerViewId = views[0] };
            group.MemberIds.AddRange(members.Select(e => e.Id));
            List<ElementId> levels = members.Select(e => e.LevelId).Distinct().ToList();
            if (levels.Count == 1)
            {
                group.LevelId = levels[0];
            }
            OwnerDocument.AddElement(group);
            BoundingBoxXYZ box = group.get_BoundingBox(null);
            XYZ origin = box == null ? XYZ.Zero : new XYZ((box.Min.X + box.Max.X) / 2, (box.Min.Y + box.Max.Y) / 2, box.Min.Z);
            group.Location = new LocationPoint(origin, 0);
            return group;
        }

        /// <summary>A floor of the outline on the level.</summary>
        public Floor NewFloor(CurveArray profile, FloorType floorType, Level level, bool structural, XYZ normal)
        {
            if (profile == null || level == null)
            {
                throw new ArgumentNullException(profile == null ? nameof(profile) : nameof(level));
            }
            // Throws when the curves do not form a closed chain.
            CurveLoop.Create(profile.ToList());
            floorType = floorType ?? OwnerDocument.Elements.OfType<FloorType>().FirstOrDefault()
                ?? throw new ArgumentException("The document has no floor type.", nameof(floorType));
            var floor = new Floor
            {
                Category = OwnerDocument.Settings.Categories.get_Item(BuiltInCategory.OST_Floors),
                LevelId = level.Id,
                TypeId = floorType.Id,
            };
            floor.Profile.AddRange(profile.Select(c => c.Clone()));
            return OwnerDocument.AddElement(floor);
        }

        /// <summary>A dimension in the view along the line between the references (two or more), of the first dimension type.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references)
        {
            CheckView(view);
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }
            if (references == null || references.Cast<Reference>().Count() < 2)
            {
                throw new ArgumentException("A dimension needs two references or more.", nameof(references));
            }
            if (references.Cast<Reference>().Any(r => OwnerDocument.Lookup(r.ElementId) == null))
            {
                throw new ArgumentException("A reference points to no element of the document.", nameof(references));
            }
            var copy = new ReferenceArray();
            foreach (Reference reference in references)
            {
                copy.Append(reference);
            }
            var dimension = new Dimension
            {
                OwnerViewId = view.Id,
                TypeId = OwnerDocument.Elements.FirstOrDefault(e => e.GetType() == typeof(DimensionType))?.Id ?? ElementId.InvalidElementId,
                References = copy,
                Line = line.Clone(),
            };
            return OwnerDocument.AddElement(dimension);
        }

        /// <summary>
        /// An elbow joining the ends of two pipes whose lines meet: the fitting the first pipe's type prefers, at the
        /// meeting point, the pipes' ends cut back or drawn out to it and joined to it (see <see cref="MEPFittings"/>).
        /// </summary>
        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
        {
            return MEPFittings.Insert(OwnerDocument, RoutingPreferenceRuleGroupType.Elbows, connector1, connector2);
        }

        /// <summary>A tee: the first two connectors' pipes are the run (on one line), the third's is the branch.</summary>
        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
        {
            return MEPFittings.Insert(OwnerDocument, RoutingPreferenceRuleGroupType.Junctions, connector1, connector2, connector3);
        }

        /// <summary>A cross: connectors 1-2 and 3-4 are the two straight runs.</summary>
        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            return MEPFittings.Insert(OwnerDocument, RoutingPreferenceRuleGroupType.Crosses, connector1, connector2, connector3, connector4);
        }

        /// <summary>A union joining the ends of two pipes on one line, between the ends.</summary>
        public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2)
        {
            return MEPFittings.Insert(OwnerDocument, RoutingPreferenceRuleGroupType.Unions, connector1, connector2);
        }

        /// <summary>True when the curve lies in a plane parallel to the view's (perpendicular to its view direction).</summary>
        internal static bool IsParallelToView(Curve curve, View view)
        {
            XYZ normal = view.ViewDirection;
            if (normal == null)
            {
                return true;
            }
            IList<XYZ> points = curve.Tessellate();
            XYZ first = points[0];
            return points.All(p => Math.Abs(p.Subtract(first).DotProduct(normal)) <= 1.0e-6);
        }

        /// <summary>A new room at the point of the level; posts the failures of its placement.</summary>
        private Room PlaceRoom(Level level, XYZ point)
        {
            int number = OwnerDocument.Elements.OfType<Room>()
                .Select(r => int.TryParse(r.LookupParameter(Room.NumberParameter)?.AsString(), out int n) ? n : 0)
                .DefaultIfEmpty(0).Max() + 1;
            var room = new Room
            {
                Category = OwnerDocument.Settings.Categories.get_Item(BuiltInCategory.OST_Rooms),
                LevelId = level.Id,
                Location = new LocationPoint(point, 0),
            };
            room.get_Parameter(BuiltInParameter.ROOM_NAME).Initialize("房间");
            room.LookupParameter(Room.NumberParameter).Initialize(number.ToString(System.Globalization.CultureInfo.InvariantCulture));
            OwnerDocument.AddElement(room);
            RoomRegions.Plan plan = RoomRegions.PlanOf(OwnerDocument, level, SpatialElementBoundaryLocation.Finish, false);
            RoomRegions.Region region = plan.Locate(point.X, point.Y);
            if (region == null)
            {
                OwnerDocument.PostFailure(BuiltInFailures.RoomFailures.RoomNotEnclosed, FailureSeverity.Warning, new[] { room.Id },
                    "Room is not in a properly enclosed region");
            }
            else
            {
                SpatialElement holder = RoomRegions.HolderOf(OwnerDocument, level, plan, region, false);
                if (holder != null && holder != room)
                {
                    OwnerDocument.PostFailure(BuiltInFailures.RoomFailures.RoomsInSameRegion, FailureSeverity.Warning,
                        new[] { holder.Id, room.Id },
                        "Multiple Rooms are in the same enclosed region. The correct area and perimeter will be assigned to one Room and the others will display \"Redundant Room.\"");
                }
            }
            return room;
        }

        private void CheckView(View view)
        {
            if (!OwnerDocument.Holds(view))
            {
                throw new ArgumentException("The view is not in the document.", nameof(view));
            }
            if (view.IsTemplate)
            {
                throw new ArgumentException("The view is a template.", nameof(view));
            }
        }

        private static void CheckBound(Curve curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }
            if (!curve.IsBound)
            {
                throw new ArgumentException("The curve must be bound.", nameof(curve));
            }
        }

        /// <summary>Gives the curve element its category (Lines), line style (细线) and curve, and adds it.</summary>
        private T AddCurveElement<T>(T element, Curve curve) where T : CurveElement
        {
            Category lines = OwnerDocument.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            element.Category = lines;
            element.LineStyleId = lines.SubCategories.Find(Categories.ThinLines).GraphicsStyleId;
            element.Location = new LocationCurve(curve.Clone());
            return OwnerDocument.AddElement(element);
        }

        /// <summary>An instance of the symbol (which must be active) with its family's instance parameters.</summary>
        private FamilyInstance MakeInstance(FamilySymbol symbol, Level level, Location location)
        {
            if (!OwnerDocument.Holds(symbol))
            {
                throw new ArgumentException("The symbol is not in the document.", nameof(symbol));
            }
            if (!symbol.IsActive)
            {
                throw new ArgumentException("The symbol is not active.", nameof(symbol));
            }
            var instance = new FamilyInstance
            {
                Category = symbol.Category,
                TypeId = symbol.Id,
                LevelId = level?.Id ?? ElementId.InvalidElementId,
                Location = location,
            };
            foreach (Parameter parameter in symbol.InstanceParameters)
            {
                if (parameter.Definition is InternalDefinition definition && definition.BuiltInParameter.HasValue)
                {
                    instance.AddParameter(definition.BuiltInParameter.Value, parameter.Value);
                    continue;
                }
                instance.AddParameter(parameter.Definition.Name, parameter.Definition.ParameterType, parameter.Value);
            }
            instance.MEPModel = MEPModel.For(instance, symbol);
            return instance;
        }

        /// <summary>Adds the instance; one of the same symbol at the same place and host posts OverlapFailures.DuplicateInstances.</summary>
        private FamilyInstance AddInstance(FamilyInstance instance)
        {
            OwnerDocument.AddElement(instance);
            XYZ point = (instance.Location as LocationPoint)?.Point;
            FamilyInstance twin = point == null ? null : OwnerDocument.Elements.OfType<FamilyInstance>().FirstOrDefault(other =>
                other != instance && other.TypeId == instance.TypeId && other.HostId == instance.HostId
                && other.Location is LocationPoint p && p.Point.IsAlmostEqualTo(point, 1.0e-6));
            if (twin != null)
            {
                OwnerDocument.PostFailure(BuiltInFailures.OverlapFailures.DuplicateInstances, FailureSeverity.Warning,
                    new[] { twin.Id, instance.Id },
                    "There are identical instances in the same place. This will result in double counting in schedules.");
            }
            return instance;
        }
    }
}
