// Stand-in for SQL Server: UPDATE of a view that joins tables. SQL Server writes the one base table
// whose columns the SET changes; PostgreSQL refuses ("cannot update view"). The statement becomes an
// UPDATE of that table, of the rows whose key the view gives under the statement's WHERE.
using System.Collections.Concurrent;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    partial class Session
    {
        /// <summary>Targets known not to be views that PostgreSQL can't update, by database and name.</summary>
        static readonly ConcurrentDictionary<string, bool> plainTargets = new ConcurrentDictionary<string, bool>();

        /// <summary>Runs an UPDATE of a view that PostgreSQL can't update as an UPDATE of its base table
        /// (`UPDATE base SET col = .. WHERE EXISTS (SELECT 1 FROM view WHERE view.key = base.key AND (where))`);
        /// false when the target is no such view.</summary>
        bool UpdateThroughView(UpdateStatement up)
        {
            var u = up.UpdateSpecification;
            if (u.FromClause != null || u.TopRowFilter != null || u.OutputClause != null || u.OutputIntoClause != null || up.WithCtesAndXmlNamespaces != null
                || !(u.Target is NamedTableReference t) || t.SchemaObject.BaseIdentifier == null || t.SchemaObject.BaseIdentifier.Value.StartsWith("#")) return false;
            string view = t.SchemaObject.BaseIdentifier.Value, cacheKey = Interlocked.Read(ref currentDatabaseOid) + ":" + view.ToLowerInvariant();
            if (plainTargets.ContainsKey(cacheKey)) return false;
            string viewDef = null;
            using (var cmd = new NpgsqlCommand("SELECT c.oid::bigint, c.relkind = 'v' AND pg_relation_is_updatable(c.oid, false) & 4 = 0, c.relpersistence = 't', pg_get_viewdef(c.oid) "
                + "FROM pg_class c WHERE c.oid = to_regclass(@n)", pg))
            {
                cmd.Parameters.AddWithValue("n", Translator.Quote(view));
                using var rd = cmd.ExecuteReader();
                if (!rd.Read()) return false;
                if (!rd.GetBoolean(1)) { if (!rd.GetBoolean(2)) plainTargets[cacheKey] = true; return false; }
                viewDef = rd.GetString(3);
            }
            // where each view column comes from: the table and column of a plain column reference, else none
            var origins = new Dictionary<string, (uint Table, int Column)>(StringComparer.OrdinalIgnoreCase);
            bool sp = tranCount > 0;
            if (sp) PgRaw("SAVEPOINT tds_describe");
            try
            {
                using var cmd = new NpgsqlCommand(viewDef.TrimEnd().TrimEnd(';'), pg);
                using var rd = cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly);
                foreach (var c in rd.GetColumnSchema()) origins[c.ColumnName] = (c.TableOID, c.ColumnAttributeNumber ?? 0);
            }
            catch (PostgresException) { if (sp) { try { PgRaw("ROLLBACK TO SAVEPOINT tds_describe"); } catch { } } return false; }
            if (sp) PgRaw("RELEASE SAVEPOINT tds_describe");

            uint table = 0;
            var sets = new List<(int Column, AssignmentSetClause Clause)>();
            foreach (var sc in u.SetClauses)
            {
                if (!(sc is AssignmentSetClause a) || a.Column == null) return false;
                var ids = a.Column.MultiPartIdentifier.Identifiers;
                if (!origins.TryGetValue(ids[ids.Count - 1].Value, out var o)) return false;
                if (o.Table == 0 || o.Column <= 0)
                    throw new SqlError(4406, $"Update or insert of view or function '{view}' failed because it contains a derived or constant field.");
                if (table != 0 && o.Table != table)
                    throw new SqlError(4405, $"View or function '{view}' is not updatable because the modification affects multiple base tables.");
                table = o.Table;
                sets.Add((o.Column, a));
            }
            // the base table's name and columns, and its key: the primary key, else a unique index
            string baseName = null;
            var columns = new Dictionary<int, string>();
            var keys = new List<int[]>();
            using (var cmd = new NpgsqlCommand("SELECT c.relname::text, ARRAY(SELECT a.attnum::int FROM pg_attribute a WHERE a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum), "
                + "ARRAY(SELECT a.attname::text FROM pg_attribute a WHERE a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum) FROM pg_class c WHERE c.oid = @t", pg))
            {
                cmd.Parameters.AddWithValue("t", NpgsqlTypes.NpgsqlDbType.Oid, table);
                using var rd = cmd.ExecuteReader();
                if (!rd.Read()) return false;
                baseName = rd.GetString(0);
                var nums = (int[])rd.GetValue(1); var names = (string[])rd.GetValue(2);
                for (int i = 0; i < nums.Length; i++) columns[nums[i]] = names[i];
            }
            using (var cmd = new NpgsqlCommand("SELECT string_to_array(i.indkey::text, ' ')::int[] FROM pg_index i WHERE i.indrelid = @t AND i.indisunique AND i.indpred IS NULL "
                + "AND i.indexprs IS NULL ORDER BY i.indisprimary DESC, i.indnatts", pg))
            {
                cmd.Parameters.AddWithValue("t", NpgsqlTypes.NpgsqlDbType.Oid, table);
                using var rd = cmd.ExecuteReader();
                while (rd.Read()) keys.Add((int[])rd.GetValue(0));
            }
            string ViewColumn(int attnum) => origins.FirstOrDefault(o => o.Value.Table == table && o.Value.Column == attnum).Key;
            // the first key that the view shows all of; else every column of the table that the view shows, NULLs matching
            var key = keys.FirstOrDefault(k => k.All(c => ViewColumn(c) != null));
            var match = key != null ? key.Select(c => (View: ViewColumn(c), Base: columns[c], Nullable: false))
                : origins.Where(o => o.Value.Table == table && columns.ContainsKey(o.Value.Column)).Select(o => (View: o.Key, Base: columns[o.Value.Column], Nullable: true));

            string v = "[" + view + "]", b = "[" + baseName + "]";
            var sql = new StringBuilder("UPDATE " + b + " SET ");
            sql.Append(string.Join(", ", sets.Select(s => "[" + columns[s.Column] + "] " + TokenText(s.Clause, s.Clause.Column.LastTokenIndex + 1, s.Clause.LastTokenIndex))));
            sql.Append(" WHERE EXISTS (SELECT 1 FROM " + v + " WHERE ");
            sql.Append(string.Join(" AND ", match.Select(m => m.Nullable
                ? "(" + v + ".[" + m.View + "] = " + b + ".[" + m.Base + "] OR " + v + ".[" + m.View + "] IS NULL AND " + b + ".[" + m.Base + "] IS NULL)"
                : v + ".[" + m.View + "] = " + b + ".[" + m.Base + "]")));
            if (u.WhereClause?.SearchCondition != null) sql.Append(" AND (" + TokenText(u, u.WhereClause.SearchCondition.FirstTokenIndex, u.WhereClause.SearchCondition.LastTokenIndex) + ")");
            else if (u.WhereClause != null) return false;   // WHERE CURRENT OF
            sql.Append(")");
            if (Log.Verbose) Log.Write("update of view " + view + ": " + sql);
            foreach (var bt in Parse(sql.ToString()).Batches)
                foreach (var st in bt.Statements) Exec(st);
            return true;
        }

        static string TokenText(TSqlFragment f, int a, int b)
        {
            var sb = new StringBuilder();
            for (int i = a; i <= b; i++) sb.Append(f.ScriptTokenStream[i].Text);
            return sb.ToString();
        }
    }
}
