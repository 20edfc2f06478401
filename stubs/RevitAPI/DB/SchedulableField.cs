// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A field that can be added to a schedule: a kind and a parameter id.</summary>
    public class SchedulableField
    {
        public SchedulableField(ScheduleFieldType fieldType, ElementId parameterId)
        {
            FieldType = fieldType;
            ParameterId = parameterId;
        }

        public ScheduleFieldType FieldType { get; }

        public ElementId ParameterId { get; }

        /// <summary>The field's name as the schedule shows it (the parameter's name).</summary>
        public string GetName(Document document)
        {
            throw new NotImplementedException("SchedulableField.GetName");
        }
    }
}
