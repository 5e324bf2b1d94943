// Stand-in for Excel's COM interface (Microsoft.Office.Interop.Excel): one worksheet, over an NPOI
// sheet. Only the members that the application calls.
using System;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        private readonly Workbook book;
        private readonly SheetCells cells;

        internal Worksheet(Workbook book, ISheet sheet)
        {
            this.book = book;
            cells = new SheetCells(sheet);
        }

        /// <summary>The cells of the sheet, addressed [row, column] from 1 as in Excel.</summary>
        public SheetCells Cells
        {
            get { return cells; }
        }

        /// <summary>
        /// Saves the workbook of this sheet as Filename. The further arguments (format, passwords,
        /// ...) are Excel's options and are taken as missing: the file keeps the workbook's format.
        /// </summary>
        public void SaveAs(string Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AddToMru = null,
            object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            book.Save(Filename);
        }
    }
}
