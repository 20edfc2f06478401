// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A schedule: a table listing the elements of a category, one row per element.</summary>
    public class ViewSchedule : TableView
    {
        internal ViewSchedule()
        {
        }

        /// <summary>A new schedule of the elements of the category (areaSchemeId is for area schedules).</summary>
        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId, ElementId areaSchemeId)
        {
            throw new NotImplementedException("ViewSchedule.CreateSchedule");
        }

        /// <summary>The fields (columns) of the schedule.</summary>
        public ScheduleDefinition Definition { get; internal set; }

        public TableData GetTableData()
        {
            throw new NotImplementedException("ViewSchedule.GetTableData");
        }
    }
}
