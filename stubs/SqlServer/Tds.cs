// One client connection: TDS 7.4 packets in, tokens out. Requests go to the Session, which runs them in PostgreSQL.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;

/// <summary>
/// Speaks SQL Server's TDS protocol to one TCP client. Serve reads each message and dispatches it
/// by packet type. The reply tokens are buffered in ms and sent back as one response. The last DONE
/// token is held back so that its more-results bit can still be set. Batches and procedure calls go
/// to the Session as SQL text and parameters, and result sets come back through Result and Done.
/// Unlike SQL Server, it offers no encryption and no MARS, and it checks no login name or password.
/// </summary>
class TdsConnection : ISink
{
    const int PacketSize = 4096;
    // Chinese_PRC_CI_AS: LCID 0x0804 (code page 936 for varchar parameters), ignore case/kana/width.
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    static readonly Encoding Ansi = CodePagesEncodingProvider.Instance.GetEncoding(936);

    readonly TcpClient client;
    readonly Stream net;
    Session ses;
    MemoryStream ms;
    BinaryWriter w;
    byte pendTok; int pendStatus, pendCmd; long pendCount;
    bool inProc;
    long txId;
    byte packetId;

    public TdsConnection(TcpClient c) { client = c; net = c.GetStream(); }

    public void Serve()
    {
        try
        {
            while (true)
            {
                var msg = Read(out byte type, out byte status);
                if (msg == null) return;
                ms = new MemoryStream(); w = new BinaryWriter(ms, Encoding.Unicode); pendTok = 0; inProc = false;
                try
                {
                    if ((status & 0x08) != 0 && ses != null) Reset();
                    switch (type)
                    {
                        case 0x12: Prelogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: TransactionRequest(msg); break;
                        // An attention is only acknowledged with a DONE carrying the attention
                        // bit. Each request runs to its end before the next message is read, so
                        // nothing is cancelled here, whereas SQL Server stops the running request.
                        case 0x06: Done(0xFD, 0x20, 0, 0); break;
                        default: throw new TSqlError("Unsupported TDS packet type " + type + ".");
                    }
                }
                catch (Exception e) when (!(e is IOException))
                {
                    Token();
                    ErrorToken(e is PostgresException p ? p.MessageText : e.Message);
                    Done((byte)(inProc ? 0xFE : 0xFD), 0x02, 0, 0);
                }
                if (pendTok == 0 && ms.Length == 0) Done(0xFD, 0, 0, 0);
                Flush(false);
                Send(0x04, ms.ToArray());
            }
        }
        catch (IOException) { }
        finally { ses?.Pg.Dispose(); client.Dispose(); }
    }

    // ---- packets ----

    byte[] Read(out byte type, out byte status)
    {
        type = 0; status = 0;
        var body = new MemoryStream();
        var h = new byte[8];
        bool first = true;
        while (true)
        {
            if (!Fill(h)) return null;
            if (first) { type = h[0]; status = h[1]; first = false; }
            var b = new byte[(h[2] << 8 | h[3]) - 8];
            if (!Fill(b)) return null;
            body.Write(b);
            if ((h[1] & 0x01) != 0) return body.ToArray();
        }
    }

    bool Fill(byte[] b)
    {
        int n = 0;
        while (n < b.Length) { int k = net.Read(b, n, b.Length - n); if (k <= 0) return false; n += k; }
        return true;
    }

    void Send(byte type, byte[] data)
    {
        int off = 0;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - off);
            bool last = off + n >= data.Length;
            var h = new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 51, packetId++, 0 };
            net.Write(h);
            net.Write(data, off, n);
            off += n;
        } while (off < data.Length);
        net.Flush();
    }

    // ---- requests ----

    void Prelogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off)
        int[] lens = { 6, 1, 1, 4, 1 };
        int off = 5 * 5 + 1;
        for (int i = 0; i < 5; i++) { w.Write((byte)i); w.Write((byte)(off >> 8)); w.Write((byte)off); w.Write((byte)0); w.Write((byte)lens[i]); off += lens[i]; }
        w.Write((byte)0xFF);
        w.Write(new byte[] { 12, 0, 0x07, 0xD0, 0, 0 });
        // Encryption is answered as not supported and MARS as off. SQL Server can negotiate TLS
        // and MARS in this reply.
        w.Write((byte)2); w.Write((byte)0); w.Write(0); w.Write((byte)0);
    }

    void Login(byte[] m)
    {
        string Field(int at) => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
        string database = Field(68);
        // Only the database name is read from the login, and the user name and password are
        // ignored. SQL Server would reject a login it cannot authenticate.
        string pgdb = Program.Database ?? (database == "" ? "sollador" : database.ToLowerInvariant());
        try { ses = new Session(Program.Open(pgdb)) { Sink = this }; }
        catch (Exception e) when (e is NpgsqlException)
        {
            ErrorToken("Cannot open database \"" + database + "\" requested by the login. The login failed. " + e.Message, 4060);
            Done(0xFD, 0x02, 0, 0);
            return;
        }
        EnvString(1, database == "" ? "master" : database, "master");
        EnvBytes(7, Collation, new byte[0]);
        EnvString(2, "us_english", "");
        Tok(0xAD, t =>
        {
            t.Write((byte)1);
            t.Write(new byte[] { 0x74, 0, 0, 4 });
            BVarChar(t, "Microsoft SQL Server");
            t.Write(new byte[] { 12, 0, 0x07, 0xD0 });
        });
        // The packet size is always reported as 4096, whatever the login asked for. SQL Server
        // confirms the size the client requested.
        EnvString(4, PacketSize.ToString(), PacketSize.ToString());
        Done(0xFD, 0, 0, 0);
    }

    static int SkipHeaders(byte[] m) => BitConverter.ToInt32(m, 0);

    void Batch(byte[] m)
    {
        int h = SkipHeaders(m);
        ses.RunBatch(Encoding.Unicode.GetString(m, h, m.Length - h));
    }

    void Rpc(byte[] m)
    {
        int h = SkipHeaders(m);
        var r = new BinaryReader(new MemoryStream(m, h, m.Length - h), Encoding.Unicode);
        inProc = true;
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            int len = r.ReadUInt16();
            string name = len == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "?") : new string(r.ReadChars(len));
            r.ReadUInt16();
            var ps = new List<KeyValuePair<string, object>>();
            var types = new List<string>();
            while (r.BaseStream.Position < r.BaseStream.Length && m[h + r.BaseStream.Position] != 0x80 && m[h + r.BaseStream.Position] != 0xFF)
            {
                string pn = new string(r.ReadChars(r.ReadByte()));
                r.ReadByte();
                ps.Add(new KeyValuePair<string, object>(pn, ReadValue(r, out string ty)));
                types.Add(ty);
            }
            int status;
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
                for (int i = 2; i < ps.Count; i++) vars[ps[i].Key] = new Var { Type = types[i], Value = ps[i].Value };
                status = ses.RunBatch((string)ps[0].Value, vars);
            }
            else status = ses.CallProc(name, ps);
            Token();
            w.Write((byte)0x79); w.Write(status);
            Done(0xFE, 0, 0, 0);
            if (r.BaseStream.Position < r.BaseStream.Length) r.ReadByte();
        }
    }

    void TransactionRequest(byte[] m)
    {
        int h = SkipHeaders(m);
        int type = BitConverter.ToUInt16(m, h);
        var none = new byte[0];
        if (type == 5)
        {
            if (ses.Tx == null) ses.Tx = ses.Pg.BeginTransaction();
            EnvBytes(8, BitConverter.GetBytes(++txId), none);
        }
        else if (type == 7 || type == 8)
        {
            if (ses.Tx != null) { if (type == 7) ses.Tx.Commit(); else ses.Tx.Rollback(); ses.Tx.Dispose(); ses.Tx = null; }
            EnvBytes((byte)(type == 7 ? 9 : 10), none, BitConverter.GetBytes(txId));
        }
        else throw new TSqlError("Unsupported transaction manager request " + type + ".");
        Done(0xFD, 0, 0, 0);
    }

    // sp_reset_connection, asked for in the packet header by a pooled connection.
    void Reset()
    {
        if (ses.Tx != null) { ses.Tx.Rollback(); ses.Tx.Dispose(); ses.Tx = null; }
        EnvBytes(18, new byte[0], new byte[0]);
    }

    object ReadValue(BinaryReader r, out string type)
    {
        byte t = r.ReadByte();
        switch (t)
        {
            case 0x26: // INTN
                r.ReadByte();
                int n = r.ReadByte();
                type = n == 1 ? "tinyint" : n == 2 ? "smallint" : n == 8 ? "bigint" : "int";
                return n == 0 ? null : n == 1 ? r.ReadByte() : n == 2 ? r.ReadInt16() : n == 4 ? r.ReadInt32() : (object)r.ReadInt64();
            case 0x68: r.ReadByte(); type = "bit"; return r.ReadByte() == 0 ? null : (object)(r.ReadByte() != 0);
            case 0x6D: r.ReadByte(); type = "float"; n = r.ReadByte(); return n == 0 ? null : n == 4 ? r.ReadSingle() : (object)r.ReadDouble();
            case 0x6E:
                r.ReadByte(); type = "money"; n = r.ReadByte();
                if (n == 0) return null;
                if (n == 4) return r.ReadInt32() / 10000m;
                long hi = r.ReadInt32(); uint lo = r.ReadUInt32();
                return (hi << 32 | lo) / 10000m;
            case 0x6F:
                r.ReadByte(); type = "datetime"; n = r.ReadByte();
                if (n == 0) return null;
                if (n == 4) { int d4 = r.ReadUInt16(); return new DateTime(1900, 1, 1).AddDays(d4).AddMinutes(r.ReadUInt16()); }
                int days = r.ReadInt32(); uint ticks = r.ReadUInt32();
                return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * 10000000m / 300m));
            case 0x6A:
            case 0x6C:
            {
                r.ReadByte(); r.ReadByte(); int scale = r.ReadByte(); type = "decimal"; n = r.ReadByte();
                if (n == 0) return null;
                bool pos = r.ReadByte() == 1;
                var mag = new BigInteger(r.ReadBytes(n - 1), isUnsigned: true);
                decimal v = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                return pos ? v : -v;
            }
            case 0x24: r.ReadByte(); type = "uniqueidentifier"; n = r.ReadByte(); return n == 0 ? null : (object)new Guid(r.ReadBytes(16));
            case 0xE7: case 0xEF: case 0xA7: case 0xAF:
            {
                int max = r.ReadUInt16(); r.ReadBytes(5);
                bool wide = t == 0xE7 || t == 0xEF;
                type = t == 0xE7 ? "nvarchar" : t == 0xEF ? "nchar" : t == 0xA7 ? "varchar" : "char";
                byte[] b;
                if (max == 0xFFFF) b = ReadPlp(r);
                else { int l = r.ReadUInt16(); b = l == 0xFFFF ? null : r.ReadBytes(l); }
                return b == null ? null : wide ? Encoding.Unicode.GetString(b) : Ansi.GetString(b);
            }
            case 0x63: case 0x23:
            {
                r.ReadInt32(); r.ReadBytes(5);
                type = t == 0x63 ? "ntext" : "text";
                int l = r.ReadInt32();
                if (l == -1) return null;
                var b = r.ReadBytes(l);
                return t == 0x63 ? Encoding.Unicode.GetString(b) : Ansi.GetString(b);
            }
            case 0xA5: case 0xAD:
            {
                int max = r.ReadUInt16(); type = "varbinary";
                if (max == 0xFFFF) return ReadPlp(r);
                int l = r.ReadUInt16(); return l == 0xFFFF ? null : r.ReadBytes(l);
            }
            default: throw new TSqlError("Unsupported parameter type 0x" + t.ToString("X2") + ".");
        }
    }

    static byte[] ReadPlp(BinaryReader r)
    {
        ulong total = r.ReadUInt64();
        if (total == ulong.MaxValue) return null;
        var b = new MemoryStream();
        for (uint c; (c = r.ReadUInt32()) != 0;) b.Write(r.ReadBytes((int)c));
        return b.ToArray();
    }

    // ---- tokens ----

    void Token() => Flush(true);

    void Flush(bool more)
    {
        if (pendTok == 0) return;
        w.Write(pendTok); w.Write((ushort)(pendStatus | (more ? 1 : 0))); w.Write((ushort)pendCmd); w.Write(pendCount);
        pendTok = 0;
    }

    void Done(byte tok, int status, int cmd, long count) { Token(); pendTok = tok; pendStatus = status; pendCmd = cmd; pendCount = count; }

    public void Done(int curCmd, long count, bool hasCount) => Done((byte)(inProc ? 0xFF : 0xFD), hasCount ? 0x10 : 0, curCmd, count);

    void Tok(byte token, Action<BinaryWriter> body)
    {
        Token();
        var b = new MemoryStream();
        body(new BinaryWriter(b, Encoding.Unicode));
        w.Write(token); w.Write((ushort)b.Length); w.Write(b.ToArray());
    }

    static void BVarChar(BinaryWriter t, string s) { t.Write((byte)s.Length); t.Write(Encoding.Unicode.GetBytes(s)); }

    void EnvString(byte type, string nv, string ov) => Tok(0xE3, t => { t.Write(type); BVarChar(t, nv); BVarChar(t, ov); });

    void EnvBytes(byte type, byte[] nv, byte[] ov) => Tok(0xE3, t => { t.Write(type); t.Write((byte)nv.Length); t.Write(nv); t.Write((byte)ov.Length); t.Write(ov); });

    void ErrorToken(string msg, int number = 50000) => Tok(0xAA, t =>
    {
        // Every error goes out with state 1 and severity 16, and with number 50000 unless a caller
        // passes one. SQL Server sends each error's own number, state and severity.
        t.Write(number); t.Write((byte)1); t.Write((byte)16);
        t.Write((ushort)msg.Length); t.Write(Encoding.Unicode.GetBytes(msg));
        BVarChar(t, "SollaDorSqlStandIn"); BVarChar(t, ""); t.Write(1);
    });

    public void Result(List<Column> cols, List<object[]> rows)
    {
        Token();
        long mark = ms.Length;
        try { Write(cols, rows); }
        catch { ms.SetLength(mark); throw; }
    }

    void Write(List<Column> cols, List<object[]> rows)
    {
        w.Write((byte)0x81); w.Write((ushort)cols.Count);
        foreach (var c in cols)
        {
            w.Write(0); w.Write((ushort)1);
            string b = c.Type.Split('(')[0];
            switch (b)
            {
                case "int": case "integer": w.Write((byte)0x26); w.Write((byte)4); break;
                case "tinyint": w.Write((byte)0x26); w.Write((byte)1); break;
                case "smallint": w.Write((byte)0x26); w.Write((byte)2); break;
                case "bigint": w.Write((byte)0x26); w.Write((byte)8); break;
                case "bit": w.Write((byte)0x68); w.Write((byte)1); break;
                case "money": case "smallmoney": w.Write((byte)0x6E); w.Write((byte)8); break;
                case "float": w.Write((byte)0x6D); w.Write((byte)8); break;
                case "real": w.Write((byte)0x6D); w.Write((byte)4); break;
                case "datetime": case "smalldatetime": case "date": case "datetime2": w.Write((byte)0x6F); w.Write((byte)8); break;
                case "decimal": case "numeric": w.Write((byte)0x6C); w.Write((byte)17); w.Write((byte)Precision(c.Type)); w.Write((byte)Scale(c.Type)); break;
                default:
                    w.Write((byte)0xE7);
                    w.Write((ushort)(Short(c.Type) ? Length(c.Type) * 2 : 0xFFFF));
                    w.Write(Collation);
                    break;
            }
            BVarChar(w, c.Name);
        }
        var inv = CultureInfo.InvariantCulture;
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Count; i++)
            {
                object v = row[i] is DBNull ? null : row[i];
                string type = cols[i].Type, b = type.Split('(')[0];
                switch (b)
                {
                    case "int": case "integer": if (v == null) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToInt32(v, inv)); } break;
                    case "tinyint": if (v == null) w.Write((byte)0); else { w.Write((byte)1); w.Write(Convert.ToByte(v, inv)); } break;
                    case "smallint": if (v == null) w.Write((byte)0); else { w.Write((byte)2); w.Write(Convert.ToInt16(v, inv)); } break;
                    case "bigint": if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToInt64(v, inv)); } break;
                    case "bit": if (v == null) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)(v is bool bb ? (bb ? 1 : 0) : Convert.ToInt32(v, inv) != 0 ? 1 : 0)); } break;
                    case "money": case "smallmoney":
                        if (v == null) w.Write((byte)0);
                        else { long mv = (long)Math.Round(Convert.ToDecimal(v, inv) * 10000m); w.Write((byte)8); w.Write((int)(mv >> 32)); w.Write((uint)mv); }
                        break;
                    case "float": if (v == null) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v, inv)); } break;
                    case "real": if (v == null) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToSingle(v, inv)); } break;
                    case "datetime": case "smalldatetime": case "date": case "datetime2":
                        if (v == null) { w.Write((byte)0); break; }
                        var d = Convert.ToDateTime(v, inv);
                        int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                        long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300m / 10000000m);
                        if (ticks >= 25920000) { days++; ticks = 0; }
                        w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                        break;
                    case "decimal": case "numeric":
                    {
                        if (v == null) { w.Write((byte)0); break; }
                        int s = Scale(type);
                        decimal m = Math.Round(Convert.ToDecimal(v, inv), s);
                        var mag = BigInteger.Abs(new BigInteger(m * (decimal)BigInteger.Pow(10, Math.Min(s, 28))));
                        var bytes = new byte[16];
                        mag.ToByteArray(isUnsigned: true).CopyTo(bytes, 0);
                        w.Write((byte)17); w.Write((byte)(m < 0 ? 0 : 1)); w.Write(bytes);
                        break;
                    }
                    default:
                        string str = v == null ? null : v is DateTime dt ? dt.ToString("yyyy-MM-dd HH:mm:ss.fff", inv) : Convert.ToString(v, inv);
                        byte[] sb = str == null ? null : Encoding.Unicode.GetBytes(str);
                        if (Short(type)) { if (sb == null) w.Write((ushort)0xFFFF); else { w.Write((ushort)sb.Length); w.Write(sb); } }
                        else if (sb == null) w.Write(ulong.MaxValue);
                        else { w.Write((ulong)sb.Length); if (sb.Length > 0) { w.Write(sb.Length); w.Write(sb); } w.Write(0); }
                        break;
                }
            }
        }
    }

    static int[] Args(string type) => type.Contains('(') ? type.Substring(type.IndexOf('(') + 1).TrimEnd(')').Split(',').Select(x => int.TryParse(x, out int n) ? n : -1).ToArray() : new int[0];
    static int Precision(string type) { var a = Args(type); return a.Length > 0 ? a[0] : 18; }
    static int Scale(string type) { var a = Args(type); return a.Length > 1 ? a[1] : 0; }
    static int Length(string type) { var a = Args(type); return a.Length > 0 ? a[0] : 1; }
    static bool Short(string type)
    {
        string b = type.Split('(')[0];
        return (b == "char" || b == "nchar" || b == "varchar" || b == "nvarchar") && Length(type) > 0 && Length(type) <= 4000;
    }
}
