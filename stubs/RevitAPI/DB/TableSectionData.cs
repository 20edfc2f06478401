// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The rows and columns of one section of a table.</summary>
    public class TableSectionData
    {
        public int NumberOfRows
        {
            get { throw new NotImplementedException("TableSectionData.NumberOfRows"); }
        }

        public int NumberOfColumns
        {
            get { throw new NotImplementedException("TableSectionData.NumberOfColumns"); }
        }

        public CellType GetCellType(int row, int column)
        {
            throw new NotImplementedException("TableSectionData.GetCellType");
        }

        /// <summary>Removes the row; the rows below move up by one.</summary>
        public void RemoveRow(int row)
        {
            throw new NotImplementedException("TableSectionData.RemoveRow");
        }
    }
}
