// Stand-in for SQL Server: a dBASE file written through OPENDATASOURCE, as the finance export does
// with Jet's dBASE driver (`delete from OpenDataSource('Microsoft.Jet.OLEDB.4.0' or
// 'Microsoft.ACE.OLEDB.12.0', 'Data Source=<folder>;Extended Properties=dBASE IV;...')...<table>`
// and `insert into OpenDataSource(...)...<table> (columns) select ...`). The table is the file
// <folder>/<table>.dbf (a dBASE III/IV file with its fields already defined, the template): the
// delete empties it, the insert runs its select on PostgreSQL and appends the rows, each value
// written into the field of the same name (C text in code page 936, N/F numbers, D dates, L logicals).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    partial class Session
    {
        class DbfField { public string Name; public char Type; public int Length, Decimals, Offset; }

        static string DbfPath(AdHocTableReference target)
        {
            // The 'Ad Hoc Distributed Queries' option is not checked here, while SQL Server
            // refuses OPENDATASOURCE with error 15281 until that option is enabled.
            string provider = target.DataSource.ProviderName.Value;
            string init = target.DataSource.InitString.Value;
            if (!Regex.IsMatch(provider, @"^Microsoft\.(Jet\.OLEDB\.4\.0|ACE\.OLEDB\.12\.0)$", RegexOptions.IgnoreCase) || !Regex.IsMatch(init, @"dBASE", RegexOptions.IgnoreCase))
                throw new SqlError(7403, $"The OLE DB provider \"{provider}\" has not been registered.");
            string folder = Regex.Match(init, @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
            string table = target.Object.SchemaObjectName.BaseIdentifier.Value;
            string path = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), table + ".dbf", StringComparison.OrdinalIgnoreCase)) : null;
            if (path == null)
                throw new SqlError(7357, $"Cannot process the object \"{table}\". The OLE DB provider \"{provider}\" for linked server \"(null)\" indicates that either the object has no columns or the current user does not have permissions on that object.");
            return path;
        }

        static List<DbfField> DbfFields(byte[] head, out int headerLength, out int recordLength)
        {
            headerLength = BitConverter.ToUInt16(head, 8);
            recordLength = BitConverter.ToUInt16(head, 10);
            var fields = new List<DbfField>();
            int offset = 1;
            for (int p = 32; p + 32 <= headerLength && head[p] != 0x0D; p += 32)
            {
                var f = new DbfField { Name = Encoding.ASCII.GetString(head, p, 11).TrimEnd('\0', ' '), Type = (char)head[p + 11], Length = head[p + 16], Decimals = head[p + 17], Offset = offset };
                offset += f.Length;
                fields.Add(f);
            }
            return fields;
        }

        static void DbfSetCount(FileStream fs, int count)
        {
            var today = DateTime.Today;
            fs.Position = 1;
            fs.Write(new[] { (byte)(today.Year - 1900), (byte)today.Month, (byte)today.Day }, 0, 3);
            fs.Write(BitConverter.GetBytes(count), 0, 4);
        }

        void DbfDelete(AdHocTableReference target)
        {
            string path = DbfPath(target);
            int count;
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
            {
                var head = new byte[32];
                fs.ReadExactly(head, 0, 32);
                count = BitConverter.ToInt32(head, 4);
                int headerLength = BitConverter.ToUInt16(head, 8);
                fs.SetLength(headerLength);
                fs.Position = headerLength;
                fs.WriteByte(0x1A);
                DbfSetCount(fs, 0);
            }
            DoneInStatement(count, true);
        }

        void DbfInsert(InsertSpecification ins, AdHocTableReference target)
        {
            string path = DbfPath(target);
            // Only INSERT ... SELECT is accepted here, while SQL Server also accepts a VALUES list
            // for such a target.
            if (!(ins.InsertSource is SelectInsertSource sis)) throw new SqlError(7399, "The OLE DB provider reported an error: only INSERT ... SELECT is supported.");
            var tr = new Translator(this, ins);
            sis.Select.Accept(tr);
            string sql = tr.Render(sis.Select);
            var rows = new List<object[]>();
            try
            {
                using var cmd = new NpgsqlCommand(sql, pg);
                using var rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    var r = new object[rd.FieldCount];
                    for (int i = 0; i < r.Length; i++) r[i] = rd.IsDBNull(i) ? null : ReadValue(rd, i);
                    rows.Add(r);
                }
            }
            catch (PostgresException pe) { throw FromPostgres(pe); }

            using (var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
            {
                var head32 = new byte[32];
                fs.ReadExactly(head32, 0, 32);
                int headerLength = BitConverter.ToUInt16(head32, 8);
                var head = new byte[headerLength];
                fs.Position = 0; fs.ReadExactly(head, 0, headerLength);
                var fields = DbfFields(head, out _, out int recordLength);
                int count = BitConverter.ToInt32(head, 4);
                var columns = ins.Columns.Count > 0 ? ins.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList() : fields.Select(f => f.Name).ToList();
                var map = columns.Select(c => fields.FirstOrDefault(f => string.Equals(f.Name, c, StringComparison.OrdinalIgnoreCase))
                    ?? throw new SqlError(207, $"Invalid column name '{c}'.")).ToList();
                fs.Position = headerLength + (long)count * recordLength;
                foreach (var r in rows)
                {
                    // The count is checked only for each fetched row, so a select that returns no
                    // rows never raises it, and rows written before the mismatch stay in the file,
                    // whereas SQL Server reports error 120 before the statement runs.
                    if (r.Length != map.Count) throw new SqlError(120, "The select list for the INSERT statement contains fewer items than the insert list. The number of SELECT values must match the number of INSERT columns.");
                    var rec = Enumerable.Repeat((byte)' ', recordLength).ToArray();
                    for (int i = 0; i < map.Count; i++) DbfPut(rec, map[i], r[i]);
                    fs.Write(rec, 0, rec.Length);
                }
                fs.WriteByte(0x1A);
                fs.SetLength(fs.Position);
                DbfSetCount(fs, count + rows.Count);
            }
            DoneInStatement(rows.Count, true);
        }

        static void DbfPut(byte[] rec, DbfField f, object v)
        {
            if (v == null) return;
            string text;
            bool right = false;
            switch (f.Type)
            {
                case 'D':
                    if (!(v is DateTime d) && !DateTime.TryParse(ToText(v), CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return;
                    text = d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    break;
                case 'L':
                    string s = ToText(v).Trim();
                    text = v is bool b ? (b ? "T" : "F") : s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("T", StringComparison.OrdinalIgnoreCase) ? "T" : "F";
                    break;
                case 'N':
                case 'F':
                    if (!decimal.TryParse(ToText(v), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal n)) return;
                    text = Math.Round(n, f.Decimals).ToString("F" + f.Decimals, CultureInfo.InvariantCulture);
                    if (text.Length > f.Length) text = new string('*', f.Length);
                    right = true;
                    break;
                default:
                    text = v is DateTime dt ? dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : ToText(v);
                    break;
            }
            byte[] bytes = TdsReader.Latin1.GetBytes(text);
            int len = Math.Min(bytes.Length, f.Length);
            Array.Copy(bytes, 0, rec, f.Offset + (right ? f.Length - len : 0), len);
        }
    }
}
