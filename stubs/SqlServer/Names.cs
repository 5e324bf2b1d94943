// Stand-in for SQL Server: PostgreSQL folds names to lower case; this keeps the case in which
// tables and queries wrote them (table tds_names) so result columns carry it back, and knows
// which columns were declared bit or datetime.
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    static class Names
    {
        static readonly object gate = new object();
        static Dictionary<string, string> names = new Dictionary<string, string>();
        static HashSet<string> bits = new HashSet<string>();
        static HashSet<string> dates = new HashSet<string>();
        static DateTime loaded = DateTime.MinValue;

        public static void EnsureLoaded(NpgsqlConnection pg)
        {
            lock (gate) if ((DateTime.UtcNow - loaded).TotalSeconds < 2) return;
            var n = new Dictionary<string, string>(); var b = new HashSet<string>(); var d = new HashSet<string>();
            try
            {
                using var cmd = new NpgsqlCommand("SELECT lname, name, isbit, isdate FROM tds_names", pg);
                using var rd = cmd.ExecuteReader();
                while (rd.Read()) { n[rd.GetString(0)] = rd.GetString(1); if (rd.GetBoolean(2)) b.Add(rd.GetString(0)); if (rd.GetBoolean(3)) d.Add(rd.GetString(0)); }
            }
            catch (PostgresException) { return; }
            lock (gate) { names = n; bits = b; dates = d; loaded = DateTime.UtcNow; }
        }

        public static string OutputName(string pgName, Dictionary<string, string> statementNames)
        {
            if (pgName == "?column?") return "";
            if (statementNames != null && statementNames.TryGetValue(pgName, out var s)) return s;
            lock (gate) if (names.TryGetValue(pgName, out var g)) return g;
            return pgName;
        }

        public static bool IsBitColumn(string pgName) { lock (gate) return bits.Contains(pgName); }

        public static bool IsDateColumn(string pgName) { lock (gate) return dates.Contains(pgName); }

        public static void Record(NpgsqlConnection pg, Dictionary<string, string> statementNames, TSqlStatement st)
        {
            var list = new List<(string name, bool bit, bool date)>();
            TableDefinition def = (st as CreateTableStatement)?.Definition ?? (st as AlterTableAddTableElementStatement)?.Definition;
            if (def != null)
                foreach (var c in def.ColumnDefinitions)
                    list.Add((c.ColumnIdentifier.Value, c.DataType != null && Translator.TypeName(c.DataType) == "bit",
                        c.DataType != null && (Translator.TypeName(c.DataType) == "datetime" || Translator.TypeName(c.DataType) == "smalldatetime" || Translator.TypeName(c.DataType) == "date")));
            foreach (var kv in statementNames)
                if (!list.Any(x => string.Equals(x.name, kv.Value, StringComparison.OrdinalIgnoreCase))) list.Add((kv.Value, false, false));
            list = list.Where(x => !string.IsNullOrEmpty(x.name) && x.name != x.name.ToLowerInvariant() || x.bit || x.date).ToList();
            if (list.Count == 0) return;
            var sb = new System.Text.StringBuilder("INSERT INTO tds_names(lname, name, isbit, isdate) VALUES ");
            sb.Append(string.Join(", ", list.Select(x => "(" + Session.Literal(x.name.ToLowerInvariant()) + ", " + Session.Literal(x.name) + ", " + (x.bit ? "true" : "false") + ", " + (x.date ? "true" : "false") + ")")));
            sb.Append(" ON CONFLICT (lname) DO UPDATE SET isbit = tds_names.isbit OR excluded.isbit, isdate = tds_names.isdate OR excluded.isdate");
            using (var cmd = new NpgsqlCommand(sb.ToString(), pg)) cmd.ExecuteNonQuery();
            lock (gate)
            {
                foreach (var x in list)
                {
                    string l = x.name.ToLowerInvariant();
                    if (!names.ContainsKey(l)) names[l] = x.name;
                    if (x.bit) bits.Add(l);
                    if (x.date) dates.Add(l);
                }
            }
        }
    }
}
