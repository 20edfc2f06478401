// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A view shown as a table.</summary>
    public class TableView : View
    {
        internal TableView()
        {
        }

        /// <summary>The text shown in a cell of the header or the body.</summary>
        public string GetCellText(SectionType sectionType, int row, int column)
        {
            return CellText(sectionType, row, column);
        }

        internal virtual int RowCount(SectionType sectionType)
        {
            return 0;
        }

        internal virtual int ColumnCount(SectionType sectionType)
        {
            return 0;
        }

        internal virtual string CellText(SectionType sectionType, int row, int column)
        {
            throw new ArgumentOutOfRangeException(nameof(row));
        }

        internal virtual CellType CellTypeOf(SectionType sectionType, int row, int column)
        {
            throw new ArgumentOutOfRangeException(nameof(row));
        }

        internal virtual void RemoveRow(SectionType sectionType, int row)
        {
            throw new ArgumentOutOfRangeException(nameof(row));
        }
    }
}
