// Stand-in for SQL Server: stored procedures (kept as T-SQL text in table tds_procedures and
// run by the session's interpreter), EXEC, dynamic SQL and simple scalar functions.
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class ProcArg
    {
        public string Name;      // "@p" or null (positional)
        public object Value;
        public bool Output;
        public object Result;
        public RpcParam Param;
    }

    partial class Session
    {
        /// <summary>
        /// The name is stored lower-cased and without its schema, so dbo.p and another schema's p
        /// are one procedure here, while SQL Server keeps one per schema.
        /// </summary>
        void SaveProcedure(SchemaObjectName name, TSqlStatement st, bool replace)
        {
            string lname = name.BaseIdentifier.Value.ToLowerInvariant();
            string text = SourceText(st);
            string sql = "INSERT INTO tds_procedures(name, definition) VALUES (" + Literal(lname) + ", " + Literal(text) + ")"
                + (replace ? " ON CONFLICT (name) DO UPDATE SET definition = excluded.definition" : "");
            try { PgRaw(sql); }
            catch (Npgsql.PostgresException pe) when (pe.SqlState == "23505")
            {
                throw new SqlError(2714, $"There is already an object named '{name.BaseIdentifier.Value}' in the database.");
            }
            DoneInStatement(0, false);
        }

        static string SourceText(TSqlFragment f)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = f.FirstTokenIndex; i <= f.LastTokenIndex; i++) sb.Append(f.ScriptTokenStream[i].Text);
            return sb.ToString();
        }

        ProcedureStatementBody LoadProcedure(string name)
        {
            string lname = StripName(name).ToLowerInvariant();
            var text = PgScalar("SELECT definition FROM tds_procedures WHERE name = " + Literal(lname)) as string;
            if (text == null) throw new SqlError(2812, $"Could not find stored procedure '{StripName(name)}'.");
            var script = Parse(text);
            return (ProcedureStatementBody)script.Batches[0].Statements[0];
        }

        int CallProcedure(string name, List<ProcArg> args, out Frame f)
        {
            var body = LoadProcedure(name);
            f = new Frame { InProc = true, ProcName = StripName(name) };
            int pos = 0;
            foreach (var p in body.Parameters)
            {
                var v = NewVariable(p.VariableName.Value, p.DataType);
                f.Vars[v.Name] = v;
                var arg = args.FirstOrDefault(a => a.Name != null && string.Equals(a.Name, v.Name, StringComparison.OrdinalIgnoreCase));
                if (arg == null && pos < args.Count && args[pos].Name == null) arg = args[pos];
                pos++;
                if (arg != null && !(arg.Value is DefaultMarker)) v.Value = ConvertTo(arg.Value, v);
                else if (p.Value != null) v.Value = ConvertTo(Eval(p.Value), v);
                else if (arg == null || arg.Value is DefaultMarker)
                {
                    // An OUTPUT parameter that has no default and is not supplied is let through
                    // with a null value here, while SQL Server raises error 201 for it as for any
                    // other parameter.
                    if (p.Modifier != ParameterModifier.Output)
                        throw new SqlError(201, $"Procedure or function '{StripName(name)}' expects parameter '{v.Name}', which was not supplied.");
                }
            }
            foreach (var a in args)
                if (a.Name != null && !f.Vars.ContainsKey(a.Name))
                    throw new SqlError(8145, $"{a.Name} is not a parameter for procedure {StripName(name)}.");
            var saved = frame;
            bool savedNoCount = noCount;
            frame = f;
            try
            {
                if (body.StatementList != null) ExecList(body.StatementList);
            }
            finally { frame = saved; noCount = savedNoCount; }
            foreach (var a in args)
            {
                if (!a.Output) continue;
                string vn = a.Name ?? (args.IndexOf(a) < body.Parameters.Count ? body.Parameters[args.IndexOf(a)].VariableName.Value : null);
                if (vn != null && f.Vars.TryGetValue(vn, out var ov)) a.Result = ov.Value;
            }
            return f.ReturnValue ?? 0;
        }

        class DefaultMarker { }

        /// <summary>INSERT INTO t [(cols)] EXEC ...: the rows of the procedure's or batch's result sets go into t.</summary>
        void InsertExec(InsertSpecification ins, ExecuteSpecification spec)
        {
            var rows = new List<object[]>();
            var saved = capture;
            capture = rows;
            try { ExecSpec(spec); }
            finally { capture = saved; }
            var tr = new Translator(this, ins);
            ins.Target.Accept(tr);
            foreach (var c in ins.Columns) c.Accept(tr);
            string head = "INSERT INTO " + tr.Render(ins.Target)
                + (ins.Columns.Count > 0 ? " (" + string.Join(", ", ins.Columns.Select(c => tr.Render(c))) + ")" : "") + " VALUES ";
            long n = 0;
            // strings go as citext, so that compat.sql's assignment casts convert them to the columns' types
            foreach (var r in rows)
                n += PgCount(head + "(" + string.Join(", ", r.Select(v => v == null || v is byte[] ? Literal(v) : Literal(ToText(v)) + "::citext")) + ")");
            rowCount = n;
            DoneInStatement(n, true, 0xC3);
        }

        void ExecStatement(ExecuteStatement ex) => ExecSpec(ex.ExecuteSpecification);

        void ExecSpec(ExecuteSpecification spec)
        {
            switch (spec.ExecutableEntity)
            {
                case ExecutableStringList sl:
                    {
                        var sb = new System.Text.StringBuilder();
                        foreach (var s in sl.Strings) sb.Append(ToText(Eval(s)));
                        RunNested(sb.ToString(), new Frame { InProc = frame.InProc, ProcName = frame.ProcName });
                        return;
                    }
                case ExecutableProcedureReference pr:
                    {
                        string name = pr.ProcedureReference.ProcedureReference?.Name?.BaseIdentifier?.Value
                            ?? ToText(GetVariable(pr.ProcedureReference.ProcedureVariable.Name));
                        var args = new List<ProcArg>();
                        foreach (var p in pr.Parameters)
                        {
                            object val = p.ParameterValue is DefaultLiteral ? new DefaultMarker() : Eval(p.ParameterValue);
                            args.Add(new ProcArg { Name = p.Variable?.Name, Value = val, Output = p.IsOutput });
                        }
                        string lname = StripName(name).ToLowerInvariant();
                        int status = 0;
                        if (lname == "sp_executesql")
                        {
                            string text = ToText(args.Count > 0 ? args[0].Value : null);
                            var f = new Frame { InProc = true };
                            if (args.Count > 1)
                            {
                                var declared = ParseParamDecl(ToText(args[1].Value));
                                for (int i = 2; i < args.Count; i++)
                                {
                                    var a = args[i];
                                    var dv = a.Name != null ? declared.FirstOrDefault(d => string.Equals(d.Name, a.Name, StringComparison.OrdinalIgnoreCase))
                                        : (i - 2 < declared.Count ? declared[i - 2] : null);
                                    if (dv == null) throw new SqlError(8145, $"{a.Name} is not a parameter for procedure sp_executesql.");
                                    dv.Value = a.Value is DefaultMarker ? null : ConvertTo(a.Value, dv);
                                    f.Vars[dv.Name] = dv;
                                }
                                foreach (var d in declared) if (!f.Vars.ContainsKey(d.Name)) f.Vars[d.Name] = d;
                            }
                            RunNested(text, f);
                            for (int i = 2; i < args.Count; i++)
                            {
                                var a = args[i];
                                if (!a.Output) continue;
                                // Only output arguments passed by name get their value back here,
                                // while SQL Server also hands back sp_executesql output arguments
                                // given by position.
                                var dv = a.Name != null ? f.Vars.GetValueOrDefault(a.Name) : null;
                                if (dv != null && pr.Parameters[i].ParameterValue is VariableReference target) Assign(target.Name, AssignmentKind.Equals, dv.Value);
                            }
                        }
                        else if (lname == "sp_rename" || lname == "sp_addextendedproperty" || lname == "sp_dropextendedproperty" || lname == "sp_updateextendedproperty")
                        {
                            // sp_dropextendedproperty does nothing here, while SQL Server removes
                            // the property.
                            if (lname == "sp_rename") Rename(args);
                            else if (lname != "sp_dropextendedproperty") Describe(args);
                        }
                        else
                        {
                            var saved = frame;
                            status = CallProcedure(name, args, out var f);
                            for (int i = 0; i < args.Count; i++)
                                if (args[i].Output && pr.Parameters[i].ParameterValue is VariableReference target)
                                    Assign(target.Name, AssignmentKind.Equals, args[i].Result);
                        }
                        if (spec.Variable != null) Assign(spec.Variable.Name, AssignmentKind.Equals, status);
                        return;
                    }
                default:
                    throw new SqlError(102, "Unsupported EXECUTE form");
            }
        }

        void RunNested(string sql, Frame f)
        {
            var saved = frame;
            try { RunScript(sql, f); }
            finally { frame = saved; }
        }

        void Rename(List<ProcArg> args)
        {
            string obj = ToText(args[0].Value), to = ToText(args[1].Value);
            string kind = args.Count > 2 ? ToText(args[2].Value)?.ToUpperInvariant() : null;
            var parts = obj.Replace("[", "").Replace("]", "").Split('.');
            // Every @objtype other than COLUMN, INDEX included, renames a table here, and the
            // three arguments are read by position whatever names they were passed with.
            if (kind == "COLUMN")
                Pg("ALTER TABLE " + Translator.Quote(parts[parts.Length - 2]) + " RENAME COLUMN " + Translator.Quote(parts[parts.Length - 1]) + " TO " + Translator.Quote(to));
            else
                Pg("ALTER TABLE " + Translator.Quote(parts[parts.Length - 1]) + " RENAME TO " + Translator.Quote(to));
        }

        /// <summary>sp_addextendedproperty / sp_updateextendedproperty of a table or column (MS_Description): its comment,
        /// which sys.extended_properties reads back.</summary>
        void Describe(List<ProcArg> args)
        {
            string[] names = { "@name", "@value", "@level0type", "@level0name", "@level1type", "@level1name", "@level2type", "@level2name" };
            string Arg(int i) => ToText((args.FirstOrDefault(a => string.Equals(a.Name, names[i], StringComparison.OrdinalIgnoreCase))
                ?? (i < args.Count && args[i].Name == null ? args[i] : null))?.Value);
            // The property's @name and the level-0 and level-2 types are never read. Any property,
            // not only MS_Description, therefore sets the comment and replaces one set before, and
            // a level-2 object of any type is taken as a column.
            string table = Arg(5), column = Arg(7);
            if (table == null || !string.Equals(Arg(4), "TABLE", StringComparison.OrdinalIgnoreCase) && !string.Equals(Arg(4), "VIEW", StringComparison.OrdinalIgnoreCase)) return;
            string kind = string.Equals(Arg(4), "VIEW", StringComparison.OrdinalIgnoreCase) ? "VIEW " : "TABLE ";
            Pg("COMMENT ON " + (column != null ? "COLUMN " + Translator.Quote(table) + "." + Translator.Quote(column) : kind + Translator.Quote(table)) + " IS " + Literal(Arg(1) ?? ""));
        }

        /// <summary>User functions become PostgreSQL functions: scalar ones are compiled to PL/pgSQL
        /// (DECLARE/SET/SELECT @v =/IF/WHILE/RETURN), inline table-valued ones to SQL functions.</summary>
        void CreateFunction(CreateFunctionStatement cf)
        {
            string name = Translator.Quote(cf.Name.BaseIdentifier.Value);
            string VarName(string n) => "\"" + n.ToLowerInvariant().Replace("\"", "") + "\"";
            var ps = cf.Parameters.Select(p => VarName(p.VariableName.Value) + " " + Translator.MapType(p.DataType)).ToList();
            // CREATE OR REPLACE replaces a function that already exists, or, in PostgreSQL, adds
            // an overload when the parameter types differ. SQL Server's CREATE FUNCTION fails on
            // an existing name instead.
            string head = "CREATE OR REPLACE FUNCTION " + name + "(" + string.Join(", ", ps) + ")";
            if (cf.ReturnType is SelectFunctionReturnType sr)
            {
                // inline table-valued function: learn the column types from a view over the query
                var types = cf.Parameters.ToDictionary(p => p.VariableName.Value, p => Translator.MapType(p.DataType), StringComparer.OrdinalIgnoreCase);
                var probe = new Translator(this, sr.SelectStatement) { VariableText = n => "(NULL::" + types[n] + ")" };
                sr.SelectStatement.Accept(probe);
                Pg("CREATE OR REPLACE TEMP VIEW tds_fn_probe AS " + probe.Render(sr.SelectStatement));
                var cols = new List<string>();
                using (var cmd = new Npgsql.NpgsqlCommand("SELECT a.attname, format_type(a.atttypid, a.atttypmod) FROM pg_attribute a WHERE a.attrelid = 'tds_fn_probe'::regclass AND a.attnum > 0 ORDER BY a.attnum", pg))
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read()) cols.Add(Translator.Quote(rd.GetString(0)) + " " + (rd.GetString(1) == "unknown" ? "text" : rd.GetString(1)));
                Pg("DROP VIEW tds_fn_probe");
                var tr = new Translator(this, sr.SelectStatement) { VariableText = VarName };
                sr.SelectStatement.Accept(tr);
                Pg(head + " RETURNS TABLE(" + string.Join(", ", cols) + ") LANGUAGE sql STABLE AS $tds$ " + tr.Render(sr.SelectStatement) + " $tds$");
                Names.Record(pg, tr.Names, sr.SelectStatement);
                DoneInStatement(0, false);
                return;
            }
            if (!(cf.ReturnType is ScalarFunctionReturnType rt))
                throw new SqlError(50000, "The SQL Server stand-in does not run multi-statement table-valued functions (" + cf.Name.BaseIdentifier.Value + ").");
            string retType = Translator.MapType(rt.DataType);
            var decls = new System.Text.StringBuilder("DECLARE _r record;\n");
            var body = new System.Text.StringBuilder();
            void Expr(ScalarExpression e, System.Text.StringBuilder sb)
            {
                var tr = new Translator(this, e) { VariableText = VarName };
                e.Accept(tr); sb.Append(tr.Render(e));
            }
            string Pred(BooleanExpression e)
            {
                var tr = new Translator(this, e) { VariableText = VarName };
                e.Accept(tr); string t = tr.Render(e);
                if (e is ExistsPredicate && !t.TrimStart().StartsWith("EXISTS", StringComparison.OrdinalIgnoreCase)) t = "EXISTS " + t;
                return t;
            }
            void Compile(TSqlStatement st)
            {
                switch (st)
                {
                    case BeginEndBlockStatement b: foreach (var x in b.StatementList.Statements) Compile(x); break;
                    case DeclareVariableStatement d:
                        foreach (var e in d.Declarations)
                        {
                            decls.Append(VarName(e.VariableName.Value) + " " + Translator.MapType(e.DataType) + ";\n");
                            if (e.Value != null) { body.Append(VarName(e.VariableName.Value) + " := ("); Expr(e.Value, body); body.Append(");\n"); }
                        }
                        break;
                    case SetVariableStatement sv when sv.Expression != null:
                        {
                            string v = VarName(sv.Variable.Name);
                            body.Append(v + " := ");
                            if (sv.AssignmentKind == AssignmentKind.AddEquals) body.Append(v + " + ");
                            body.Append("("); Expr(sv.Expression, body); body.Append(");\n");
                            break;
                        }
                    case SelectStatement sel when sel.QueryExpression is QuerySpecification qs && qs.SelectElements.All(x => x is SelectSetVariable):
                        {
                            var tr = new Translator(this, sel) { VariableText = VarName };
                            sel.Accept(tr);
                            body.Append("FOR _r IN " + tr.Render(sel) + " LOOP\n");
                            for (int i = 0; i < tr.Assigned.Count; i++)
                            {
                                string v = VarName(tr.Assigned[i].Var);
                                body.Append(v + " := " + (tr.Assigned[i].Kind == AssignmentKind.AddEquals ? v + " + " : "") + "_r.\"v" + i + "\";\n");
                            }
                            body.Append("END LOOP;\n");
                            break;
                        }
                    case IfStatement ifs:
                        body.Append("IF " + Pred(ifs.Predicate) + " THEN\n");
                        Compile(ifs.ThenStatement);
                        if (ifs.ElseStatement != null) { body.Append("ELSE\n"); Compile(ifs.ElseStatement); }
                        body.Append("END IF;\n");
                        break;
                    case WhileStatement wh:
                        body.Append("WHILE " + Pred(wh.Predicate) + " LOOP\n");
                        Compile(wh.Statement);
                        body.Append("END LOOP;\n");
                        break;
                    case BreakStatement: body.Append("EXIT;\n"); break;
                    case ContinueStatement: body.Append("CONTINUE;\n"); break;
                    case ReturnStatement r:
                        body.Append("RETURN (");
                        if (r.Expression != null) Expr(r.Expression, body); else body.Append("NULL");
                        body.Append(")::" + retType + ";\n");
                        break;
                    default:
                        throw new SqlError(50000, "The SQL Server stand-in cannot compile a " + st.GetType().Name + " in function " + cf.Name.BaseIdentifier.Value + ".");
                }
            }
            foreach (var st in cf.StatementList.Statements) Compile(st);
            // A body that ends without a RETURN yields NULL here, while SQL Server rejects such a
            // function when it is created.
            string sql = head + " RETURNS " + retType + " LANGUAGE plpgsql AS $tds$\n" + decls + "BEGIN\n" + body + "RETURN NULL;\nEND $tds$";
            if (Log.Verbose) Log.Write("function: " + sql);
            Pg(sql);
            DoneInStatement(0, false);
        }
    }
}
