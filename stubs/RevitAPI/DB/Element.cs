// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a document: it has an id in its document, a category, a type, a level, an owner view, a
    /// location and parameters. The document that holds the element sets these; the element's class adds its
    /// built-in parameters as it is made.
    /// As in Revit, <see cref="DB.Document.GetElement(ElementId)"/> and the collectors give a new object for the element
    /// at each call (a wrapper, see <see cref="Wrap"/>): the wrappers and the element the document holds share its
    /// state, but each is equal only to itself. So every value of the element that changes after it is made lives
    /// in one store that they share (<see cref="Get{T}"/>, <see cref="Set{T}"/>); the collections and objects it
    /// holds (parameters, stored entities, connectors) are shared as they are.
    /// </summary>
    public class Element
    {
        private readonly List<Parameter> parameters = new List<Parameter>();
        private readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

        /// <summary>The element's values by the name of the property that holds each; shared with its wrappers.</summary>
        private readonly Dictionary<string, object> state = new Dictionary<string, object>();

        /// <summary>For a wrapper, the element the document holds; null for that element itself.</summary>
        private Element wrapped;

        protected internal Element()
        {
        }

        /// <summary>The document that holds the element.</summary>
        public Document Document { get => Get<Document>(); internal set => Set(value); }

        public ElementId Id { get => Get(ElementId.InvalidElementId); internal set => Set(value); }

        /// <summary>The category; null for elements without one.</summary>
        public Category Category { get => Get<Category>(); internal set => Set(value); }

        /// <summary>The level the element belongs to; InvalidElementId when it has none.</summary>
        public ElementId LevelId { get => Get(ElementId.InvalidElementId); internal set => Set(value); }

        /// <summary>The view that owns a view-specific element; InvalidElementId for a model element.</summary>
        public ElementId OwnerViewId { get => Get(ElementId.InvalidElementId); internal set => Set(value); }

        /// <summary>True when the element is drawn in one view only (it has an owner view).</summary>
        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        /// <summary>Where the element stands: a point or a curve; null when it has no such location.</summary>
        public Location Location
        {
            get => Get<Location>();
            internal set
            {
                Set(value);
                if (value != null)
                {
                    value.Owner = Self;
                }
            }
        }

        /// <summary>
        /// The name; an instance without a name of its own (a wall, a door) shows its type's name. Setting it renames
        /// the element (in an open transaction).
        /// </summary>
        public virtual string Name
        {
            get
            {
                string name = Get(string.Empty);
                return name.Length == 0 && TypeId != ElementId.InvalidElementId ? Document?.Lookup(TypeId)?.Name ?? name : name;
            }
            set
            {
                Document?.EnsureModifiable();
                Set(value ?? throw new ArgumentNullException(nameof(value)));
            }
        }

        /// <summary>The id of the element's type; InvalidElementId when it has none.</summary>
        internal ElementId TypeId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        /// <summary>The element the document holds: this one, or the one this wraps.</summary>
        internal Element Self => wrapped ?? this;

        /// <summary>
        /// A new object for the element, as Revit gives at each look-up: it shares the element's state (the store and
        /// the collections, which a shallow copy shares) but is equal only to itself.
        /// </summary>
        internal Element Wrap()
        {
            var wrapper = (Element)MemberwiseClone();
            wrapper.wrapped = Self;
            return wrapper;
        }

        /// <summary>The value stored under the key (the calling property's name); the fallback when none is.</summary>
        internal T Get<T>(T fallback = default, [CallerMemberName] string key = null)
        {
            return state.TryGetValue(key, out object value) ? (T)value : fallback;
        }

        /// <summary>Stores the value under the key (the calling property's name), for the element and its wrappers.</summary>
        internal void Set<T>(T value, [CallerMemberName] string key = null)
        {
            state[key] = value;
        }

        /// <summary>The element's parameters, built-in and added.</summary>
        internal List<Parameter> ParameterList => parameters;

        /// <summary>All the parameters of the element.</summary>
        public ParameterSet Parameters => new ParameterSet(parameters);

        /// <summary>The built-in parameter, or null when the element lacks it.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return parameters.Find(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);
        }

        /// <summary>The first parameter with this name, or null.</summary>
        public Parameter LookupParameter(string name)
        {
            return parameters.Find(p => p.Definition.Name == name);
        }

        /// <summary>Every parameter with this name.</summary>
        public IList<Parameter> GetParameters(string name)
        {
            return parameters.FindAll(p => p.Definition.Name == name);
        }

        public ElementId GetTypeId()
        {
            return TypeId;
        }

        /// <summary>
        /// The element's box (the view is not used: the model box); from its location, widened by
        /// <see cref="BoxPoints"/> where a class knows its extent; null when it has no location.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            List<XYZ> points = BoxPoints().ToList();
            if (points.Count == 0)
            {
                return null;
            }
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        /// <summary>
        /// The element's geometry, made afresh at each call. Here: a room's solid (<see cref="Solid.OfRoom"/>; none
        /// when it has no boundary); walls, floors, roofs, family instances and imports give theirs.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options)
        {
            if (this is Architecture.Room room)
            {
                Solid solid = Solid.OfRoom(room);
                return new GeometryElement(solid != null ? new GeometryObject[] { solid } : new GeometryObject[0]);
            }
            throw new NotImplementedException("Element.get_Geometry");
        }

        /// <summary>The face, edge or curve of the element's geometry that the reference points to.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException(nameof(reference));
            }
            if (reference.ElementId != Id || reference.GeometryObject == null)
            {
                throw new ArgumentException("The reference does not point to a piece of this element's geometry.", nameof(reference));
            }
            return reference.GeometryObject;
        }

        /// <summary>
        /// The data stored on the element under the schema; an entity without a schema when none is stored.
        /// </summary>
        public Entity GetEntity(Schema schema)
        {
            if (schema == null)
            {
                throw new ArgumentNullException(nameof(schema));
            }
            return entities.TryGetValue(schema.GUID, out Entity entity) ? new Entity(entity) : new Entity();
        }

        /// <summary>Stores the entity on the element, replacing what was stored under its schema.</summary>
        public void SetEntity(Entity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            if (entity.Schema == null)
            {
                throw new ArgumentException("The entity has no schema.", nameof(entity));
            }
            Document?.EnsureModifiable();
            entities[entity.Schema.GUID] = new Entity(entity);
        }

        /// <summary>Removes the data stored under the schema; false when there was none.</summary>
        public bool DeleteEntity(Schema schema)
        {
            if (schema == null)
            {
                throw new ArgumentNullException(nameof(schema));
            }
            Document?.EnsureModifiable();
            return entities.Remove(schema.GUID);
        }

        /// <summary>Adds a built-in parameter holding its own value (or sets the value when the element has it).</summary>
        internal Parameter AddParameter(BuiltInParameter parameterId, object initialValue)
        {
            Parameter parameter = get_Parameter(parameterId);
            if (parameter == null)
            {
                InternalDefinition definition = BuiltInParameterTable.Definition(parameterId);
                parameter = new Parameter(Self, definition, BuiltInParameterTable.StorageOf(definition.ParameterType),
                    new ElementId(parameterId));
                parameters.Add(parameter);
            }
            parameter.Initialize(initialValue);
            return parameter;
        }

        /// <summary>Adds a built-in parameter that shows a property of the element; read-only when write is null.</summary>
        internal Parameter AddParameter(BuiltInParameter parameterId, Func<Element, object> read, Action<Element, object> write)
        {
            InternalDefinition definition = BuiltInParameterTable.Definition(parameterId);
            var parameter = new Parameter(Self, definition, BuiltInParameterTable.StorageOf(definition.ParameterType),
                new ElementId(parameterId), read, write);
            parameters.RemoveAll(p => p.Id == parameter.Id);
            parameters.Add(parameter);
            return parameter;
        }

        /// <summary>Adds a parameter that is not built in (a family's own, a model file's), or sets the one of that name.</summary>
        internal Parameter AddParameter(string parameterName, ParameterType parameterType, object initialValue, bool isShared = false)
        {
            Parameter parameter = LookupParameter(parameterName);
            if (parameter == null || parameter.Definition.ParameterType != parameterType)
            {
                parameter = new Parameter(Self, new InternalDefinition(parameterName, parameterType, null),
                    BuiltInParameterTable.StorageOf(parameterType), ElementId.InvalidElementId, false, isShared);
                parameters.Add(parameter);
            }
            parameter.Initialize(initialValue);
            return parameter;
        }

        /// <summary>The parameter named so that shows a property of the element (line style, room number, ...).</summary>
        internal Parameter AddParameter(string parameterName, ParameterType parameterType, Func<Element, object> read,
            Action<Element, object> write)
        {
            var parameter = new Parameter(Self, new InternalDefinition(parameterName, parameterType, null),
                BuiltInParameterTable.StorageOf(parameterType), ElementId.InvalidElementId, read, write);
            parameters.Add(parameter);
            return parameter;
        }

        /// <summary>Adds the type parameter (ELEM_TYPE_PARAM), which shows and changes the element's type.</summary>
        internal void AddTypeParameter()
        {
            AddParameter(BuiltInParameter.ELEM_TYPE_PARAM, e => e.TypeId, (e, v) => e.TypeId = (ElementId)v);
        }

        /// <summary>
        /// True for a model element that views draw (see <see cref="View.Shows"/>): one with a category that is not a
        /// type or a view.
        /// </summary>
        internal virtual bool IsModelGraphic => Category != null && !(this is ElementType) && !(this is View);

        /// <summary>True when deleting the element with this id deletes this one too (its view, type, level, host, ...).</summary>
        internal virtual bool DependsOn(ElementId id)
        {
            return OwnerViewId == id || TypeId == id || LevelId == id;
        }

        /// <summary>Maps the element by the transform (a move, a copy's offset, a rotation).</summary>
        internal virtual void TransformBy(Transform transform)
        {
            Location?.Transform(transform);
        }

        /// <summary>The points the element's box encloses: its location point, or its curve's tessellation.</summary>
        internal virtual IEnumerable<XYZ> BoxPoints()
        {
            switch (Location)
            {
                case LocationPoint point:
                    return new[] { point.Point };
                case LocationCurve curve:
                    return curve.Curve.Tessellate();
                default:
                    return Enumerable.Empty<XYZ>();
            }
        }
    }
}
