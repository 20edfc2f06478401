// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The sections (header, body) of a table view.</summary>
    public class TableData
    {
        public TableSectionData GetSectionData(SectionType sectionType)
        {
            throw new NotImplementedException("TableData.GetSectionData");
        }
    }
}
