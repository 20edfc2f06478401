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
        /// A line (or arc) drawn in the view only, in the thin-lines style (细线). The curve must be bound and lie in
        /// a plane parallel to the view.
        /// </summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            CheckView(view);
            CheckBound(geometryCurve);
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
            if (sketchPlane == null || OwnerDocument.GetElement(sketchPlane.Id) != sketchPlane)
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

        /// <summary>Room separation lines along the curves, on the sketch plane of the plan view.</summary>
        public ModelCurveArray NewRoomBoundaryLines(SketchPlane sketchPlane, CurveArray curves, View view)
        {
            throw new NotImplementedException("Document.NewRoomBoundaryLines");
        }

        /// <summary>A room on the level at the point, bounded by the region that walls and separation lines enclose.</summary>
        public Room NewRoom(Level level, UV point)
        {
            throw new NotImplementedException("Document.NewRoom");
        }

        /// <summary>A room in the circuit of a plan topology (the room given, or a new one when null).</summary>
        public Room NewRoom(Room room, PlanCircuit circuit)
        {
            throw new NotImplementedException("Document.NewRoom");
        }

        /// <summary>A tag of the room at the point in the view.</summary>
        public RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            throw new NotImplementedException("Document.NewRoomTag");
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
        /// location line (at the height given); it hands along the wall and faces the wall's exterior side.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }
            if (host == null || OwnerDocument.GetElement(host.Id) != host)
            {
                throw new ArgumentException("The host is not in the document.", nameof(host));
            }
            level = level ?? OwnerDocument.GetElement(host.LevelId) as Level;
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
            return AddInstance(instance);
        }

        /// <summary>An instance of a line-based symbol along the curve on the level.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            CheckBound(curve);
            return AddInstance(MakeInstance(symbol, level, new LocationCurve(curve.Clone())));
        }

        /// <summary>A group of the elements.</summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            throw new NotImplementedException("Document.NewGroup");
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
            if (references.Cast<Reference>().Any(r => OwnerDocument.GetElement(r.ElementId) == null))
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

        /// <summary>An elbow joining the two connectors.</summary>
        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
        {
            throw new NotImplementedException("Document.NewElbowFitting");
        }

        /// <summary>A tee: the first two connectors run straight through, the third is the branch.</summary>
        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
        {
            throw new NotImplementedException("Document.NewTeeFitting");
        }

        /// <summary>A cross: connectors 1-2 and 3-4 are the two straight runs.</summary>
        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            throw new NotImplementedException("Document.NewCrossFitting");
        }

        /// <summary>A union joining two collinear connectors.</summary>
        public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2)
        {
            throw new NotImplementedException("Document.NewUnionFitting");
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

        private void CheckView(View view)
        {
            if (view == null || OwnerDocument.GetElement(view.Id) != view)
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
            if (symbol == null || OwnerDocument.GetElement(symbol.Id) != symbol)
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
                instance.AddParameter(parameter.Definition.Name, parameter.Definition.ParameterType, parameter.Value);
            }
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
