// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Values for the fields of a schema, stored on an element with <see cref="Element.SetEntity"/>. An entity
    /// without a schema is what <see cref="Element.GetEntity"/> gives when nothing is stored.
    /// </summary>
    public class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new ArgumentNullException(nameof(schema));
        }

        /// <summary>An entity without a schema.</summary>
        internal Entity()
        {
        }

        /// <summary>A copy of the entity.</summary>
        internal Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (KeyValuePair<string, object> pair in other.values)
            {
                values[pair.Key] = pair.Value;
            }
        }

        /// <summary>The schema; null for an entity without data.</summary>
        public Schema Schema { get; }

        /// <summary>The value of the field; an empty list when never set.</summary>
        public T Get<T>(string fieldName)
        {
            Field field = FieldOf<T>(fieldName);
            if (values.TryGetValue(field.FieldName, out object value))
            {
                return (T)value;
            }
            return (T)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
        }

        public void Set<T>(string fieldName, T value)
        {
            Field field = FieldOf<T>(fieldName);
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            values[field.FieldName] = value;
        }

        private Field FieldOf<T>(string fieldName)
        {
            if (Schema == null)
            {
                throw new InvalidOperationException("The entity has no schema.");
            }
            Field field = Schema.GetField(fieldName) ?? throw new ArgumentException("The schema has no field " + fieldName + ".", nameof(fieldName));
            Type expected = typeof(IList<>).MakeGenericType(field.ValueType);
            if (typeof(T) != expected)
            {
                throw new InvalidOperationException("The field " + fieldName + " holds " + expected.Name + ", not " + typeof(T).Name + ".");
            }
            return field;
        }
    }
}
