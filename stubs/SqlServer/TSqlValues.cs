// Stand-in for SQL Server for this project (LiveEditor), written for this project's queries.
// T-SQL value rules: how SQL Server reads date/time strings and converts strings to numbers.
using System.Globalization;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

/// <summary>An error reported to the client as a TDS ERROR token.</summary>
sealed class TSqlError : Exception
{
    public readonly int Number;
    public TSqlError(int number, string message) : base(message) { Number = number; }
}

static class TSql
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // [date] [time]: date is yyyy-mm-dd, yyyymmdd or a/b/yyyy (mdy, dmy when a > 12);
    // time is h:mm[:ss[.fraction | :milliseconds]] [AM|PM].
    static readonly Regex DateTimeRx = new(
        @"^(?:(?:(?<y>\d{4})[-/.](?<m>\d{1,2})[-/.](?<d>\d{1,2})|(?<y>\d{4})(?<m>\d{2})(?<d>\d{2})|(?<a>\d{1,2})[-/.](?<b>\d{1,2})[-/.](?<y>\d{4}|\d{2}))(?:[T ]+|$))?" +
        @"(?:(?<h>\d{1,2}):(?<mi>\d{1,2})(?::(?<s>\d{1,2})(?:(?<fs>[.:])(?<f>\d{1,7}))?)?(?:\s*(?<ap>[AaPp][Mm]))?)?$",
        RegexOptions.CultureInvariant);

    public static bool TryParseDateTime(string text, out DateTime value)
    {
        value = default;
        var m = DateTimeRx.Match(text.Trim());
        if (!m.Success) return false;
        try
        {
            int year = 1900, month = 1, day = 1;
            if (m.Groups["y"].Success)
            {
                year = int.Parse(m.Groups["y"].Value, Inv);
                if (m.Groups["y"].Value.Length == 2) year += year < 50 ? 2000 : 1900;
                // A first part over 12 is read as the day here, while SQL Server under the
                // us_english mdy format rejects such a string as out of range and does not swap
                // the parts.
                if (m.Groups["a"].Success)
                {
                    int a = int.Parse(m.Groups["a"].Value, Inv), b = int.Parse(m.Groups["b"].Value, Inv);
                    (month, day) = a > 12 ? (b, a) : (a, b);   // us_english reads mdy; a first part > 12 can only be a day
                }
                else { month = int.Parse(m.Groups["m"].Value, Inv); day = int.Parse(m.Groups["d"].Value, Inv); }
            }
            value = new DateTime(year, month, day);
            if (m.Groups["h"].Success)
            {
                int h = int.Parse(m.Groups["h"].Value, Inv), mi = int.Parse(m.Groups["mi"].Value, Inv);
                int s = m.Groups["s"].Success ? int.Parse(m.Groups["s"].Value, Inv) : 0;
                long ticks = 0;
                if (m.Groups["f"].Success)
                {
                    string f = m.Groups["f"].Value;
                    if (m.Groups["fs"].Value == ":")   // hh:mm:ss:mmm -> the last part is milliseconds
                        ticks = f.Length <= 3 ? int.Parse(f, Inv) * TimeSpan.TicksPerMillisecond : throw new FormatException();
                    else
                        ticks = long.Parse(f.PadRight(7, '0'), Inv);
                }
                if (m.Groups["ap"].Success)
                {
                    if (h < 1 || h > 12) return false;
                    bool pm = char.ToUpperInvariant(m.Groups["ap"].Value[0]) == 'P';
                    h = h % 12 + (pm ? 12 : 0);
                }
                if (h > 23 || mi > 59 || s > 59) return false;
                value = value.Add(new TimeSpan(h, mi, s)).AddTicks(ticks);
            }
            return true;
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException) { return false; }
    }

    public static DateTime ParseDateTime(string text) => TryParseDateTime(text, out var v) ? v
        : throw new TSqlError(241, "Conversion failed when converting date and/or time from character string.");

    public static DateTime ToDateTime(object v) => v is DateTime d ? d : ParseDateTime(Convert.ToString(v, Inv));

    /// <summary>Text form in which this stand-in stores a date/datetime/time value in SQLite (ISO, so it sorts and compares).</summary>
    public static string Format(DateTime d, string type) => type switch
    {
        "DATE" => d.ToString("yyyy-MM-dd", Inv),
        "TIME" => d.ToString("HH:mm:ss.fffffff", Inv),
        _ => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv),
    };

    public static bool IsTemporal(string type) => type == "DATE" || type == "DATETIME" || type == "TIME";
    public static bool IsNumeric(string type) => type == "INT" || type == "NUMERIC" || type == "FLOAT";

    /// <summary>Converts a value the way SQL Server converts it to a column or expression of the given type.</summary>
    public static object Coerce(object v, string type)
    {
        if (v == null || v is DBNull) return v;
        // Milliseconds are kept exactly here, while SQL Server's datetime rounds them to steps of
        // 1/300 second.
        if (IsTemporal(type) && (v is string || v is DateTime)) return Format(ToDateTime(v), type);
        if (IsNumeric(type) && v is string s)
        {
            s = s.Trim();
            if (s.Length == 0) return 0L;
            if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out long l)) return l;
            if (type != "INT" && double.TryParse(s, NumberStyles.Float, Inv, out double dbl)) return dbl;
            throw new TSqlError(245, $"Conversion failed when converting the nvarchar value '{s}' to data type {type.ToLowerInvariant()}.");
        }
        return v;
    }

    /// <summary>CONVERT(varchar, datetime, style) for the styles an application commonly uses.</summary>
    public static string Style(DateTime d, long style, string sourceType) => style switch
    {
        8 or 108 => d.ToString("HH:mm:ss", Inv),
        14 or 114 => d.ToString("HH:mm:ss:fff", Inv),
        101 => d.ToString("MM/dd/yyyy", Inv),
        103 => d.ToString("dd/MM/yyyy", Inv),
        112 => d.ToString("yyyyMMdd", Inv),
        23 => d.ToString("yyyy-MM-dd", Inv),
        20 or 120 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv),
        21 or 121 => d.ToString(sourceType == "TIME" ? "HH:mm:ss.fffffff" : "yyyy-MM-dd HH:mm:ss.fff", Inv),
        _ => sourceType switch
        {
            "DATE" => d.ToString("yyyy-MM-dd", Inv),
            "TIME" => d.ToString("HH:mm:ss.fffffff", Inv),
            _ => d.ToString("MMM ", Inv) + d.Day.ToString(Inv).PadLeft(2) + d.ToString(" yyyy ", Inv)
                 + d.ToString("h:mm", Inv).PadLeft(5) + d.ToString("tt", Inv),
        },
    };

    /// <summary>
    /// Weekday always counts Sunday as 1, while SQL Server follows SET DATEFIRST. Parts that SQL
    /// Server accepts, such as week, iso_week, microsecond and nanosecond, raise error 155 here.
    /// </summary>
    public static long DatePart(string part, DateTime d) => part.Trim().ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => d.Year,
        "quarter" or "qq" or "q" => (d.Month + 2) / 3,
        "month" or "mm" or "m" => d.Month,
        "dayofyear" or "dy" or "y" => d.DayOfYear,
        "day" or "dd" or "d" => d.Day,
        "weekday" or "dw" => (int)d.DayOfWeek + 1,
        "hour" or "hh" => d.Hour,
        "minute" or "mi" or "n" => d.Minute,
        "second" or "ss" or "s" => d.Second,
        "millisecond" or "ms" => d.Millisecond,
        _ => throw new TSqlError(155, $"'{part}' is not a recognized datepart option."),
    };
}
