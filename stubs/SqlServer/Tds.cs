// Stand-in for SQL Server: the TDS 7.4 wire protocol (packets, PRELOGIN, LOGIN7, tokens)
// as Mono's managed SqlClient speaks it. Statements are run by Session over PostgreSQL.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    static class TdsType
    {
        public const byte Null = 0x1F, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A,
            Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, Int8 = 0x7F,
            Guid = 0x24, IntN = 0x26, Decimal = 0x37, Numeric = 0x3F, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C,
            FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A,
            DateTimeOffsetN = 0x2B, Char = 0x2F, VarChar = 0x27, Binary = 0x2D, VarBinary = 0x25,
            BigVarBin = 0xA5, BigVarChr = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
            Xml = 0xF1, Udt = 0xF0, Text = 0x23, Image = 0x22, NText = 0x63, SsVariant = 0x62;
    }

    /// <summary>A value read from an RPC parameter, with the SQL Server type it came as.</summary>
    class RpcParam
    {
        public string Name;
        public bool Output;
        public object Value;      // null for SQL NULL
        public string SqlType;    // e.g. "int", "nvarchar(4000)"
        public byte TypeByte;
        public int MaxLen;
        public byte Precision, Scale;
    }

    class TdsReader
    {
        readonly byte[] b; int p;
        public TdsReader(byte[] data, int start = 0) { b = data; p = start; }
        public int Pos { get => p; set => p = value; }
        public bool Eof => p >= b.Length;
        public byte U8() => b[p++];
        public ushort U16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(p)); p += 2; return v; }
        public int I32() { var v = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(p)); p += 4; return v; }
        public uint U32() { var v = BinaryPrimitives.ReadUInt32LittleEndian(b.AsSpan(p)); p += 4; return v; }
        public long I64() { var v = BinaryPrimitives.ReadInt64LittleEndian(b.AsSpan(p)); p += 8; return v; }
        public ulong U64() { var v = BinaryPrimitives.ReadUInt64LittleEndian(b.AsSpan(p)); p += 8; return v; }
        public byte[] Bytes(int n) { var r = b.AsSpan(p, n).ToArray(); p += n; return r; }
        public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(b, p, chars * 2); p += chars * 2; return s; }
        public string BVarchar() => Ucs2(U8());
        public string UsVarchar() => Ucs2(U16());

        public byte[] Plp()
        {
            ulong total = U64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true) { uint n = U32(); if (n == 0) break; ms.Write(b, p, (int)n); p += (int)n; }
            return ms.ToArray();
        }

        public void SkipAllHeaders(out long transactionDescriptor)
        {
            transactionDescriptor = 0;
            int start = p; int total = I32();
            while (p < start + total)
            {
                int hs = p; int len = I32(); ushort type = U16();
                if (type == 2) transactionDescriptor = I64();
                p = hs + len;
            }
            p = start + total;
        }

        /// <summary>Reads TYPE_INFO and the value of one RPC parameter.</summary>
        public void ReadTypedValue(RpcParam prm)
        {
            byte t = U8(); prm.TypeByte = t;
            switch (t)
            {
                case TdsType.Null: prm.SqlType = "int"; prm.Value = null; return;
                case TdsType.Int1: prm.SqlType = "tinyint"; prm.Value = (int)U8(); return;
                case TdsType.Bit: prm.SqlType = "bit"; prm.Value = U8() != 0; return;
                case TdsType.Int2: prm.SqlType = "smallint"; prm.Value = (short)U16(); return;
                case TdsType.Int4: prm.SqlType = "int"; prm.Value = I32(); return;
                case TdsType.Int8: prm.SqlType = "bigint"; prm.Value = I64(); return;
                case TdsType.Flt4: prm.SqlType = "real"; prm.Value = (double)BitConverter.Int32BitsToSingle(I32()); return;
                case TdsType.Flt8: prm.SqlType = "float"; prm.Value = BitConverter.Int64BitsToDouble(I64()); return;
                case TdsType.Money: prm.SqlType = "money"; prm.Value = ReadMoney(8); return;
                case TdsType.Money4: prm.SqlType = "money"; prm.Value = ReadMoney(4); return;
                case TdsType.DateTime: prm.SqlType = "datetime"; prm.Value = ReadDateTime(8); return;
                case TdsType.DateTim4: prm.SqlType = "datetime"; prm.Value = ReadDateTime(4); return;
            }
            int maxLen = 0;
            switch (t)
            {
                case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN: case TdsType.DateTimeN: case TdsType.Guid:
                    maxLen = U8(); break;
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.Decimal: case TdsType.Numeric:
                    maxLen = U8(); prm.Precision = U8(); prm.Scale = U8(); break;
                case TdsType.DateN: break;
                case TdsType.TimeN: case TdsType.DateTime2N: case TdsType.DateTimeOffsetN: prm.Scale = U8(); break;
                case TdsType.BigVarChr: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar:
                    // The five collation bytes are skipped, and char/varchar text is always
                    // decoded with Latin1, which GetAnsi sets to code page 936. SQL Server decodes
                    // with the collation the client sends.
                    maxLen = U16(); Bytes(5); break;
                case TdsType.BigVarBin: case TdsType.BigBinary: maxLen = U16(); break;
                case TdsType.Text: case TdsType.NText: maxLen = I32(); Bytes(5); break;
                case TdsType.Image: maxLen = I32(); break;
                case TdsType.Xml: if (U8() != 0) { BVarchar(); BVarchar(); UsVarchar(); } maxLen = 0xFFFF; break;
                // Other parameter types, such as sql_variant or UDT, throw here. SQL Server
                // accepts them.
                default: throw new NotSupportedException("TDS parameter type 0x" + t.ToString("X2"));
            }
            prm.MaxLen = maxLen;
            switch (t)
            {
                case TdsType.IntN:
                    {
                        int n = U8(); prm.SqlType = n == 8 ? "bigint" : n == 2 ? "smallint" : n == 1 ? "tinyint" : "int";
                        if (maxLen == 8) prm.SqlType = "bigint"; else if (maxLen == 4) prm.SqlType = "int";
                        prm.Value = n switch { 0 => null, 1 => (object)(int)U8(), 2 => (short)U16(), 4 => I32(), _ => I64() };
                        return;
                    }
                case TdsType.BitN: { prm.SqlType = "bit"; int n = U8(); prm.Value = n == 0 ? null : (object)(U8() != 0); return; }
                case TdsType.FltN:
                    {
                        prm.SqlType = maxLen == 4 ? "real" : "float"; int n = U8();
                        prm.Value = n == 0 ? null : n == 4 ? (object)(double)BitConverter.Int32BitsToSingle(I32()) : BitConverter.Int64BitsToDouble(I64());
                        return;
                    }
                case TdsType.MoneyN: { prm.SqlType = "money"; int n = U8(); prm.Value = n == 0 ? null : (object)ReadMoney(n); return; }
                case TdsType.DateTimeN: { prm.SqlType = "datetime"; int n = U8(); prm.Value = n == 0 ? null : (object)ReadDateTime(n); return; }
                case TdsType.Guid: { prm.SqlType = "uniqueidentifier"; int n = U8(); prm.Value = n == 0 ? null : (object)new Guid(Bytes(16)); return; }
                case TdsType.DecimalN: case TdsType.NumericN: case TdsType.Decimal: case TdsType.Numeric:
                    {
                        prm.SqlType = $"decimal({prm.Precision},{prm.Scale})"; int n = U8();
                        if (n == 0) { prm.Value = null; return; }
                        bool pos = U8() == 1; var mag = Bytes(n - 1);
                        var bi = new System.Numerics.BigInteger(mag, isUnsigned: true, isBigEndian: false);
                        decimal d = (decimal)bi; for (int i = 0; i < prm.Scale; i++) d /= 10m;
                        prm.Value = pos ? d : -d; return;
                    }
                case TdsType.DateN:
                    {
                        prm.SqlType = "date"; int n = U8(); if (n == 0) { prm.Value = null; return; }
                        prm.Value = new DateTime(1, 1, 1).AddDays(ReadU24()); return;
                    }
                case TdsType.TimeN:
                    {
                        prm.SqlType = "time"; int n = U8(); if (n == 0) { prm.Value = null; return; }
                        prm.Value = TimeSpan.FromTicks(ReadScaledTime(n, prm.Scale)); return;
                    }
                case TdsType.DateTime2N: case TdsType.DateTimeOffsetN:
                    {
                        prm.SqlType = "datetime2"; int n = U8(); if (n == 0) { prm.Value = null; return; }
                        int tlen = n - 3 - (t == TdsType.DateTimeOffsetN ? 2 : 0);
                        long ticks = ReadScaledTime(tlen, prm.Scale); int days = ReadU24();
                        var dt = new DateTime(1, 1, 1).AddDays(days).AddTicks(ticks);
                        // The stored time is UTC, so adding the offset yields a local DateTime
                        // typed datetime2 and the offset itself is dropped. SQL Server keeps
                        // datetimeoffset values with their offset.
                        if (t == TdsType.DateTimeOffsetN) { short off = (short)U16(); dt = dt.AddMinutes(off); }
                        prm.Value = dt; return;
                    }
                case TdsType.BigVarChr: case TdsType.BigChar: case TdsType.NVarChar: case TdsType.NChar:
                    {
                        bool uni = t == TdsType.NVarChar || t == TdsType.NChar;
                        prm.SqlType = (uni ? "nvarchar" : "varchar") + (maxLen == 0xFFFF ? "(max)" : "(" + (uni ? maxLen / 2 : maxLen) + ")");
                        byte[] data;
                        if (maxLen == 0xFFFF) data = Plp();
                        else { int n = U16(); data = n == 0xFFFF ? null : Bytes(n); }
                        prm.Value = data == null ? null : uni ? Encoding.Unicode.GetString(data) : Latin1.GetString(data);
                        return;
                    }
                case TdsType.BigVarBin: case TdsType.BigBinary:
                    {
                        // Every binary parameter is typed varbinary(max) whatever its declared
                        // length. SQL Server keeps binary(n) and varbinary(n).
                        prm.SqlType = "varbinary(max)";
                        if (maxLen == 0xFFFF) prm.Value = Plp();
                        else { int n = U16(); prm.Value = n == 0xFFFF ? null : Bytes(n); }
                        return;
                    }
                case TdsType.Text: case TdsType.NText: case TdsType.Image:
                    {
                        prm.SqlType = t == TdsType.Image ? "varbinary(max)" : t == TdsType.NText ? "nvarchar(max)" : "varchar(max)";
                        int n = I32(); if (n == -1) { prm.Value = null; return; }
                        var data = Bytes(n);
                        prm.Value = t == TdsType.Image ? data : t == TdsType.NText ? Encoding.Unicode.GetString(data) : (object)Latin1.GetString(data);
                        return;
                    }
                case TdsType.Xml:
                    {
                        prm.SqlType = "xml"; var data = Plp();
                        prm.Value = data == null ? null : Encoding.Unicode.GetString(data); return;
                    }
            }
        }

        public static readonly Encoding Latin1 = GetAnsi();

        static Encoding GetAnsi()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(936);
        }

        int ReadU24() { int v = b[p] | (b[p + 1] << 8) | (b[p + 2] << 16); p += 3; return v; }

        long ReadScaledTime(int len, int scale)
        {
            long v = 0; for (int i = 0; i < len; i++) v |= (long)b[p + i] << (8 * i); p += len;
            for (int i = scale; i < 7; i++) v *= 10;
            return v;
        }

        decimal ReadMoney(int n)
        {
            long v = n == 4 ? I32() : ((long)I32() << 32) | U32();
            return v / 10000m;
        }

        DateTime ReadDateTime(int n)
        {
            if (n == 4) { int days = U16(); int mins = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
            int d = I32(); uint ticks = U32();
            return new DateTime(1900, 1, 1).AddDays(d).AddTicks((long)Math.Round(ticks * (10000000.0 / 300.0)));
        }
    }

    /// <summary>Builds a token stream for one response; Flush splits it into packets.</summary>
    class TdsWriter
    {
        readonly MemoryStream ms = new MemoryStream();
        public void U8(byte v) => ms.WriteByte(v);
        public void U16(ushort v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, v); ms.Write(s); }
        public void I32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); ms.Write(s); }
        public void U32(uint v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(s, v); ms.Write(s); }
        public void I64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); ms.Write(s); }
        public void Bytes(byte[] v) => ms.Write(v, 0, v.Length);
        public void Ucs2(string s) => Bytes(Encoding.Unicode.GetBytes(s));
        public void BVarchar(string s) { s ??= ""; if (s.Length > 255) s = s.Substring(0, 255); U8((byte)s.Length); Ucs2(s); }
        public void UsVarchar(string s) { s ??= ""; if (s.Length > 65535) s = s.Substring(0, 65535); U16((ushort)s.Length); Ucs2(s); }
        public long Length => ms.Length;

        /// <summary>Chinese_PRC_CI_AS: varchar parameters come in code page 936.</summary>
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            var nb = Encoding.Unicode.GetBytes(newValue); var ob = Encoding.Unicode.GetBytes(oldValue);
            U8(0xE3); U16((ushort)(3 + nb.Length + ob.Length)); U8(type);
            U8((byte)newValue.Length); Bytes(nb); U8((byte)oldValue.Length); Bytes(ob);
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            U8(0xE3); U16((ushort)(3 + newValue.Length + oldValue.Length)); U8(type);
            U8((byte)newValue.Length); Bytes(newValue); U8((byte)oldValue.Length); Bytes(oldValue);
        }

        public void LoginAck()
        {
            const string prog = "Microsoft SQL Server";
            U8(0xAD); U16((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
            U8(1); U8(0x74); U8(0x00); U8(0x00); U8(0x04);
            // The TDS version, version bytes and program name are fixed, whatever backend runs the
            // statements. SQL Server reports its own build here.
            BVarchar(prog); U8(15); U8(0); U8(0x07); U8(0xD0);
        }

        public void Message(bool error, int number, byte state, byte cls, string text, string proc, int line)
        {
            text ??= ""; if (text.Length > 4000) text = text.Substring(0, 4000);
            // The server name is always "(local)". SQL Server sends its instance name.
            proc ??= ""; const string server = "(local)";
            int len = 4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + proc.Length * 2 + 4;
            U8(error ? (byte)0xAA : (byte)0xAB); U16((ushort)len);
            I32(number); U8(state); U8(cls); UsVarchar(text); BVarchar(server); BVarchar(proc); I32(line);
        }

        public const ushort DoneMore = 0x1, DoneError = 0x2, DoneInXact = 0x4, DoneCount = 0x10, DoneAttn = 0x20;
        public void Done(byte token, ushort status, ushort curCmd, long rows) { U8(token); U16(status); U16(curCmd); I64(rows); }

        public void ReturnStatus(int v) { U8(0x79); I32(v); }

        public async Task FlushAsync(NetworkStream stream, int packetSize)
        {
            var data = ms.ToArray(); ms.SetLength(0);
            int chunk = packetSize - 8, off = 0; byte id = 1;
            var buf = new byte[packetSize];
            do
            {
                int n = Math.Min(chunk, data.Length - off);
                buf[0] = 4; buf[1] = (byte)(off + n >= data.Length ? 1 : 0);
                BinaryPrimitives.WriteUInt16BigEndian(buf.AsSpan(2), (ushort)(n + 8));
                // Bytes 4–5 (the SPID) are always zero. SQL Server puts the session's process id
                // there.
                buf[4] = 0; buf[5] = 0; buf[6] = id++; buf[7] = 0;
                Buffer.BlockCopy(data, off, buf, 8, n);
                await stream.WriteAsync(buf.AsMemory(0, n + 8));
                off += n;
            } while (off < data.Length);
            await stream.FlushAsync();
        }
    }

    /// <summary>One result column as it goes out in COLMETADATA.</summary>
    class OutColumn
    {
        public string Name;
        public Type ClrType;
        public bool IsBit;
        public byte Scale;      // decimal scale
        public bool Max;        // nvarchar(max)/varbinary(max): PLP encoding
        public bool Single;     // real
        public int IntSize = 4;
    }

    static class RowEncoder
    {
        public static void ColMetadata(TdsWriter w, IList<OutColumn> cols)
        {
            w.U8(0x81); w.U16((ushort)cols.Count);
            foreach (var c in cols)
            {
                // Every column is flagged nullable with user type 0, whatever the real column
                // allows. SQL Server reports each column's own nullability.
                w.U32(0); w.U16(0x0001 | 0x0008); // nullable, updateable unknown
                TypeInfo(w, c);
                w.BVarchar(c.Name);
            }
        }

        public static void TypeInfo(TdsWriter w, OutColumn c)
        {
            // Clients see these fixed choices rather than the declared types SQL Server would
            // report. Integers use IntSize, decimals always have precision 38, DateTime and
            // DateTimeOffset are always datetime2(7), and strings are nvarchar of 8000 bytes or
            // max.
            var t = c.ClrType;
            if (c.IsBit || t == typeof(bool)) { w.U8(TdsType.BitN); w.U8(1); }
            else if (t == typeof(byte) || t == typeof(short) || t == typeof(int) || t == typeof(long)) { w.U8(TdsType.IntN); w.U8((byte)c.IntSize); }
            else if (t == typeof(decimal)) { w.U8(TdsType.DecimalN); w.U8(17); w.U8(38); w.U8(c.Scale); }
            else if (t == typeof(double) || t == typeof(float)) { w.U8(TdsType.FltN); w.U8(c.Single ? (byte)4 : (byte)8); }
            else if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) { w.U8(TdsType.DateTime2N); w.U8(7); }
            else if (t == typeof(TimeSpan)) { w.U8(TdsType.TimeN); w.U8(7); }
            else if (t == typeof(Guid)) { w.U8(TdsType.Guid); w.U8(16); }
            else if (t == typeof(byte[])) { w.U8(TdsType.BigVarBin); w.U16(c.Max ? (ushort)0xFFFF : (ushort)8000); }
            else { w.U8(TdsType.NVarChar); w.U16(c.Max ? (ushort)0xFFFF : (ushort)8000); w.Bytes(TdsWriter.Collation); }
        }

        public static void Row(TdsWriter w, IList<OutColumn> cols, object[] vals)
        {
            w.U8(0xD1);
            for (int i = 0; i < cols.Count; i++) Value(w, cols[i], vals[i]);
        }

        public static void Value(TdsWriter w, OutColumn c, object v)
        {
            var t = c.ClrType;
            bool isNull = v == null || v is DBNull;
            if (c.IsBit || t == typeof(bool))
            {
                if (isNull) { w.U8(0); return; }
                w.U8(1); w.U8(Convert.ToBoolean(v is string s0 ? (object)(s0 != "0" && s0 != "") : v) ? (byte)1 : (byte)0); return;
            }
            if (t == typeof(byte) || t == typeof(short) || t == typeof(int) || t == typeof(long))
            {
                if (isNull) { w.U8(0); return; }
                long l = Convert.ToInt64(v);
                w.U8((byte)c.IntSize);
                if (c.IntSize == 1) w.U8((byte)l); else if (c.IntSize == 2) w.U16((ushort)(short)l); else if (c.IntSize == 4) w.I32((int)l); else w.I64(l);
                return;
            }
            if (t == typeof(decimal))
            {
                if (isNull) { w.U8(0); return; }
                decimal d = Convert.ToDecimal(v);
                d = Math.Round(d, c.Scale);
                var bi = new System.Numerics.BigInteger(Math.Abs(d) * Pow10(c.Scale));
                w.U8(17); w.U8(d >= 0 ? (byte)1 : (byte)0);
                var mag = new byte[16]; var bb = bi.ToByteArray(isUnsigned: true, isBigEndian: false);
                Array.Copy(bb, mag, Math.Min(16, bb.Length)); w.Bytes(mag);
                return;
            }
            if (t == typeof(double) || t == typeof(float))
            {
                if (isNull) { w.U8(0); return; }
                if (c.Single) { w.U8(4); w.I32(BitConverter.SingleToInt32Bits(Convert.ToSingle(v))); }
                else { w.U8(8); w.I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); }
                return;
            }
            if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
            {
                if (isNull) { w.U8(0); return; }
                // A DateTimeOffset is converted to local time and sent as datetime2, which loses
                // the offset.
                DateTime dt = v is DateTimeOffset dto ? dto.LocalDateTime : v is DateOnly dol ? dol.ToDateTime(TimeOnly.MinValue) : Convert.ToDateTime(v);
                long ticks = dt.TimeOfDay.Ticks; int days = (int)(dt.Date - DateTime.MinValue).TotalDays;
                w.U8(8);
                for (int i = 0; i < 5; i++) w.U8((byte)(ticks >> (8 * i)));
                w.U8((byte)days); w.U8((byte)(days >> 8)); w.U8((byte)(days >> 16));
                return;
            }
            if (t == typeof(TimeSpan))
            {
                if (isNull) { w.U8(0); return; }
                long ticks = v is TimeOnly to ? to.Ticks : ((TimeSpan)v).Ticks;
                w.U8(5); for (int i = 0; i < 5; i++) w.U8((byte)(ticks >> (8 * i)));
                return;
            }
            if (t == typeof(Guid))
            {
                if (isNull) { w.U8(0); return; }
                w.U8(16); w.Bytes(((Guid)v).ToByteArray()); return;
            }
            byte[] data = isNull ? null : t == typeof(byte[]) ? (byte[])v : Encoding.Unicode.GetBytes(Session.ToText(v));
            if (c.Max)
            {
                if (data == null) { w.I64(-1); return; }
                w.I64(data.Length);
                if (data.Length > 0) { w.U32((uint)data.Length); w.Bytes(data); }
                w.U32(0);
            }
            else
            {
                if (data == null) { w.U16(0xFFFF); return; }
                w.U16((ushort)data.Length); w.Bytes(data);
            }
        }

        static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }
    }

    /// <summary>One client connection: reads request messages and answers them.</summary>
    class TdsConnection
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        int packetSize = 4096;
        Session session;

        public TdsConnection(TcpClient c) { client = c; stream = c.GetStream(); }

        async Task<(byte type, byte status, byte[] data)> ReadMessageAsync()
        {
            var ms = new MemoryStream(); var hdr = new byte[8]; byte type = 0, status = 0, first = 0;
            while (true)
            {
                if (!await ReadExactAsync(hdr, 8)) return (0, 0, null);
                type = hdr[0]; status = hdr[1]; if (ms.Length == 0) first = status;
                int len = BinaryPrimitives.ReadUInt16BigEndian(hdr.AsSpan(2)) - 8;
                var body = new byte[len];
                if (!await ReadExactAsync(body, len)) return (0, 0, null);
                ms.Write(body);
                if ((status & 1) != 0) break;
            }
            return (type, first, ms.ToArray());
        }

        async Task<bool> ReadExactAsync(byte[] buf, int n)
        {
            int off = 0;
            while (off < n) { int r = await stream.ReadAsync(buf.AsMemory(off, n - off)); if (r <= 0) return false; off += r; }
            return true;
        }

        public async Task RunAsync()
        {
            try
            {
                while (true)
                {
                    var (type, status, data) = await ReadMessageAsync();
                    if (data == null) break;
                    var w = new TdsWriter();
                    if (session != null && (status & 0x08) != 0) session.ResetConnection();
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: Login(data, w); break;
                        case 0x01:
                            {
                                // The transaction descriptor from ALL_HEADERS is discarded here
                                // and in the RPC and transaction-manager paths. SQL Server uses it
                                // to tie a request to a transaction.
                                var r = new TdsReader(data); r.SkipAllHeaders(out _);
                                string sql = r.Ucs2((data.Length - r.Pos) / 2);
                                session.ExecuteBatch(sql, w);
                                break;
                            }
                        case 0x03: session.ExecuteRpc(ParseRpc(data), w); break;
                        case 0x0E: TransactionManager(data, w); break;
                        case 0x06: w.Done(0xFD, TdsWriter.DoneAttn, 0, 0); break;
                        default:
                            w.Message(true, 40000, 1, 16, "Unsupported TDS message type " + type, "", 1);
                            w.Done(0xFD, TdsWriter.DoneError, 0, 0); break;
                    }
                    await w.FlushAsync(stream, packetSize);
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Log.Write("connection error: " + ex); }
            finally
            {
                session?.Dispose();
                client.Dispose();
            }
        }

        /// <summary>
        /// The client's PRELOGIN options are never read, and the same reply goes out every time.
        /// SQL Server answers based on what the client asks for.
        /// </summary>
        void PreLogin(TdsWriter w)
        {
            // options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator
            byte[][] vals = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            byte[] ids = { 0, 1, 2, 3, 4 };
            int off = ids.Length * 5 + 1;
            foreach (var (id, v) in ids.Zip(vals))
            {
                w.U8(id); w.U8((byte)(off >> 8)); w.U8((byte)off); w.U8((byte)(v.Length >> 8)); w.U8((byte)v.Length);
                off += v.Length;
            }
            w.U8(0xFF);
            foreach (var v in vals) w.Bytes(v);
        }

        void Login(byte[] data, TdsWriter w)
        {
            var r = new TdsReader(data);
            r.Pos = 8; int requested = r.I32();
            string Str(int at) { r.Pos = at; int off = r.U16(); int len = r.U16(); var rr = new TdsReader(data, off); return rr.Ucs2(len); }
            // The user name is read but never checked and the password is not read, so the login
            // succeeds whenever Session.Open does. SQL Server authenticates and rejects bad
            // credentials.
            string user = Str(40), database = Str(68);
            if (requested >= 512 && requested <= 32767) packetSize = requested;
            try
            {
                session = new Session(Program.Config) { DatabaseName = database };
                session.Open();
            }
            catch (Exception ex)
            {
                Log.Write("login failed: " + ex.Message);
                w.Message(true, 4060, 1, 11, $"Cannot open database \"{database}\" requested by the login. The login failed. ({ex.Message})", "", 1);
                w.Done(0xFD, TdsWriter.DoneError, 0, 0);
                session = null;
                return;
            }
            // An empty database name falls back to a fixed name. SQL Server would use the login's
            // default database.
            session.DatabaseName = string.IsNullOrEmpty(database) ? "shippingweb" : database;
            w.EnvChange(1, session.DatabaseName, "master");
            w.Message(false, 5701, 2, 0, $"Changed database context to '{session.DatabaseName}'.", "", 1);
            w.EnvChangeBytes(7, TdsWriter.Collation, Array.Empty<byte>());
            w.EnvChange(2, "us_english", "");
            w.LoginAck();
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
        }

        List<RpcCall> ParseRpc(byte[] data)
        {
            var r = new TdsReader(data); r.SkipAllHeaders(out _);
            var calls = new List<RpcCall>();
            while (!r.Eof)
            {
                var call = new RpcCall();
                ushort nl = r.U16();
                if (nl == 0xFFFF) call.ProcId = r.U16(); else call.Name = r.Ucs2(nl);
                r.U16(); // option flags
                while (!r.Eof)
                {
                    byte peek = data[r.Pos];
                    if (peek == 0xFF || peek == 0xFE || peek == 0x80) { r.U8(); break; }
                    var prm = new RpcParam { Name = r.BVarchar() };
                    byte flags = r.U8(); prm.Output = (flags & 1) != 0;
                    r.ReadTypedValue(prm);
                    call.Params.Add(prm);
                }
                calls.Add(call);
            }
            return calls;
        }

        void TransactionManager(byte[] data, TdsWriter w)
        {
            var r = new TdsReader(data); r.SkipAllHeaders(out _);
            ushort req = r.U16();
            try
            {
                switch (req)
                {
                    // The isolation level and name bytes of the begin request are not read. SQL
                    // Server applies them.
                    case 5: session.BeginTran(w); break;               // TM_BEGIN_XACT
                    case 7: session.CommitTran(w, true); break;         // TM_COMMIT_XACT
                    case 8: session.RollbackTran(w, true); break;       // TM_ROLLBACK_XACT
                    // A save request or any unknown request gets a plain DONE and no save point is
                    // made. SQL Server creates the save point or reports an error.
                    case 9: break;                                      // TM_SAVE_XACT
                    default: break;
                }
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception ex)
            {
                w.Message(true, 3902, 1, 16, ex.Message, "", 1);
                w.Done(0xFD, TdsWriter.DoneError, 0, 0);
            }
        }
    }

    class RpcCall
    {
        public string Name;
        public int ProcId;
        public List<RpcParam> Params = new List<RpcParam>();
    }

    static class Log
    {
        static readonly object gate = new object();
        public static bool Verbose = Environment.GetEnvironmentVariable("TDS_LOG_SQL") == "1";
        public static void Write(string s) { lock (gate) Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + s); }
    }
}
