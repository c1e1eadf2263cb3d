// Stand-in for SQL Server for this project (LiveEditor), written for this project's queries.
// Listens on 127.0.0.1 only and speaks the part of TDS that System.Data.SqlClient uses.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: SqlServer <port> <schema.sql> [<sqlite-db-file>]");
            return 2;
        }
        var db = new Database(args[1], args.Length > 2 ? args[2] : null);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        int spid = 50;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            var session = new Session(client, db, Interlocked.Increment(ref spid));
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}

/// <summary>One client connection: PRELOGIN, LOGIN7, then SQL batches, RPCs and attentions.</summary>
sealed class Session
{
    const byte SqlBatch = 0x01, Rpc = 0x03, Response = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
    const int StatusEom = 0x01, StatusResetConnection = 0x08, StatusResetConnectionSkipTran = 0x10;
    const int SpExecuteSqlId = 10;

    readonly TcpClient client;
    readonly Stream stream;
    readonly Database db;
    readonly int spid;
    int packetSize = 4096;
    byte packetId;

    public Session(TcpClient client, Database db, int spid)
    {
        this.client = client; this.db = db; this.spid = spid;
        client.NoDelay = true;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out int status, out byte[] payload))
            {
                var w = new TdsWriter();
                if ((status & (StatusResetConnection | StatusResetConnectionSkipTran)) != 0)
                {
                    w.EnvChangeBytes(18, Array.Empty<byte>());          // reset connection acknowledged
                    if (Database.Log) Console.Error.WriteLine($"[{spid}] reset connection");
                }
                switch (type)
                {
                    case PreLogin: Send(PreLoginResponse()); continue;
                    case Login7: Send(LoginResponse(payload)); continue;
                    case SqlBatch: Batch(w, payload); break;
                    case Rpc: RemoteProcedureCall(w, payload); break;
                    // Messages are handled one at a time, so the request an attention refers to
                    // has already finished. The attention is only acknowledged, while SQL Server
                    // would cancel the running request.
                    case Attention: w.Done(TdsToken.Done, TdsToken.DoneAttn, 0, 0); break;
                    default:
                        w.Error(40000, $"The stand-in does not support TDS message type 0x{type:X2}.");
                        w.Done(TdsToken.Done, TdsToken.DoneError, 0, 0);
                        break;
                }
                Send(w.ToArray());
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        finally { client.Close(); }
    }

    bool ReadMessage(out byte type, out int status, out byte[] payload)
    {
        type = 0; status = 0; payload = null;
        var body = new MemoryStream();
        var header = new byte[8];
        bool first = true;
        while (true)
        {
            if (!ReadExactly(header, 8)) return false;
            int length = header[2] << 8 | header[3];
            var data = new byte[Math.Max(0, length - 8)];
            if (!ReadExactly(data, data.Length)) return false;
            body.Write(data);
            if (first) { type = header[0]; status = header[1]; first = false; }
            if ((header[1] & StatusEom) != 0) break;
        }
        payload = body.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer, int count)
    {
        for (int read = 0; read < count;)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    /// <summary>Sends a response message split into packets of the negotiated size.</summary>
    void Send(byte[] message)
    {
        int chunk = packetSize - 8, offset = 0;
        do
        {
            int n = Math.Min(chunk, message.Length - offset);
            bool last = offset + n >= message.Length;
            var packet = new byte[n + 8];
            packet[0] = Response; packet[1] = (byte)(last ? StatusEom : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            packet[4] = (byte)(spid >> 8); packet[5] = (byte)spid;
            packet[6] = ++packetId; packet[7] = 0;
            Array.Copy(message, offset, packet, 8, n);
            stream.Write(packet, 0, packet.Length);
            offset += n;
        } while (offset < message.Length);
        stream.Flush();
    }

    /// <summary>PRELOGIN answer: version 15.0, encryption not supported (no TLS), no instance check, no MARS.</summary>
    static byte[] PreLoginResponse()
    {
        var options = new (byte token, byte[] data)[]
        {
            (0x00, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),   // VERSION
            (0x01, new byte[] { 0x02 }),                     // ENCRYPTION: ENCRYPT_NOT_SUP
            (0x02, new byte[] { 0x00 }),                     // INSTOPT: instance name accepted
            (0x03, Array.Empty<byte>()),                     // THREADID
            (0x04, new byte[] { 0x00 }),                     // MARS: off
        };
        var w = new TdsWriter();
        int offset = options.Length * 5 + 1;
        foreach (var (token, data) in options) { w.U8(token); w.U16BE(offset); w.U16BE(data.Length); offset += data.Length; }
        w.U8(0xFF);
        foreach (var (_, data) in options) w.Bytes(data);
        return w.ToArray();
    }

    /// <summary>LOGIN7: any user and password are accepted.</summary>
    byte[] LoginResponse(byte[] login)
    {
        var r = new TdsReader(login, 8);
        int requestedSize = r.I32();
        r.Pos = 68;
        int dbOffset = r.U16(), dbLength = r.U16();
        r.Pos = dbOffset;
        string database = dbLength > 0 ? r.Ucs2(dbLength) : "master";
        int size = requestedSize >= 512 && requestedSize <= 32767 ? requestedSize : 4096;

        var w = new TdsWriter();
        // Any database name is accepted and echoed back without a check that it exists, whereas
        // SQL Server refuses a login to an unknown database.
        w.EnvChange(1, database, "master");                  // database
        w.EnvChangeBytes(7, TdsWriter.Collation);            // collation
        w.EnvChange(2, "us_english", "");                    // language
        w.LoginAck("Microsoft SQL Server");
        w.EnvChange(4, size.ToString(), packetSize.ToString()); // packet size
        w.Done(TdsToken.Done, 0, 0, 0);
        var response = w.ToArray();
        packetSize = size;
        return response;
    }

    /// <summary>SQL batch: ALL_HEADERS, then the UCS-2 text.</summary>
    void Batch(TdsWriter w, byte[] payload)
    {
        var r = new TdsReader(payload);
        r.Pos = r.I32();                                      // skip ALL_HEADERS
        string sql = r.Ucs2((payload.Length - r.Pos) / 2);
        WriteResults(w, db.Execute(sql, new Dictionary<string, object>(), spid), TdsToken.Done, more: false);
    }

    /// <summary>RPC: only sp_executesql (by name or proc id 10): @stmt, @params, then the parameter values.</summary>
    void RemoteProcedureCall(TdsWriter w, byte[] payload)
    {
        var r = new TdsReader(payload);
        r.Pos = r.I32();                                      // skip ALL_HEADERS
        while (!r.AtEnd)
        {
            List<Result> results;
            try
            {
                int nameLength = r.U16();
                // Of the procedures sent by id, only 10 is recognised. Any other id gets the name
                // '?' and fails with 2812, unlike SQL Server, which also runs its other numbered
                // procedures, such as sp_prepare.
                string name = nameLength == 0xFFFF ? (r.U16() == SpExecuteSqlId ? "sp_executesql" : "?") : r.Ucs2(nameLength);
                r.U16();                                          // option flags
                var values = new List<(string name, object value)>();
                while (!r.AtEnd && r.U8() is int len && len != 0x80 && len != 0xFF)
                {
                    r.Pos--;
                    string pname = r.BVarChar();
                    r.U8();                                       // status flags (output parameters are not supported)
                    values.Add((pname, r.TypedValue()));
                }
                if (!name.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new TSqlError(2812, $"Could not find stored procedure '{name}'.");
                if (values.Count == 0 || values[0].value is not string sql)
                    throw new TSqlError(214, "Procedure expects parameter '@statement' of type 'ntext/nchar/nvarchar'.");
                var parameters = new Dictionary<string, object>();
                // The first two values are @stmt and the @params declaration. The declaration is
                // ignored, so parameters keep the type they were sent with, rather than being
                // converted to the declared types as sp_executesql does.
                foreach (var (pname, value) in values.Skip(2))
                    parameters[(pname.StartsWith("@") ? pname : "@" + pname).ToLowerInvariant()] = value;
                results = db.Execute(sql, parameters, spid);
            }
            catch (TSqlError e)
            {
                results = new List<Result> { new() { Error = e } };
                r.Pos = payload.Length;
            }
            bool error = WriteResults(w, results, TdsToken.DoneInProc, more: true);
            if (!error) { w.U8(TdsToken.ReturnStatus); w.I32(0); }
            w.Done(TdsToken.DoneProc, (error ? TdsToken.DoneError : 0) | (r.AtEnd ? 0 : TdsToken.DoneMore), 0, 0);
        }
    }

    /// <summary>Writes each statement's result; returns whether the last one was an error.</summary>
    static bool WriteResults(TdsWriter w, List<Result> results, byte doneToken, bool more)
    {
        if (results.Count == 0) { w.Done(doneToken, more ? TdsToken.DoneMore : 0, 0, 0); return false; }
        for (int i = 0; i < results.Count; i++)
        {
            var res = results[i];
            int status = more || i < results.Count - 1 ? TdsToken.DoneMore : 0;
            if (res.Error != null)
            {
                w.Error(res.Error.Number, res.Error.Message);
                w.Done(doneToken, status | TdsToken.DoneError, res.CurCmd, 0);
                return true;
            }
            if (res.Columns != null)
            {
                w.ColMetadata(res.Columns);
                foreach (var row in res.Rows) w.Row(res.Columns, row);
            }
            if (res.Count >= 0) status |= TdsToken.DoneCount;
            w.Done(doneToken, status, res.CurCmd, Math.Max(res.Count, 0));
        }
        return false;
    }
}
