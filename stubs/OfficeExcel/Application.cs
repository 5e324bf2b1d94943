// Stand-in for Excel's COM interface (Microsoft.Office.Interop.Excel), which needs Excel itself as
// the host program and which no registry serves: only the members that the application calls, doing
// the work on the workbook file with NPOI. The callers create it with `new Application()` (with
// Excel's embedded interop types that `new` is COM activation by class id, which Mono can't do).
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>
        /// Ends the application: the workbooks still open are dropped without saving.
        /// </summary>
        public void Quit()
        {
            workbooks.Clear();
        }
    }
}
