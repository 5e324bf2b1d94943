// Stand-in for OLEDB's Excel provider (System.Data.OleDb over Microsoft.Jet.OLEDB.4.0 /
// Microsoft.ACE.OLEDB.12.0 with "Extended Properties=Excel ..."): Mono's System.Data has no OLEDB
// (its OleDbConnection throws NotImplementedException) and the Jet/ACE provider is outside code
// that can't run here. Only the members that the application calls, reading the .xls/.xlsx file
// named by "Data Source" with NPOI: the sheets as TABLE rows (TABLE_NAME "Sheet1$", in name order
// as Jet lists them, '.' as '#'), and the SELECT forms the callers send: "*" or a bracketed column list, from
// [Sheet1$] or [Sheet1$A1:N] (a cell range, its end row optional), an optional
// "where COLUMN='value' [and ...]". HDR=Yes (the default) takes the first row of the range as the
// column names (blank ones F1, F2 ..., '.' as '#', as Jet does); HDR=No names them F1, F2 ....
// A column whose cells are all numbers is double, all dates DateTime, else text.
// These types are compiled into the application, so its System.Data.OleDb names bind to them
// rather than to System.Data's (compiler warning CS0436, silenced in the project).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnection : IDisposable
    {
        private ConnectionState state = ConnectionState.Closed;

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return state; }
        }

        public void Open()
        {
            if (!File.Exists(FilePath))
                throw new OleDbException("The Microsoft Jet database engine cannot open the file '" + FilePath + "'.");
            // Opening a connection that is already open succeeds again here, while
            // OleDbConnection.Open throws InvalidOperationException in that case.
            state = ConnectionState.Open;
        }

        public void Close()
        {
            state = ConnectionState.Closed;
        }

        public void Dispose()
        {
            Close();
        }

        internal string FilePath
        {
            get
            {
                Match m = Regex.Match(ConnectionString ?? "", @"Data Source\s*=\s*(""[^""]*""|'[^']*'|[^;]*)", RegexOptions.IgnoreCase);
                return m.Success ? m.Groups[1].Value.Trim().Trim('"', '\'') : "";
            }
        }

        internal bool Header
        {
            get { return !Regex.IsMatch(ConnectionString ?? "", @"HDR\s*=\s*No", RegexOptions.IgnoreCase); }
        }

        internal IWorkbook OpenWorkbook()
        {
            // A closed connection is opened here and stays open, whereas DbDataAdapter.Fill closes
            // again a connection that it opened itself.
            if (state != ConnectionState.Open) Open();
            using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                try { return WorkbookFactory.Create(fs); }
                catch (Exception e) { throw new OleDbException("External table is not in the expected format. (" + e.Message + ")"); }
            }
        }

        /// <summary>The workbook's sheets as Jet lists them: TABLE_NAME "Sheet1$" ('quoted' when it holds a space), TABLE_TYPE "TABLE".</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // The schema Guid and the restrictions are ignored, so every call lists the sheets,
            // where OleDbConnection returns the rowset of the schema asked for and filters it by
            // the restrictions.
            DataTable table = new DataTable("Tables");
            foreach (string c in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE", "TABLE_GUID", "DESCRIPTION" })
                table.Columns.Add(c, typeof(string));
            table.Columns.Add("TABLE_PROPID", typeof(long));
            table.Columns.Add("DATE_CREATED", typeof(DateTime));
            table.Columns.Add("DATE_MODIFIED", typeof(DateTime));
            IWorkbook book = OpenWorkbook();
            List<string> names = new List<string>();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                string name = book.GetSheetName(i).Replace('.', '#') + "$";
                names.Add(Regex.IsMatch(name, @"[^\w$]") ? "'" + name + "'" : name);
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string name in names)
            {
                DataRow row = table.NewRow();
                row["TABLE_NAME"] = name;
                row["TABLE_TYPE"] = "TABLE";
                table.Rows.Add(row);
            }
            return table;
        }
    }

    public sealed class OleDbException : Exception
    {
        public OleDbException(string message) : base(message) { }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly string select;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            select = selectCommandText;
            connection = selectConnection;
        }

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
            : this(selectCommandText, new OleDbConnection(selectConnectionString)) { }

        public int Fill(DataSet dataSet)
        {
            return Fill(dataSet, "Table");
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
            return Fill(table);
        }

        public int Fill(DataTable dataTable)
        {
            Match m = Regex.Match(select ?? "", @"^\s*select\s+(.+?)\s+from\s+\[([^\]]+)\](?:\s+where\s+(.+?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) throw new OleDbException("Syntax error in query: " + select);
            DataTable sheet = ReadSheet(m.Groups[2].Value.Trim().Replace("'", ""));
            List<KeyValuePair<string, string>> filter = new List<KeyValuePair<string, string>>();
            if (m.Groups[3].Success)
            {
                foreach (string cond in Regex.Split(m.Groups[3].Value, @"\s+and\s+", RegexOptions.IgnoreCase))
                {
                    Match c = Regex.Match(cond.Trim(), @"^\[?([^\]=]+?)\]?\s*=\s*'((?:[^']|'')*)'$");
                    if (!c.Success) throw new OleDbException("Syntax error in query expression '" + cond.Trim() + "'.");
                    filter.Add(new KeyValuePair<string, string>(Column(sheet, c.Groups[1].Value.Trim()).ColumnName, c.Groups[2].Value.Replace("''", "'")));
                }
            }
            List<DataColumn> columns = new List<DataColumn>();
            string list = m.Groups[1].Value.Trim();
            if (list == "*")
                columns.AddRange(ColumnsOf(sheet));
            else
                foreach (string name in SplitColumns(list))
                    columns.Add(Column(sheet, name));
            // A table that already has columns gets no new ones, and a selected column it lacks
            // makes the row assignment throw, whereas DbDataAdapter adds missing columns by
            // default (MissingSchemaAction.Add).
            bool hadColumns = dataTable.Columns.Count > 0;
            if (!hadColumns)
                foreach (DataColumn c in columns)
                {
                    // a column selected twice comes back as name, name1, name2 ..., as DbDataAdapter names them
                    string name = c.ColumnName;
                    for (int n = 1; dataTable.Columns.Contains(name); n++) name = c.ColumnName + n;
                    dataTable.Columns.Add(name, c.DataType);
                }
            int count = 0;
            foreach (DataRow source in sheet.Rows)
            {
                bool keep = true;
                foreach (KeyValuePair<string, string> f in filter)
                    if (!string.Equals(Convert.ToString(source[f.Key], CultureInfo.InvariantCulture), f.Value, StringComparison.OrdinalIgnoreCase)) keep = false;
                if (!keep) continue;
                DataRow row = dataTable.NewRow();
                for (int i = 0; i < columns.Count; i++)
                    row[hadColumns ? columns[i].ColumnName : dataTable.Columns[i].ColumnName] = source[columns[i].ColumnName];
                dataTable.Rows.Add(row);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Nothing is released here, and the connection that was passed in stays open.
        /// </summary>
        public void Dispose() { }

        private static IEnumerable<DataColumn> ColumnsOf(DataTable t)
        {
            foreach (DataColumn c in t.Columns) yield return c;
        }

        private static IEnumerable<string> SplitColumns(string list)
        {
            foreach (Match c in Regex.Matches(list, @"\[([^\]]+)\]|([^,\s][^,]*)"))
                yield return (c.Groups[1].Success ? c.Groups[1].Value : c.Groups[2].Value).Trim();
        }

        private static DataColumn Column(DataTable sheet, string name)
        {
            if (!sheet.Columns.Contains(name))
                throw new OleDbException("No value given for one or more required parameters. (" + name + ")");
            return sheet.Columns[name];
        }

        // The sheet (or its range "A1:N", "B4:K", "A3") as a table of typed columns.
        private DataTable ReadSheet(string source)
        {
            int dollar = source.LastIndexOf('$');
            if (dollar < 0) throw new OleDbException("The Microsoft Jet database engine could not find the object '" + source + "'.");
            string sheetName = source.Substring(0, dollar).Trim('\'');
            string range = source.Substring(dollar + 1);
            IWorkbook book = connection.OpenWorkbook();
            ISheet sheet = book.GetSheet(sheetName) ?? book.GetSheet(sheetName.Replace('#', '.'));
            if (sheet == null) throw new OleDbException("The Microsoft Jet database engine could not find the object '" + source + "'.");

            int firstRow = sheet.FirstRowNum, lastRow = sheet.LastRowNum, firstCol = 0, lastCol = -1;
            for (int r = firstRow; r <= lastRow; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row != null && row.LastCellNum - 1 > lastCol) lastCol = row.LastCellNum - 1;
            }
            Match rm = Regex.Match(range, @"^([A-Za-z]+)(\d+)(?::([A-Za-z]+)(\d*))?$");
            if (rm.Success)
            {
                firstCol = ColumnIndex(rm.Groups[1].Value);
                firstRow = int.Parse(rm.Groups[2].Value) - 1;
                if (rm.Groups[3].Success)
                {
                    lastCol = ColumnIndex(rm.Groups[3].Value);
                    if (rm.Groups[4].Value.Length > 0) lastRow = Math.Min(lastRow, int.Parse(rm.Groups[4].Value) - 1);
                }
            }
            else if (range.Length > 0) throw new OleDbException("The Microsoft Jet database engine could not find the object '" + source + "'.");

            // the cells, trailing empty rows dropped
            List<object[]> rows = new List<object[]>();
            int width = Math.Max(0, lastCol - firstCol + 1);
            for (int r = firstRow; r <= lastRow; r++)
            {
                object[] values = new object[width];
                IRow row = sheet.GetRow(r);
                for (int c = 0; c < width; c++)
                    values[c] = row == null ? null : CellValue(row.GetCell(firstCol + c));
                rows.Add(values);
            }
            while (rows.Count > 0 && Array.TrueForAll(rows[rows.Count - 1], v => v == null)) rows.RemoveAt(rows.Count - 1);

            DataTable table = new DataTable();
            object[] head = connection.Header && rows.Count > 0 ? rows[0] : null;
            if (head != null) rows.RemoveAt(0);
            for (int c = 0; c < width; c++)
            {
                string name = head != null && head[c] != null ? Text(head[c]).Trim().Replace('.', '#') : "";
                if (name.Length == 0 || table.Columns.Contains(name)) name = "F" + (c + 1);
                // The type comes from every non-empty cell of the column, whereas Jet guesses it
                // from the first rows only (TypeGuessRows, eight by default).
                bool numbers = true, dates = true, any = false;
                foreach (object[] v in rows)
                {
                    if (v[c] == null) continue;
                    any = true;
                    if (!(v[c] is double)) numbers = false;
                    if (!(v[c] is DateTime)) dates = false;
                }
                table.Columns.Add(name, !any ? typeof(string) : numbers ? typeof(double) : dates ? typeof(DateTime) : typeof(string));
            }
            foreach (object[] v in rows)
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < width; c++)
                {
                    if (v[c] == null) continue;
                    row[c] = table.Columns[c].DataType == typeof(string) ? Text(v[c]) : v[c];
                }
                table.Rows.Add(row);
            }
            return table;
        }

        private static string Text(object v)
        {
            if (v is double) return ((double)v).ToString(CultureInfo.InvariantCulture);
            if (v is DateTime) return ((DateTime)v).ToString(((DateTime)v).TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? "TRUE" : "FALSE";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static object CellValue(ICell cell)
        {
            if (cell == null) return null;
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell)) return cell.DateCellValue;
                    return cell.NumericCellValue;
                case CellType.String:
                    string s = cell.StringCellValue;
                    return string.IsNullOrEmpty(s) ? null : s;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                default:
                    return null;
            }
        }

        private static int ColumnIndex(string letters)
        {
            int n = 0;
            foreach (char ch in letters.ToUpperInvariant()) n = n * 26 + (ch - 'A' + 1);
            return n - 1;
        }
    }
}
