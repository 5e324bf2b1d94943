using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CalbeRo.MvcShipping.Helper
{
    /// <summary>
    /// A list's condition as the screens' scripts send it (View.condition, View.key, View.keyIn): columns compared with
    /// quoted texts, numbers or other columns (=, &lt;&gt;, &lt;, &gt;, like, in (...), is null, between), joined by
    /// and, or, not and parentheses. Checked answers it in parentheses, so that it stays one term of the query's own
    /// filter, and refuses any other SQL (a statement, a subquery, a function, a comment).
    /// </summary>
    public static class SqlCondition
    {
        private static readonly Regex Token = new Regex(
            @"\G\s*(?:(?<text>N?'(?:[^']|'')*')|(?<number>-?\d+(?:\.\d+)?)|(?<name>(?:\[[^\]]+\]|[\p{L}_][\p{L}\d_]*)(?:\.(?:\[[^\]]+\]|[\p{L}_][\p{L}\d_]*))*)|(?<op><>|!=|<=|>=|=|<|>|\(|\)|,))",
            RegexOptions.Compiled);

        private static readonly string[] Keywords = { "and", "or", "not", "like", "in", "is", "null", "between" };

        public static string Checked(string condition)
        {
            if (string.IsNullOrWhiteSpace(condition)) return condition;
            var tokens = new List<string>();
            var kinds = new List<string>();
            int at = 0;
            for (Match m = Token.Match(condition); m.Success; m = Token.Match(condition, at))
            {
                string kind = m.Groups["text"].Success ? "text" : m.Groups["number"].Success ? "number" : m.Groups["name"].Success ? "name" : "op";
                string text = m.Groups[kind].Value;
                if (kind == "name" && Array.IndexOf(Keywords, text.ToLowerInvariant()) >= 0) kind = "keyword";
                tokens.Add(kind == "keyword" ? text.ToLowerInvariant() : text);
                kinds.Add(kind);
                at = m.Index + m.Length;
            }
            int i = 0;
            if (condition.Substring(at).Trim() != "" || !new Parser(tokens, kinds).Expression(ref i) || i != tokens.Count)
                throw new ArgumentException("查询条件无效: " + condition);
            return "(" + condition + ")";
        }

        /// <summary>
        /// A WebForms grid source's condition as its page's script sends it, " and " before its terms: the terms Checked,
        /// the whole kept one term after " and "; a blank one as it is.
        /// </summary>
        public static string CheckedAnd(string condition)
        {
            if (string.IsNullOrWhiteSpace(condition)) return condition;
            return " and " + Checked(Regex.Replace(condition, @"^\s*and\s", "", RegexOptions.IgnoreCase));
        }

        private class Parser
        {
            private readonly List<string> tokens, kinds;

            public Parser(List<string> tokens, List<string> kinds)
            {
                this.tokens = tokens;
                this.kinds = kinds;
            }

            private bool Is(int i, string token) { return i < tokens.Count && kinds[i] != "text" && tokens[i] == token; }

            private bool Operand(ref int i)
            {
                if (i >= tokens.Count || kinds[i] == "keyword" || kinds[i] == "op") return false;
                i++;
                return true;
            }

            // term ((and | or) term)*
            public bool Expression(ref int i)
            {
                if (!Term(ref i)) return false;
                while (Is(i, "and") || Is(i, "or"))
                {
                    i++;
                    if (!Term(ref i)) return false;
                }
                return true;
            }

            // [not] ( expression ) | [not] predicate
            private bool Term(ref int i)
            {
                if (Is(i, "not")) i++;
                if (Is(i, "("))
                {
                    i++;
                    if (!Expression(ref i) || !Is(i, ")")) return false;
                    i++;
                    return true;
                }
                return Predicate(ref i);
            }

            private bool Predicate(ref int i)
            {
                if (!Operand(ref i)) return false;
                if (i < tokens.Count && kinds[i] == "op" && tokens[i] != "(" && tokens[i] != ")" && tokens[i] != ",")
                {
                    i++;
                    return Operand(ref i);
                }
                if (Is(i, "is"))
                {
                    i++;
                    if (Is(i, "not")) i++;
                    if (!Is(i, "null")) return false;
                    i++;
                    return true;
                }
                if (Is(i, "not")) i++;
                if (Is(i, "like"))
                {
                    i++;
                    return Operand(ref i);
                }
                if (Is(i, "between"))
                {
                    i++;
                    if (!Operand(ref i) || !Is(i, "and")) return false;
                    i++;
                    return Operand(ref i);
                }
                if (!Is(i, "in")) return false;
                i++;
                if (!Is(i, "(")) return false;
                do
                {
                    i++;
                    if (!Operand(ref i)) return false;
                } while (Is(i, ","));
                if (!Is(i, ")")) return false;
                i++;
                return true;
            }
        }
    }
}
