// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The fields of a schedule and the fields it could take.</summary>
    public class ScheduleDefinition
    {
        /// <summary>The fields that can be added to the schedule (the parameters of its category).</summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            throw new NotImplementedException("ScheduleDefinition.GetSchedulableFields");
        }

        public bool IsSchedulableField(SchedulableField schedulableField)
        {
            throw new NotImplementedException("ScheduleDefinition.IsSchedulableField");
        }

        /// <summary>Adds the field as the last column.</summary>
        public ScheduleField AddField(SchedulableField schedulableField)
        {
            throw new NotImplementedException("ScheduleDefinition.AddField");
        }
    }
}
