// Stand-in for Excel's COM interface (Microsoft.Office.Interop.Excel): one open workbook, held as an
// NPOI workbook. Only the members that the application calls.
using System;
using System.IO;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly Workbooks owner;
        private readonly Sheets sheets;

        internal Workbook(Workbooks owner, IWorkbook book, string fullName)
        {
            this.owner = owner;
            Book = book;
            FullName = fullName;
            sheets = new Sheets(this);
        }

        internal IWorkbook Book { get; private set; }

        /// <summary>The file the workbook was opened from or last saved as.</summary>
        public string FullName { get; internal set; }

        /// <summary>The worksheets, numbered from 1 as in Excel.</summary>
        public Sheets Sheets
        {
            get { return sheets; }
        }

        /// <summary>
        /// Closes the workbook; with SaveChanges true it is written first, to Filename when that is
        /// given, else to the file it was opened from or last saved as.
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                string file = Filename as string;
                Save(string.IsNullOrEmpty(file) ? FullName : file);
            }
            owner.Remove(this);
        }

        internal void Save(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                Book.Write(fs);
            }
            FullName = file;
        }
    }
}
