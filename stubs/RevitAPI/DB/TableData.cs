// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The sections (header, body) of a table view.</summary>
    public class TableData
    {
        private readonly TableView view;

        internal TableData(TableView view)
        {
            this.view = view;
        }

        public TableSectionData GetSectionData(SectionType sectionType)
        {
            return new TableSectionData(view, sectionType);
        }
    }
}
