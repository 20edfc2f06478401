// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A named slot of a schema holding a list of values of one type.</summary>
    internal class Field
    {
        internal Field(string fieldName, Type valueType, string documentation)
        {
            FieldName = fieldName;
            ValueType = valueType;
            Documentation = documentation;
        }

        internal string FieldName { get; }

        /// <summary>The type of the items of the list.</summary>
        internal Type ValueType { get; }

        internal string Documentation { get; }

        internal Schema Schema { get; set; }
    }
}
