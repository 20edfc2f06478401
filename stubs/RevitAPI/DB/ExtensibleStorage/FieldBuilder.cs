// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A field being added to a schema by a <see cref="SchemaBuilder"/>.</summary>
    public class FieldBuilder
    {
        internal FieldBuilder(string fieldName, Type valueType)
        {
            FieldName = fieldName;
            ValueType = valueType;
        }

        internal string FieldName { get; }

        internal Type ValueType { get; }

        internal string Documentation { get; set; }

        internal Field Build()
        {
            return new Field(FieldName, ValueType, Documentation);
        }
    }
}
