// Stand-in for Excel's COM interface (Microsoft.Office.Interop.Excel): the sheets of a workbook,
// numbered from 1. Only the members that the application calls.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets
    {
        private readonly Workbook book;

        internal Sheets(Workbook book)
        {
            this.book = book;
        }

        /// <summary>The sheet at a 1-based index, or by its name.</summary>
        public object this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    int i = book.Book.GetSheetIndex(name);
                    if (i < 0)
                        throw new ArgumentException("no sheet named " + name);
                    return new Worksheet(book, book.Book.GetSheetAt(i));
                }
                int n = Convert.ToInt32(Index);
                if (n < 1 || n > book.Book.NumberOfSheets)
                    throw new IndexOutOfRangeException("no sheet " + n);
                return new Worksheet(book, book.Book.GetSheetAt(n - 1));
            }
        }
    }
}
