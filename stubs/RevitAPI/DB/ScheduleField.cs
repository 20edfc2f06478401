// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A field (column) of a schedule.</summary>
    public class ScheduleField
    {
        /// <summary>Whether the field's values can be totalled.</summary>
        public bool CanTotal()
        {
            throw new NotImplementedException("ScheduleField.CanTotal");
        }
    }
}
