// Stand-in for SQL Server for this project (LiveEditor), written for this project's queries.
// TDS 7.4 encoding: the response tokens a SqlClient needs, and decoding of RPC parameter values.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

static class TdsToken
{
    public const byte ColMetadata = 0x81, Error = 0xAA, LoginAck = 0xAD, Row = 0xD1, EnvChange = 0xE3,
                      ReturnStatus = 0x79, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
}

/// <summary>Builds a response message (a token stream) in memory.</summary>
sealed class TdsWriter
{
    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case-insensitive flags, sort id 52.
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch1900 = new(1900, 1, 1);
    readonly MemoryStream ms = new();

    public byte[] ToArray() => ms.ToArray();
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U16BE(int v) { U8(v >> 8); U8(v); }
    public void I32(int v) { U16(v & 0xFFFF); U16((v >> 16) & 0xFFFF); }
    public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
    public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
    public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        U8(TdsToken.EnvChange); U16(3 + 2 * (newValue.Length + oldValue.Length));
        U8(type); BVarChar(newValue); BVarChar(oldValue);
    }

    public void EnvChangeBytes(int type, byte[] newValue)
    {
        U8(TdsToken.EnvChange); U16(3 + newValue.Length);
        U8(type); U8(newValue.Length); Bytes(newValue); U8(0);
    }

    public void LoginAck(string program)
    {
        U8(TdsToken.LoginAck); U16(1 + 4 + 1 + 2 * program.Length + 4);
        U8(1);                                   // interface: SQL_TSQL
        Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });   // TDS 7.4
        BVarChar(program);
        // The version sent is fixed, while SQL Server reports its own build.
        Bytes(new byte[] { 15, 0, 0x07, 0xD0 }); // server version 15.0.2000
    }

    public void Done(byte token, int status, int curCmd, long count) { U8(token); U16(status); U16(curCmd); I64(count); }

    public void Error(int number, string message, int severity = 16)
    {
        // The server name is always localhost, the procedure name is empty, and the state and line
        // number are always 1. SQL Server sends its own name and the line that failed.
        U8(TdsToken.Error); U16(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * "localhost".Length + 1 + 4);
        I32(number); U8(1); U8(severity); UsVarChar(message); BVarChar("localhost"); BVarChar(""); I32(1);
    }

    public void ColMetadata(List<OutColumn> cols)
    {
        U8(TdsToken.ColMetadata); U16(cols.Count);
        foreach (var c in cols)
        {
            // Every column is marked nullable here, while SQL Server sets this flag from each
            // column's definition.
            I32(0); U16(0x0001);                 // user type; flags: nullable
            switch (c.Kind)
            {
                case ColKind.Int4: U8(0x26); U8(4); break;              // INTN(4)
                case ColKind.Int8: U8(0x26); U8(8); break;              // INTN(8)
                case ColKind.Float: U8(0x6D); U8(8); break;             // FLTN(8)
                case ColKind.Date: U8(0x28); break;                     // DATEN
                case ColKind.DateTime: U8(0x6F); U8(8); break;          // DATETIMN(8)
                case ColKind.NVarChar: U8(0xE7); U16(8000); Bytes(Collation); break;    // nvarchar(4000)
                case ColKind.NVarCharMax: U8(0xE7); U16(0xFFFF); Bytes(Collation); break; // nvarchar(max), sent as PLP
            }
            BVarChar(c.Name);
        }
    }

    public void Row(List<OutColumn> cols, object[] values)
    {
        U8(TdsToken.Row);
        for (int i = 0; i < cols.Count; i++)
        {
            object v = values[i];
            switch (cols[i].Kind)
            {
                case ColKind.Int4: if (v == null) U8(0); else { U8(4); I32((int)(long)v); } break;
                case ColKind.Int8: if (v == null) U8(0); else { U8(8); I64((long)v); } break;
                case ColKind.Float: if (v == null) U8(0); else { U8(8); I64(BitConverter.DoubleToInt64Bits((double)v)); } break;
                case ColKind.Date:
                    if (v == null) U8(0);
                    else { int days = (int)(((DateTime)v).Date.Ticks / TimeSpan.TicksPerDay); U8(3); U8(days); U8(days >> 8); U8(days >> 16); }
                    break;
                case ColKind.DateTime:
                    if (v == null) U8(0);
                    else
                    {
                        var d = (DateTime)v;
                        U8(8); I32((d.Date - Epoch1900).Days); I32((int)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
                    }
                    break;
                case ColKind.NVarChar:
                    if (v == null) U16(0xFFFF);
                    else { var b = Encoding.Unicode.GetBytes((string)v); U16(b.Length); Bytes(b); }
                    break;
                case ColKind.NVarCharMax:
                    if (v == null) I64(-1);
                    else
                    {
                        var b = Encoding.Unicode.GetBytes((string)v);
                        I64(b.Length);
                        if (b.Length > 0) { I32(b.Length); Bytes(b); }
                        I32(0);                                  // PLP terminator
                    }
                    break;
            }
        }
    }
}

/// <summary>Reads a request message (little-endian fields, UCS-2 strings, typed values).</summary>
sealed class TdsReader
{
    readonly byte[] b;
    public int Pos;
    public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
    public bool AtEnd => Pos >= b.Length;
    public int U8() => b[Pos++];
    public int U16() { int v = b[Pos] | b[Pos + 1] << 8; Pos += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public long I64() { long v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => Ucs2(U8());

    /// <summary>Reads an RPC parameter: TYPE_INFO then the value, as string, long, double, DateTime, decimal, byte[] or null.</summary>
    public object TypedValue()
    {
        int type = U8();
        switch (type)
        {
            case 0x1F: return null;                                              // NULL
            case 0x30: return (long)U8();                                        // INT1
            case 0x32: return (long)U8();                                        // BIT
            case 0x34: return (long)(short)U16();                                // INT2
            case 0x38: return (long)I32();                                       // INT4
            case 0x7F: return I64();                                             // INT8
            case 0x3E: return BitConverter.Int64BitsToDouble(I64());             // FLT8
            case 0x3D: return OldDateTime(8);                                    // DATETIME
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:    // INTN BITN FLTN DATETIMN MONEYN GUID
            {
                U8();                                                            // max length
                int len = U8();
                if (len == 0) return null;
                switch (type)
                {
                    case 0x26: return len switch { 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => I64() };
                    case 0x68: return (long)U8();
                    case 0x6D: if (len == 4) { var f = BitConverter.ToSingle(b, Pos); Pos += 4; return (double)f; } return BitConverter.Int64BitsToDouble(I64());
                    case 0x6F: return OldDateTime(len);
                    case 0x6E: return len == 4 ? I32() / 10000m : (((long)I32() << 32) | (uint)I32()) / 10000m;
                    default: return new Guid(Bytes(16)).ToString();
                }
            }
            case 0x6A: case 0x6C:                                                // DECIMALN NUMERICN
            {
                U8(); U8(); int scale = U8();
                int len = U8();
                if (len == 0) return null;
                int sign = U8();
                var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                // Casting the magnitude to decimal overflows past about 28 digits, so values that
                // SQL Server holds at precisions up to 38 fail here.
                var value = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                return sign == 1 ? value : -value;
            }
            case 0x28:                                                           // DATEN
                return U8() == 0 ? null : DateDays();
            case 0x29: case 0x2A: case 0x2B:                                     // TIMEN DATETIME2N DATETIMEOFFSETN
            {
                int scale = U8(), len = U8();
                if (len == 0) return null;
                int timeLen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                long units = 0;
                for (int i = 0; i < timeLen; i++) units |= (long)U8() << (8 * i);
                var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - scale));
                var date = type == 0x29 ? new DateTime(1900, 1, 1) : DateDays();
                // In TDS the time and date read above are UTC, so dropping the offset returns the
                // UTC value. SQL Server keeps the offset together with the value.
                if (type == 0x2B) U16();                                         // offset (ignored)
                return date + time;
            }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:   // NVARCHAR VARCHAR NCHAR CHAR VARBINARY BINARY
            {
                int max = U16();
                bool text = type != 0xA5 && type != 0xAD;
                if (text) Bytes(5);                                              // collation
                byte[] data;
                if (max == 0xFFFF)                                               // PLP (the max types)
                {
                    long total = I64();
                    if (total == -1) return null;
                    var chunks = new MemoryStream();
                    for (int n = I32(); n != 0; n = I32()) chunks.Write(Bytes(n));
                    data = chunks.ToArray();
                }
                else
                {
                    int len = U16();
                    if (len == 0xFFFF) return null;
                    data = Bytes(len);
                }
                if (!text) return data;
                // VARCHAR and CHAR are decoded as Latin-1 whatever collation was sent. SQL Server
                // uses the collation's code page, which for the Latin1_General collations is
                // Windows-1252 and differs from Latin-1 in bytes 0x80 to 0x9F.
                return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
            }
            default:
                // Parameter types not listed above, such as TEXT, NTEXT, IMAGE, XML and
                // SQL_VARIANT, are rejected here, though SQL Server accepts them.
                throw new TSqlError(8016, $"The stand-in does not support parameter data type 0x{type:X2}.");
        }
    }

    DateTime DateDays() { int days = U8() | U8() << 8 | U8() << 16; return new DateTime(1, 1, 1).AddDays(days); }

    DateTime OldDateTime(int len)
    {
        if (len == 4) { int d = U16(), m = U16(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(m); }
        int days = I32(); uint ticks = (uint)I32();
        return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerSecond / 300.0)));
    }
}
