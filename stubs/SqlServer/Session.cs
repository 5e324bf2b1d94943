// Stand-in for SQL Server: one client session. Runs T-SQL batches, RPC calls and stored
// procedures: control flow (DECLARE/SET/IF/WHILE/TRY/RETURN/EXEC) runs here, every other
// statement is translated to PostgreSQL and run on the session's own Npgsql connection.
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Emulates one SQL Server client session. ExecuteBatch and ExecuteRpc attach the TDS writer,
    /// reopen the PostgreSQL connection when it has gone stale, and run scripts through Exec. Exec
    /// handles control flow, variables, cursors and transactions itself and hands every other
    /// statement to RunPg as translated PostgreSQL. Inside a transaction, each PostgreSQL statement
    /// is wrapped in a savepoint so that one failure does not abort the whole transaction.
    /// PostgreSQL errors are turned into SqlError numbers by FromPostgres and sent as TDS error
    /// messages, and result sets are sent as TDS row tokens.
    /// </summary>
    class Config
    {
        public string PgConnectionString;
        public string CompatFile;
    }

    class SqlError : Exception
    {
        public int Number; public byte Class; public int State = 1;
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
    }

    class Variable
    {
        public string Name;
        public string SqlType;   // lower-case T-SQL type name, e.g. "int", "nvarchar", "decimal"
        public int Length;       // char length, -1 for max, 0 unknown
        public int Scale;
        public object Value;
    }

    /// <summary>Variables of one batch or procedure call, and its control-flow state.</summary>
    class Frame
    {
        public readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        public bool InProc;
        public string ProcName;
        public int? ReturnValue;
        public bool Returned, Break, Continue;
    }

    partial class Session : IDisposable
    {
        readonly Config config;
        NpgsqlConnection pg;
        TdsWriter w;
        Frame frame;
        int tranCount;
        bool noCount;
        long rowCount;
        int lastErrorNumber;
        public SqlError CurrentError;
        public string DatabaseName;
        static long nextTranId = 1;
        long tranId;
        int savepointSeq;
        /// <summary>When set, results and messages are printed instead of sent (db load).</summary>
        public bool Quiet, PrintResults;

        public Session(Config c) { config = c; }

        public void Open()
        {
            OpenPg();
            Names.EnsureLoaded(pg);
        }

        static string currentConnectionString;
        static long currentDatabaseOid;

        /// <summary>A load makes the database anew, with new type OIDs (citext, tsql_bit) that Npgsql caches per
        /// connection string: each incarnation of the database gets a connection string of its own.</summary>
        void OpenPg()
        {
            if (!string.IsNullOrEmpty(DatabaseName) && !DatabaseName.Equals("shippingweb", StringComparison.OrdinalIgnoreCase))
            {
                // a login to another database (a branch company's, by its own connection string): that one, by its name
                var other = new NpgsqlConnectionStringBuilder(config.PgConnectionString) { Database = DatabaseName };
                pg = new NpgsqlConnection(other.ConnectionString);
                pg.Open();
                using (var cmd = new NpgsqlCommand("SELECT oid::bigint FROM pg_database WHERE datname = current_database()", pg))
                    other.ApplicationName = "standin-" + (long)cmd.ExecuteScalar();
                pg.Dispose();
                pg = new NpgsqlConnection(other.ConnectionString);
                pg.Open();
                return;
            }
            pg = new NpgsqlConnection(currentConnectionString ?? config.PgConnectionString);
            pg.Open();
            long oid;
            using (var cmd = new NpgsqlCommand("SELECT oid::bigint FROM pg_database WHERE datname = current_database()", pg))
                oid = (long)cmd.ExecuteScalar();
            if (oid == Interlocked.Read(ref currentDatabaseOid) && currentConnectionString != null) return;
            var b = new NpgsqlConnectionStringBuilder(config.PgConnectionString) { ApplicationName = "standin-" + oid };
            currentConnectionString = b.ConnectionString;
            Interlocked.Exchange(ref currentDatabaseOid, oid);
            pg.Dispose();
            pg = new NpgsqlConnection(b.ConnectionString);
            pg.Open();
        }

        public void Dispose()
        {
            try { pg?.Dispose(); } catch { }
        }

        public void ResetConnection()
        {
            try
            {
                if (tranCount > 0) Pg("ROLLBACK");
                tranCount = 0;
                Pg("DISCARD TEMP");
            }
            catch (Exception ex) { Log.Write("reset: " + ex.Message); }
            noCount = false;
        }

        // ---------------- entry points ----------------

        /// <summary>Reopens the PostgreSQL connection when it broke (e.g. the database was loaded anew).</summary>
        void EnsurePg()
        {
            var idle = DateTime.UtcNow - lastUse;
            lastUse = DateTime.UtcNow;
            if (pg.FullState == System.Data.ConnectionState.Open)
            {
                if (idle.TotalSeconds < 1 || tranCount > 0) return;
                try { PgRaw("SELECT 1"); return; } catch (Exception) { }
            }
            try { pg.Dispose(); } catch { }
            tranCount = 0;
            OpenPg();
        }

        DateTime lastUse = DateTime.UtcNow;

        public void ExecuteBatch(string sql, TdsWriter writer)
        {
            w = writer;
            try { EnsurePg(); } catch (Exception e) { SendError(new SqlError(4060, "Cannot open database: " + e.Message, 11)); w?.Done(0xFD, TdsWriter.DoneError, 0, 0); return; }
            frame = new Frame();
            bool failed = false;
            try
            {
                RunScript(sql, frame);
            }
            catch (SqlError e) { SendError(e); failed = true; }
            catch (Exception e) { SendError(Wrap(e)); failed = true; }
            w?.Done(0xFD, failed ? TdsWriter.DoneError : (ushort)0, 0, 0);
        }

        public void ExecuteRpc(List<RpcCall> calls, TdsWriter writer)
        {
            w = writer;
            try { EnsurePg(); } catch (Exception e) { SendError(new SqlError(4060, "Cannot open database: " + e.Message, 11)); w?.Done(0xFE, TdsWriter.DoneError, 0, 0); return; }
            for (int ci = 0; ci < calls.Count; ci++)
            {
                var call = calls[ci];
                bool failed = false;
                var outs = new List<(RpcParam p, object v)>();
                int status = 0;
                try
                {
                    string name = call.Name ?? (call.ProcId switch { 10 => "sp_executesql", 13 => "sp_prepexec", 12 => "sp_execute", 15 => "sp_unprepare", 11 => "sp_prepare", _ => "proc" + call.ProcId });
                    string lname = StripName(name).ToLowerInvariant();
                    if (lname == "sp_executesql" || lname == "sp_prepexec")
                    {
                        var ps = call.Params;
                        int k = 0;
                        if (lname == "sp_prepexec") k = 1; // handle (output)
                        string text = ps.Count > k + 1 ? ps[k + 1].Value as string : null;
                        if (lname == "sp_executesql") text = ps[0].Value as string;
                        var f = new Frame { InProc = true };
                        int first = lname == "sp_prepexec" ? 3 : 2;
                        string decl = lname == "sp_prepexec" ? ps[1].Value as string : (ps.Count > 1 ? ps[1].Value as string : null);
                        var declared = ParseParamDecl(decl);
                        for (int i = first; i < ps.Count; i++)
                        {
                            var p = ps[i];
                            var dv = declared.FirstOrDefault(d => string.Equals(d.Name, p.Name, StringComparison.OrdinalIgnoreCase)) ?? VarFromParam(p);
                            dv.Value = p.Value;
                            f.Vars[p.Name] = dv;
                        }
                        if (lname == "sp_prepexec") text = ps[2].Value as string;
                        frame = f;
                        RunScript(text, f);
                        for (int i = first; i < ps.Count; i++) if (ps[i].Output) outs.Add((ps[i], f.Vars[ps[i].Name].Value));
                        // The handle returned for sp_prepexec is always 1 here, while SQL Server
                        // gives each prepared statement a handle of its own. sp_unprepare below
                        // does nothing.
                        if (lname == "sp_prepexec") outs.Insert(0, (ps[0], 1));
                    }
                    else if (lname == "sp_unprepare") { }
                    else
                    {
                        var args = call.Params.Select(p => new ProcArg { Name = p.Name, Value = p.Value, Output = p.Output, Param = p }).ToList();
                        status = CallProcedure(name, args, out var f);
                        foreach (var a in args) if (a.Output) outs.Add((a.Param, a.Result));
                    }
                }
                catch (SqlError e) { SendError(e); failed = true; }
                catch (Exception e) { SendError(Wrap(e)); failed = true; }
                if (!failed) w.ReturnStatus(status);
                foreach (var (p, v) in outs) SendReturnValue(p, v);
                w.Done(0xFE, (ushort)((failed ? TdsWriter.DoneError : 0) | (ci < calls.Count - 1 ? TdsWriter.DoneMore : 0)), 0, 0);
            }
        }

        // ---------------- script running ----------------

        static readonly Dictionary<string, TSqlScript> parseCache = new Dictionary<string, TSqlScript>();

        public static TSqlScript Parse(string sql)
        {
            lock (parseCache) if (parseCache.TryGetValue(sql, out var s)) return s;
            var parser = new TSql160Parser(true);
            var frag = parser.Parse(new StringReader(sql), out IList<ParseError> errors);
            if (errors.Count > 0)
            {
                var e = errors[0];
                throw new SqlError(102, e.Message + " (line " + e.Line + ")", 15);
            }
            var script = (TSqlScript)frag;
            lock (parseCache) { if (parseCache.Count > 5000) parseCache.Clear(); parseCache[sql] = script; }
            return script;
        }

        void RunScript(string sql, Frame f)
        {
            if (string.IsNullOrWhiteSpace(sql)) return;
            if (Log.Verbose) Log.Write("batch: " + sql);
            var script = Parse(sql);
            var saved = frame; frame = f;
            try
            {
                // The parser splits the text at GO lines into batches that run one after another.
                // SQL Server itself does not accept GO, which is a client-tool command.
                foreach (var b in script.Batches)
                    foreach (var st in b.Statements)
                    {
                        Exec(st);
                        if (f.Returned) return;
                    }
            }
            finally { frame = saved; }
        }

        void ExecList(StatementList list)
        {
            if (list == null) return;
            foreach (var st in list.Statements)
            {
                Exec(st);
                if (frame.Returned || frame.Break || frame.Continue) return;
            }
        }

        void Exec(TSqlStatement st)
        {
            switch (st)
            {
                case BeginEndBlockStatement b: ExecList(b.StatementList); return;
                case IfStatement i:
                    if (EvalBool(i.Predicate)) Exec(i.ThenStatement);
                    else if (i.ElseStatement != null) Exec(i.ElseStatement);
                    return;
                case WhileStatement wh:
                    for (int guard = 0; EvalBool(wh.Predicate); guard++)
                    {
                        // SQL Server puts no limit on WHILE iterations. This stub stops the loop
                        // with error 50000 after ten million passes.
                        if (guard > 10_000_000) throw new SqlError(50000, "WHILE loop ran too long");
                        Exec(wh.Statement);
                        if (frame.Returned) return;
                        if (frame.Break) { frame.Break = false; break; }
                        frame.Continue = false;
                    }
                    return;
                case BreakStatement: frame.Break = true; return;
                case ContinueStatement: frame.Continue = true; return;
                case ReturnStatement r:
                    if (r.Expression != null) frame.ReturnValue = Convert.ToInt32(Eval(r.Expression) ?? 0);
                    frame.Returned = true; return;
                case DeclareVariableStatement d:
                    foreach (var e in d.Declarations)
                    {
                        var v = NewVariable(e.VariableName.Value, e.DataType);
                        frame.Vars[v.Name] = v;
                        if (e.Value != null) v.Value = ConvertTo(Eval(e.Value), v);
                    }
                    return;
                case DeclareTableVariableStatement dt:
                    {
                        var body = dt.Body;
                        var tr = new Translator(this, body);
                        body.Definition.Accept(tr);
                        string name = Translator.Quote(body.VariableName.Value);
                        Pg("DROP TABLE IF EXISTS " + name);
                        Pg("CREATE TEMP TABLE " + name + " " + tr.RenderInParens(body.Definition));
                        DoneInStatement(0, false);
                        return;
                    }
                case SetVariableStatement s when s.CursorDefinition != null:
                    cursors[s.Variable.Name] = new Cursor { Select = s.CursorDefinition.Select }; return;
                case SetVariableStatement s: SetVariable(s); return;
                case DeclareCursorStatement dc:
                    cursors[dc.Name.Value] = new Cursor { Select = dc.CursorDefinition.Select }; return;
                case OpenCursorStatement oc: OpenCursor(CursorName(oc.Cursor)); return;
                case FetchCursorStatement fc: FetchCursor(fc); return;
                case CloseCursorStatement cc:
                    if (cursors.TryGetValue(CursorName(cc.Cursor), out var cur)) cur.Rows = null; return;
                case DeallocateCursorStatement dac: cursors.Remove(CursorName(dac.Cursor)); return;
                case PredicateSetStatement ps:
                    if ((ps.Options & SetOptions.NoCount) != 0) noCount = ps.IsOn;
                    DoneInStatement(0, false);
                    return;
                case SetIdentityInsertStatement si:
                    if (!si.IsOn)
                    {
                        string t = Translator.Quote(si.Table.BaseIdentifier.Value);
                        FixIdentity(t);
                    }
                    DoneInStatement(0, false);
                    return;
                // SET TRANSACTION ISOLATION LEVEL, SET ROWCOUNT, USE and the other SET forms here
                // only send a DONE token. SQL Server would change the isolation level, cap the
                // affected rows or switch the database.
                case SetTransactionIsolationLevelStatement: case SetCommandStatement: case SetOnOffStatement:
                case UseStatement: case SetRowCountStatement:
                case SetErrorLevelStatement:
                    DoneInStatement(0, false);
                    return;
                case BeginTransactionStatement: BeginTran(w); DoneInStatement(0, false); return;
                case CommitTransactionStatement: CommitTran(w, false); DoneInStatement(0, false); return;
                case RollbackTransactionStatement rb:
                    if (rb.Name != null && tranCount > 0 && savepoints.Contains(rb.Name.Value?.ToLowerInvariant() ?? ""))
                        Pg("ROLLBACK TO SAVEPOINT " + Translator.Quote(rb.Name.Value));
                    else RollbackTran(w, false);
                    DoneInStatement(0, false); return;
                case SaveTransactionStatement sv:
                    if (tranCount > 0) { Pg("SAVEPOINT " + Translator.Quote(sv.Name.Value)); savepoints.Add(sv.Name.Value.ToLowerInvariant()); }
                    DoneInStatement(0, false); return;
                case PrintStatement p:
                    SendInfo(ToText(Eval(p.Expression)) ?? ""); return;
                case RaiseErrorStatement re: RaiseError(re); return;
                case ThrowStatement th:
                    if (th.ErrorNumber == null) throw CurrentError ?? new SqlError(50000, "THROW without an error");
                    throw new SqlError(Convert.ToInt32(Eval(th.ErrorNumber)), ToText(Eval(th.Message)));
                case TryCatchStatement tc:
                    {
                        string sp = null;
                        // If the TRY block fails, rolling back to this savepoint undoes every
                        // statement of the TRY block. SQL Server keeps the work of the statements
                        // that succeeded before the error while the transaction stays committable.
                        if (tranCount > 0) { sp = "tds_try" + (++savepointSeq); Pg("SAVEPOINT " + sp); }
                        try { ExecList(tc.TryStatements); }
                        catch (SqlError e)
                        {
                            if (sp != null && tranCount > 0) { try { Pg("ROLLBACK TO SAVEPOINT " + sp); } catch { } }
                            var saved = CurrentError; CurrentError = e;
                            try { ExecList(tc.CatchStatements); } finally { CurrentError = saved; }
                        }
                        return;
                    }
                case ExecuteStatement ex: ExecStatement(ex); return;
                case CreateProcedureStatement cp: SaveProcedure(cp.ProcedureReference.Name, st, false); return;
                case AlterProcedureStatement ap: SaveProcedure(ap.ProcedureReference.Name, st, true); return;
                case CreateOrAlterProcedureStatement cap: SaveProcedure(cap.ProcedureReference.Name, st, true); return;
                case DropProcedureStatement dp:
                    foreach (var o in dp.Objects)
                    {
                        int n = PgCount("DELETE FROM tds_procedures WHERE name = " + Literal(o.BaseIdentifier.Value.ToLowerInvariant()));
                        if (n == 0 && !dp.IsIfExists) throw new SqlError(3701, $"Cannot drop the procedure '{o.BaseIdentifier.Value}', because it does not exist or you do not have permission.");
                    }
                    DoneInStatement(0, false);
                    return;
                case CreateFunctionStatement cf: CreateFunction(cf); return;
                // Dropping a function that does not exist raises no error here, while SQL Server
                // raises error 3701 unless IF EXISTS is given.
                case DropFunctionStatement df:
                    foreach (var o in df.Objects)
                        Pg("DO $$ DECLARE r record; BEGIN FOR r IN SELECT oid::regprocedure AS f FROM pg_proc WHERE proname = "
                            + Literal(o.BaseIdentifier.Value.ToLowerInvariant()) + " AND pronamespace = 'public'::regnamespace LOOP EXECUTE 'DROP FUNCTION ' || r.f; END LOOP; END $$");
                    DoneInStatement(0, false);
                    return;
                // SQL Server carries out these statements (triggers, statistics, DBCC,
                // permissions, schemas, logins, databases, synonyms, types). This stub only sends
                // a DONE token for them.
                case CreateTriggerStatement: case AlterTriggerStatement: case DropTriggerStatement:
                case CreateStatisticsStatement: case UpdateStatisticsStatement: case DbccStatement: case CheckpointStatement:
                case AlterTableConstraintModificationStatement: case CreateSchemaStatement: case CreateLoginStatement: case CreateUserStatement:
                case AlterDatabaseStatement: case AlterAuthorizationStatement: case GrantStatement: case DenyStatement: case RevokeStatement:
                case AlterTableSetStatement: case CreateDatabaseStatement: case DropDatabaseStatement:
                case CreateSynonymStatement: case CreateTypeStatement:
                    DoneInStatement(0, false);
                    return;
                case InsertStatement ins when ins.InsertSpecification.Target is AdHocTableReference dbf:
                    DbfInsert(ins.InsertSpecification, dbf); return;
                case DeleteStatement del when del.DeleteSpecification.Target is AdHocTableReference dbf:
                    DbfDelete(dbf); return;
                case InsertStatement ins when ins.InsertSpecification.InsertSource is ExecuteInsertSource eis:
                    InsertExec(ins.InsertSpecification, eis.Execute); return;
                case SelectStatement sel when sel.QueryExpression is QuerySpecification qs && qs.SelectElements.Any(e => e is SelectSetVariable):
                    AssignSelect(sel); return;
                case UpdateStatement up when UpdateThroughView(up): return;
                default:
                    RunTranslated(st);
                    return;
            }
        }

        readonly HashSet<string> savepoints = new HashSet<string>();

        // ---------------- cursors: the query runs at OPEN and its rows are kept here ----------------

        class Cursor { public SelectStatement Select; public List<object[]> Rows; public int Pos = -1; }
        readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>(StringComparer.OrdinalIgnoreCase);
        int fetchStatus = -1;

        static string CursorName(CursorId id) => id.Name.Value ?? id.Name.Identifier?.Value ?? id.Name.ValueExpression?.ToString();

        void OpenCursor(string name)
        {
            if (!cursors.TryGetValue(name, out var c)) throw new SqlError(16916, $"A cursor with the name '{name}' does not exist.");
            var tr = new Translator(this, c.Select);
            c.Select.Accept(tr);
            string sql = tr.Render(c.Select);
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
            c.Rows = rows; c.Pos = -1;
        }

        void FetchCursor(FetchCursorStatement fc)
        {
            string name = CursorName(fc.Cursor);
            if (!cursors.TryGetValue(name, out var c) || c.Rows == null) throw new SqlError(16917, $"Cursor '{name}' is not open.");
            var o = fc.FetchType?.Orientation ?? FetchOrientation.Next;
            switch (o)
            {
                case FetchOrientation.First: c.Pos = 0; break;
                case FetchOrientation.Last: c.Pos = c.Rows.Count - 1; break;
                case FetchOrientation.Prior: c.Pos--; break;
                case FetchOrientation.Absolute: c.Pos = Convert.ToInt32(Eval(fc.FetchType.RowOffset)) - 1; break;
                case FetchOrientation.Relative: c.Pos += Convert.ToInt32(Eval(fc.FetchType.RowOffset)); break;
                default: c.Pos++; break;
            }
            if (c.Pos < 0 || c.Pos >= c.Rows.Count) { fetchStatus = -1; c.Pos = Math.Max(-1, Math.Min(c.Pos, c.Rows.Count)); return; }
            fetchStatus = 0;
            var row = c.Rows[c.Pos];
            // A FETCH without INTO sends nothing to the client here, whereas SQL Server returns
            // the fetched row as a result set.
            for (int i = 0; i < fc.IntoVariables.Count && i < row.Length; i++) Assign(fc.IntoVariables[i].Name, AssignmentKind.Equals, row[i]);
        }

        // ---------------- translated statements ----------------

        void RunTranslated(TSqlStatement st)
        {
            string sql;
            var tr = new Translator(this, st);
            try
            {
                st.Accept(tr);
                sql = tr.Render(st);
            }
            catch (RewriteStatement rs) { sql = rs.Sql; }
            ushort curCmd = st switch { SelectStatement => 0xC1, InsertStatement => 0xC3, UpdateStatement => 0xC5, DeleteStatement => 0xC4, _ => 0 };
            // SELECT ... INTO reports its rows as an INSERT does (SqlClient counts no SELECT's rows)
            var into = (st as SelectStatement)?.Into;
            if (into != null) curCmd = 0xC3;
            RunPg(sql, tr, curCmd, into == null ? null : Translator.Quote(into.BaseIdentifier.Value));
            if (st is CreateTableStatement || st is CreateViewStatement || st is AlterViewStatement || st is AlterTableAddTableElementStatement)
                Names.Record(pg, tr.Names, st, tr.BitColumns);
        }

        /// <summary>Runs one PostgreSQL statement; result sets go to the client.</summary>
        void RunPg(string sql, Translator tr, ushort curCmd, string intoTable = null)
        {
            bool intoUncounted = false;
            if (Log.Verbose) Log.Write("pg: " + sql);
            bool sp = tranCount > 0;
            if (sp) PgRaw("SAVEPOINT tds_stmt");
            try
            {
                using (var cmd = new NpgsqlCommand(sql, pg))
                using (var rd = cmd.ExecuteReader())
                {
                long affected = 0;
                do
                {
                    if (rd.FieldCount > 0)
                    {
                        long n = SendResultSet(rd, tr);
                        affected = n;
                        rowCount = n;
                        DoneInStatement(n, true, 0xC1);
                    }
                }
                while (rd.NextResult());
                if (rd.FieldCount == 0 || curCmd != 0xC1)
                {
                    if (rd.RecordsAffected >= 0) { affected = rd.RecordsAffected; rowCount = affected; }
                    else rowCount = 0;
                    if (intoTable != null && rd.RecordsAffected < 0) intoUncounted = true;
                    else if (curCmd != 0xC1 && !(rd.FieldCount > 0)) DoneInStatement(affected, curCmd != 0, curCmd);
                    else if (curCmd == 0xC1 && rd.FieldCount == 0 && rd.RecordsAffected >= 0) DoneInStatement(affected, true, 0xC1); // SELECT ... INTO: its row count
                }
                }
                if (intoUncounted)
                {
                    // SELECT ... INTO counts the rows it made, as SQL Server does (Npgsql gives no count for a SELECT)
                    rowCount = Convert.ToInt64(PgScalar("SELECT count(*) FROM " + intoTable));
                    DoneInStatement(rowCount, true, curCmd);
                }
                lastErrorNumber = 0;
                if (sp) PgRaw("RELEASE SAVEPOINT tds_stmt");
            }
            catch (PostgresException pe)
            {
                if (sp) { try { PgRaw("ROLLBACK TO SAVEPOINT tds_stmt"); } catch { } }
                if (Log.Verbose || Quiet) Log.Write("pg error: " + pe.MessageText + "\n  in: " + sql);
                var e = FromPostgres(pe);
                lastErrorNumber = e.Number;
                throw e;
            }
        }

        long SendResultSet(NpgsqlDataReader rd, Translator tr)
        {
            int n = rd.FieldCount;
            var cols = new List<OutColumn>();
            for (int i = 0; i < n; i++)
            {
                var c = new OutColumn { Name = Names.OutputName(rd.GetName(i), tr?.Names) };
                Type t;
                try { t = rd.GetFieldType(i); } catch { t = typeof(string); }
                string dt = rd.GetDataTypeName(i);
                if (t == typeof(short)) { c.IntSize = 2; c.IsBit = Names.IsBitColumn(rd.GetName(i)) || (tr != null && tr.BitColumns.Contains(rd.GetName(i))); }
                else if (t == typeof(long)) c.IntSize = 8;
                else if (t == typeof(byte)) { t = typeof(short); c.IntSize = 2; }
                else if (t == typeof(float)) c.Single = true;
                else if (t == typeof(DateOnly)) t = typeof(DateTime);
                else if (t == typeof(TimeOnly)) t = typeof(TimeSpan);
                else if (t == typeof(System.Numerics.BigInteger)) t = typeof(decimal);
                else if (t != typeof(int) && t != typeof(bool) && t != typeof(decimal) && t != typeof(double) && t != typeof(DateTime)
                    && t != typeof(DateTimeOffset) && t != typeof(TimeSpan) && t != typeof(Guid) && t != typeof(byte[]) && t != typeof(string))
                    t = typeof(string);
                c.ClrType = t;
                cols.Add(c);
            }
            var rows = new List<object[]>();
            while (rd.Read())
            {
                var vals = new object[n];
                for (int i = 0; i < n; i++)
                {
                    if (rd.IsDBNull(i)) { vals[i] = null; continue; }
                    object v;
                    try { v = rd.GetValue(i); }
                    catch (Exception) { v = rd.GetFieldValue<string>(i); cols[i].ClrType = typeof(string); }
                    if (v is DateOnly d) v = d.ToDateTime(TimeOnly.MinValue);
                    if (v is TimeOnly to) v = to.ToTimeSpan();
                    vals[i] = v;
                    var c = cols[i];
                    if (v is decimal dm) { byte sc = (byte)Math.Min((int)dm.Scale, 20); if (sc > c.Scale) c.Scale = sc; }
                    else if (v is string s && s.Length > 4000) c.Max = true;
                    else if (v is byte[] bb && bb.Length > 8000) c.Max = true;
                    else if (c.ClrType == typeof(string) && !(v is string)) vals[i] = ToText(v);
                }
                rows.Add(vals);
            }
            if (capture != null) { capture.AddRange(rows); return rows.Count; }
            if (Quiet)
            {
                if (PrintResults)
                {
                    Console.WriteLine(string.Join("\t", cols.Select(c => c.Name + ":" + (c.IsBit ? "bit" : c.ClrType.Name))));
                    foreach (var r in rows) Console.WriteLine(string.Join("\t", r.Select(v => v == null ? "NULL" : ToText(v))));
                    Console.WriteLine($"({rows.Count} rows)");
                }
                return rows.Count;
            }
            RowEncoder.ColMetadata(w, cols);
            foreach (var r in rows) RowEncoder.Row(w, cols, r);
            return rows.Count;
        }

        /// <summary>While set (INSERT ... EXEC), result rows are kept here instead of sent.</summary>
        List<object[]> capture;

        void DoneInStatement(long count, bool withCount, ushort curCmd = 0)
        {
            if (Quiet || w == null || capture != null) return;
            ushort st = TdsWriter.DoneMore;
            if (withCount && !noCount) st |= TdsWriter.DoneCount;
            if (tranCount > 0) st |= TdsWriter.DoneInXact;
            w.Done(frame != null && frame.InProc ? (byte)0xFF : (byte)0xFD, st, curCmd, count);
        }

        void AssignSelect(SelectStatement sel)
        {
            var tr = new Translator(this, sel);
            sel.Accept(tr);
            string sql = tr.Render(sel);
            if (Log.Verbose) Log.Write("pg assign: " + sql);
            object[] last = null; long n = 0;
            bool sp = tranCount > 0;
            if (sp) PgRaw("SAVEPOINT tds_stmt");
            try
            {
                using (var cmd = new NpgsqlCommand(sql, pg))
                using (var rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        n++;
                        last = new object[rd.FieldCount];
                        for (int i = 0; i < rd.FieldCount; i++) last[i] = rd.IsDBNull(i) ? null : ReadValue(rd, i);
                        // SUM-like accumulation (SELECT @s = @s + x FROM t) needs every row
                        for (int i = 0; i < tr.Assigned.Count; i++)
                            if (tr.Assigned[i].Kind != AssignmentKind.Equals) Assign(tr.Assigned[i].Var, tr.Assigned[i].Kind, last[i]);
                    }
                }
                if (sp) PgRaw("RELEASE SAVEPOINT tds_stmt");
            }
            catch (PostgresException pe)
            {
                if (sp) { try { PgRaw("ROLLBACK TO SAVEPOINT tds_stmt"); } catch { } }
                throw FromPostgres(pe);
            }
            if (last != null)
                for (int i = 0; i < tr.Assigned.Count; i++)
                    if (tr.Assigned[i].Kind == AssignmentKind.Equals) Assign(tr.Assigned[i].Var, AssignmentKind.Equals, last[i]);
            rowCount = n;
            DoneInStatement(n, true, 0xC1);
        }

        /// <summary>The PostgreSQL type names of a query's result columns (parsed and described, not run); null when it doesn't parse.</summary>
        public string[] DescribeColumns(string sql)
        {
            if (Log.Verbose) Log.Write("pg describe: " + sql);
            bool sp = tranCount > 0;
            if (sp) PgRaw("SAVEPOINT tds_describe");
            string[] types = null;
            try
            {
                using var cmd = new NpgsqlCommand(sql, pg);
                using var rd = cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly);
                types = new string[rd.FieldCount];
                for (int i = 0; i < types.Length; i++) types[i] = rd.GetDataTypeName(i);
            }
            catch (PostgresException)
            {
                if (sp) { try { PgRaw("ROLLBACK TO SAVEPOINT tds_describe"); } catch { } }
                return null;
            }
            if (sp) PgRaw("RELEASE SAVEPOINT tds_describe");
            return types;
        }

        static object ReadValue(NpgsqlDataReader rd, int i)
        {
            object v = rd.GetValue(i);
            if (v is DateOnly d) v = d.ToDateTime(TimeOnly.MinValue);
            if (v is TimeOnly t) v = t.ToTimeSpan();
            return v;
        }

        // ---------------- variables ----------------

        public object GetVariable(string name)
        {
            if (frame != null && frame.Vars.TryGetValue(name, out var v)) return v.Value;
            throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
        }

        /// <summary>The declared T-SQL type of a variable of the batch (null when there is none).</summary>
        public string GetVariableType(string name) => frame != null && frame.Vars.TryGetValue(name, out var v) ? v.SqlType : null;

        public object GetGlobal(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@ROWCOUNT": return rowCount;
                // lastErrorNumber changes only in RunPg, so @@ERROR here follows only translated
                // statements. SQL Server sets it after every statement.
                case "@@ERROR": return lastErrorNumber;
                case "@@TRANCOUNT": return tranCount;
                case "@@IDENTITY": return PgScalar("SELECT scope_identity()");
                case "@@SPID": return pg.ProcessID;
                // @@VERSION, @@SERVERNAME, @@DATEFIRST and @@LANGUAGE are fixed values here. SQL
                // Server reports the real server, and SET DATEFIRST and SET LANGUAGE change the
                // last two, which this stub ignores.
                case "@@VERSION": return "Microsoft SQL Server 2019 (stand-in on PostgreSQL)";
                case "@@SERVERNAME": return "localhost";
                case "@@FETCH_STATUS": return fetchStatus;
                case "@@DATEFIRST": return 7;
                case "@@LANGUAGE": return "us_english";
                default: return null;
            }
        }

        Variable NewVariable(string name, DataTypeReference type)
        {
            var v = new Variable { Name = name, SqlType = Translator.TypeName(type) };
            if (type is ParameterizedDataTypeReference p && p.Parameters.Count > 0)
            {
                if (p.Parameters[0] is MaxLiteral) v.Length = -1;
                else int.TryParse(p.Parameters[0].Value, out v.Length);
                if (p.Parameters.Count > 1) int.TryParse(p.Parameters[1].Value, out v.Scale);
            }
            else if (v.SqlType == "varchar" || v.SqlType == "nvarchar" || v.SqlType == "char" || v.SqlType == "nchar") v.Length = 1;
            if (v.SqlType == "money") v.Scale = 4;
            return v;
        }

        static Variable VarFromParam(RpcParam p)
        {
            string t = p.SqlType ?? "sql_variant";
            int paren = t.IndexOf('(');
            var v = new Variable { Name = p.Name, SqlType = paren > 0 ? t.Substring(0, paren) : t, Scale = p.Scale };
            if (t.EndsWith("(max)")) v.Length = -1;
            return v;
        }

        List<Variable> ParseParamDecl(string decl)
        {
            var list = new List<Variable>();
            if (string.IsNullOrWhiteSpace(decl)) return list;
            var script = Parse("CREATE PROCEDURE tds_decl " + decl + " AS RETURN");
            var cp = (CreateProcedureStatement)script.Batches[0].Statements[0];
            foreach (var p in cp.Parameters) list.Add(NewVariable(p.VariableName.Value, p.DataType));
            return list;
        }

        void SetVariable(SetVariableStatement s)
        {
            if (s.Expression == null) throw new SqlError(102, "Unsupported SET form");
            Assign(s.Variable.Name, s.AssignmentKind, Eval(s.Expression));
        }

        void Assign(string name, AssignmentKind kind, object value)
        {
            if (!frame.Vars.TryGetValue(name, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
            if (kind != AssignmentKind.Equals)
            {
                object cur = v.Value;
                if (cur == null || value == null) value = null;
                else if (cur is string || value is string) value = kind == AssignmentKind.AddEquals ? ToText(cur) + ToText(value) : throw new SqlError(402, "Invalid operator for string variables.");
                else
                {
                    decimal a = Convert.ToDecimal(cur), b = Convert.ToDecimal(value);
                    value = kind switch
                    {
                        AssignmentKind.AddEquals => a + b, AssignmentKind.SubtractEquals => a - b,
                        AssignmentKind.MultiplyEquals => a * b, AssignmentKind.DivideEquals => a / b, AssignmentKind.ModEquals => a % b, _ => b
                    };
                }
            }
            v.Value = ConvertTo(value, v);
        }

        object ConvertTo(object value, Variable v)
        {
            if (value == null || value is DBNull) return null;
            var ci = CultureInfo.InvariantCulture;
            // '' given to a number or a date is 0 or 1900-01-01, as SQL Server converts it
            if (value is string blank && blank.Trim().Length == 0)
                switch (v.SqlType)
                {
                    case "datetime": case "smalldatetime": case "datetime2": case "date": value = new DateTime(1900, 1, 1); break;
                    case "int": case "integer": case "bigint": case "smallint": case "tinyint": case "bit": case "decimal": case "numeric":
                    case "money": case "smallmoney": case "float": case "real": value = 0; break;
                }
            try
            {
                switch (v.SqlType)
                {
                    case "int": case "integer": return Convert.ToInt32(value is bool b1 ? (b1 ? 1 : 0) : value is string s1 ? decimal.Parse(s1.Trim(), ci) : value, ci);
                    case "bigint": return Convert.ToInt64(value is bool b2 ? (b2 ? 1 : 0) : value is string s2 ? decimal.Parse(s2.Trim(), ci) : value, ci);
                    case "smallint": case "tinyint": return Convert.ToInt16(value is bool b3 ? (b3 ? 1 : 0) : value is string s3 ? decimal.Parse(s3.Trim(), ci) : value, ci);
                    case "bit": return value is string s4 ? (s4.Trim() == "1" || s4.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(value, ci);
                    case "decimal": case "numeric": case "money": case "smallmoney":
                        {
                            decimal d = value is string s5 ? decimal.Parse(s5.Trim(), NumberStyles.Float, ci) : Convert.ToDecimal(value is bool b5 ? (b5 ? 1 : 0) : value, ci);
                            return Math.Round(d, v.Scale, MidpointRounding.AwayFromZero);
                        }
                    case "float": case "real": return value is string s6 ? double.Parse(s6.Trim(), ci) : Convert.ToDouble(value, ci);
                    case "datetime": case "smalldatetime": case "datetime2": case "date":
                        {
                            DateTime dt = value is string s7 ? DateTime.Parse(s7, ci) : value is DateTimeOffset o ? o.LocalDateTime : Convert.ToDateTime(value, ci);
                            return v.SqlType == "date" ? dt.Date : dt;
                        }
                    case "uniqueidentifier": return value is Guid ? value : Guid.Parse(ToText(value));
                    case "varchar": case "nvarchar": case "char": case "nchar": case "text": case "ntext": case "sysname":
                        {
                            string s = ToText(value);
                            if (v.Length > 0 && s.Length > v.Length) s = s.Substring(0, v.Length);
                            return s;
                        }
                    case "varbinary": case "binary": case "image": return value is byte[] ? value : Encoding.Unicode.GetBytes(ToText(value));
                    default: return value;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new SqlError(245, $"Conversion failed when converting the value '{ToText(value)}' to data type {v.SqlType}.");
            }
        }

        // ---------------- expressions ----------------

        object Eval(ScalarExpression e)
        {
            switch (e)
            {
                case null: return null;
                // An integer literal outside the int range becomes a long here, while SQL Server
                // types such a constant as numeric.
                case IntegerLiteral il: return long.TryParse(il.Value, out long l) ? (l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l) : decimal.Parse(il.Value, CultureInfo.InvariantCulture);
                case StringLiteral sl: return sl.Value;
                case NullLiteral: return null;
                case VariableReference vr: return GetVariable(vr.Name);
                case UnaryExpression ue when ue.UnaryExpressionType == UnaryExpressionType.Negative && ue.Expression is IntegerLiteral neg:
                    return -(int)Convert.ToInt64(neg.Value);
                case ParenthesisExpression pe: return Eval(pe.Expression);
            }
            var tr = new Translator(this, e);
            e.Accept(tr);
            return PgScalar("SELECT " + tr.Render(e));
        }

        bool EvalBool(BooleanExpression p)
        {
            var tr = new Translator(this, p);
            p.Accept(tr);
            string text = tr.Render(p);
            if (p is ExistsPredicate && !text.TrimStart().StartsWith("EXISTS", StringComparison.OrdinalIgnoreCase)) text = "EXISTS " + text;
            var r = PgScalar("SELECT CASE WHEN " + text + " THEN 1 ELSE 0 END");
            return Convert.ToInt32(r) == 1;
        }

        object PgScalar(string sql)
        {
            if (Log.Verbose) Log.Write("pg scalar: " + sql);
            bool sp = tranCount > 0;
            if (sp) PgRaw("SAVEPOINT tds_stmt");
            try
            {
                using var cmd = new NpgsqlCommand(sql, pg);
                using var rd = cmd.ExecuteReader();
                object r = null;
                if (rd.Read() && !rd.IsDBNull(0)) r = ReadValue(rd, 0);
                rd.Close();
                if (sp) PgRaw("RELEASE SAVEPOINT tds_stmt");
                return r;
            }
            catch (PostgresException pe)
            {
                if (sp) { try { PgRaw("ROLLBACK TO SAVEPOINT tds_stmt"); } catch { } }
                throw FromPostgres(pe);
            }
        }

        void Pg(string sql)
        {
            try { PgRaw(sql); }
            catch (PostgresException pe) { throw FromPostgres(pe); }
        }

        int PgCount(string sql)
        {
            try { using var cmd = new NpgsqlCommand(sql, pg); return cmd.ExecuteNonQuery(); }
            catch (PostgresException pe) { throw FromPostgres(pe); }
        }

        void PgRaw(string sql)
        {
            if (Log.Verbose) Log.Write("pg: " + sql);
            using var cmd = new NpgsqlCommand(sql, pg);
            cmd.ExecuteNonQuery();
        }

        void FixIdentity(string quotedTable)
        {
            Pg("DO $$ DECLARE r record; m bigint; BEGIN FOR r IN SELECT a.attname FROM pg_attribute a WHERE a.attrelid = " + Literal(quotedTable)
                + "::regclass AND a.attidentity <> '' LOOP EXECUTE format('SELECT max(%I) FROM %s', r.attname, " + Literal(quotedTable)
                + ") INTO m; IF m IS NOT NULL THEN PERFORM setval(pg_get_serial_sequence(" + Literal(quotedTable) + ", r.attname), m); END IF; END LOOP; END $$");
        }

        // ---------------- literals ----------------

        public static string Literal(object v)
        {
            var ci = CultureInfo.InvariantCulture;
            switch (v)
            {
                case null: return "NULL";
                case DBNull: return "NULL";
                case string s: return "'" + s.Replace("\0", "").Replace("'", "''") + "'";
                case bool b: return b ? "1" : "0";
                case int i: return i < 0 ? "(" + i.ToString(ci) + ")" : i.ToString(ci);
                case long l: return l < 0 ? "(" + l.ToString(ci) + ")" : l.ToString(ci);
                case short sh: return sh < 0 ? "(" + sh.ToString(ci) + ")" : sh.ToString(ci);
                case byte by: return by.ToString(ci);
                case decimal d: return d < 0 ? "(" + d.ToString(ci) + ")" : d.ToString(ci);
                case double db: return "(" + db.ToString("R", ci) + "::float8)";
                case float f: return "(" + f.ToString("R", ci) + "::float4)";
                case DateTime dt: return "'" + dt.ToString("yyyy-MM-dd HH:mm:ss.fffffff", ci) + "'::timestamp";
                case DateTimeOffset dto: return "'" + dto.LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff", ci) + "'::timestamp";
                case Guid g: return "'" + g + "'::uuid";
                case byte[] bytes: return "'\\x" + Convert.ToHexString(bytes) + "'::bytea";
                case TimeSpan ts: return "'" + ts.ToString("c", ci) + "'::time";
                default: return "'" + v.ToString().Replace("'", "''") + "'";
            }
        }

        public static string ToText(object v)
        {
            var ci = CultureInfo.InvariantCulture;
            switch (v)
            {
                case null: return null;
                case string s: return s;
                case DateTime dt: return dt.ToString(dt.TimeOfDay == TimeSpan.Zero && dt.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", ci);
                case bool b: return b ? "1" : "0";
                case byte[] bytes: return "0x" + Convert.ToHexString(bytes);
                case IFormattable f: return f.ToString(null, ci);
                default: return v.ToString();
            }
        }

        // ---------------- errors and messages ----------------

        static SqlError Wrap(Exception e)
        {
            if (e is SqlError se) return se;
            if (e is PostgresException pe) return FromPostgres(pe);
            Log.Write("internal error: " + e);
            return new SqlError(50000, e.Message);
        }

        static SqlError FromPostgres(PostgresException pe)
        {
            string m = pe.MessageText;
            switch (pe.SqlState)
            {
                case "23505":
                    return new SqlError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint '{pe.ConstraintName}'. Cannot insert duplicate key in object 'dbo.{pe.TableName}'. The duplicate key value is {pe.Detail}.", 14);
                case "23502":
                    return new SqlError(515, $"Cannot insert the value NULL into column '{pe.ColumnName}', table 'dbo.{pe.TableName}'; column does not allow nulls. INSERT fails.");
                case "23503":
                    return new SqlError(547, $"The statement conflicted with the FOREIGN KEY constraint \"{pe.ConstraintName}\". {pe.Detail}");
                case "42P01":
                    return new SqlError(208, "Invalid object name '" + ExtractQuoted(m) + "'.");
                case "42703":
                    return new SqlError(207, "Invalid column name '" + ExtractQuoted(m) + "'.");
                case "42P07":
                    return new SqlError(2714, "There is already an object named '" + ExtractQuoted(m) + "' in the database.");
                case "22012":
                    return new SqlError(8134, "Divide by zero error encountered.");
                case "22P02": case "22007": case "22008":
                    return new SqlError(245, "Conversion failed: " + m);
                case "22001":
                    return new SqlError(8152, "String or binary data would be truncated.");
                case "P0001":
                    return new SqlError(50000, m);
                case "42601":
                    return new SqlError(102, "Incorrect syntax: " + m, 15);
                case "25P02":
                    return new SqlError(3930, "The current transaction cannot be committed and cannot support operations that write to the log file. Roll back the transaction.");
                default:
                    return new SqlError(50000, m + " [" + pe.SqlState + "]");
            }
        }

        static string ExtractQuoted(string m)
        {
            int a = m.IndexOf('"'); int b = a >= 0 ? m.IndexOf('"', a + 1) : -1;
            if (a >= 0 && b > a) return m.Substring(a + 1, b - a - 1);
            // "column t.c does not exist": a qualified name comes unquoted
            var q = System.Text.RegularExpressions.Regex.Match(m, @"^(?:column \S+\.|relation )(\S+) does not exist");
            return q.Success ? q.Groups[1].Value : m;
        }

        void SendError(SqlError e)
        {
            if (Quiet || w == null) { Log.Write($"Msg {e.Number}, Level {e.Class}: {e.Message}"); if (Quiet) LoadErrors++; return; }
            w.Message(true, e.Number, (byte)e.State, e.Class, e.Message, frame?.ProcName ?? "", 1);
        }

        public int LoadErrors;

        void SendInfo(string msg)
        {
            if (Quiet || w == null) { if (Quiet) Console.WriteLine(msg); return; }
            w.Message(false, 0, 1, 0, msg, frame?.ProcName ?? "", 1);
        }

        void RaiseError(RaiseErrorStatement re)
        {
            object first = Eval(re.FirstParameter);
            int severity = Convert.ToInt32(Eval(re.SecondParameter) ?? 16);
            string msg;
            int number = 50000;
            // A numeric message id gives the text "Error n" here, while SQL Server takes the
            // message text for that id from sys.messages.
            if (first is int n) { number = n; msg = "Error " + n; }
            else
            {
                msg = ToText(first) ?? "";
                var args = re.OptionalParameters.Select(Eval).ToList();
                msg = FormatMessage(msg, args);
            }
            if (severity <= 10) { SendInfo(msg); return; }
            // Severity is capped at 16 and RAISERROR's state argument is ignored, so State stays
            // 1. SQL Server keeps the severity and state it is given.
            throw new SqlError(number, msg, (byte)Math.Min(severity, 16));
        }

        static string FormatMessage(string fmt, List<object> args)
        {
            var sb = new StringBuilder(); int ai = 0;
            for (int i = 0; i < fmt.Length; i++)
            {
                if (fmt[i] == '%' && i + 1 < fmt.Length)
                {
                    int j = i + 1;
                    while (j < fmt.Length && "-+ #0123456789.lh".IndexOf(fmt[j]) >= 0) j++;
                    // Width, precision and flag characters are skipped and the argument is printed
                    // as plain text. SQL Server's RAISERROR applies them, so that %5d pads the
                    // value to five characters.
                    if (j < fmt.Length && "dsiuxXo".IndexOf(fmt[j]) >= 0) { sb.Append(ai < args.Count ? ToText(args[ai++]) ?? "(null)" : ""); i = j; continue; }
                    if (fmt[j] == '%') { sb.Append('%'); i = j; continue; }
                }
                sb.Append(fmt[i]);
            }
            return sb.ToString();
        }

        void SendReturnValue(RpcParam p, object v)
        {
            if (w == null) return;
            var col = OutColumnFor(p, v);
            w.U8(0xAC);
            w.U16(0); // ordinal (not used by the client when the name is given)
            w.BVarchar(p.Name);
            w.U8(0x01); // output parameter
            w.U32(0); w.U16(0);
            RowEncoder.TypeInfo(w, col);
            RowEncoder.Value(w, col, v);
        }

        static OutColumn OutColumnFor(RpcParam p, object v)
        {
            var c = new OutColumn { Name = p.Name };
            string t = (p.SqlType ?? "").ToLowerInvariant();
            int paren = t.IndexOf('('); if (paren > 0) t = t.Substring(0, paren);
            switch (t)
            {
                case "int": c.ClrType = typeof(int); c.IntSize = 4; break;
                case "bigint": c.ClrType = typeof(long); c.IntSize = 8; break;
                case "smallint": c.ClrType = typeof(short); c.IntSize = 2; break;
                case "tinyint": c.ClrType = typeof(short); c.IntSize = 1; break;
                case "bit": c.ClrType = typeof(bool); break;
                case "decimal": case "money": c.ClrType = typeof(decimal); c.Scale = t == "money" ? (byte)4 : p.Scale; break;
                case "float": c.ClrType = typeof(double); break;
                case "real": c.ClrType = typeof(double); c.Single = true; break;
                case "datetime": case "datetime2": case "date": c.ClrType = typeof(DateTime); break;
                case "time": c.ClrType = typeof(TimeSpan); break;
                case "uniqueidentifier": c.ClrType = typeof(Guid); break;
                case "varbinary": c.ClrType = typeof(byte[]); c.Max = true; break;
                default: c.ClrType = typeof(string); c.Max = (p.SqlType ?? "").EndsWith("(max)") || (v is string s && s.Length > 4000); break;
            }
            return c;
        }

        // ---------------- transactions ----------------

        public void BeginTran(TdsWriter writer)
        {
            if (tranCount == 0)
            {
                PgRaw("BEGIN");
                savepoints.Clear();
                tranId = Interlocked.Increment(ref nextTranId);
                if (!Quiet) writer?.EnvChangeBytes(8, BitConverter.GetBytes(tranId), Array.Empty<byte>());
            }
            tranCount++;
        }

        public void CommitTran(TdsWriter writer, bool all)
        {
            if (tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            tranCount = all ? 0 : tranCount - 1;
            if (tranCount == 0)
            {
                PgRaw("COMMIT");
                if (!Quiet) writer?.EnvChangeBytes(9, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
            }
        }

        public void RollbackTran(TdsWriter writer, bool fromClient)
        {
            if (tranCount == 0)
            {
                if (fromClient) return;
                throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            tranCount = 0;
            PgRaw("ROLLBACK");
            if (!Quiet) writer?.EnvChangeBytes(10, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
        }

        static string StripName(string name)
        {
            // [db].[dbo].[proc] -> proc
            var parts = name.Split('.');
            var last = parts[parts.Length - 1].Trim();
            if (last.StartsWith("[") && last.EndsWith("]")) last = last.Substring(1, last.Length - 2);
            return last;
        }
    }
}
