// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The fields of a schedule and the fields it could take.</summary>
    public class ScheduleDefinition
    {
        private readonly ViewSchedule schedule;

        internal ScheduleDefinition(ViewSchedule schedule, ElementId categoryId)
        {
            this.schedule = schedule;
            CategoryId = categoryId;
        }

        /// <summary>The category the schedule lists.</summary>
        internal ElementId CategoryId { get; }

        /// <summary>The fields added, in column order.</summary>
        internal List<ScheduleField> Fields { get; } = new List<ScheduleField>();

        /// <summary>
        /// The fields that can be added to the schedule: the instance parameters of the category's elements, the
        /// parameters of their types, then the count (合计).
        /// </summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            var fields = new List<SchedulableField>();
            foreach (Element element in schedule.Rows())
            {
                AddFields(fields, ScheduleFieldType.Instance, element);
                AddFields(fields, ScheduleFieldType.ElementType, schedule.Document.Lookup(element.TypeId));
            }
            fields.Add(new SchedulableField(ScheduleFieldType.Count, ElementId.InvalidElementId)
            {
                Name = SchedulableField.CountName,
            });
            return fields;
        }

        public bool IsSchedulableField(SchedulableField schedulableField)
        {
            if (schedulableField == null)
            {
                throw new ArgumentNullException(nameof(schedulableField));
            }
            return GetSchedulableFields().Any(f => f.Matches(schedulableField));
        }

        /// <summary>Adds the field as the last column (the first of the list that matches a field made from an id alone).</summary>
        public ScheduleField AddField(SchedulableField schedulableField)
        {
            if (schedulableField == null)
            {
                throw new ArgumentNullException(nameof(schedulableField));
            }
            schedule.Document.EnsureModifiable();
            SchedulableField listed = GetSchedulableFields().FirstOrDefault(f => f.Matches(schedulableField))
                ?? throw new ArgumentException("The field cannot be added to this schedule.", nameof(schedulableField));
            var field = new ScheduleField(listed);
            Fields.Add(field);
            return field;
        }

        private static void AddFields(List<SchedulableField> fields, ScheduleFieldType fieldType, Element element)
        {
            if (element == null)
            {
                return;
            }
            foreach (Parameter parameter in element.ParameterList)
            {
                string name = parameter.Definition.Name;
                if (!fields.Any(f => f.FieldType == fieldType && f.ParameterId == parameter.Id && f.Name == name))
                {
                    fields.Add(new SchedulableField(fieldType, parameter.Id) { Name = name, StorageType = parameter.StorageType });
                }
            }
        }
    }
}
