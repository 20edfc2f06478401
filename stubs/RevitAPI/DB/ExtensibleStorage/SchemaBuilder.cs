// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Sets out a schema (name, access, fields) and makes it with <see cref="Finish"/>.</summary>
    public class SchemaBuilder
    {
        private readonly Guid guid;
        private readonly List<FieldBuilder> fields = new List<FieldBuilder>();
        private string schemaName;
        private AccessLevel readAccessLevel = AccessLevel.Public;
        private AccessLevel writeAccessLevel = AccessLevel.Public;
        private string vendorId;
        private string documentation;

        public SchemaBuilder(Guid guid)
        {
            this.guid = guid;
        }

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            if (string.IsNullOrEmpty(schemaName))
            {
                throw new ArgumentException("The schema name is empty.", nameof(schemaName));
            }
            this.schemaName = schemaName;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel)
        {
            this.readAccessLevel = readAccessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel)
        {
            this.writeAccessLevel = writeAccessLevel;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            this.vendorId = vendorId;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            this.documentation = documentation;
            return this;
        }

        /// <summary>Adds a field holding a list (IList) of values of the type.</summary>
        public FieldBuilder AddArrayField(string fieldName, Type fieldType)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("The field name is empty.", nameof(fieldName));
            }
            if (fields.Any(f => f.FieldName == fieldName))
            {
                throw new ArgumentException("The schema has a field named " + fieldName + " already.", nameof(fieldName));
            }
            var field = new FieldBuilder(fieldName, fieldType ?? throw new ArgumentNullException(nameof(fieldType)));
            fields.Add(field);
            return field;
        }

        /// <summary>Makes the schema; it is then found by <see cref="Schema.Lookup"/>.</summary>
        public Schema Finish()
        {
            if (string.IsNullOrEmpty(schemaName))
            {
                throw new InvalidOperationException("The schema has no name.");
            }
            if (Schema.Lookup(guid) != null)
            {
                throw new InvalidOperationException("A schema with this GUID exists already.");
            }
            var schema = new Schema(guid, schemaName, readAccessLevel, writeAccessLevel, vendorId, documentation,
                fields.Select(f => f.Build()));
            Schema.Register(schema);
            return schema;
        }
    }
}
