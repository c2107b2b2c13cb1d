// Stands in for SQL Server's T-SQL dialect: turns the T-SQL the project sends (EF6's SQL Server generation and the
// accounting program's hand-written SQL) into PostgreSQL for the stand-in's commands.
//
// Naming rule (the schema files of every part follow it): every schema object is created with an unquoted name
// (CREATE TABLE CW项目 (项目ID int ...), CREATE TABLE cw_Application (Id serial ...)), so PostgreSQL folds its ASCII
// letters to lower case (cw项目, 项目id, cw_application, id). Bare names in T-SQL fold the same way by themselves;
// [bracketed] and "quoted" names are folded here the same way and quoted, so [cw_Application], cw_Application and
// CW_APPLICATION all meet the table. Objects live in schema public; "dbo." is dropped. Result columns come back in
// lower case (项目ID -> 项目id): DataTable column lookups ignore case and EF reads by position. A function used in FROM
// (dbo.FCW...) returns unquoted (folded) columns, since the SQL names them; a procedure (a PL/pgSQL function called by
// EXEC) may quote its result columns in the case the program reads.
//
// Rewrites: [x] -> "x"; N'..' -> '..'; dbo. dropped; SELECT TOP (n) -> LIMIT n at the end of that SELECT's own
// parenthesis level; OUTER APPLY -> LEFT JOIN LATERAL (..) ON TRUE, CROSS APPLY -> CROSS JOIN LATERAL;
// CAST(.. AS bit/datetime/uniqueidentifier/nvarchar(max)..) -> PostgreSQL types; INSERT t -> INSERT INTO t;
// INSERT .. VALUES (..) SELECT [Id] FROM .. WHERE @@ROWCOUNT > 0 AND [Id] = scope_identity()
//   -> INSERT .. VALUES (..) RETURNING "id" AS "Id"; DELETE t -> DELETE FROM t; EXEC proc a, b -> SELECT * FROM proc(a, b); ISNULL -> COALESCE; GETDATE() and
// SYSDATETIME() -> LOCALTIMESTAMP. A bit column is boolean; comparing it with 0/1 uses the operators of
// stubs/SqlServer/sql/000_sqlserver.sql.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    public static class TSql
    {
        enum K { Space, Word, Name, Str, Num, Sym }

        sealed class T
        {
            public K Kind;
            public string Text, Raw;
            public T(K kind, string text, string raw = null) { Kind = kind; Text = text; Raw = raw; }
            public bool Is(string word)
            {
                return Kind == K.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            }
        }

        static readonly Dictionary<string, string> CastTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "bit", "boolean" }, { "datetime", "timestamp" }, { "datetime2", "timestamp" }, { "smalldatetime", "timestamp" },
            { "uniqueidentifier", "uuid" }, { "tinyint", "smallint" }, { "float", "double precision" }, { "money", "numeric" },
            { "ntext", "text" }, { "nvarchar", "varchar" }, { "varchar", "varchar" }, { "nchar", "char" }, { "varbinary", "bytea" }, { "image", "bytea" },
        };

        /// <summary>The PostgreSQL form of a T-SQL text.</summary>
        public static string ToPostgreSql(string sql)
        {
            var t = Tokenize(sql);
            for (int i = 0; i < t.Count; i++)
            {
                if ((t[i].Is("dbo") || t[i].Text == "\"dbo\"") && At(t, i + 1, ".")) { t.RemoveRange(i, 2); i--; }
            }
            for (int i = 0; i < t.Count; i++)
            {
                var w = t[i];
                if (w.Kind != K.Word) continue;
                int j = Next(t, i);
                if ((w.Is("EXEC") || w.Is("EXECUTE")) && j < t.Count) Exec(t, i, j);
                else if (w.Is("INSERT") && !(j < t.Count && t[j].Is("INTO"))) t.Insert(i + 1, new T(K.Word, " INTO"));
                else if (w.Is("DELETE") && !(j < t.Count && t[j].Is("FROM"))) t.Insert(i + 1, new T(K.Word, " FROM"));
                else if (w.Is("scope_identity")) i = Returning(t, i);
                else if (w.Is("OUTER") && j < t.Count && t[j].Is("APPLY")) Apply(t, i, j, "LEFT JOIN LATERAL", " ON TRUE");
                else if (w.Is("CROSS") && j < t.Count && t[j].Is("APPLY")) Apply(t, i, j, "CROSS JOIN LATERAL", null);
                else if (w.Is("AS") && j < t.Count && t[j].Kind == K.Word && CastTypes.ContainsKey(t[j].Text)) CastType(t, j);
                else if (w.Is("ISNULL") && At(t, j, "(")) w.Text = "COALESCE";
                else if ((w.Is("GETDATE") || w.Is("SYSDATETIME")) && At(t, j, "(") && At(t, Next(t, j), ")"))
                {
                    w.Text = "LOCALTIMESTAMP";
                    t.RemoveRange(i + 1, Next(t, j) - i);
                }
                else if (w.Is("TOP") && i > 0 && (t[Prev(t, i)].Is("SELECT") || t[Prev(t, i)].Is("DISTINCT"))) i = Top(t, i) - 1;
            }
            var sb = new StringBuilder();
            foreach (var x in t) sb.Append(x.Text);
            return sb.ToString();
        }

        // EXEC [dbo.]name a, b -> SELECT * FROM name(a, b)
        static void Exec(List<T> t, int i, int j)
        {
            int end = j + 1;
            while (end < t.Count && (t[end].Kind == K.Word || t[end].Kind == K.Name || At(t, end, "."))) end++;
            int last = t.Count - 1;
            while (last >= end && (t[last].Kind == K.Space || At(t, last, ";"))) last--;
            t.Insert(last + 1, new T(K.Sym, ")"));
            t.Insert(end, new T(K.Sym, "("));
            t[i] = new T(K.Word, "SELECT * FROM");
        }

        // SELECT TOP (n) .. -> SELECT .. LIMIT n, at the end of the SELECT's own parenthesis level.
        static int Top(List<T> t, int i)
        {
            int j = Next(t, i), k = j;
            List<T> arg;
            if (At(t, j, "(")) { k = Close(t, j); arg = t.GetRange(j + 1, k - j - 1); }
            else arg = t.GetRange(j, 1);
            t.RemoveRange(i, k - i + 1);
            int depth = 0, end = i;
            for (; end < t.Count; end++)
            {
                if (At(t, end, "(")) depth++;
                else if (At(t, end, ")") && depth-- == 0) break;
                else if (At(t, end, ";") && depth == 0) break;
            }
            arg.Insert(0, new T(K.Word, " LIMIT "));
            arg.Add(new T(K.Space, " "));
            t.InsertRange(end, arg);
            return i;
        }

        // OUTER APPLY (..) AS a -> LEFT JOIN LATERAL (..) AS a ON TRUE
        static void Apply(List<T> t, int i, int j, string join, string on)
        {
            t[i] = new T(K.Word, join);
            t.RemoveRange(i + 1, j - i);
            if (on == null) return;
            int a = Next(t, Close(t, Next(t, i)));
            if (a < t.Count && t[a].Is("AS")) a = Next(t, a);
            t.Insert(a + 1, new T(K.Word, on));
        }

        // CAST(x AS bit) -> CAST(x AS boolean); nvarchar(max) -> text; varbinary(max) -> bytea
        static void CastType(List<T> t, int j)
        {
            string type = CastTypes[t[j].Text];
            int p = Next(t, j);
            if (At(t, p, "(") && (type == "bytea" || t[Next(t, p)].Is("max")))
            {
                t.RemoveRange(j + 1, Close(t, p) - j);
                if (type != "bytea") type = "text";
            }
            t[j] = new T(K.Word, type);
        }

        // INSERT .. VALUES (..) SELECT [Id] FROM [T] WHERE @@ROWCOUNT > 0 AND [Id] = scope_identity()
        //   -> INSERT .. VALUES (..) RETURNING "id" AS "Id" (EF reads these columns by their name)
        static int Returning(List<T> t, int i)
        {
            int select = i, from;
            while (select > 0 && !t[select].Is("SELECT")) select--;
            for (from = select; from < i && !t[from].Is("FROM"); from++) { }
            int end = Close(t, Next(t, i));
            var list = t.GetRange(select + 1, from - select - 1);
            for (int k = list.Count - 1; k >= 0; k--)
            {
                if (list[k].Kind == K.Name && !At(list, k + 1, "."))
                    list.Insert(k + 1, new T(K.Word, " AS \"" + list[k].Raw.Replace("\"", "\"\"") + "\""));
            }
            t.RemoveRange(select, end - select + 1);
            list.Insert(0, new T(K.Word, "RETURNING"));
            t.InsertRange(select, list);
            return select + list.Count - 1;
        }

        static List<T> Tokenize(string s)
        {
            var t = new List<T>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(s[i])) i++;
                    t.Add(new T(K.Space, s.Substring(start, i - start)));
                }
                else if (c == '-' && i + 1 < n && s[i + 1] == '-')
                {
                    while (i < n && s[i] != '\n') i++;
                    t.Add(new T(K.Space, " "));
                }
                else if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 2;
                    t.Add(new T(K.Space, " "));
                }
                else if (c == '[' || c == '"')
                {
                    string name = Quoted(s, ref i, c == '[' ? ']' : '"');
                    var folded = new StringBuilder(name.Length + 2).Append('"');
                    foreach (char ch in name) folded.Append(ch >= 'A' && ch <= 'Z' ? ((char)(ch + 32)).ToString() : ch == '"' ? "\"\"" : ch.ToString());
                    t.Add(new T(K.Name, folded.Append('"').ToString(), name));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') start = ++i;
                    Quoted(s, ref i, '\'');
                    t.Add(new T(K.Str, s.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                    t.Add(new T(K.Num, s.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    t.Add(new T(K.Word, s.Substring(start, i - start)));
                }
                else
                {
                    i++;
                    if (i < n && "<>!=:|".IndexOf(c) >= 0 && "<>=:|".IndexOf(s[i]) >= 0) i++;
                    t.Add(new T(K.Sym, s.Substring(start, i - start)));
                }
            }
            return t;
        }

        // Reads a quoted run starting at s[i] up to its closing quote (a doubled closing quote is part of it);
        // leaves i after it and returns the inner text.
        static string Quoted(string s, ref int i, char close)
        {
            var sb = new StringBuilder();
            for (i++; i < s.Length; i++)
            {
                if (s[i] != close) { sb.Append(s[i]); continue; }
                if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i++; continue; }
                i++;
                break;
            }
            return sb.ToString();
        }

        static bool At(List<T> t, int i, string sym)
        {
            return i >= 0 && i < t.Count && t[i].Kind == K.Sym && t[i].Text == sym;
        }

        static int Next(List<T> t, int i)
        {
            for (i++; i < t.Count && t[i].Kind == K.Space; i++) { }
            return i;
        }

        static int Prev(List<T> t, int i)
        {
            for (i--; i > 0 && t[i].Kind == K.Space; i--) { }
            return i;
        }

        static int Close(List<T> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (At(t, i, "(")) depth++;
                else if (At(t, i, ")") && --depth == 0) return i;
            }
            return t.Count - 1;
        }
    }
}
