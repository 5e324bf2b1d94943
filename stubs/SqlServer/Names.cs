// Stand-in for SQL Server: PostgreSQL folds names to lower case; this keeps the case in which
// tables and queries wrote them (table tds_names) so result columns carry it back, and knows
// which columns were declared bit, and what '' given to a table's number or date column becomes.
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    static class Names
    {
        static readonly object gate = new object();
        static Dictionary<string, string> names = new Dictionary<string, string>();
        static HashSet<string> bits = new HashSet<string>();
        static Dictionary<string, string> blanks = new Dictionary<string, string>();
        static DateTime loaded = DateTime.MinValue;

        public static void EnsureLoaded(NpgsqlConnection pg)
        {
            lock (gate) if ((DateTime.UtcNow - loaded).TotalSeconds < 2) return;
            var n = new Dictionary<string, string>(); var b = new HashSet<string>(); var z = new Dictionary<string, string>();
            try
            {
                using var cmd = new NpgsqlCommand("SELECT lname, name, isbit, blank FROM tds_names", pg);
                using var rd = cmd.ExecuteReader();
                while (rd.Read()) { n[rd.GetString(0)] = rd.GetString(1); if (rd.GetBoolean(2)) b.Add(rd.GetString(0)); if (!rd.IsDBNull(3)) z[rd.GetString(0)] = rd.GetString(3); }
            }
            catch (PostgresException) { return; }
            lock (gate) { names = n; bits = b; blanks = z; loaded = DateTime.UtcNow; }
        }

        public static string OutputName(string pgName, Dictionary<string, string> statementNames)
        {
            if (pgName.StartsWith("?column?")) return "";   // unnamed (?column?bit: an unnamed bit)
            if (statementNames != null && statementNames.TryGetValue(pgName, out var s)) return s;
            lock (gate) if (names.TryGetValue(pgName, out var g)) return g;
            return pgName;
        }

        public static bool IsBitColumn(string pgName) { lock (gate) return bits.Contains(pgName); }

        /// <summary>The literal that '' becomes in the table's column (0, 1900-01-01), null when it stays ''.</summary>
        public static string BlankOf(string table, string column)
        {
            lock (gate) return blanks.TryGetValue((table + "." + column).ToLowerInvariant(), out var v) ? v : null;
        }

        /// <summary>
        /// SQL Server also turns '' into 0 for float and real. Here any type not listed, those two
        /// included, gives null, so its '' stays as it is.
        /// </summary>
        static string Blank(string type)
        {
            switch (type)
            {
                case "int": case "smallint": case "tinyint": case "bigint": case "bit": return "0";
                case "datetime": case "smalldatetime": case "date": case "datetime2": return "'1900-01-01'";
                default: return null;
            }
        }

        public static void Record(NpgsqlConnection pg, Dictionary<string, string> statementNames, TSqlStatement st, ICollection<string> bitNames = null)
        {
            var list = new List<(string name, bool bit)>();
            var blank = new List<(string key, string value)>();
            TableDefinition def = (st as CreateTableStatement)?.Definition ?? (st as AlterTableAddTableElementStatement)?.Definition;
            if (def != null)
                foreach (var c in def.ColumnDefinitions)
                {
                    list.Add((c.ColumnIdentifier.Value, c.DataType != null && Translator.TypeName(c.DataType) == "bit"));
                    // Only the base name is kept, so same-named tables in different schemas share
                    // one set of blanks, while SQL Server keeps each schema's table apart.
                    string table = ((st as CreateTableStatement)?.SchemaObjectName ?? (st as AlterTableAddTableElementStatement)?.SchemaObjectName)?.BaseIdentifier?.Value;
                    string value = c.DataType == null || table == null ? null : Blank(Translator.TypeName(c.DataType));
                    if (value != null) blank.Add(((table + "." + c.ColumnIdentifier.Value).ToLowerInvariant(), value));
                }
            foreach (var kv in statementNames)
                if (!list.Any(x => string.Equals(x.name, kv.Value, StringComparison.OrdinalIgnoreCase))) list.Add((kv.Value, bitNames != null && bitNames.Contains(kv.Value)));
            list = list.Where(x => !string.IsNullOrEmpty(x.name) && x.name != x.name.ToLowerInvariant() || x.bit).ToList();
            if (blank.Count > 0)
            {
                using (var cmd = new NpgsqlCommand("INSERT INTO tds_names(lname, name, blank) VALUES "
                    + string.Join(", ", blank.Select(x => "(" + Session.Literal(x.key) + ", " + Session.Literal(x.key) + ", " + Session.Literal(x.value) + ")"))
                    + " ON CONFLICT (lname) DO UPDATE SET blank = excluded.blank", pg)) cmd.ExecuteNonQuery();
                lock (gate) foreach (var x in blank) blanks[x.key] = x.value;
            }
            if (list.Count == 0) return;
            var sb = new System.Text.StringBuilder("INSERT INTO tds_names(lname, name, isbit) VALUES ");
            sb.Append(string.Join(", ", list.Select(x => "(" + Session.Literal(x.name.ToLowerInvariant()) + ", " + Session.Literal(x.name) + ", " + (x.bit ? "true" : "false") + ")")));
            sb.Append(" ON CONFLICT (lname) DO UPDATE SET isbit = tds_names.isbit OR excluded.isbit");
            using (var cmd = new NpgsqlCommand(sb.ToString(), pg)) cmd.ExecuteNonQuery();
            lock (gate)
            {
                foreach (var x in list)
                {
                    string l = x.name.ToLowerInvariant();
                    if (!names.ContainsKey(l)) names[l] = x.name;
                    if (x.bit) bits.Add(l);
                }
            }
        }
    }
}
