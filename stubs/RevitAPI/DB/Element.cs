// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a document: it has an id in its document, a category, a type, a level, an owner view, a
    /// location and parameters. The document that holds the element sets these.
    /// </summary>
    public class Element
    {
        private readonly List<Parameter> parameters = new List<Parameter>();
        private readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();
        private string name = string.Empty;

        protected Element()
        {
        }

        /// <summary>The document that holds the element.</summary>
        public Document Document { get; internal set; }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>The category; null for elements without one.</summary>
        public Category Category { get; internal set; }

        /// <summary>The level the element belongs to; InvalidElementId when it has none.</summary>
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>The view that owns a view-specific element; InvalidElementId for a model element.</summary>
        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>True when the element is drawn in one view only (it has an owner view).</summary>
        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        /// <summary>Where the element stands: a point or a curve; null when it has no such location.</summary>
        public Location Location { get; internal set; }

        public virtual string Name
        {
            get => name;
            set => name = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>The id of the element's type; InvalidElementId when it has none.</summary>
        internal ElementId TypeId { get; set; } = ElementId.InvalidElementId;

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

        /// <summary>The element's box in the view given (null: the model box); null when it has none.</summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            throw new NotImplementedException("Element.get_BoundingBox");
        }

        public virtual GeometryElement get_Geometry(Options options)
        {
            throw new NotImplementedException("Element.get_Geometry");
        }

        /// <summary>The face, edge or curve of the element's geometry that the reference points to.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            throw new NotImplementedException("Element.GetGeometryObjectFromReference");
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
            entities[entity.Schema.GUID] = new Entity(entity);
        }

        /// <summary>Removes the data stored under the schema; false when there was none.</summary>
        public bool DeleteEntity(Schema schema)
        {
            if (schema == null)
            {
                throw new ArgumentNullException(nameof(schema));
            }
            return entities.Remove(schema.GUID);
        }
    }
}
