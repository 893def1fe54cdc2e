// Stand-in for SQL Server: speaks TDS 7.4 to System.Data.SqlClient (PRELOGIN without encryption,
// LOGIN7, SQL batches and RPC sp_executesql) and runs the work on PostgreSQL through Npgsql, one
// PostgreSQL connection per client connection. Results go back as COLMETADATA, ROW and DONE
// tokens, PostgreSQL errors as ERROR tokens.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

static class Tds
{
    const byte PacketBatch = 0x01, PacketRpc = 0x03, PacketReply = 0x04, PacketAttention = 0x06,
        PacketLogin = 0x10, PacketPrelogin = 0x12;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public static async Task Serve(int port, string pgHost)
    {
        await Task.WhenAll(Listen(IPAddress.Loopback, port, pgHost), Listen(IPAddress.IPv6Loopback, port, pgHost));
    }

    static async Task Listen(IPAddress address, int port, string pgHost)
    {
        TcpListener listener = new TcpListener(address, port);
        listener.Start();
        Console.WriteLine("listening on " + listener.LocalEndpoint);
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Session(client, pgHost));
        }
    }

    static async Task Session(TcpClient client, string pgHost)
    {
        NpgsqlConnection pg = null;
        try
        {
            using NetworkStream stream = client.GetStream();
            Writer w = new Writer(stream);
            while (true)
            {
                (byte type, byte[] data) = await ReadMessage(stream);
                if (data == null) break;
                w.Reset();
                switch (type)
                {
                    case PacketPrelogin:
                        Prelogin(w);
                        break;
                    case PacketLogin:
                        pg = await Login(data, w, pgHost);
                        if (pg == null) { await w.Send(PacketReply); return; }
                        break;
                    case PacketBatch:
                        int headers = SkipHeaders(data);
                        await Run(pg, Encoding.Unicode.GetString(data, headers, data.Length - headers), null, w, false);
                        break;
                    case PacketRpc:
                        (string sql, List<object> args) = Rpc(data);
                        await Run(pg, sql, args, w, true);
                        break;
                    // An attention is only acknowledged here and cancels nothing, because the next
                    // message is read only after Run has finished. SQL Server, by contrast, stops
                    // the running batch.
                    case PacketAttention:
                        Done(w, DoneAttention, 0, 0);
                        break;
                    default:
                        Done(w, 0, 0, 0);
                        break;
                }
                await w.Send(PacketReply);
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            pg?.Dispose();
            client.Dispose();
        }
    }

    /// <summary>One message: the packets up to the one marked end of message.</summary>
    static async Task<(byte, byte[])> ReadMessage(Stream s)
    {
        MemoryStream ms = new MemoryStream();
        byte type = 0;
        byte[] header = new byte[8];
        while (true)
        {
            if (!await ReadExactly(s, header)) return (0, null);
            type = header[0];
            int length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            byte[] body = new byte[length - 8];
            if (!await ReadExactly(s, body)) return (0, null);
            ms.Write(body);
            if ((header[1] & 0x01) != 0) return (type, ms.ToArray());
        }
    }

    static async Task<bool> ReadExactly(Stream s, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = await s.ReadAsync(buffer, read, buffer.Length - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    static int SkipHeaders(byte[] data) => BinaryPrimitives.ReadInt32LittleEndian(data);

    static void Prelogin(Writer w)
    {
        // version, encryption (not supported), instance, thread id, MARS; then the terminator
        byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Byte((byte)i);
            w.UInt16BE((ushort)offset);
            w.UInt16BE((ushort)options[i].Length);
            offset += options[i].Length;
        }
        w.Byte(0xFF);
        foreach (byte[] o in options) w.Bytes(o);
    }

    static async Task<NpgsqlConnection> Login(byte[] d, Writer w, string pgHost)
    {
        string Field(int at) => Encoding.Unicode.GetString(d, BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)),
            BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2)) * 2);
        w.PacketSize = Math.Clamp(BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8)), 512, 32767);
        string user = Field(40);
        // The protocol's password coding: each byte has its halves swapped and is XORed with 0xA5.
        byte[] pw = new byte[BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(46)) * 2];
        int pwAt = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(44));
        for (int i = 0; i < pw.Length; i++)
        {
            int b = d[pwAt + i] ^ 0xA5;
            pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        // The database name is lowercased, and an empty name falls back to the user name, whereas
        // SQL Server opens the login's default database.
        string database = Field(68).ToLowerInvariant();
        if (database == "") database = user;
        NpgsqlConnectionStringBuilder cs = new NpgsqlConnectionStringBuilder
        {
            Host = pgHost, Username = user, Password = Encoding.Unicode.GetString(pw), Database = database, Pooling = false,
        };
        NpgsqlConnection pg = new NpgsqlConnection(cs.ConnectionString);
        try
        {
            await pg.OpenAsync();
        }
        catch (PostgresException e)
        {
            pg.Dispose();
            // Only a missing database gets error 4060. Every other PostgreSQL error on opening is
            // reported as login failure 18456, while SQL Server gives a separate error for each
            // cause.
            if (e.SqlState == "3D000")
                Error(w, 4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            else
                Error(w, 18456, 14, $"Login failed for user '{user}'.");
            Done(w, DoneError, 0, 0);
            return null;
        }
        EnvChange(w, 1, database);
        EnvChange(w, 4, w.PacketSize.ToString());
        w.Byte(0xE3); w.UInt16((ushort)(3 + Collation.Length)); w.Byte(7); w.Byte((byte)Collation.Length); w.Bytes(Collation); w.Byte(0);
        string program = "Microsoft SQL Server";
        w.Byte(0xAD); w.UInt16((ushort)(10 + program.Length * 2));
        w.Byte(1); w.Bytes(new byte[] { 0x74, 0, 0, 0x04 }); w.BVarChar(program); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        Done(w, 0, 0, 0);
        return pg;
    }

    static void EnvChange(Writer w, byte type, string value)
    {
        w.Byte(0xE3); w.UInt16((ushort)(3 + value.Length * 2)); w.Byte(type); w.BVarChar(value); w.Byte(0);
    }

    static void Error(Writer w, int number, byte severity, string message)
    {
        string server = "localhost";
        w.Byte(0xAA);
        w.UInt16((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
        w.Int32(number); w.Byte(1); w.Byte(severity);
        w.UInt16((ushort)message.Length); w.Bytes(Encoding.Unicode.GetBytes(message));
        w.BVarChar(server); w.BVarChar(""); w.Int32(1);
    }

    static void Done(Writer w, ushort status, ushort command, long rows, byte token = 0xFD)
    {
        w.Byte(token); w.UInt16(status); w.UInt16(command); w.Int64(rows);
    }

    /// <summary>sp_executesql: the statement, the declarations, then the values in that order.</summary>
    static (string, List<object>) Rpc(byte[] d)
    {
        Reader r = new Reader(d, SkipHeaders(d));
        ushort nameLength = r.UInt16();
        if (nameLength == 0xFFFF) r.UInt16();
        else r.Skip(nameLength * 2);
        r.UInt16();
        List<(string, object)> values = new List<(string, object)>();
        while (!r.End)
        {
            string name = r.BVarChar();
            r.Byte();
            values.Add((name, r.Value()));
        }
        string sql = (string)values[0].Item2;
        List<string> names = new List<string>();
        List<object> args = new List<object>();
        for (int i = 2; i < values.Count; i++) { names.Add(values[i].Item1); args.Add(values[i].Item2); }
        return (TSql.Parameters(sql, names), args);
    }

    static async Task Run(NpgsqlConnection pg, string batch, List<object> args, Writer w, bool rpc)
    {
        List<string> statements = TSql.Split(batch);
        int done = 0;
        foreach (string tsql in statements)
        {
            string sql = TSql.Translate(tsql);
            ushort more = (ushort)(++done < statements.Count ? DoneMore : 0);
            byte token = rpc ? (byte)0xFF : (byte)0xFD;
            if (sql == null) { Done(w, more, 0, 0, token); continue; }
            try
            {
                await using NpgsqlCommand cmd = new NpgsqlCommand(sql, pg);
                if (args != null) foreach (object a in args) cmd.Parameters.Add(new NpgsqlParameter { Value = a ?? DBNull.Value });
                await using NpgsqlDataReader reader = await cmd.ExecuteReaderAsync();
                do
                {
                    if (reader.FieldCount == 0) { Done(w, (ushort)(more | DoneCount), 0, Math.Max(reader.RecordsAffected, 0), token); continue; }
                    long rows = Results(reader, w);
                    Done(w, (ushort)(more | DoneCount), 0xC1, rows, token);
                } while (await reader.NextResultAsync());
            }
            catch (PostgresException e)
            {
                // Every PostgreSQL error becomes error 50000 with severity 16 and the translated
                // SQL appended, and the batch stops at its first error. SQL Server instead sends
                // the real error number and text, and after many errors it goes on with the next
                // statement.
                Error(w, 50000, 16, e.MessageText + " [" + sql + "]");
                Done(w, DoneError, 0, 0, token);
                if (rpc) break;
                return;
            }
        }
        if (rpc)
        {
            w.Byte(0x79); w.Int32(0);
            Done(w, 0, 0, 0, 0xFE);
        }
    }

    enum Kind { Int, Bit, Float, Text }

    static long Results(NpgsqlDataReader reader, Writer w)
    {
        int n = reader.FieldCount;
        Kind[] kinds = new Kind[n];
        int[] sizes = new int[n];
        w.Byte(0x81); w.UInt16((ushort)n);
        for (int i = 0; i < n; i++)
        {
            Type t = reader.GetFieldType(i);
            w.Int32(0); w.UInt16(0x0001);
            if (t == typeof(short) || t == typeof(int) || t == typeof(long))
            {
                kinds[i] = Kind.Int;
                sizes[i] = t == typeof(short) ? 2 : t == typeof(int) ? 4 : 8;
                w.Byte(0x26); w.Byte((byte)sizes[i]);
            }
            else if (t == typeof(bool)) { kinds[i] = Kind.Bit; w.Byte(0x68); w.Byte(1); }
            else if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) { kinds[i] = Kind.Float; w.Byte(0x6D); w.Byte(8); }
            else { kinds[i] = Kind.Text; w.Byte(0xE7); w.UInt16(0xFFFF); w.Bytes(Collation); }
            w.BVarChar(reader.GetName(i));
        }
        long rows = 0;
        while (reader.Read())
        {
            rows++;
            w.Byte(0xD1);
            for (int i = 0; i < n; i++)
            {
                bool isNull = reader.IsDBNull(i);
                switch (kinds[i])
                {
                    case Kind.Int:
                        if (isNull) { w.Byte(0); break; }
                        w.Byte((byte)sizes[i]);
                        long v = Convert.ToInt64(reader.GetValue(i));
                        if (sizes[i] == 2) w.UInt16((ushort)(short)v); else if (sizes[i] == 4) w.Int32((int)v); else w.Int64(v);
                        break;
                    case Kind.Bit:
                        if (isNull) w.Byte(0); else { w.Byte(1); w.Byte((byte)(reader.GetBoolean(i) ? 1 : 0)); }
                        break;
                    case Kind.Float:
                        if (isNull) w.Byte(0); else { w.Byte(8); w.Int64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(reader.GetValue(i)))); }
                        break;
                    default:
                        if (isNull) { w.Int64(-1); break; }
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                        w.Int64(text.Length);
                        if (text.Length > 0) { w.Int32(text.Length); w.Bytes(text); }
                        w.Int32(0);
                        break;
                }
            }
        }
        return rows;
    }

    /// <summary>Builds a reply and sends it in packets of the negotiated size.</summary>
    class Writer
    {
        readonly Stream stream;
        readonly MemoryStream ms = new MemoryStream();
        public int PacketSize = 4096;

        public Writer(Stream stream) { this.stream = stream; }

        public void Reset() => ms.SetLength(0);
        public void Byte(byte b) => ms.WriteByte(b);
        public void Bytes(byte[] b) => ms.Write(b);
        public void UInt16(ushort v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, v); ms.Write(b); }
        public void UInt16BE(ushort v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16BigEndian(b, v); ms.Write(b); }
        public void Int32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); ms.Write(b); }
        public void Int64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); ms.Write(b); }
        public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public async Task Send(byte type)
        {
            byte[] data = ms.ToArray();
            int max = PacketSize - 8, at = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - at);
                byte[] packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(at + n >= data.Length ? 1 : 0);
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
                packet[6] = id++;
                Array.Copy(data, at, packet, 8, n);
                await stream.WriteAsync(packet);
                at += n;
            } while (at < data.Length);
        }
    }

    /// <summary>Reads RPC parameters: the types that SqlClient sends for strings, numbers and bits.</summary>
    class Reader
    {
        readonly byte[] d;
        public int At;

        public Reader(byte[] d, int at) { this.d = d; At = at; }

        public bool End => At >= d.Length;
        public byte Byte() => d[At++];
        public ushort UInt16() { At += 2; return BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(At - 2)); }
        public void Skip(int n) => At += n;
        public string BVarChar() { int n = Byte() * 2; At += n; return Encoding.Unicode.GetString(d, At - n, n); }

        public object Value()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6C: case 0x6A:
                    {
                        Byte();
                        byte precision = 0, scale = 0;
                        if (type == 0x6C || type == 0x6A) { precision = Byte(); scale = Byte(); }
                        int n = Byte();
                        if (n == 0) return null;
                        byte[] v = d.AsSpan(At, n).ToArray();
                        At += n;
                        if (type == 0x68) return v[0] != 0;
                        if (type == 0x6D) return n == 4 ? (object)BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
                        if (type == 0x26) return n == 1 ? v[0] : n == 2 ? BitConverter.ToInt16(v) : n == 4 ? BitConverter.ToInt32(v) : (object)BitConverter.ToInt64(v);
                        decimal m = (decimal)new System.Numerics.BigInteger(v.AsSpan(1), true);
                        for (int i = 0; i < scale; i++) m /= 10;
                        return v[0] == 1 ? m : -m;
                    }
                case 0xE7: case 0xA7:
                    {
                        ushort max = UInt16();
                        At += 5;
                        byte[] bytes;
                        if (max == 0xFFFF)
                        {
                            long total = BitConverter.ToInt64(d, At);
                            At += 8;
                            if (total == -1) return null;
                            MemoryStream ms = new MemoryStream();
                            for (int n; (n = BitConverter.ToInt32(d, At)) != 0; At += n) { At += 4; ms.Write(d, At, n); }
                            At += 4;
                            bytes = ms.ToArray();
                        }
                        else
                        {
                            ushort n = UInt16();
                            if (n == 0xFFFF) return null;
                            bytes = d.AsSpan(At, n).ToArray();
                            At += n;
                        }
                        return type == 0xE7 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
                    }
                default:
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }
    }
}
