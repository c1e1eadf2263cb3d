// Stand-in for SQL Server for this project (LiveEditor), written for this project's queries.
// The SQLite database behind the stand-in: schema setup, statement execution, result typing.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

enum ColKind { Int4, Int8, Float, NVarChar, NVarCharMax, Date, DateTime }

sealed class OutColumn
{
    public string Name;
    public ColKind Kind;
}

/// <summary>Outcome of one statement: a result set, a row count, nothing, or an error.</summary>
sealed class Result
{
    public List<OutColumn> Columns;
    public List<object[]> Rows;
    public long Count = -1;
    public int CurCmd;
    public TSqlError Error;
}

/// <summary>Table → column → T-SQL type (INT, NVARCHAR, DATE, DATETIME, FLOAT), read back from SQLite.</summary>
sealed class Schema
{
    readonly Dictionary<string, Dictionary<string, string>> tables = new(StringComparer.OrdinalIgnoreCase);

    public void Load(SqliteConnection conn)
    {
        tables.Clear();
        var names = new List<string>();
        using (var cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'", conn))
        using (var r = cmd.ExecuteReader()) while (r.Read()) names.Add(r.GetString(0));
        foreach (var name in names)
        {
            var cols = tables[name] = new(StringComparer.OrdinalIgnoreCase);
            using var cmd = new SqliteCommand($"PRAGMA table_info(\"{name}\")", conn);
            using var r = cmd.ExecuteReader();
            while (r.Read()) cols[r.GetString(1)] = Normalize(r.GetString(2));
        }
    }

    public static string Normalize(string declared)
    {
        string t = Regex.Match(declared ?? "", @"^\s*(\w*)").Groups[1].Value.ToUpperInvariant();
        return t switch
        {
            "INT" or "INTEGER" or "BIGINT" or "SMALLINT" or "TINYINT" or "BIT" => "INT",
            "NVARCHAR" or "VARCHAR" or "NCHAR" or "CHAR" or "TEXT" => "NVARCHAR",
            "DATE" => "DATE",
            "DATETIME" or "DATETIME2" or "SMALLDATETIME" => "DATETIME",
            "FLOAT" or "REAL" => "FLOAT",
            "NUMERIC" or "DECIMAL" => "NUMERIC",
            _ => null,
        };
    }

    public bool HasTable(string name) => tables.ContainsKey(name);

    public string ColumnType(List<string> inTables, string column)
    {
        foreach (var t in inTables)
            if (tables.TryGetValue(t, out var cols) && cols.TryGetValue(column, out var type)) return type;
        return null;
    }
}

sealed class Database
{
    readonly SqliteConnection conn;
    readonly Schema schema = new();
    readonly object gate = new();
    public static readonly bool Log = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_LOG") == "1";

    public Database(string schemaFile, string dbFile)
    {
        bool exists = dbFile != null && File.Exists(dbFile) && new FileInfo(dbFile).Length > 0;
        conn = new SqliteConnection("Data Source=" + (dbFile ?? ":memory:"));
        conn.Open();
        RegisterFunctions();
        schema.Load(conn);
        if (exists) return;
        string text = File.ReadAllText(schemaFile);
        foreach (var batch in Regex.Split(text, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            var err = Execute(batch, new Dictionary<string, object>(), 0).FirstOrDefault(r => r.Error != null);
            if (err != null) throw new InvalidOperationException("schema: " + err.Error.Message);
        }
    }

    void RegisterFunctions()
    {
        // SQL Server's default collation is case-insensitive and ignores trailing spaces in comparisons.
        conn.CreateCollation("TSQL", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
        conn.CreateFunction("tsql_time", (object v) => v == null ? null : TSql.Format(TSql.ToDateTime(v), "TIME"));
        conn.CreateFunction("tsql_date", (object v) => v == null ? null : TSql.Format(TSql.ToDateTime(v), "DATE"));
        conn.CreateFunction("tsql_datetime", (object v) => v == null ? null : TSql.Format(TSql.ToDateTime(v), "DATETIME"));
        conn.CreateFunction("tsql_datepart", (string part, object v) => v == null ? (long?)null : TSql.DatePart(part, TSql.ToDateTime(v)));
        conn.CreateFunction("tsql_format", (object v, long style, string type) => v == null ? null : TSql.Style(TSql.ToDateTime(v), style, type));
        conn.CreateFunction("tsql_right", (string s, long n) => s == null ? null : n <= 0 ? "" : s.Length <= n ? s : s.Substring(s.Length - (int)n));
        conn.CreateFunction("tsql_now", () => TSql.Format(DateTime.Now, "DATETIME"));
    }

    /// <summary>Runs a batch statement by statement; stops after the first error (which is the last result).</summary>
    public List<Result> Execute(string sql, IDictionary<string, object> parameters, int spid)
    {
        var results = new List<Result>();
        lock (gate)
        {
            foreach (var statement in Lexer.Statements(Lexer.Lex(sql)))
            {
                Result r;
                try { r = Run(statement, parameters, spid); }
                catch (TSqlError e) { r = new Result { Error = e }; }
                catch (SqliteException e) { r = new Result { Error = new TSqlError(ErrorNumber(e.Message), Regex.Replace(e.Message, @"^SQLite Error \d+: '(.*)'\.$", "$1", RegexOptions.Singleline)) }; }
                catch (InvalidOperationException e) { r = new Result { Error = new TSqlError(137, e.Message) }; }
                if (Log) Console.Error.WriteLine($"[{spid}] {Lexer.Text(statement)}\n      -> {(r.Error != null ? "ERROR " + r.Error.Message : r.Rows != null ? r.Rows.Count + " row(s)" : r.Count + " affected")}");
                results.Add(r);
                // SQL Server goes on to the next statement after many statement-level errors, such
                // as a constraint violation, but here the rest of the batch is skipped.
                if (r.Error != null) break;
            }
        }
        return results;
    }

    /// <summary>
    /// SQLite errors are sorted into SQL Server error numbers by their text, but the message stays
    /// SQLite's. Any other SQLite failure is reported as 50000.
    /// </summary>
    static int ErrorNumber(string message) =>
        message.Contains("syntax error") ? 102 : message.Contains("no such table") ? 208 : message.Contains("no such column") ? 207
        : message.Contains("UNIQUE constraint") ? 2627 : message.Contains("NOT NULL constraint") ? 515 : 50000;

    Result Run(List<Tok> statement, IDictionary<string, object> parameters, int spid)
    {
        var words = statement.Where(t => t.Kind == K.Word).Take(2).Select(t => t.Text.ToUpperInvariant()).ToArray();
        string verb = words.FirstOrDefault() ?? "", second = words.Length > 1 ? words[1] : "";
        // Session settings, database switches and transaction statements change nothing here.
        if (verb is "SET" or "USE" or "BEGIN" or "COMMIT" or "ROLLBACK" or "SAVE" || (verb == "CREATE" && second == "DATABASE"))
            return new Result();

        string sql;
        Dictionary<string, string> hints = new();
        if (verb == "CREATE" && second == "TABLE") sql = Rewriter.TranslateCreateTable(Lexer.Text(statement));
        else
        {
            var rw = new Rewriter(schema, parameters, statement, spid);
            sql = rw.Rewrite(statement);
            hints = rw.Hints;
        }

        using var cmd = new SqliteCommand(sql, conn);
        foreach (var (name, value) in parameters)
        {
            object v = hints.TryGetValue(name, out var type) ? TSql.Coerce(value, type) : value;
            // Values reach SQLite as its own types: a DateTime as text, a bool as 1 or 0, and a
            // decimal as a long when whole, else as a double. A decimal therefore loses the
            // exactness SQL Server keeps.
            v = v switch { DateTime d => TSql.Format(d, "DATETIME"), bool b => b ? 1L : 0L, decimal m => (object)(m == decimal.Truncate(m) && Math.Abs(m) < long.MaxValue ? (long)m : (double)m), _ => v };
            cmd.Parameters.AddWithValue(name, v ?? DBNull.Value);
        }
        var result = new Result { CurCmd = verb switch { "SELECT" => 0xC1, "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 } };
        using (var reader = cmd.ExecuteReader())
        {
            if (reader.FieldCount > 0) ReadRows(reader, result);
            else if (verb is "INSERT" or "UPDATE" or "DELETE") result.Count = reader.RecordsAffected;
        }
        if (verb is "CREATE" or "DROP" or "ALTER") schema.Load(conn);
        return result;
    }

    static void ReadRows(SqliteDataReader reader, Result result)
    {
        int n = reader.FieldCount;
        var declared = new string[n];
        for (int i = 0; i < n; i++)
        {
            // The declared type of a table column; SQLite's value-type names (TEXT, REAL, BLOB) mean "an expression".
            string d = reader.GetDataTypeName(i).ToUpperInvariant();
            declared[i] = d is "TEXT" or "REAL" or "BLOB" ? null : Schema.Normalize(d);
        }
        result.Rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            result.Rows.Add(row);
        }
        result.Count = result.Rows.Count;
        result.Columns = new List<OutColumn>();
        for (int i = 0; i < n; i++)
        {
            var values = result.Rows.Select(r => r[i]).Where(v => v != null).ToList();
            string type = declared[i]
                ?? (values.Count > 0 && values.All(v => v is long) ? "INT"
                :   values.Count > 0 && values.All(v => v is long or double) ? "FLOAT" : "NVARCHAR");
            // Column types come from the declared table column or, for an expression, from the
            // values read. An expression column with no non-null values is therefore NVARCHAR, and
            // the wire type follows the data: INT values that all fit in 32 bits go as 4-byte
            // integers, otherwise as 8-byte, and strings over 4000 characters make the column
            // nvarchar(max).
            var kind = type switch
            {
                "INT" => values.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? ColKind.Int4 : ColKind.Int8,
                "NUMERIC" => values.All(v => v is long) ? ColKind.Int8 : ColKind.Float,
                "FLOAT" => ColKind.Float,
                "DATE" => ColKind.Date,
                "DATETIME" => ColKind.DateTime,
                _ => values.Any(v => v is string s && s.Length > 4000) ? ColKind.NVarCharMax : ColKind.NVarChar,
            };
            result.Columns.Add(new OutColumn { Name = reader.GetName(i), Kind = kind });
            foreach (var row in result.Rows) row[i] = ToWire(row[i], kind);
        }
    }

    /// <summary>Converts a SQLite value to the .NET value sent for the column's TDS type (null when it cannot be read as such).</summary>
    static object ToWire(object v, ColKind kind)
    {
        if (v == null) return null;
        var inv = CultureInfo.InvariantCulture;
        switch (kind)
        {
            case ColKind.Int4:
            case ColKind.Int8:
                return v is long l ? l : long.TryParse(Convert.ToString(v, inv), NumberStyles.Integer, inv, out l) ? l : null;
            case ColKind.Float:
                return v is long or double ? Convert.ToDouble(v, inv) : double.TryParse(Convert.ToString(v, inv), NumberStyles.Float, inv, out var d) ? d : null;
            case ColKind.Date:
            case ColKind.DateTime:
                return TSql.TryParseDateTime(Convert.ToString(v, inv), out var dt) ? dt : null;
            // Binary values are sent as hexadecimal text, not as varbinary as SQL Server sends
            // them.
            default:
                return v is byte[] b ? Convert.ToHexString(b) : Convert.ToString(v, inv);
        }
    }
}
