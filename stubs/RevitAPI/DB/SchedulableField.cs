// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A field that can be added to a schedule: a kind and a parameter id. A parameter that is not built in has no id
    /// of its own here (InvalidElementId); the schedule's list of fields knows it by name.
    /// </summary>
    public class SchedulableField
    {
        /// <summary>The name the count field shows.</summary>
        internal const string CountName = "合计";

        public SchedulableField(ScheduleFieldType fieldType, ElementId parameterId)
        {
            FieldType = fieldType;
            ParameterId = parameterId ?? throw new ArgumentNullException(nameof(parameterId));
        }

        public ScheduleFieldType FieldType { get; }

        public ElementId ParameterId { get; }

        /// <summary>The parameter's name, for the fields a schedule lists; null for a field made from an id alone.</summary>
        internal string Name { get; set; }

        /// <summary>How the parameter stores its value (0 for the count).</summary>
        internal StorageType StorageType { get; set; }

        /// <summary>The field's name as the schedule shows it (the parameter's name; 合计 for the count).</summary>
        public string GetName(Document document)
        {
            if (Name != null)
            {
                return Name;
            }
            if (FieldType == ScheduleFieldType.Count)
            {
                return CountName;
            }
            if (Enum.IsDefined(typeof(BuiltInParameter), ParameterId.IntegerValue))
            {
                return BuiltInParameterTable.Definition((BuiltInParameter)ParameterId.IntegerValue).Name;
            }
            return document?.Lookup(ParameterId)?.Name ?? string.Empty;
        }

        /// <summary>Whether the field is this one of a schedule's list: the same kind and id (and name, when it has one).</summary>
        internal bool Matches(SchedulableField field)
        {
            return field.FieldType == FieldType && field.ParameterId == ParameterId && (field.Name == null || field.Name == Name);
        }
    }
}
