// Stand-in for SQL Server: turns one parsed T-SQL statement into PostgreSQL text.
// Works on ScriptDom's token stream: the AST visitor marks tokens to replace, hide or
// insert around, and Render writes the statement out again with those edits.
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class Translator : TSqlFragmentVisitor
    {
        readonly IList<TSqlParserToken> toks;
        readonly string[] rep;
        readonly bool[] hidden;
        readonly Dictionary<int, StringBuilder> before = new Dictionary<int, StringBuilder>();
        readonly Dictionary<int, List<Func<string>>> after = new Dictionary<int, List<Func<string>>>();
        readonly Session session;
        readonly TSqlFragment root;
        /// <summary>Identifiers as the statement writes them, by lower-case name: gives result columns their case back.</summary>
        public readonly Dictionary<string, string> Names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Variables assigned by SELECT @v = expr, in select-list order.</summary>
        public readonly List<(string Var, AssignmentKind Kind)> Assigned = new List<(string, AssignmentKind)>();
        public bool IsTempTarget;
        /// <summary>Result columns that CAST/CONVERT to bit: they go out as BIT.</summary>
        public readonly HashSet<string> BitColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>When set, variables render as names (function bodies) instead of values.</summary>
        public Func<string, string> VariableText;

        public Translator(Session s, TSqlFragment root)
        {
            session = s;
            this.root = root;
            toks = root.ScriptTokenStream;
            rep = new string[toks.Count];
            hidden = new bool[toks.Count];
        }

        // ---- edit primitives ----
        void Set(int i, string s) { if (i >= 0 && i < rep.Length && rep[i] == null) rep[i] = s; }
        void Force(int i, string s) { rep[i] = s; }
        void Hide(int a, int b) { for (int i = a; i <= b; i++) hidden[i] = true; }
        void Hide(TSqlFragment f) { if (f != null && f.FirstTokenIndex >= 0) Hide(f.FirstTokenIndex, f.LastTokenIndex); }
        void Before(int i, string s) { if (!before.TryGetValue(i, out var sb)) before[i] = sb = new StringBuilder(); sb.Append(s); }
        void After(int i, Func<string> f) { if (!after.TryGetValue(i, out var l)) after[i] = l = new List<Func<string>>(); l.Add(f); }
        void After(int i, string s) => After(i, () => s);
        /// <summary>Text right after token i, ahead of what After has put there (a select item's alias).</summary>
        void AfterFirst(int i, string s) => AfterFirst(i, () => s);
        void AfterFirst(int i, Func<string> f) { if (!after.TryGetValue(i, out var l)) after[i] = l = new List<Func<string>>(); l.Insert(0, f); }
        /// <summary>Replaces the tokens from a to b (hidden) by one text.</summary>
        void ReplaceRange(int a, int b, string s) { Hide(a, b); Before(a, s); }

        int MatchParen(int open)
        {
            int depth = 0;
            for (int i = open; i < toks.Count; i++)
            {
                if (toks[i].TokenType == TSqlTokenType.LeftParenthesis) depth++;
                else if (toks[i].TokenType == TSqlTokenType.RightParenthesis && --depth == 0) return i;
            }
            return toks.Count - 1;
        }

        int Prev(int i) { i--; while (i >= 0 && IsTrivia(toks[i])) i--; return i; }
        int Next(int i) { i++; while (i < toks.Count && IsTrivia(toks[i])) i++; return i; }
        static bool IsTrivia(TSqlParserToken t) => t.TokenType == TSqlTokenType.WhiteSpace || t.TokenType == TSqlTokenType.SingleLineComment || t.TokenType == TSqlTokenType.MultilineComment;
        bool Is(int i, TSqlTokenType t) => i >= 0 && i < toks.Count && toks[i].TokenType == t;
        bool IsText(int i, string s) => i >= 0 && i < toks.Count && string.Equals(toks[i].Text, s, StringComparison.OrdinalIgnoreCase);

        public string Render(TSqlFragment f) => Render(f.FirstTokenIndex, f.LastTokenIndex, true);

        /// <summary>Renders a fragment together with the parentheses around it.</summary>
        public string RenderInParens(TSqlFragment f)
        {
            int open = Prev(f.FirstTokenIndex);
            while (open >= 0 && !Is(open, TSqlTokenType.LeftParenthesis)) open--;
            return Render(open, MatchParen(open), true);
        }

        public string Render(int a, int b, bool respectHidden)
        {
            var sb = new StringBuilder();
            for (int i = a; i <= b; i++)
            {
                if (before.TryGetValue(i, out var pre)) sb.Append(pre);
                if (!(respectHidden && hidden[i]))
                {
                    var t = toks[i];
                    if (rep[i] != null) sb.Append(rep[i]);
                    else sb.Append(DefaultToken(t));
                    // "1<0and": SQL Server ends a number at a letter, PostgreSQL wants a space there
                    if ((t.TokenType == TSqlTokenType.Integer || t.TokenType == TSqlTokenType.Numeric || t.TokenType == TSqlTokenType.Real)
                        && i + 1 < toks.Count && !string.IsNullOrEmpty(toks[i + 1].Text) && (char.IsLetter(toks[i + 1].Text[0]) || toks[i + 1].Text[0] == '_'))
                        sb.Append(' ');
                }
                if (after.TryGetValue(i, out var post))
                {
                    foreach (var f in post) sb.Append(f());
                    // "'a'UNION": a cast put after the literal ("::citext") would run into the next word
                    if (sb.Length > 0 && char.IsLetterOrDigit(sb[sb.Length - 1]) && i + 1 < toks.Count && !string.IsNullOrEmpty(toks[i + 1].Text) && (char.IsLetter(toks[i + 1].Text[0]) || toks[i + 1].Text[0] == '_'))
                        sb.Append(' ');
                }
            }
            return sb.ToString();
        }

        string DefaultToken(TSqlParserToken t)
        {
            switch (t.TokenType)
            {
                case TSqlTokenType.UnicodeStringLiteral: return t.Text.Substring(1);
                case TSqlTokenType.Semicolon: return " ";
                case TSqlTokenType.QuotedIdentifier: case TSqlTokenType.Identifier:
                    return t.Text;
                case TSqlTokenType.HexLiteral: return "'\\x" + t.Text.Substring(2) + "'::bytea";
                case TSqlTokenType.Variable: return Session.Literal(session.GetVariable(t.Text));
                case TSqlTokenType.MultilineComment: return " ";
                case TSqlTokenType.SingleLineComment: return t.Text.EndsWith("\n") ? "\n" : " ";
                default: return t.Text;
            }
        }

        /// <summary>Lower-case, quoted identifier for PostgreSQL.</summary>
        public static string Quote(string name)
        {
            return "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
        }

        void Remember(string name)
        {
            if (!string.IsNullOrEmpty(name) && !Names.ContainsKey(name)) Names[name] = name;
        }

        // ---- identifiers and names ----
        public override void ExplicitVisit(Identifier node)
        {
            Remember(node.Value);
            Set(node.FirstTokenIndex, Quote(node.Value));
            for (int i = node.FirstTokenIndex + 1; i <= node.LastTokenIndex; i++) Set(i, "");
        }

        public override void ExplicitVisit(SchemaObjectName node)
        {
            var bi = node.BaseIdentifier;
            if (bi == null) { base.ExplicitVisit(node); return; }
            // Every prefix before the base name is hidden, except for sys and information_schema,
            // which keeps its schema too. This covers server, database and schema, so dbo.T and
            // other.T name the same table here, unlike SQL Server, where schemas keep them apart.
            string schema = node.SchemaIdentifier?.Value?.ToLowerInvariant();
            if (schema == "sys" || schema == "information_schema")
            {
                Force(node.SchemaIdentifier.FirstTokenIndex, schema);
                if (schema == "information_schema") { Force(bi.FirstTokenIndex, bi.Value.ToLowerInvariant()); return; }
            }
            else if (bi.FirstTokenIndex > node.FirstTokenIndex) Hide(node.FirstTokenIndex, bi.FirstTokenIndex - 1);
            Remember(bi.Value);
            Set(bi.FirstTokenIndex, Quote(bi.Value));
        }

        /// <summary>
        /// Server and database parts of a column reference are dropped, so a linked-server or
        /// cross-database name resolves against the local tables here.
        /// </summary>
        public override void ExplicitVisit(MultiPartIdentifier node)
        {
            // a.b.c.d column references: keep the last two parts
            if (node.Identifiers.Count > 2)
                Hide(node.FirstTokenIndex, node.Identifiers[node.Identifiers.Count - 2].FirstTokenIndex - 1);
            foreach (var id in node.Identifiers) id.Accept(this);
        }

        public override void ExplicitVisit(VariableReference node)
        {
            string name = node.Name;
            Set(node.FirstTokenIndex, VariableText != null ? VariableText(name) : Session.Literal(session.GetVariable(name)));
        }

        public override void ExplicitVisit(GlobalVariableExpression node)
        {
            Set(node.FirstTokenIndex, Session.Literal(session.GetGlobal(node.Name)));
        }

        public override void ExplicitVisit(VariableTableReference node)
        {
            Set(node.Variable.FirstTokenIndex, Quote(node.Variable.Name));
            node.Alias?.Accept(this);
        }

        public override void ExplicitVisit(StringLiteral node)
        {
            // T-SQL escapes quotes by doubling them, as PostgreSQL does; N'' loses its N.
            if (node.FirstTokenIndex >= 0 && toks[node.FirstTokenIndex].TokenType == TSqlTokenType.UnicodeStringLiteral)
                Set(node.FirstTokenIndex, toks[node.FirstTokenIndex].Text.Substring(1));
        }

        public override void ExplicitVisit(BinaryLiteral node)
        {
            var t = toks[node.FirstTokenIndex].Text;
            Set(node.FirstTokenIndex, "'\\x" + t.Substring(2) + "'::bytea");
        }

        public override void ExplicitVisit(MoneyLiteral node)
        {
            Set(node.FirstTokenIndex, node.Value.TrimStart('$'));
        }

        // ---- select ----
        // A TOP on one side of a UNION limits that side alone: in PostgreSQL its LIMIT needs parentheses.
        readonly HashSet<QuerySpecification> unionSides = new HashSet<QuerySpecification>();

        public override void ExplicitVisit(BinaryQueryExpression node)
        {
            foreach (var side in new[] { node.FirstQueryExpression, node.SecondQueryExpression })
                if (side is QuerySpecification q && q.TopRowFilter != null && !q.TopRowFilter.Percent) unionSides.Add(q);
            // A UNION's ORDER BY names the result's columns: a table alias before them (S.OPField) goes.
            if (node.OrderByClause != null)
                foreach (var e in node.OrderByClause.OrderByElements)
                    if (e.Expression is ColumnReferenceExpression c && c.MultiPartIdentifier != null && c.MultiPartIdentifier.Count > 1)
                        Hide(c.MultiPartIdentifier.Identifiers[0].FirstTokenIndex, c.MultiPartIdentifier.Identifiers[c.MultiPartIdentifier.Count - 1].FirstTokenIndex - 1);
            List<QuerySpecification> leaves = null;
            if (!innerSetOps.Contains(node)) { leaves = new List<QuerySpecification>(); CollectLeaves(node, leaves); }
            base.ExplicitVisit(node);
            if (leaves != null) UnionBlanks(leaves);
        }

        // ---- '' in a UNION column of numbers or dates ----
        readonly HashSet<BinaryQueryExpression> innerSetOps = new HashSet<BinaryQueryExpression>();
        bool describing;

        void CollectLeaves(QueryExpression q, List<QuerySpecification> leaves)
        {
            switch (q)
            {
                case QueryParenthesisExpression qp: CollectLeaves(qp.QueryExpression, leaves); break;
                case BinaryQueryExpression b:
                    innerSetOps.Add(b);
                    CollectLeaves(b.FirstQueryExpression, leaves); CollectLeaves(b.SecondQueryExpression, leaves); break;
                case QuerySpecification qs: leaves.Add(qs); break;
            }
        }

        static ScalarExpression Unparen(ScalarExpression e) { while (e is ParenthesisExpression pe) e = pe.Expression; return e; }

        /// <summary>SQL Server gives a UNION column the type of highest precedence among its branches (a date over a
        /// number over a string) and converts the other branches to it: a '' there is 1900-01-01 or 0, a string
        /// expression is cast; PostgreSQL refuses both. The branches' column types come from PostgreSQL (each branch
        /// is described, not run), when the statement is rendered.</summary>
        void UnionBlanks(List<QuerySpecification> leaves)
        {
            if (leaves.Count < 2) return;
            string[][] types = null;
            int ColumnOf(int li, int e)
            {
                var els = leaves[li].SelectElements;
                int star = els.ToList().FindIndex(x => x is SelectStarExpression);
                if (star < 0 || e < star) return e;
                if (els.Count(x => x is SelectStarExpression) > 1 || types[li] == null) return -1;
                return e + types[li].Length - els.Count;   // after a *, by the columns it gave
            }
            // the type that the branch's element e turns into, when it is a string beside a date or a number; else null
            string Target(int li, int e)
            {
                if (describing) return null;
                types ??= leaves.Select(Describe).ToArray();
                int col = ColumnOf(li, e);
                if (col < 0 || types[li] == null || col >= types[li].Length || !IsStringType(types[li][col])) return null;
                return Highest(types.Where(t => t != null && col < t.Length).Select(t => t[col]));
            }
            for (int li = 0; li < leaves.Count; li++)
                for (int e = 0; e < leaves[li].SelectElements.Count; e++)
                {
                    if (!(leaves[li].SelectElements[e] is SelectScalarExpression se)) continue;
                    var x = Unparen(se.Expression);
                    int l = li, el = e;
                    if (x is StringLiteral sl && sl.Value == "")
                    {
                        Force(x.FirstTokenIndex, "");
                        AfterFirst(x.LastTokenIndex, () => { var t = Target(l, el); return t == null ? "''" : TypeRank(t) >= 10 ? "'1900-01-01'" : "'0'"; });
                        continue;
                    }
                    if (x is Literal || x is VariableReference || x is GlobalVariableExpression) continue;
                    After(Prev(se.Expression.FirstTokenIndex), () => Target(l, el) == null ? "" : " CAST((");
                    Func<string> close = () => { var t = Target(l, el); return t == null ? "" : ") AS " + t + ")"; };
                    bool aliasAfter = se.ColumnName != null ? se.ColumnName.FirstTokenIndex < se.Expression.FirstTokenIndex : !(se.Expression is ColumnReferenceExpression);
                    if (!after.TryGetValue(se.Expression.LastTokenIndex, out var list)) after[se.Expression.LastTokenIndex] = list = new List<Func<string>>();
                    // before the " AS alias" that the select item put last
                    if (aliasAfter && list.Count > 0) list.Insert(list.Count - 1, close); else list.Add(close);
                }
        }

        static bool IsStringType(string t) => t.EndsWith("citext") || t == "text" || t == "unknown" || t.StartsWith("character");

        /// <summary>The type of highest precedence of those given (null when none is a number or a date).</summary>
        static string Highest(IEnumerable<string> types)
        {
            string best = null; int rank = 0;
            foreach (var t in types) if (TypeRank(t) > rank) { rank = TypeRank(t); best = t; }
            return best;
        }

        /// <summary>The statement's WITH clause when it stands before q, to put before a query described on its own.</summary>
        string CtePrefix(TSqlFragment q)
        {
            var with = new WithFinder(); root.Accept(with);
            return with.Found != null && with.Found.LastTokenIndex < q.FirstTokenIndex ? Render(with.Found) + " " : "";
        }

        static int TypeRank(string t)
        {
            if (t == null) return 0;
            if (t.StartsWith("timestamp") || t == "date") return 10;
            switch (t) { case "double precision": return 6; case "real": return 5; case "bigint": return 3; case "integer": return 2; case "smallint": return 1; }
            return t.StartsWith("numeric") ? 4 : 0;
        }

        /// <summary>The PostgreSQL column types of one UNION branch, with the statement's CTEs and without its INTO.</summary>
        string[] Describe(QuerySpecification q)
        {
            describing = true;
            try
            {
                string sql = CtePrefix(q);
                var into = (root as SelectStatement)?.Into;
                if (into != null && into.FirstTokenIndex > q.FirstTokenIndex && into.LastTokenIndex < q.LastTokenIndex)
                    sql += Render(q.FirstTokenIndex, Prev(into.FirstTokenIndex) - 1, true) + " " + Render(into.LastTokenIndex + 1, q.LastTokenIndex, true);
                else sql += Render(q.FirstTokenIndex, q.LastTokenIndex, true);
                return session.DescribeColumns(sql);
            }
            finally { describing = false; }
        }

        class WithFinder : TSqlFragmentVisitor
        {
            public WithCtesAndXmlNamespaces Found;
            public override void Visit(WithCtesAndXmlNamespaces node) { Found ??= node; }
        }

        public override void ExplicitVisit(QuerySpecification node)
        {
            var top = node.TopRowFilter;
            if (top != null)
            {
                Hide(top);
                top.Expression.Accept(this);
            }
            specs.Push(node);
            foreach (var e in node.SelectElements) e.Accept(this);
            specs.Pop();
            node.FromClause?.Accept(this);
            node.WhereClause?.Accept(this);
            node.GroupByClause?.Accept(this);
            node.HavingClause?.Accept(this);
            node.OrderByClause?.Accept(this);
            node.OffsetClause?.Accept(this);
            // The LIMIT goes after whatever the clauses above close at the query's last token.
            if (top != null)
            {
                var expr = top.Expression;
                // TOP n PERCENT is hidden and no LIMIT is added, so every row comes back here,
                // unlike SQL Server, which returns only that percentage of the rows.
                if (top.Percent)
                    After(node.LastTokenIndex, " ");
                else
                    After(node.LastTokenIndex, () => " LIMIT (" + Render(expr.FirstTokenIndex, expr.LastTokenIndex, false) + ")");
                if (unionSides.Contains(node))
                {
                    Before(node.FirstTokenIndex, "(");
                    After(node.LastTokenIndex, ")");
                }
            }
        }

        // SQL Server sorts NULL as the lowest value; PostgreSQL as the highest.
        public override void ExplicitVisit(ExpressionWithSortOrder node)
        {
            base.ExplicitVisit(node);
            After(node.LastTokenIndex, node.SortOrder == SortOrder.Descending ? " NULLS LAST" : " NULLS FIRST");
        }

        public override void ExplicitVisit(SelectScalarExpression node)
        {
            var cn = node.ColumnName;
            var inner = node.Expression;
            while (inner is ParenthesisExpression pe) inner = pe.Expression;
            var castType = (inner as CastCall)?.DataType ?? (inner as ConvertCall)?.DataType;
            if (cn != null && castType != null && TypeName(castType) == "bit") BitColumns.Add(cn.Value ?? cn.Identifier?.Value ?? "");
            // ISNULL(bitcol, 0) is a bit, as its first argument (named or not)
            bool bitNull = inner is FunctionCall fc && fc.FunctionName.Value.Equals("isnull", StringComparison.OrdinalIgnoreCase) && fc.Parameters.Count == 2
                && IsBitColumn(fc.Parameters[0]) || inner is CoalesceExpression ce && IsBitColumn(ce.Expressions[0]);
            // a bit variable (SELECT @changeusing changeusing) is a bit too
            bool bitVar = inner is VariableReference bv && VariableText == null && session.GetVariableType(bv.Name) == "bit";
            if (bitVar) After(inner.LastTokenIndex, "::tsql_bit");
            bitNull |= bitVar;
            if (cn != null && bitNull) BitColumns.Add(cn.Value ?? cn.Identifier?.Value ?? "");
            node.Expression.Accept(this);
            if (cn != null)
            {
                string alias = cn.Value ?? cn.Identifier?.Value;
                Remember(alias);
                if (cn.FirstTokenIndex < node.Expression.FirstTokenIndex)
                {
                    // alias = expression
                    Hide(cn.FirstTokenIndex, node.Expression.FirstTokenIndex - 1);
                    After(node.Expression.LastTokenIndex, " AS " + Quote(alias));
                }
                else
                {
                    Set(cn.FirstTokenIndex, " " + Quote(alias));   // apart from an expression it follows unspaced (CUSTOMERNAME[CLIENTNAME])
                    for (int i = cn.FirstTokenIndex + 1; i <= cn.LastTokenIndex; i++) Set(i, "");
                }
            }
            else if (!(node.Expression is ColumnReferenceExpression))
            {
                if (bitNull) BitColumns.Add("?column?bit");
                After(node.Expression.LastTokenIndex, bitNull ? " AS \"?column?bit\"" : " AS \"?column?\"");
            }
        }

        public override void ExplicitVisit(SelectSetVariable node)
        {
            // SELECT @v = expr: the statement runs as a query and Session assigns from the last row
            int n = Assigned.Count;
            var kind = node.AssignmentKind;
            int from = node.Expression.FirstTokenIndex;
            if (kind == AssignmentKind.Equals)
            {
                // SELECT @s = @s + x FROM rows adds up x over every row, as SQL Server does: it runs as @s += x
                ScalarExpression e = node.Expression; BinaryExpression first = null;
                while (e is BinaryExpression be && be.BinaryExpressionType == BinaryExpressionType.Add) { first = be; e = be.FirstExpression; }
                if (first != null && e is VariableReference self && string.Equals(self.Name, node.Variable.Name, StringComparison.OrdinalIgnoreCase))
                {
                    kind = AssignmentKind.AddEquals;
                    from = first.SecondExpression.FirstTokenIndex;
                }
            }
            Assigned.Add((node.Variable.Name, kind));
            Hide(node.FirstTokenIndex, from - 1);
            node.Expression.Accept(this);
            After(node.Expression.LastTokenIndex, " AS \"v" + n + "\"");
        }

        public override void ExplicitVisit(SelectStatement node)
        {
            if (node.Into != null && node.Into.BaseIdentifier.Value.StartsWith("#"))
            {
                // A ## name also starts with '#', so a global temporary table becomes a
                // session-local TEMP table here, unlike SQL Server, where ##t is visible to every
                // session.
                Before(node.Into.FirstTokenIndex, "TEMP ");
                IsTempTarget = true;
            }
            node.WithCtesAndXmlNamespaces?.Accept(this);
            node.QueryExpression?.Accept(this);
            node.Into?.Accept(this);
            // An OPTION (...) clause is dropped, so its hints have no effect here, while SQL
            // Server applies them to the plan.
            HideOptimizerHints(node.OptimizerHints);
        }

        void HideOptimizerHints(IList<OptimizerHint> hints)
        {
            if (hints == null || hints.Count == 0) return;
            int a = Prev(Prev(hints[0].FirstTokenIndex)); // OPTION (
            int b = Next(hints[hints.Count - 1].LastTokenIndex);
            if (IsText(a, "OPTION")) Hide(a, b);
        }

        public override void ExplicitVisit(NamedTableReference node)
        {
            if (node.TableHints != null && node.TableHints.Count > 0)
            {
                int a = node.TableHints[0].FirstTokenIndex, b = node.TableHints[node.TableHints.Count - 1].LastTokenIndex;
                a = Prev(a); if (IsText(a, "(")) { int w = Prev(a); if (IsText(w, "WITH")) a = w; }
                int c = Next(b); if (IsText(c, ")")) b = c;
                // WITH (NOLOCK, UPDLOCK, ...) table hints are removed, so their locking and
                // isolation effects are not reproduced, unlike SQL Server, where NOLOCK reads
                // uncommitted rows.
                Hide(a, b);
            }
            node.SchemaObject.Accept(this);
            node.Alias?.Accept(this);
        }

        public override void ExplicitVisit(UnqualifiedJoin node)
        {
            // CROSS APPLY / OUTER APPLY -> LATERAL joins
            base.ExplicitVisit(node);
            if (node.UnqualifiedJoinType == UnqualifiedJoinType.CrossApply || node.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply)
            {
                int a = node.FirstTableReference.LastTokenIndex + 1, b = node.SecondTableReference.FirstTokenIndex - 1;
                bool outer = node.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply;
                ReplaceRange(a, b, outer ? " LEFT JOIN LATERAL " : " CROSS JOIN LATERAL ");
                if (outer) After(node.SecondTableReference.LastTokenIndex, " ON TRUE");
            }
        }

        public override void ExplicitVisit(QualifiedJoin node)
        {
            base.ExplicitVisit(node);
            // LOOP, HASH, MERGE and REMOTE are hidden, so the join algorithm is left to
            // PostgreSQL, while SQL Server forces the named one.
            if (node.JoinHint != JoinHint.None)
                for (int i = node.FirstTableReference.LastTokenIndex + 1; i < node.SecondTableReference.FirstTokenIndex; i++)
                    if (IsText(i, "LOOP") || IsText(i, "HASH") || IsText(i, "MERGE") || IsText(i, "REMOTE")) Hide(i, i);
        }

        // ---- functions ----
        static readonly Dictionary<string, string> FunctionNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["isnull"] = "coalesce", ["replicate"] = "repeat", ["char"] = "chr", ["nchar"] = "chr",
            ["count_big"] = "count", ["sum"] = "tds_sum", ["log"] = "ln", ["log10"] = "log", ["atn2"] = "atan2", ["rand"] = "random", ["unicode"] = "ascii",
            ["sysdatetime"] = "getdate", ["getutcdate"] = "getutcdate", ["stdev"] = "stddev", ["stdevp"] = "stddev_pop", ["var"] = "variance",
            ["varp"] = "var_pop", ["datefromparts"] = "make_date", ["ceiling"] = "ceiling", ["len"] = "len", ["datalength"] = "datalength",
        };

        public override void ExplicitVisit(FunctionCall node)
        {
            string name = node.FunctionName.Value;
            string lname = name.ToLowerInvariant();
            if (node.CallTarget != null) Hide(node.CallTarget.FirstTokenIndex, node.FunctionName.FirstTokenIndex - 1);
            switch (lname)
            {
                case "error_message": Set(node.FirstTokenIndex, Session.Literal(session.CurrentError?.Message)); Hide(node.FirstTokenIndex + 1, node.LastTokenIndex); return;
                case "error_number": Set(node.FirstTokenIndex, Session.Literal(session.CurrentError?.Number)); Hide(node.FirstTokenIndex + 1, node.LastTokenIndex); return;
                case "error_severity": Set(node.FirstTokenIndex, Session.Literal(session.CurrentError?.Class)); Hide(node.FirstTokenIndex + 1, node.LastTokenIndex); return;
                // ERROR_STATE() is always 1 once an error is set, while SQL Server returns the
                // state the error was raised with.
                case "error_state": Set(node.FirstTokenIndex, Session.Literal(session.CurrentError == null ? null : (object)1)); Hide(node.FirstTokenIndex + 1, node.LastTokenIndex); return;
                // These are always NULL here, while SQL Server returns the line number, and the
                // procedure or trigger name inside one.
                case "error_line": case "error_procedure": Set(node.FirstTokenIndex, "NULL"); Hide(node.FirstTokenIndex + 1, node.LastTokenIndex); return;
            }
            if (lname == "isnull" && node.Parameters.Count == 2 && node.Parameters[1] is StringLiteral blank && blank.Value == ""
                && !IsStringConstant(node.Parameters[0]))
            {
                // ISNULL(x, '') keeps x's type: '' becomes 0 for numbers, as SQL Server converts it
                Set(node.FunctionName.FirstTokenIndex, "tds_isnull_blank");
                ReplaceRange(node.Parameters[0].LastTokenIndex + 1, node.LastTokenIndex, ")");
                node.Parameters[0].Accept(this);
                return;
            }
            Set(node.FunctionName.FirstTokenIndex, FunctionNames.TryGetValue(lname, out var mapped) ? mapped : lname);
            if (lname == "isnull") { foreach (var p in node.Parameters) p.Accept(this); LooseIntegers(node.Parameters); return; }
            if (lname == "count" && node.OverClause == null)
            {
                // COUNT is int on SQL Server (callers cast ExecuteScalar to int)
                Before(node.FirstTokenIndex, "(");
                After(node.LastTokenIndex, ")::integer");
            }
            if ((lname == "dateadd" || lname == "datediff" || lname == "datepart" || lname == "datename" || lname == "datediff_big" || lname == "datetrunc")
                && node.Parameters.Count > 0 && node.Parameters[0].FirstTokenIndex == node.Parameters[0].LastTokenIndex
                && (Is(node.Parameters[0].FirstTokenIndex, TSqlTokenType.Identifier) || Is(node.Parameters[0].FirstTokenIndex, TSqlTokenType.QuotedIdentifier)))
            {
                var unit = node.Parameters[0];
                Set(unit.FirstTokenIndex, "'" + toks[unit.FirstTokenIndex].Text.Trim('[', ']').ToLowerInvariant() + "'");
                for (int i = 1; i < node.Parameters.Count; i++) node.Parameters[i].Accept(this);
                return;
            }
            if (lname == "scope_identity" || lname == "ident_current") { /* compat functions */ }
            foreach (var p in node.Parameters) p.Accept(this);
            node.OverClause?.Accept(this);
            node.WithinGroupClause?.Accept(this);
        }

        public override void ExplicitVisit(ParameterlessCall node)
        {
            switch (node.ParameterlessCallType)
            {
                case ParameterlessCallType.CurrentTimestamp: Set(node.FirstTokenIndex, "getdate()"); break;
                case ParameterlessCallType.CurrentUser: case ParameterlessCallType.SessionUser:
                // Each of these gives the fixed 'dbo' here, while SQL Server returns the actual
                // database user (SYSTEM_USER the login name).
                case ParameterlessCallType.SystemUser: case ParameterlessCallType.User: Set(node.FirstTokenIndex, "'dbo'"); break;
            }
        }

        public override void ExplicitVisit(IIfCall node)
        {
            // IIF(p, a, b) -> CASE WHEN p THEN a ELSE b END
            ReplaceRange(node.FirstTokenIndex, node.Predicate.FirstTokenIndex - 1, "CASE WHEN ");
            ReplaceRange(node.Predicate.LastTokenIndex + 1, node.ThenExpression.FirstTokenIndex - 1, " THEN ");
            ReplaceRange(node.ThenExpression.LastTokenIndex + 1, node.ElseExpression.FirstTokenIndex - 1, " ELSE ");
            ReplaceRange(node.ElseExpression.LastTokenIndex + 1, node.LastTokenIndex, " END");
            node.Predicate.Accept(this); node.ThenExpression.Accept(this); node.ElseExpression.Accept(this);
        }

        public override void ExplicitVisit(CastCall node)
        {
            node.Parameter.Accept(this);
            ConvertTo(node, node.Parameter, node.DataType, null);
        }

        public override void ExplicitVisit(TryCastCall node)
        {
            node.Parameter.Accept(this);
            ConvertTo(node, node.Parameter, node.DataType, null);
        }

        public override void ExplicitVisit(ConvertCall node)
        {
            node.Parameter.Accept(this);
            node.Style?.Accept(this);
            ConvertTo(node, node.Parameter, node.DataType, node.Style);
        }

        public override void ExplicitVisit(TryConvertCall node)
        {
            node.Parameter.Accept(this);
            node.Style?.Accept(this);
            ConvertTo(node, node.Parameter, node.DataType, node.Style);
        }

        void ConvertTo(TSqlFragment call, ScalarExpression value, DataTypeReference type, ScalarExpression style)
        {
            string tname = TypeName(type);
            string pgType = MapType(type);
            string styleText = style == null ? "0" : Render(style);
            string prefix, suffix;
            if (IsCharType(tname))
            {
                int len = TypeLength(type);
                if (type is SqlDataTypeReference sd && sd.Parameters.Count == 0) len = 30;
                prefix = "tds_str(";
                suffix = ", " + styleText + ", " + (len > 0 ? len.ToString() : "NULL") + ")";
            }
            else if ((tname == "datetime" || tname == "smalldatetime" || tname == "datetime2" || tname == "date") && style != null)
            {
                prefix = "tds_todate((";
                suffix = ")::text, " + styleText + ")::" + pgType;
            }
            else if (tname == "bit")
            {
                prefix = "tds_bit(";
                suffix = ")";
            }
            else
            {
                // a string constant goes as citext, so that compat.sql's casts read '' as 0 or 1900-01-01 as SQL Server does
                prefix = "CAST(";
                suffix = (IsStringConstant(value) && pgType != "bytea" ? "::citext" : "") + " AS " + pgType + ")";
            }
            ReplaceRange(call.FirstTokenIndex, value.FirstTokenIndex - 1, prefix);
            ReplaceRange(value.LastTokenIndex + 1, call.LastTokenIndex, suffix);
        }

        /// <summary>A literal, a variable or NULL: PostgreSQL gives it a type of its own.</summary>
        static bool IsPlainValue(ScalarExpression e)
        {
            while (e is ParenthesisExpression pe) e = pe.Expression;
            if (e is UnaryExpression ue && ue.UnaryExpressionType == UnaryExpressionType.Negative) e = ue.Expression;
            return e is Literal || e is VariableReference || e is GlobalVariableExpression;
        }

        /// <summary>ISNULL/COALESCE/CASE results that mix integer literals with other expressions: the integers go as
        /// untyped literals ('0'), which take the type of the other results, and '' goes as the blank of their type. SQL Server converts between a string
        /// and an int there (ISNULL(CUSTNO, 0) on an nvarchar column); PostgreSQL cannot match citext and integer.</summary>
        void LooseIntegers(IEnumerable<ScalarExpression> results)
        {
            var list = results.Where(r => r != null).ToList();
            var typed = list.FirstOrDefault(r => !IsPlainValue(r));
            if (typed == null)
            {
                // literals only: '' beside a number is 0
                if (list.Any(r => Unparen(r) is IntegerLiteral || Unparen(r) is NumericLiteral || Unparen(r) is MoneyLiteral || Unparen(r) is RealLiteral
                    || Unparen(r) is UnaryExpression u && u.Expression is Literal))
                    foreach (var r in list) if (Unparen(r) is StringLiteral sl && sl.Value == "") Force(Unparen(r).FirstTokenIndex, "'0'");
                return;
            }
            foreach (var r0 in list)
            {
                var r = r0;
                while (r is ParenthesisExpression pe) r = pe.Expression;
                if (r is StringLiteral blank && blank.Value == "")
                {
                    // '' beside a number or a date is 0 or 1900-01-01 there, as SQL Server converts it
                    Force(r.FirstTokenIndex, "");
                    After(r.LastTokenIndex, () => "tds_blank_of(" + Render(typed.FirstTokenIndex, typed.LastTokenIndex, true) + ")");
                    continue;
                }
                if (r is VariableReference vr && VariableText == null)
                {
                    // an int variable or parameter, as an integer literal
                    object val = null;
                    try { val = session.GetVariable(vr.Name); } catch (SqlError) { }
                    if (val is int || val is long || val is short || val is byte) Force(r.FirstTokenIndex, "'" + Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture) + "'");
                    continue;
                }
                bool neg = r is UnaryExpression ue && ue.UnaryExpressionType == UnaryExpressionType.Negative && ue.Expression is IntegerLiteral;
                if (!(r is IntegerLiteral) && !neg) continue;
                string v = neg ? "-" + ((IntegerLiteral)((UnaryExpression)r).Expression).Value : ((IntegerLiteral)r).Value;
                Force(r.FirstTokenIndex, "'" + v + "'");
                for (int i = r.FirstTokenIndex + 1; i <= r.LastTokenIndex; i++) Force(i, "");
            }
        }

        readonly Stack<QuerySpecification> specs = new Stack<QuerySpecification>();
        readonly Dictionary<QuerySpecification, List<ScalarExpression>> caseResults = new Dictionary<QuerySpecification, List<ScalarExpression>>();
        readonly Dictionary<QuerySpecification, string[]> caseTypes = new Dictionary<QuerySpecification, string[]>();

        /// <summary>SQL Server gives a CASE the type of highest precedence among its results (a number over a string) and
        /// converts the others to it; PostgreSQL can't match citext and a number. Where a select item's CASE mixes a subquery
        /// with another expression, its results are described by PostgreSQL (over the query's FROM, not run) when the
        /// statement is rendered, and its string results are cast to the highest type.</summary>
        void CaseTypes(IEnumerable<ScalarExpression> results)
        {
            var list = results.Where(r => r != null && !IsPlainValue(r)).ToList();
            if (describing || specs.Count == 0 || specs.Peek().FromClause == null || list.Count < 2
                || !list.Any(r => Unparen(r) is ScalarSubquery) || list.All(r => Unparen(r) is ScalarSubquery)) return;
            var q = specs.Peek();
            if (!caseResults.TryGetValue(q, out var all)) caseResults[q] = all = new List<ScalarExpression>();
            int first = all.Count;
            all.AddRange(list);
            string Target(int k)
            {
                if (describing) return null;
                if (!caseTypes.TryGetValue(q, out var types)) caseTypes[q] = types = DescribeResults(q);
                if (types == null || !IsStringType(types[first + k])) return null;
                return Highest(types.Skip(first).Take(list.Count));
            }
            for (int k = 0; k < list.Count; k++)
            {
                int kk = k;
                After(Prev(list[k].FirstTokenIndex), () => Target(kk) == null ? "" : " CAST((");
                After(list[k].LastTokenIndex, () => { var t = Target(kk); return t == null ? "" : ") AS " + t + ")"; });
            }
        }

        string[] DescribeResults(QuerySpecification q)
        {
            describing = true;
            try
            {
                string sql = CtePrefix(q) + "SELECT " + string.Join(", ", caseResults[q].Select(r => Render(r))) + " " + Render(q.FromClause);
                var types = session.DescribeColumns(sql);
                return types != null && types.Length == caseResults[q].Count ? types : null;
            }
            finally { describing = false; }
        }

        public override void ExplicitVisit(CoalesceExpression node)
        {
            foreach (var e in node.Expressions) e.Accept(this);
            LooseIntegers(node.Expressions);
        }

        public override void ExplicitVisit(SimpleCaseExpression node)
        {
            base.ExplicitVisit(node);
            // CASE bitcol WHEN 'True' ...: the WHEN values are compared with the input as with =
            foreach (var w in node.WhenClauses) BitValue(node.InputExpression, w.WhenExpression);
            LooseIntegers(node.WhenClauses.Select(w => w.ThenExpression).Append(node.ElseExpression));
            CaseTypes(node.WhenClauses.Select(w => w.ThenExpression).Append(node.ElseExpression));
        }

        public override void ExplicitVisit(SearchedCaseExpression node)
        {
            base.ExplicitVisit(node);
            LooseIntegers(node.WhenClauses.Select(w => w.ThenExpression).Append(node.ElseExpression));
            CaseTypes(node.WhenClauses.Select(w => w.ThenExpression).Append(node.ElseExpression));
        }

        /// <summary>A string literal or string variable given to a column (INSERT VALUES, UPDATE SET) goes as citext, so
        /// that the assignment casts of compat.sql convert it as SQL Server does ('' is 0 or 1900-01-01, 'True' is 1).</summary>
        void AssignedValue(ScalarExpression value)
        {
            while (value is ParenthesisExpression pe) value = pe.Expression;
            if (IsStringConstant(value)) AfterFirst(value.LastTokenIndex, "::citext");
        }

        void AssignedSelect(QueryExpression q)
        {
            // a UNION's branches share column types: their literals stay untyped (text when all are literals)
            while (q is QueryParenthesisExpression qp) q = qp.QueryExpression;
            if (q is QuerySpecification qs)
                foreach (var e in qs.SelectElements) if (e is SelectScalarExpression se) AssignedValue(se.Expression);
        }

        public override void ExplicitVisit(BinaryExpression node)
        {
            node.FirstExpression.Accept(this);
            node.SecondExpression.Accept(this);
            if (node.BinaryExpressionType == BinaryExpressionType.BitwiseXor)
                for (int i = node.FirstExpression.LastTokenIndex + 1; i < node.SecondExpression.FirstTokenIndex; i++)
                    if (IsText(i, "^")) Set(i, "#");
        }

        bool IsStringConstant(ScalarExpression e)
        {
            while (e is ParenthesisExpression pe) e = pe.Expression;
            if (e is StringLiteral) return true;
            if (e is VariableReference v && VariableText == null) { try { return session.GetVariable(v.Name) is string; } catch (SqlError) { return false; } }
            return false;
        }

        public override void ExplicitVisit(LikePredicate node)
        {
            base.ExplicitVisit(node);
            if (IsStringConstant(node.FirstExpression)) After(node.FirstExpression.LastTokenIndex, "::citext");
        }

        static bool IsBitColumn(ScalarExpression e)
        {
            while (e is ParenthesisExpression pe) e = pe.Expression;
            return e is ColumnReferenceExpression c && c.MultiPartIdentifier != null && c.MultiPartIdentifier.Count > 0
                && SqlServerStandIn.Names.IsBitColumn(c.MultiPartIdentifier.Identifiers[c.MultiPartIdentifier.Count - 1].Value.ToLowerInvariant());
        }

        /// <summary>'True'/'False' (a literal or a string variable) given to or compared with a bit column becomes 1/0, as SQL Server converts it.</summary>
        void BitValue(ScalarExpression column, ScalarExpression value)
        {
            if (!IsBitColumn(column)) return;
            while (value is ParenthesisExpression pe) value = pe.Expression;
            string text = null;
            if (value is StringLiteral sl) text = sl.Value;
            else if (value is VariableReference vr && VariableText == null) { try { text = session.GetVariable(vr.Name) as string; } catch (SqlError) { } }
            if (text == null) return;
            text = text.Trim();
            string bit = text.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : text.Equals("false", StringComparison.OrdinalIgnoreCase) ? "0" : null;
            if (bit == null) return;
            Force(value.FirstTokenIndex, bit);
            for (int i = value.FirstTokenIndex + 1; i <= value.LastTokenIndex; i++) Force(i, "");
        }

        /// <summary>'' given to an int, bit or date column becomes 0 or 1900-01-01, as SQL Server converts it.</summary>
        void BlankValue(TableReference target, ColumnReferenceExpression column, ScalarExpression value)
        {
            if (!(target is NamedTableReference t) || column?.MultiPartIdentifier == null) return;
            string blank = SqlServerStandIn.Names.BlankOf(t.SchemaObject.BaseIdentifier.Value, column.MultiPartIdentifier.Identifiers.Last().Value);
            if (blank == null) return;
            while (value is ParenthesisExpression pe) value = pe.Expression;
            string text = null;
            if (value is StringLiteral sl) text = sl.Value;
            else if (value is VariableReference vr && VariableText == null) { try { text = session.GetVariable(vr.Name) as string; } catch (SqlError) { } }
            if (text == null || text.Trim().Length > 0) return;
            Force(value.FirstTokenIndex, blank);
            for (int i = value.FirstTokenIndex + 1; i <= value.LastTokenIndex; i++) Force(i, "");
        }

        /// <summary>'' (or 'True'/'False') compared with an expression goes as citext: against a number it is 0 (1/0 for a bit
        /// that is not a plain column), as SQL Server converts it (compat.sql's citext/numeric operators); against a
        /// table's date column or ISNULL(x, '') it is 1900-01-01 or x's own blank.</summary>
        void ComparedValue(ScalarExpression other, ScalarExpression value)
        {
            while (value is ParenthesisExpression pe) value = pe.Expression;
            if (IsStringConstant(other) || IsBitColumn(other)) return;
            string text = null;
            if (value is StringLiteral sl) text = sl.Value;
            else if (value is VariableReference vr && VariableText == null) { try { text = session.GetVariable(vr.Name) as string; } catch (SqlError) { } }
            if (text == null) return;
            text = text.Trim();
            if (text.Length == 0)
            {
                var o = other;
                while (o is ParenthesisExpression pe) o = pe.Expression;
                if (o is FunctionCall fc && fc.FunctionName.Value.Equals("isnull", StringComparison.OrdinalIgnoreCase) && fc.Parameters.Count == 2
                    && fc.Parameters[1] is StringLiteral b && b.Value == "")
                {
                    // ISNULL(x, '') <> '': '' in x's type (1900-01-01 for a date)
                    Force(value.FirstTokenIndex, "");
                    for (int i = value.FirstTokenIndex + 1; i <= value.LastTokenIndex; i++) Force(i, "");
                    After(value.LastTokenIndex, () => "tds_blank_of(" + Render(fc.Parameters[0].FirstTokenIndex, fc.Parameters[0].LastTokenIndex, true) + ")");
                    return;
                }
                if (o is ColumnReferenceExpression c && c.MultiPartIdentifier != null && AllNamedTables(root).Any(t =>
                    SqlServerStandIn.Names.BlankOf(t.SchemaObject.BaseIdentifier.Value, c.MultiPartIdentifier.Identifiers.Last().Value) == "'1900-01-01'"))
                {
                    Force(value.FirstTokenIndex, "'1900-01-01'");
                    for (int i = value.FirstTokenIndex + 1; i <= value.LastTokenIndex; i++) Force(i, "");
                    return;
                }
            }
            if (text.Length == 0 || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("false", StringComparison.OrdinalIgnoreCase))
                After(value.LastTokenIndex, "::citext");
        }

        public override void ExplicitVisit(InPredicate node)
        {
            base.ExplicitVisit(node);
            if (node.Subquery == null) foreach (var v in node.Values) ComparedValue(node.Expression, v);
        }

        public override void ExplicitVisit(BooleanComparisonExpression node)
        {
            node.FirstExpression.Accept(this);
            node.SecondExpression.Accept(this);
            BitValue(node.FirstExpression, node.SecondExpression);
            BitValue(node.SecondExpression, node.FirstExpression);
            ComparedValue(node.FirstExpression, node.SecondExpression);
            ComparedValue(node.SecondExpression, node.FirstExpression);
            if (IsStringConstant(node.FirstExpression) && IsStringConstant(node.SecondExpression))
                After(node.FirstExpression.LastTokenIndex, "::citext");
            for (int i = node.FirstExpression.LastTokenIndex + 1; i < node.SecondExpression.FirstTokenIndex; i++)
            {
                if (IsText(i, "!<")) Set(i, ">=");
                if (IsText(i, "!>")) Set(i, "<=");
            }
        }

        // ---- data types ----
        public override void ExplicitVisit(SqlDataTypeReference node) { ReplaceType(node); }
        public override void ExplicitVisit(UserDataTypeReference node) { ReplaceType(node); }
        public override void ExplicitVisit(XmlDataTypeReference node) { ReplaceType(node); }

        void ReplaceType(DataTypeReference node)
        {
            ReplaceRange(node.FirstTokenIndex, node.LastTokenIndex, MapType(node));
        }

        public static string TypeName(DataTypeReference t)
        {
            if (t is SqlDataTypeReference sd && sd.SqlDataTypeOption != SqlDataTypeOption.None)
                return sd.SqlDataTypeOption.ToString().ToLowerInvariant();
            return t.Name?.BaseIdentifier?.Value?.ToLowerInvariant() ?? "sql_variant";
        }

        static int TypeLength(DataTypeReference t)
        {
            if (t is ParameterizedDataTypeReference p && p.Parameters.Count > 0)
            {
                if (p.Parameters[0] is MaxLiteral) return -1;
                if (int.TryParse(p.Parameters[0].Value, out int n)) return n;
            }
            return 0;
        }

        public static bool IsCharType(string n) =>
            n == "varchar" || n == "nvarchar" || n == "char" || n == "nchar" || n == "text" || n == "ntext" || n == "sysname";

        public static string MapType(DataTypeReference t)
        {
            string n = TypeName(t);
            var ps = (t as ParameterizedDataTypeReference)?.Parameters;
            string Arg(int i) => ps != null && ps.Count > i ? ps[i].Value : null;
            return MapTypeName(n, Arg(0), Arg(1));
        }

        public static string MapTypeName(string n, string a0, string a1)
        {
            switch (n)
            {
                case "varchar": case "nvarchar": case "char": case "nchar": case "text": case "ntext": case "sysname":
                case "sql_variant": case "xml":
                    // The length argument is ignored and citext has none, so an over-long value is
                    // stored whole, while SQL Server rejects it with a truncation error.
                    return "citext";
                case "int": case "integer": return "integer";
                case "bigint": return "bigint";
                // tinyint becomes smallint, so negative values and values above 255 are accepted,
                // while SQL Server limits tinyint to 0 through 255.
                case "smallint": case "tinyint": return "smallint";
                case "bit": return "tsql_bit";
                case "decimal": case "numeric":
                    if (a0 == null) return "numeric(18,0)";
                    return "numeric(" + a0 + "," + (a1 ?? "0") + ")";
                case "money": return "numeric(19,4)";
                case "smallmoney": return "numeric(10,4)";
                case "float": case "double": return "double precision";
                case "real": return "real";
                // timestamp(3) keeps every millisecond, while SQL Server rounds datetime to
                // .000/.003/.007 steps. For smalldatetime it also keeps seconds, which SQL Server
                // rounds to the minute.
                case "datetime": case "smalldatetime": return "timestamp(3)";
                // The precision argument of datetime2(n) is ignored, so datetime2(0) still keeps
                // microseconds, while SQL Server rounds to n digits.
                case "datetime2": return "timestamp(6)";
                // timestamptz keeps the instant but not the offset it was given in, while SQL
                // Server's datetimeoffset stores and returns the offset.
                case "datetimeoffset": return "timestamptz";
                case "date": return "date";
                // The precision argument is ignored and PostgreSQL keeps at most microseconds,
                // while SQL Server's time keeps up to 100 ns.
                case "time": return "time";
                case "uniqueidentifier": return "uuid";
                case "varbinary": case "binary": case "image": return "bytea";
                case "rowversion": case "timestamp": return "tsql_rowversion";
                default: return "citext";
            }
        }

        // ---- DDL ----
        public override void ExplicitVisit(CreateTableStatement node)
        {
            if (node.SchemaObjectName.BaseIdentifier.Value.StartsWith("#"))
            {
                Before(node.SchemaObjectName.FirstTokenIndex, "TEMP TABLE ");
                int tableTok = Prev(node.SchemaObjectName.FirstTokenIndex);
                Hide(tableTok, tableTok);
                IsTempTarget = true;
            }
            node.SchemaObjectName.Accept(this);
            if (node.Definition != null)
            {
                foreach (var c in node.Definition.ColumnDefinitions) c.Accept(this);
                foreach (var c in node.Definition.TableConstraints) c.Accept(this);
                // Inline INDEX definitions inside CREATE TABLE are only hidden, so no index is
                // created for them here, unlike SQL Server.
                foreach (var ix in node.Definition.Indexes) Hide(ix);
                HideDdlNoise(node.Definition.FirstTokenIndex, node.Definition.LastTokenIndex);
            }
            // ON [PRIMARY], TEXTIMAGE_ON [PRIMARY], WITH (...)
            if (node.Definition != null)
            {
                int close = MatchParen(Next(node.SchemaObjectName.LastTokenIndex));
                if (node.LastTokenIndex > close) Hide(close + 1, node.LastTokenIndex);
            }
        }

        void HideDdlNoise(int a, int b)
        {
            for (int i = a; i <= b; i++)
                if (IsText(i, "CLUSTERED") || IsText(i, "NONCLUSTERED") || IsText(i, "ROWGUIDCOL")) Hide(i, i);
        }

        public override void ExplicitVisit(ColumnDefinition node)
        {
            node.ColumnIdentifier.Accept(this);
            if (node.DataType != null) ReplaceType(node.DataType);
            if (node.ComputedColumnExpression != null)
            {
                // computed column: GENERATED ALWAYS AS (expr) STORED
                int asTok = Prev(node.ComputedColumnExpression.FirstTokenIndex);
                while (asTok > node.FirstTokenIndex && !IsText(asTok, "AS")) asTok--;
                Force(asTok, "GENERATED ALWAYS AS");
                node.ComputedColumnExpression.Accept(this);
                After(node.LastTokenIndex, " STORED");
                for (int i = node.ComputedColumnExpression.LastTokenIndex + 1; i <= node.LastTokenIndex; i++) if (IsText(i, "PERSISTED")) Hide(i, i);
            }
            if (node.IdentityOptions != null)
            {
                var io = node.IdentityOptions;
                string seed = io.IdentitySeed == null ? "1" : Render(io.IdentitySeed), inc = io.IdentityIncrement == null ? "1" : Render(io.IdentityIncrement);
                // BY DEFAULT lets an INSERT give the identity column an explicit value without SET
                // IDENTITY_INSERT ON. SQL Server rejects that value unless IDENTITY_INSERT is on.
                ReplaceRange(io.FirstTokenIndex, io.LastTokenIndex, $"GENERATED BY DEFAULT AS IDENTITY (START WITH {seed} INCREMENT BY {inc})");
            }
            if (node.Collation != null)
            {
                int c = Prev(node.Collation.FirstTokenIndex);
                // COLLATE is dropped, so a character column keeps citext's case-insensitive
                // comparison whatever collation is named. SQL Server would compare with the named
                // one, for example case-sensitively under a _CS_ collation.
                Hide(c, node.Collation.LastTokenIndex);
            }
            if (node.DefaultConstraint != null)
            {
                var dc = node.DefaultConstraint;
                // The default's constraint name is dropped here, while SQL Server keeps the
                // constraint under that name in its catalog.
                if (dc.ConstraintIdentifier != null)
                {
                    // CONSTRAINT name DEFAULT x -> DEFAULT x (default constraints have no names in PostgreSQL)
                    Hide(dc.FirstTokenIndex, dc.ConstraintIdentifier.LastTokenIndex);
                }
                dc.Expression.Accept(this);
            }
            foreach (var c in node.Constraints) c.Accept(this);
            // SPARSE, FILESTREAM and ROWGUIDCOL are removed, so the column is stored as an
            // ordinary column.
            for (int i = node.FirstTokenIndex; i <= node.LastTokenIndex; i++)
                if (IsText(i, "ROWGUIDCOL") || IsText(i, "SPARSE") || IsText(i, "FILESTREAM")) Hide(i, i);
            HideNotForReplication(node.FirstTokenIndex, node.LastTokenIndex);
        }

        void HideNotForReplication(int a, int b)
        {
            for (int i = a; i <= b; i++)
                if (IsText(i, "NOT") && IsText(Next(i), "FOR") && IsText(Next(Next(i)), "REPLICATION")) Hide(i, Next(Next(i)));
        }

        public override void ExplicitVisit(UniqueConstraintDefinition node)
        {
            node.ConstraintIdentifier?.Accept(this);
            foreach (var c in node.Columns)
            {
                c.Column.Accept(this);
                if (c.SortOrder != SortOrder.NotSpecified) Hide(c.Column.LastTokenIndex + 1, c.LastTokenIndex);
            }
            HideDdlNoise(node.FirstTokenIndex, node.LastTokenIndex);
            if (node.IndexOptions != null && node.IndexOptions.Count > 0)
            {
                int a = Prev(Prev(node.IndexOptions[0].FirstTokenIndex));
                int b = Next(node.IndexOptions[node.IndexOptions.Count - 1].LastTokenIndex);
                // Index options such as IGNORE_DUP_KEY are dropped. A duplicate key then fails the
                // statement here, while SQL Server with IGNORE_DUP_KEY = ON skips the row with a
                // warning.
                Hide(a, b);
            }
            if (node.OnFileGroupOrPartitionScheme != null) Hide(Prev(node.OnFileGroupOrPartitionScheme.FirstTokenIndex), node.OnFileGroupOrPartitionScheme.LastTokenIndex);
        }

        public override void ExplicitVisit(ForeignKeyConstraintDefinition node)
        {
            base.ExplicitVisit(node);
            HideNotForReplication(node.FirstTokenIndex, node.LastTokenIndex);
        }

        public override void ExplicitVisit(DefaultConstraintDefinition node)
        {
            node.ConstraintIdentifier?.Accept(this);
            node.Expression.Accept(this);
        }

        public override void ExplicitVisit(CreateIndexStatement node)
        {
            node.Name.Accept(this);
            node.OnName.Accept(this);
            foreach (var c in node.Columns) c.Accept(this);
            foreach (var c in node.IncludeColumns) c.Accept(this);
            node.FilterPredicate?.Accept(this);
            HideDdlNoise(node.FirstTokenIndex, node.LastTokenIndex);
            int end = Math.Max(node.Columns.Count > 0 ? Next(node.Columns[node.Columns.Count - 1].LastTokenIndex) : node.OnName.LastTokenIndex,
                node.IncludeColumns.Count > 0 ? Next(node.IncludeColumns[node.IncludeColumns.Count - 1].LastTokenIndex) : 0);
            if (node.FilterPredicate != null) end = node.FilterPredicate.LastTokenIndex;
            // Everything after the key, INCLUDE and filter parts is hidden, such as WITH (...)
            // index options and ON a filegroup, so those options are not applied.
            if (end < node.LastTokenIndex) Hide(end + 1, node.LastTokenIndex);
        }

        // ---- DML ----
        public override void ExplicitVisit(InsertSpecification node)
        {
            int ins = node.FirstTokenIndex;
            // INSERT TOP (n) is hidden, so every source row is inserted here, while SQL Server
            // inserts at most n.
            if (node.TopRowFilter != null) Hide(node.TopRowFilter);
            int t = Next(ins);
            if (!IsText(t, "INTO")) Before(node.Target.FirstTokenIndex, "INTO ");
            node.Target.Accept(this);
            foreach (var c in node.Columns) c.Accept(this);
            node.InsertSource?.Accept(this);
            if (node.InsertSource is ValuesInsertSource vs)
                foreach (var row in vs.RowValues)
                {
                    for (int i = 0; i < row.ColumnValues.Count && i < node.Columns.Count; i++) { BitValue(node.Columns[i], row.ColumnValues[i]); BlankValue(node.Target, node.Columns[i], row.ColumnValues[i]); }
                    for (int i = 0; i < row.ColumnValues.Count; i++)
                        // rows of one VALUES list share a column type: a number elsewhere in the column keeps '' untyped
                        if (vs.RowValues.All(r => i >= r.ColumnValues.Count || IsStringConstant(r.ColumnValues[i]) || r.ColumnValues[i] is NullLiteral))
                            AssignedValue(row.ColumnValues[i]);
                }
            if (node.InsertSource is SelectInsertSource ss) AssignedSelect(ss.Select);
            if (node.OutputClause != null) MoveOutputToReturning(node.OutputClause, node.LastTokenIndex);
        }

        void MoveOutputToReturning(OutputClause oc, int end)
        {
            Hide(oc);
            foreach (var e in oc.SelectColumns) e.Accept(this);
            After(end, () =>
            {
                // Removing the inserted./deleted. prefixes makes RETURNING give the row as stored
                // after the statement. For UPDATE, deleted.col therefore gives the new value here,
                // while SQL Server returns the value before the update.
                var parts = oc.SelectColumns.Select(e => Render(e.FirstTokenIndex, e.LastTokenIndex, false)
                    .Replace("\"inserted\".", "").Replace("\"deleted\".", ""));
                return " RETURNING " + string.Join(", ", parts);
            });
        }

        public override void ExplicitVisit(UpdateSpecification node)
        {
            // UPDATE TOP (n) is hidden, so every matching row is updated here, while SQL Server
            // updates at most n.
            if (node.TopRowFilter != null) Hide(node.TopRowFilter);
            foreach (var sc in node.SetClauses)
            {
                if (sc is AssignmentSetClause a)
                {
                    if (a.Column != null)
                    {
                        var ids = a.Column.MultiPartIdentifier.Identifiers;
                        if (ids.Count > 1) Hide(a.Column.FirstTokenIndex, ids[ids.Count - 1].FirstTokenIndex - 1);
                        ids[ids.Count - 1].Accept(this);
                        if (a.AssignmentKind != AssignmentKind.Equals)
                        {
                            // col += x -> col = col + x
                            int op = Next(a.Column.LastTokenIndex);
                            string sym = a.AssignmentKind switch { AssignmentKind.AddEquals => "+", AssignmentKind.SubtractEquals => "-", AssignmentKind.MultiplyEquals => "*", AssignmentKind.DivideEquals => "/", _ => "+" };
                            Force(op, "= " + Quote(ids[ids.Count - 1].Value) + " " + sym);
                        }
                    }
                    a.NewValue?.Accept(this);
                    if (a.Column != null && a.NewValue != null) { BitValue(a.Column, a.NewValue); BlankValue(node.Target, a.Column, a.NewValue); AssignedValue(a.NewValue); }
                    // SET @v = column = value throws error 102 here, while SQL Server assigns the
                    // new value both to the column and to the variable.
                    if (a.Variable != null) throw new SqlError(102, "SET @variable = column = value is not supported by the SQL Server stand-in.");
                }
                else sc.Accept(this);
            }
            UpdateDeleteFrom(node.Target, node.FromClause, node.WhereClause, false);
            node.WhereClause?.Accept(this);
            if (node.OutputClause != null) MoveOutputToReturning(node.OutputClause, node.LastTokenIndex);
        }

        public override void ExplicitVisit(DeleteSpecification node)
        {
            // DELETE TOP (n) is hidden, so every matching row is deleted here, while SQL Server
            // deletes at most n.
            if (node.TopRowFilter != null) Hide(node.TopRowFilter);
            int t = Next(node.FirstTokenIndex);
            if (node.TopRowFilter != null) t = Next(node.TopRowFilter.LastTokenIndex);
            if (!IsText(t, "FROM")) Before(node.Target.FirstTokenIndex, "FROM ");
            UpdateDeleteFrom(node.Target, node.FromClause, node.WhereClause, true);
            node.WhereClause?.Accept(this);
            if (node.OutputClause != null) MoveOutputToReturning(node.OutputClause, node.LastTokenIndex);
        }

        /// <summary>UPDATE/DELETE with a FROM clause: the target joins its own row in FROM by ctid.</summary>
        void UpdateDeleteFrom(TableReference target, FromClause from, WhereClause where, bool delete)
        {
            if (from == null) { target.Accept(this); return; }
            string targetName = (target as NamedTableReference)?.SchemaObject.BaseIdentifier.Value;
            NamedTableReference match = null;
            var top = new NamedTableCollector { TopOnly = true }; from.Accept(top);
            foreach (var tr in top.Found)
            {
                if (tr.Alias != null ? string.Equals(tr.Alias.Value, targetName, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(tr.SchemaObject.BaseIdentifier.Value, targetName, StringComparison.OrdinalIgnoreCase)) { match = tr; break; }
            }
            // SQL Server binds the target to the one reference to its table in FROM, aliased or not
            if (match == null && top.Found.Count(tr => string.Equals(tr.SchemaObject.BaseIdentifier.Value, targetName, StringComparison.OrdinalIgnoreCase)) == 1)
                match = top.Found.First(tr => string.Equals(tr.SchemaObject.BaseIdentifier.Value, targetName, StringComparison.OrdinalIgnoreCase));
            string real = match == null ? null : Quote(match.SchemaObject.BaseIdentifier.Value);
            string alias = match == null ? null : Quote(match.Alias?.Value ?? match.SchemaObject.BaseIdentifier.Value);
            if (match != null && from.TableReferences.Count == 1 && from.TableReferences[0] == match)
            {
                // FROM names only the target: UPDATE/DELETE t AS alias with no FROM (a second t would make t's columns ambiguous)
                Hide(from);
                ReplaceRange(target.FirstTokenIndex, target.LastTokenIndex, real + " AS " + alias);
                return;
            }
            if (delete) Force(from.FirstTokenIndex, "USING");
            from.Accept(this);
            if (match == null) { target.Accept(this); return; }
            ReplaceRange(target.FirstTokenIndex, target.LastTokenIndex, real + " AS \"__t\"");
            if (where != null && where.SearchCondition != null)
            {
                ReplaceRange(where.FirstTokenIndex, where.SearchCondition.FirstTokenIndex - 1, "WHERE \"__t\".ctid = " + alias + ".ctid AND (");
                After(where.SearchCondition.LastTokenIndex, ")");
            }
            else After(from.LastTokenIndex, " WHERE \"__t\".ctid = " + alias + ".ctid");
        }

        static IEnumerable<NamedTableReference> AllNamedTables(TSqlFragment f)
        {
            var v = new NamedTableCollector(); f.Accept(v); return v.Found;
        }

        class NamedTableCollector : TSqlFragmentVisitor
        {
            public readonly List<NamedTableReference> Found = new List<NamedTableReference>();
            public bool TopOnly;    // not the tables inside derived tables (FROM (SELECT .. FROM t) a)
            public override void Visit(NamedTableReference node) { Found.Add(node); }
            public override void ExplicitVisit(ScalarSubquery node) { }
            public override void ExplicitVisit(QueryDerivedTable node) { if (!TopOnly) base.ExplicitVisit(node); }
        }

        public override void ExplicitVisit(CreateViewStatement node)
        {
            // CREATE VIEW becomes CREATE OR REPLACE, so an existing view is silently replaced,
            // where SQL Server fails because the object already exists.
            Force(node.FirstTokenIndex, "CREATE OR REPLACE");
            node.SchemaObjectName.Accept(this);
            foreach (var c in node.Columns) c.Accept(this);
            node.SelectStatement.Accept(this);
            // View options such as SCHEMABINDING and ENCRYPTION are dropped, so they have no
            // effect here.
            if (node.ViewOptions != null && node.ViewOptions.Count > 0)
                Hide(Prev(node.ViewOptions[0].FirstTokenIndex), node.ViewOptions[node.ViewOptions.Count - 1].LastTokenIndex);
        }

        public override void ExplicitVisit(AlterViewStatement node)
        {
            // ALTER VIEW also becomes CREATE OR REPLACE, so it creates a view that does not exist
            // yet, where SQL Server reports an invalid object name.
            Force(node.FirstTokenIndex, "CREATE OR REPLACE");
            node.SchemaObjectName.Accept(this);
            foreach (var c in node.Columns) c.Accept(this);
            node.SelectStatement.Accept(this);
        }

        public override void ExplicitVisit(AlterTableAddTableElementStatement node)
        {
            // ALTER TABLE t [WITH CHECK] ADD col type, CONSTRAINT ...
            node.SchemaObjectName.Accept(this);
            for (int i = node.SchemaObjectName.LastTokenIndex + 1; i < node.LastTokenIndex; i++)
            {
                // WITH NOCHECK is dropped along with WITH CHECK. PostgreSQL then validates
                // existing rows when the constraint is added, while SQL Server with NOCHECK leaves
                // them unchecked.
                if (IsText(i, "WITH") && (IsText(Next(i), "CHECK") || IsText(Next(i), "NOCHECK"))) { Hide(i, Next(i)); break; }
                if (IsText(i, "ADD")) break;
            }
            var def = node.Definition;
            bool first = true;
            foreach (var c in def.ColumnDefinitions)
            {
                c.Accept(this);
                Before(c.FirstTokenIndex, first ? "COLUMN " : "ADD COLUMN ");
                first = false;
            }
            foreach (var c in def.TableConstraints)
            {
                if (c is DefaultConstraintDefinition dc && dc.Column != null)
                    throw new RewriteStatement("ALTER TABLE " + Render(node.SchemaObjectName) + " ALTER COLUMN " + Quote(dc.Column.Value)
                        + " SET DEFAULT " + RenderExpression(dc.Expression));
                c.Accept(this);
                if (!first) Before(c.FirstTokenIndex, "ADD ");
                first = false;
            }
            HideDdlNoise(node.FirstTokenIndex, node.LastTokenIndex);
        }

        string RenderExpression(ScalarExpression e) { e.Accept(this); return Render(e); }

        public override void ExplicitVisit(AlterTableAlterColumnStatement node)
        {
            node.SchemaObjectName.Accept(this);
            node.ColumnIdentifier.Accept(this);
            if (node.DataType != null)
            {
                string table = Render(node.SchemaObjectName);
                string col = Quote(node.ColumnIdentifier.Value);
                string sql = "ALTER TABLE " + table + " ALTER COLUMN " + col + " TYPE " + MapType(node.DataType) + " USING " + col + "::" + MapType(node.DataType);
                bool notNull = false, isNull = false;
                for (int i = node.DataType.LastTokenIndex + 1; i <= node.LastTokenIndex; i++)
                {
                    // When neither NULL nor NOT NULL follows the type, nullability is left as it
                    // was. SQL Server's ALTER COLUMN instead resets it by the ANSI_NULL_DFLT
                    // setting, which makes the column nullable by default.
                    if (IsText(i, "NOT")) notNull = true; else if (IsText(i, "NULL") && !notNull) isNull = true;
                }
                if (notNull) sql += ", ALTER COLUMN " + col + " SET NOT NULL";
                if (isNull) sql += ", ALTER COLUMN " + col + " DROP NOT NULL";
                throw new RewriteStatement(sql);
            }
        }

        public override void ExplicitVisit(AlterTableDropTableElementStatement node)
        {
            base.ExplicitVisit(node);
            for (int i = node.FirstTokenIndex; i <= node.LastTokenIndex; i++)
                if (IsText(i, "DROP") && i > node.FirstTokenIndex && !IsText(Next(i), "COLUMN") && !IsText(Next(i), "CONSTRAINT"))
                    After(i, " COLUMN");
        }

        public override void ExplicitVisit(DropTableStatement node)
        {
            base.ExplicitVisit(node);
        }

        public override void ExplicitVisit(TruncateTableStatement node)
        {
            base.ExplicitVisit(node);
        }
    }

    /// <summary>Thrown by the translator when the whole statement becomes another text.</summary>
    class RewriteStatement : Exception
    {
        public readonly string Sql;
        public RewriteStatement(string sql) : base(sql) { Sql = sql; }
    }
}
