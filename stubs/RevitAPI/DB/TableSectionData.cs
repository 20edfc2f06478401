// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The rows and columns of one section of a table, as the table shows them now.</summary>
    public class TableSectionData
    {
        private readonly TableView view;
        private readonly SectionType sectionType;

        internal TableSectionData(TableView view, SectionType sectionType)
        {
            this.view = view;
            this.sectionType = sectionType;
        }

        public int NumberOfRows
        {
            get { return view.RowCount(sectionType); }
        }

        public int NumberOfColumns
        {
            get { return view.ColumnCount(sectionType); }
        }

        public CellType GetCellType(int row, int column)
        {
            return view.CellTypeOf(sectionType, row, column);
        }

        /// <summary>Removes the row; the rows below move up by one.</summary>
        public void RemoveRow(int row)
        {
            view.RemoveRow(sectionType, row);
        }
    }
}
