// Stand-in for Excel's COM interface (Microsoft.Office.Interop.Excel): the cells of a worksheet, or
// one cell of it, over an NPOI sheet. Only the members that the application calls: a cell by row and
// column numbered from 1 (Cells[row, column]), a cell by its A1 address (Cells.Range["A3"]), and the
// value of one cell (Value2).
using System;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The cells of a sheet (Worksheet.Cells): a cell by row and column numbered from 1, or by its
    /// A1 address through Range.
    /// </summary>
    public class SheetCells
    {
        private readonly ISheet sheet;

        internal SheetCells(ISheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// The cell at row and column (from 1). Assigning to it sets the cell's value.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                return new Range(sheet, Convert.ToInt32(RowIndex) - 1, Convert.ToInt32(ColumnIndex) - 1);
            }
            set
            {
                new Range(sheet, Convert.ToInt32(RowIndex) - 1, Convert.ToInt32(ColumnIndex) - 1).Value2 = value;
            }
        }

        /// <summary>Cells by address: Range["A3"] (the second address is taken as missing).</summary>
        public RangeByAddress Range
        {
            get { return new RangeByAddress(sheet); }
        }
    }

    /// <summary>One cell of a sheet.</summary>
    public class Range
    {
        private readonly ISheet sheet;
        private readonly int row;
        private readonly int column;

        internal Range(ISheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        /// <summary>
        /// The value of the cell: a number as double, a bool, or text; null when the cell is empty.
        /// </summary>
        public object Value2
        {
            get
            {
                IRow r = sheet.GetRow(row);
                ICell cell = r == null ? null : r.GetCell(column);
                if (cell == null)
                    return null;
                CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                switch (type)
                {
                    case CellType.Numeric: return cell.NumericCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue;
                    case CellType.Blank: return null;
                    case CellType.String: return cell.StringCellValue;
                    default: return cell.ToString();
                }
            }
            set
            {
                IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
                ICell cell = r.GetCell(column) ?? r.CreateCell(column);
                if (value == null)
                    cell.SetCellType(CellType.Blank);
                else if (value is bool)
                    cell.SetCellValue((bool)value);
                else if (value is DateTime)
                    cell.SetCellValue((DateTime)value);
                else if (value is double || value is float || value is int || value is long || value is short || value is decimal)
                    cell.SetCellValue(Convert.ToDouble(value));
                else
                    cell.SetCellValue(Convert.ToString(value));
            }
        }
    }

    /// <summary>Stand-in for Excel's COM interface: the cells of a sheet addressed as "A3".</summary>
    public class RangeByAddress
    {
        private readonly ISheet sheet;

        internal RangeByAddress(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                CellReference at = new CellReference(Convert.ToString(Cell1));
                return new Range(sheet, at.Row, at.Col);
            }
        }
    }
}
