// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// The layout of data stored on elements: a name, a GUID and fields. Schemas are made by
    /// <see cref="SchemaBuilder.Finish"/> and stay known for the session.
    /// </summary>
    public class Schema
    {
        private static readonly List<Schema> schemas = new List<Schema>();
        private readonly List<Field> fields;

        internal Schema(Guid guid, string schemaName, AccessLevel readAccessLevel, AccessLevel writeAccessLevel,
            string vendorId, string documentation, IEnumerable<Field> fields)
        {
            GUID = guid;
            SchemaName = schemaName;
            ReadAccessLevel = readAccessLevel;
            WriteAccessLevel = writeAccessLevel;
            VendorId = vendorId;
            Documentation = documentation;
            this.fields = fields.ToList();
            foreach (Field field in this.fields)
            {
                field.Schema = this;
            }
        }

        public string SchemaName { get; }

        internal Guid GUID { get; }

        internal AccessLevel ReadAccessLevel { get; }

        internal AccessLevel WriteAccessLevel { get; }

        internal string VendorId { get; }

        internal string Documentation { get; }

        /// <summary>The schema with this GUID, or null.</summary>
        public static Schema Lookup(Guid guid)
        {
            return schemas.Find(s => s.GUID == guid);
        }

        /// <summary>Every schema made in this session.</summary>
        public static IList<Schema> ListSchemas()
        {
            return schemas.ToList();
        }

        /// <summary>The field with this name, or null.</summary>
        internal Field GetField(string fieldName)
        {
            return fields.Find(f => f.FieldName == fieldName);
        }

        internal static void Register(Schema schema)
        {
            schemas.Add(schema);
        }
    }
}
