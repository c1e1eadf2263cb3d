// Stand-in for SQL Server for this project (LiveEditor), written for this project's queries.
// Rewrites the T-SQL forms this project sends that SQLite lacks, and types parameters from the
// columns/expressions they are compared with or stored into (as SQL Server converts them).
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

enum K { Space, Word, Str, Param, Num, Sym }

sealed class Tok
{
    public K Kind;
    public string Text;
    public string Type;   // result type of a rewritten expression (INT, NUMERIC, NVARCHAR, DATE, DATETIME, TIME)
    public Tok(K kind, string text, string type = null) { Kind = kind; Text = text; Type = type; }
    public override string ToString() => Text;
}

static class Lexer
{
    static readonly string[] TwoCharOps = { "<=", ">=", "<>", "!=", "!<", "!>", "||" };

    public static List<Tok> Lex(string s)
    {
        var list = new List<Tok>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i], n = i + 1 < s.Length ? s[i + 1] : '\0';
            int start = i;
            if (char.IsWhiteSpace(c)) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; list.Add(new Tok(K.Space, " ")); }
            else if (c == '-' && n == '-') { while (i < s.Length && s[i] != '\n') i++; list.Add(new Tok(K.Space, " ")); }
            else if (c == '/' && n == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; list.Add(new Tok(K.Space, " ")); }
            else if (c == '\'' || ((c == 'N' || c == 'n') && n == '\''))
            {
                if (c != '\'') { i++; start = i; }          // N'...' is just a string here
                i++;
                while (i < s.Length && !(s[i] == '\'' && (i + 1 >= s.Length || s[i + 1] != '\''))) i += s[i] == '\'' ? 2 : 1;
                i = Math.Min(i + 1, s.Length);
                list.Add(new Tok(K.Str, s.Substring(start, i - start)));
            }
            else if (c == '[' || c == '"')
            {
                int e = s.IndexOf(c == '[' ? ']' : '"', i + 1);
                i = e < 0 ? s.Length : e + 1;
                list.Add(new Tok(K.Word, s.Substring(start, i - start)));
            }
            else if (c == '@')
            {
                i += n == '@' ? 2 : 1;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                string name = s.Substring(start, i - start);
                list.Add(n == '@' ? new Tok(K.Word, name.ToUpperInvariant()) : new Tok(K.Param, name.ToLowerInvariant()));
            }
            else if (char.IsLetter(c) || c == '_' || c == '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                list.Add(new Tok(K.Word, s.Substring(start, i - start)));
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(n)))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                list.Add(new Tok(K.Num, s.Substring(start, i - start)));
            }
            else
            {
                string two = s.Substring(i, Math.Min(2, s.Length - i));
                i += Array.IndexOf(TwoCharOps, two) >= 0 ? 2 : 1;
                list.Add(new Tok(K.Sym, s.Substring(start, i - start)));
            }
        }
        return list;
    }

    /// <summary>Splits a batch into statements at top-level semicolons.</summary>
    public static List<List<Tok>> Statements(List<Tok> toks)
    {
        var result = new List<List<Tok>> { new() };
        foreach (var t in toks)
            if (t.Kind == K.Sym && t.Text == ";") result.Add(new());
            else result[^1].Add(t);
        // Only semicolons end a statement, so two statements written without one between them,
        // which SQL Server accepts, reach SQLite as a single statement.
        return result.Where(s => s.Any(t => t.Kind != K.Space)).ToList();
    }

    public static string Text(IEnumerable<Tok> toks) => string.Concat(toks.Select(t => t.Text)).Trim();
    public static string Unbracket(string w) => w.Length > 1 && (w[0] == '[' || w[0] == '"') ? w[1..^1] : w;
}

sealed class Rewriter
{
    static readonly HashSet<string> Comparisons = new() { "=", "<>", "!=", "<", ">", "<=", ">=", "!<", "!>" };
    static readonly HashSet<string> Functions = new(StringComparer.OrdinalIgnoreCase)
        { "CONVERT", "CAST", "DATEPART", "YEAR", "MONTH", "DAY", "RIGHT", "LEFT", "ISNULL", "GETDATE", "SCOPE_IDENTITY", "LEN" };

    readonly Schema schema;
    readonly IDictionary<string, object> parameters;
    readonly List<string> tables;
    readonly int spid;
    /// <summary>Parameter name → type it is converted to (from what it is compared with or stored into).</summary>
    public readonly Dictionary<string, string> Hints = new();

    public Rewriter(Schema schema, IDictionary<string, object> parameters, List<Tok> statement, int spid)
    {
        this.schema = schema; this.parameters = parameters; this.spid = spid;
        tables = statement.Where(t => t.Kind == K.Word && schema.HasTable(Lexer.Unbracket(t.Text)))
                          .Select(t => Lexer.Unbracket(t.Text)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    }

    public string Rewrite(List<Tok> toks)
    {
        HintInsertValues(toks);
        Concatenation(toks);
        var limit = Top(toks);
        var result = Process(toks);
        return Lexer.Text(result) + (limit != null ? " LIMIT " + limit : "");
    }

    string TypeOf(Tok t) => t == null ? null : t.Type ?? (t.Kind == K.Word ? schema.ColumnType(tables, Lexer.Unbracket(t.Text)) : null);

    static int NextIndex(List<Tok> t, int i) { while (i < t.Count && t[i].Kind == K.Space) i++; return i; }
    static Tok Next(List<Tok> t, int i) { i = NextIndex(t, i + 1); return i < t.Count ? t[i] : null; }
    static Tok Prev(List<Tok> t, int i) { i--; while (i >= 0 && t[i].Kind == K.Space) i--; return i >= 0 ? t[i] : null; }

    static int Match(List<Tok> t, int open)
    {
        int depth = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].Text == "(" && t[i].Kind == K.Sym) depth++;
            else if (t[i].Text == ")" && t[i].Kind == K.Sym && --depth == 0) return i;
        }
        throw new TSqlError(102, "Incorrect syntax: missing ')'.");
    }

    static List<List<Tok>> SplitTopLevel(List<Tok> t, int from, int to, Func<Tok, bool> isSeparator)
    {
        var parts = new List<List<Tok>> { new() };
        int depth = 0;
        for (int i = from; i < to; i++)
        {
            if (t[i].Kind == K.Sym && t[i].Text == "(") depth++;
            if (t[i].Kind == K.Sym && t[i].Text == ")") depth--;
            if (depth == 0 && isSeparator(t[i])) parts.Add(new()); else parts[^1].Add(t[i]);
        }
        return parts;
    }

    /// <summary>INSERT INTO t (c1, c2) VALUES (@a, @b): @a takes c1's type, @b c2's.</summary>
    void HintInsertValues(List<Tok> t)
    {
        int first = NextIndex(t, 0);
        if (first >= t.Count || !t[first].Text.Equals("INSERT", StringComparison.OrdinalIgnoreCase)) return;
        int open = t.FindIndex(x => x.Kind == K.Sym && x.Text == "(");
        int values = t.FindIndex(x => x.Kind == K.Word && x.Text.Equals("VALUES", StringComparison.OrdinalIgnoreCase));
        var table = t.Take(Math.Max(open, 0)).LastOrDefault(x => x.Kind == K.Word && schema.HasTable(Lexer.Unbracket(x.Text)));
        if (open < 0 || values < open || table == null) return;
        var cols = SplitTopLevel(t, open + 1, Match(t, open), x => x.Text == ",").Select(Lexer.Text).ToList();
        int vopen = NextIndex(t, values + 1);
        if (vopen >= t.Count || t[vopen].Text != "(") return;
        var vals = SplitTopLevel(t, vopen + 1, Match(t, vopen), x => x.Text == ",");
        for (int i = 0; i < Math.Min(cols.Count, vals.Count); i++)
        {
            var v = vals[i].Where(x => x.Kind != K.Space).ToList();
            string type = schema.ColumnType(new List<string> { Lexer.Unbracket(table.Text) }, Lexer.Unbracket(cols[i]));
            if (v.Count == 1 && type != null) Pair(v[0], new Tok(K.Word, cols[i], type));
        }
    }

    /// <summary>T-SQL '+' concatenates when an operand is a string; SQLite needs '||'.</summary>
    void Concatenation(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].Kind != K.Sym || t[i].Text != "+") continue;
            Tok l = Prev(t, i), r = Next(t, i);
            bool literal = l?.Kind == K.Str || r?.Kind == K.Str;
            // The choice rests on the neighbouring tokens alone, so 1 + '2' becomes 1 || '2' and
            // gives '12', where SQL Server converts '2' to a number and gives 3.
            if (literal || (IsString(l) && !IsNumber(r)) || (IsString(r) && !IsNumber(l))) t[i] = new Tok(K.Sym, "||");
        }
    }

    bool IsString(Tok t) => t != null && (t.Kind == K.Str || (t.Kind == K.Param && parameters.TryGetValue(t.Text, out var v) && v is string)
                                          || (t.Kind == K.Word && TypeOf(t) == "NVARCHAR"));
    bool IsNumber(Tok t) => t != null && (t.Kind == K.Num || (t.Kind == K.Param && parameters.TryGetValue(t.Text, out var v) && v is long or int or double)
                                          || (t.Kind == K.Word && TSql.IsNumeric(TypeOf(t))));

    /// <summary>SELECT [DISTINCT] TOP n ... → SELECT [DISTINCT] ... LIMIT n.</summary>
    static string Top(List<Tok> t)
    {
        int i = NextIndex(t, 0);
        if (i >= t.Count || !t[i].Text.Equals("SELECT", StringComparison.OrdinalIgnoreCase)) return null;
        i = NextIndex(t, i + 1);
        if (i < t.Count && t[i].Text.Equals("DISTINCT", StringComparison.OrdinalIgnoreCase)) i = NextIndex(t, i + 1);
        if (i >= t.Count || !t[i].Text.Equals("TOP", StringComparison.OrdinalIgnoreCase)) return null;
        int j = NextIndex(t, i + 1);
        bool paren = j < t.Count && t[j].Text == "(";
        if (paren) j = NextIndex(t, j + 1);
        // Only a number literal is converted, as in TOP 10 or TOP (10). A TOP whose count is a
        // parameter or an expression is left in place for SQLite.
        if (j >= t.Count || t[j].Kind != K.Num) return null;
        string n = t[j].Text;
        if (paren) j = NextIndex(t, j + 1);
        t.RemoveRange(i, j - i + 1);
        return n;
    }

    /// <summary>Rewrites function calls (innermost first) and @@variables, then types parameters compared with typed operands.</summary>
    List<Tok> Process(List<Tok> t)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            var tk = t[i];
            if (tk.Kind == K.Word && tk.Text.StartsWith("@@")) { o.Add(GlobalVariable(tk.Text)); continue; }
            if (tk.Kind == K.Word && Functions.Contains(tk.Text))
            {
                int open = NextIndex(t, i + 1);
                if (open < t.Count && t[open].Text == "(")
                {
                    int close = Match(t, open);
                    bool isCast = tk.Text.Equals("CAST", StringComparison.OrdinalIgnoreCase);
                    var args = SplitTopLevel(t, open + 1, close, x => isCast ? x.Kind == K.Word && x.Text.Equals("AS", StringComparison.OrdinalIgnoreCase) : x.Text == ",")
                               .Select(Process).ToList();
                    var call = Call(tk.Text.ToUpperInvariant(), args);
                    if (call != null) { o.Add(call); i = close; continue; }
                }
            }
            o.Add(tk);
        }
        for (int i = 0; i < o.Count; i++)
            if (o[i].Kind == K.Sym && Comparisons.Contains(o[i].Text))
            {
                Tok l = Prev(o, i), r = Next(o, i);
                Pair(l, r); Pair(r, l);
            }
        return o;
    }

    /// <summary>A parameter or literal compared with (or stored into) a typed operand takes that operand's type.</summary>
    void Pair(Tok value, Tok typed)
    {
        string type = TypeOf(typed);
        if (value == null || type == null) return;
        if (value.Kind == K.Param) Hints.TryAdd(value.Text, type);
        else if (value.Kind == K.Str && TSql.IsTemporal(type))
            value.Text = "'" + TSql.Format(TSql.ParseDateTime(value.Text[1..^1].Replace("''", "'")), type) + "'";
    }

    Tok GlobalVariable(string name) => name switch
    {
        "@@IDENTITY" => new Tok(K.Word, "last_insert_rowid()", "INT"),
        "@@ROWCOUNT" => new Tok(K.Word, "changes()", "INT"),
        "@@SPID" => new Tok(K.Num, spid.ToString(), "INT"),
        "@@TRANCOUNT" or "@@ERROR" => new Tok(K.Num, "0", "INT"),
        "@@VERSION" => new Tok(K.Str, "'Microsoft SQL Server stand-in for LiveEditor (SQLite ' || sqlite_version() || ')'"),
        "@@SERVERNAME" => new Tok(K.Str, "'localhost'"),
        "@@LANGUAGE" => new Tok(K.Str, "'us_english'"),
        _ => new Tok(K.Word, "NULL"),
    };

    Tok Call(string f, List<List<Tok>> args)
    {
        string A(int i) => Lexer.Text(args[i]);
        string T(int i) { var x = args[i].Where(t => t.Kind != K.Space).ToList(); return x.Count == 1 ? TypeOf(x[0]) : null; }
        Tok W(string text, string type) => new(K.Word, text, type);
        switch (f)
        {
            case "CONVERT" when args.Count >= 2: return Convert(A(0), args[1], T(1), args.Count > 2 ? A(2) : "0");
            case "CAST" when args.Count == 2: return Convert(A(1), args[0], T(0), "0");
            case "DATEPART" when args.Count == 2: return W($"CAST(tsql_datepart('{A(0)}', {A(1)}) AS INTEGER)", "INT");
            case "YEAR" or "MONTH" or "DAY" when args.Count == 1: return W($"CAST(tsql_datepart('{f}', {A(0)}) AS INTEGER)", "INT");
            case "RIGHT" when args.Count == 2: return W($"tsql_right({A(0)}, {A(1)})", "NVARCHAR");
            case "LEFT" when args.Count == 2: return W($"substr({A(0)}, 1, {A(1)})", "NVARCHAR");
            case "ISNULL" when args.Count == 2: return W($"ifnull({A(0)}, {A(1)})", T(0));
            case "LEN" when args.Count == 1: return W($"length(rtrim({A(0)}))", "INT");
            case "GETDATE": return W("tsql_now()", "DATETIME");
            case "SCOPE_IDENTITY": return W("last_insert_rowid()", "INT");
            default: return null;
        }
    }

    /// <summary>CONVERT(type, expr[, style]) and CAST(expr AS type).</summary>
    static Tok Convert(string type, List<Tok> exprToks, string sourceType, string style)
    {
        var m = Regex.Match(type.ToUpperInvariant(), @"^(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*\d+\s*)?\))?$");
        if (!m.Success) return null;
        string e = Lexer.Text(exprToks), len = m.Groups[2].Value;
        switch (m.Groups[1].Value)
        {
            case "TIME": return new Tok(K.Word, $"tsql_time({e})", "TIME");
            case "DATE": return new Tok(K.Word, $"tsql_date({e})", "DATE");
            case "DATETIME" or "SMALLDATETIME" or "DATETIME2": return new Tok(K.Word, $"tsql_datetime({e})", "DATETIME");
            // BIT is only cast to an integer, so CONVERT(BIT, 5) gives 5 here but 1 in SQL Server.
            case "INT" or "BIGINT" or "SMALLINT" or "TINYINT" or "BIT": return new Tok(K.Word, $"CAST({e} AS INTEGER)", "INT");
            // Values are not rounded to a declared scale: CAST(1.567 AS DECIMAL(10,2)) stays 1.567
            // here, where SQL Server gives 1.57.
            case "NUMERIC" or "DECIMAL" or "MONEY": return new Tok(K.Word, $"CAST({e} AS NUMERIC)", "NUMERIC");
            case "FLOAT" or "REAL": return new Tok(K.Word, $"CAST({e} AS REAL)", "FLOAT");
            case "VARCHAR" or "NVARCHAR" or "CHAR" or "NCHAR":
                // Style applies only when converting from a date/time type; a string is just cut to the length.
                string inner = TSql.IsTemporal(sourceType) ? $"tsql_format({e}, {style}, '{sourceType}')" : $"CAST({e} AS TEXT)";
                return new Tok(K.Word, len == "MAX" ? inner : $"substr({inner}, 1, {(len.Length > 0 ? len : "30")})", "NVARCHAR");
            default: return null;
        }
    }

    /// <summary>CREATE TABLE in T-SQL → SQLite DDL (IDENTITY, nvarchar(max), case-insensitive string collation).</summary>
    public static string TranslateCreateTable(string sql)
    {
        const RegexOptions I = RegexOptions.IgnoreCase;
        sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", "", I);
        sql = Regex.Replace(sql, @"\b(NON)?CLUSTERED\b|\bON\s+\[?PRIMARY\]?(?=\s*\)?\s*$)", "", I);
        // The IDENTITY seed and increment are dropped, so on a new table IDENTITY(100,5) still
        // numbers rows 1, 2, 3 through SQLite's AUTOINCREMENT.
        sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?([^,]*?)\s+PRIMARY\s+KEY\b", "INTEGER PRIMARY KEY AUTOINCREMENT$2", I);
        sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
        // Declared lengths are kept, but SQLite does not enforce them. A value longer than
        // nvarchar(20) is stored rather than raising SQL Server's truncation error, and CHAR is
        // not space-padded.
        sql = Regex.Replace(sql, @"\bN?(VAR)?CHAR\b\s*(\(\s*(\d+|MAX)\s*\))?", m =>
            "NVARCHAR" + (m.Groups[3].Success && char.IsDigit(m.Groups[3].Value[0]) ? $"({m.Groups[3].Value})" : "") + " COLLATE TSQL", I);
        return sql;
    }
}
