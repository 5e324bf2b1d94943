// Stand-in for Excel's COM interface (Microsoft.Office.Interop.Excel): the open workbooks of an
// Application. Only the members that the application calls; the file is read with NPOI.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        private readonly List<Workbook> open = new List<Workbook>();

        /// <summary>
        /// Opens the workbook file (xls or xlsx). The further arguments (update links, read-only,
        /// format, passwords...) are Excel's options and are taken as missing.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            IWorkbook book;
            using (FileStream fs = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                book = WorkbookFactory.Create(fs);
            }
            Workbook wb = new Workbook(this, book, Filename);
            open.Add(wb);
            return wb;
        }

        internal void Remove(Workbook wb)
        {
            open.Remove(wb);
        }

        internal void Clear()
        {
            open.Clear();
        }
    }
}
