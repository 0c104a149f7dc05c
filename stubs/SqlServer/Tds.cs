// Stand-in for Microsoft SQL Server (see Program.cs): the parts of the TDS protocol (7.4) that
// System.Data.SqlClient speaks: packets, the tokens of a reply, and the typed values of RPC parameters
// and result columns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads and writes TDS messages (one or more packets each) on a stream.</summary>
    internal sealed class TdsStream
    {
        public const byte Batch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login7 = 16, Sspi = 17, Prelogin = 18;

        private readonly Stream stream;
        private byte packetId;

        public TdsStream(Stream stream)
        {
            this.stream = stream;
        }

        public int PacketSize { get; set; } = 4096;

        /// <summary>The next message: its type, the status of its first packet and its payload; null at the end of the stream.</summary>
        public Tuple<byte, byte, byte[]> Read()
        {
            var payload = new MemoryStream();
            byte type = 0, status = 0;
            bool first = true;
            while (true)
            {
                byte[] header = ReadExactly(8);
                if (header == null)
                {
                    return null;
                }

                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(length - 8);
                if (body == null)
                {
                    return null;
                }

                if (first)
                {
                    type = header[0];
                    status = header[1];
                    first = false;
                }

                payload.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    return Tuple.Create(type, status, payload.ToArray());
                }
            }
        }

        /// <summary>Writes the payload as a message of the type, split into packets.</summary>
        public void Write(byte type, byte[] payload)
        {
            int offset = 0;
            do
            {
                int size = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + size >= payload.Length;
                var packet = new byte[size + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                // The SPID bytes of every packet header always get one fixed value, and the window
                // byte stays zero, whereas SQL Server puts the SPID of the session into every
                // reply packet.
                packet[5] = 0x33;
                packet[6] = ++packetId;
                Buffer.BlockCopy(payload, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            }
            while (offset < payload.Length);
            stream.Flush();
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }

                read += n;
            }

            return buffer;
        }
    }

    /// <summary>
    /// A TDS data type as TYPE_INFO gives it: the type code, the length or maximum length (-1: PLP,
    /// "max"), precision and scale.
    /// </summary>
    internal sealed class TdsType
    {
        public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DecimalN = 0x6A, NumericN = 0x6C, MoneyN = 0x6E, DateTimeN = 0x6F,
            Guid = 0x24, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B, VarBinary = 0xA5, Binary = 0xAD,
            VarChar = 0xA7, Char = 0xAF, NVarChar = 0xE7, NChar = 0xEF, Text = 0x23, NText = 0x63, Image = 0x22, Xml = 0xF1,
            Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTime4 = 0x3A, Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E,
            Money4 = 0x7A, Int8 = 0x7F, Null = 0x1F;

        /// <summary>The collation of every character column and parameter: Latin1_General_CI_AS.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private static readonly DateTime Epoch1900 = new DateTime(1900, 1, 1);

        public byte Code;
        public int Length;
        public byte Precision;
        public byte Scale;

        public TdsType(byte code, int length = 0, byte precision = 0, byte scale = 0)
        {
            Code = code;
            Length = length;
            Precision = precision;
            Scale = scale;
        }

        private bool UShortLength => Code == VarBinary || Code == Binary || Code == VarChar || Code == Char || Code == NVarChar || Code == NChar;

        private bool Plp => Code == Xml || (UShortLength && Length == -1);

        /// <summary>Reads a TYPE_INFO.</summary>
        public static TdsType Read(BinaryReader r)
        {
            byte code = r.ReadByte();
            var t = new TdsType(code);
            switch (code)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid:
                    t.Length = r.ReadByte();
                    break;
                case DecimalN: case NumericN:
                    t.Length = r.ReadByte();
                    t.Precision = r.ReadByte();
                    t.Scale = r.ReadByte();
                    break;
                case TimeN: case DateTime2N: case DateTimeOffsetN:
                    t.Scale = r.ReadByte();
                    break;
                case VarBinary: case Binary:
                    t.Length = ReadMaxLength(r);
                    break;
                case VarChar: case Char: case NVarChar: case NChar:
                    t.Length = ReadMaxLength(r);
                    // The five collation bytes are read past and dropped, so character values from
                    // every code page are later decoded the same way, whereas SQL Server decodes
                    // character data by the collation sent with it.
                    r.ReadBytes(5);
                    break;
                case Text: case NText:
                    t.Length = r.ReadInt32();
                    r.ReadBytes(5);
                    break;
                case Image:
                    t.Length = r.ReadInt32();
                    break;
                case Xml:
                    if (r.ReadByte() != 0)
                    {
                        r.ReadBytes(r.ReadByte() * 2);
                        r.ReadBytes(r.ReadByte() * 2);
                        r.ReadBytes(r.ReadUInt16() * 2);
                    }

                    break;
                case DateN: case Null:
                    break;
                case Int1: case Bit: t.Length = 1; break;
                case Int2: t.Length = 2; break;
                case Int4: case DateTime4: case Flt4: case Money4: t.Length = 4; break;
                case Int8: case Money: case DateTime: case Flt8: t.Length = 8; break;
                default:
                    // Types such as sql_variant, CLR user-defined types and table-valued
                    // parameters end here with an exception, whereas SQL Server accepts them in
                    // RPC parameters.
                    throw new NotSupportedException("TDS type 0x" + code.ToString("X2") + " is not supported.");
            }

            return t;
        }

        private static int ReadMaxLength(BinaryReader r)
        {
            int length = r.ReadUInt16();
            return length == 0xFFFF ? -1 : length;
        }

        /// <summary>Reads a value of this type (DBNull for NULL); an RPC parameter's text, ntext or image value has no text pointer.</summary>
        public object ReadValue(BinaryReader r, bool rpc = false)
        {
            int length;
            switch (Code)
            {
                case Null:
                    return DBNull.Value;
                case Int1: case Bit: case Int2: case Int4: case DateTime4: case Flt4: case Money4: case Int8: case Money: case DateTime: case Flt8:
                    return Decode(r.ReadBytes(Length));
                case Text: case NText: case Image:
                    if (rpc)
                    {
                        length = r.ReadInt32();
                        return length == -1 ? DBNull.Value : Decode(r.ReadBytes(length));
                    }

                    if (r.ReadByte() == 0)
                    {
                        return DBNull.Value;
                    }

                    r.ReadBytes(16 + 8);
                    length = r.ReadInt32();
                    return Decode(r.ReadBytes(length));
            }

            if (Plp)
            {
                ulong total = r.ReadUInt64();
                if (total == ulong.MaxValue)
                {
                    return DBNull.Value;
                }

                var data = new MemoryStream();
                for (int chunk = r.ReadInt32(); chunk != 0; chunk = r.ReadInt32())
                {
                    data.Write(r.ReadBytes(chunk), 0, chunk);
                }

                return Decode(data.ToArray());
            }

            if (UShortLength)
            {
                length = r.ReadUInt16();
                return length == 0xFFFF ? DBNull.Value : Decode(r.ReadBytes(length));
            }

            length = Code == DateN || Code == TimeN || Code == DateTime2N || Code == DateTimeOffsetN || Code == IntN || Code == BitN || Code == FltN
                || Code == MoneyN || Code == DateTimeN || Code == Guid || Code == DecimalN || Code == NumericN ? r.ReadByte() : 0;
            return length == 0 ? DBNull.Value : Decode(r.ReadBytes(length));
        }

        private object Decode(byte[] b)
        {
            switch (Code)
            {
                case IntN: case Int1: case Int2: case Int4: case Int8:
                    switch (b.Length)
                    {
                        case 1: return b[0];
                        case 2: return BitConverter.ToInt16(b, 0);
                        case 4: return BitConverter.ToInt32(b, 0);
                        default: return BitConverter.ToInt64(b, 0);
                    }

                case BitN: case Bit:
                    return b[0] != 0;
                case FltN: case Flt4: case Flt8:
                    return b.Length == 4 ? (object)BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                case MoneyN: case Money: case Money4:
                    long money = b.Length == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                    return money / 10000m;
                case DecimalN: case NumericN:
                    var magnitude = new BigInteger(b.AsSpan(1), isUnsigned: true);
                    decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, Scale);
                    return b[0] == 1 ? value : -value;
                case DateTimeN: case DateTime: case DateTime4:
                    if (b.Length == 4)
                    {
                        return Epoch1900.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    }

                    return Epoch1900.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0));
                case Guid:
                    return new System.Guid(b);
                case DateN:
                    return System.DateTime.MinValue.AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
                case TimeN:
                    return TimeSpan.FromTicks(TimeTicks(b, 0, b.Length));
                case DateTime2N: case DateTimeOffsetN:
                    int timeLength = Code == DateTime2N ? b.Length - 3 : b.Length - 5;
                    int days = b[timeLength] | (b[timeLength + 1] << 8) | (b[timeLength + 2] << 16);
                    var local = System.DateTime.MinValue.AddDays(days).AddTicks(TimeTicks(b, 0, timeLength));
                    if (Code == DateTime2N)
                    {
                        return local;
                    }

                    var offset = TimeSpan.FromMinutes(BitConverter.ToInt16(b, b.Length - 2));
                    return new DateTimeOffset(System.DateTime.SpecifyKind(local, DateTimeKind.Unspecified) + offset, offset);
                case VarBinary: case Binary: case Image:
                    return b;
                case VarChar: case Char: case Text:
                    // Single-byte character data is always decoded as Latin-1, whatever collation
                    // came with it, whereas SQL Server uses the code page of that collation.
                    return Encoding.Latin1.GetString(b);
                default:
                    return Encoding.Unicode.GetString(b);
            }
        }

        private long TimeTicks(byte[] b, int offset, int length)
        {
            long units = 0;
            for (int i = length - 1; i >= 0; i--)
            {
                units = (units << 8) | b[offset + i];
            }

            return units * (long)Math.Pow(10, 7 - Scale);
        }

        /// <summary>Writes the TYPE_INFO.</summary>
        public void WriteInfo(BinaryWriter w)
        {
            w.Write(Code);
            // Only the types that For returns get a length, precision or collation written after
            // the code. Any other code goes out as a bare byte, whereas SQL Server writes the full
            // TYPE_INFO of every type.
            switch (Code)
            {
                case IntN: case BitN: case FltN: case DateTimeN: case Guid:
                    w.Write((byte)Length);
                    break;
                case DecimalN:
                    // The decimal length is always 17, whatever the precision. SQL Server sends 5,
                    // 9, 13 or 17 to match the precision.
                    w.Write((byte)17);
                    w.Write(Precision);
                    w.Write(Scale);
                    break;
                case VarBinary:
                    w.Write((ushort)(Length < 0 ? 0xFFFF : Length));
                    break;
                case NVarChar:
                    w.Write((ushort)(Length < 0 ? 0xFFFF : Length));
                    w.Write(Collation);
                    break;
            }
        }

        /// <summary>Writes a value (null or DBNull: NULL) in this type.</summary>
        public void WriteValue(BinaryWriter w, object value)
        {
            bool isNull = value == null || value is DBNull;
            if (Code == NVarChar || Code == VarBinary)
            {
                byte[] data = isNull ? null : Code == VarBinary ? (byte[])value : Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                if (Length < 0)
                {
                    if (data == null)
                    {
                        w.Write(ulong.MaxValue);
                        return;
                    }

                    w.Write((ulong)data.Length);
                    if (data.Length > 0)
                    {
                        w.Write(data.Length);
                        w.Write(data);
                    }

                    w.Write(0);
                    return;
                }

                w.Write((ushort)(data == null ? 0xFFFF : data.Length));
                if (data != null)
                {
                    w.Write(data);
                }

                return;
            }

            if (isNull)
            {
                w.Write((byte)0);
                return;
            }

            switch (Code)
            {
                case IntN:
                    long n = Convert.ToInt64(value);
                    w.Write((byte)Length);
                    switch (Length)
                    {
                        case 1: w.Write((byte)n); break;
                        case 2: w.Write((short)n); break;
                        case 4: w.Write((int)n); break;
                        default: w.Write(n); break;
                    }

                    break;
                case BitN:
                    w.Write((byte)1);
                    w.Write((byte)(Convert.ToBoolean(value) ? 1 : 0));
                    break;
                case FltN:
                    w.Write((byte)Length);
                    if (Length == 4)
                    {
                        w.Write(Convert.ToSingle(value));
                    }
                    else
                    {
                        w.Write(Convert.ToDouble(value));
                    }

                    break;
                case DecimalN:
                    decimal d = Convert.ToDecimal(value);
                    var scaled = new BigInteger(Math.Round(Math.Abs(d) * (decimal)Math.Pow(10, Scale), 0));
                    byte[] magnitude = new byte[16];
                    scaled.TryWriteBytes(magnitude, out _, isUnsigned: true);
                    w.Write((byte)17);
                    w.Write((byte)(d < 0 ? 0 : 1));
                    w.Write(magnitude);
                    break;
                case DateTimeN:
                    DateTime t = value is DateTimeOffset o ? o.LocalDateTime : Convert.ToDateTime(value);
                    w.Write((byte)8);
                    w.Write((int)(t.Date - Epoch1900).TotalDays);
                    w.Write((uint)Math.Round(t.TimeOfDay.TotalMilliseconds * 3 / 10));
                    break;
                case DateN:
                    int days = (int)(Convert.ToDateTime(value).Date - System.DateTime.MinValue).TotalDays;
                    w.Write((byte)3);
                    w.Write((byte)days);
                    w.Write((byte)(days >> 8));
                    w.Write((byte)(days >> 16));
                    break;
                case Guid:
                    w.Write((byte)16);
                    w.Write(((System.Guid)value).ToByteArray());
                    break;
                // Only the types that For chooses can be written, and the others throw, whereas
                // SQL Server sends values of every type.
                default:
                    throw new NotSupportedException("Writing TDS type 0x" + Code.ToString("X2") + " is not supported.");
            }
        }

        /// <summary>The type a value of the .NET type is sent in (strings and binaries as "max").</summary>
        public static TdsType For(Type type)
        {
            switch (System.Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return new TdsType(BitN, 1);
                case TypeCode.Byte: return new TdsType(IntN, 1);
                case TypeCode.Int16: return new TdsType(IntN, 2);
                case TypeCode.Int32: return new TdsType(IntN, 4);
                case TypeCode.Int64: return new TdsType(IntN, 8);
                case TypeCode.Single: return new TdsType(FltN, 4);
                case TypeCode.Double: return new TdsType(FltN, 8);
                case TypeCode.Decimal: return new TdsType(DecimalN, 17, 38, 10);
                case TypeCode.DateTime: return new TdsType(DateTimeN, 8);
            }

            if (type == typeof(System.Guid))
            {
                return new TdsType(Guid, 16);
            }

            if (type == typeof(DateTimeOffset))
            {
                return new TdsType(DateTimeN, 8);
            }

            return new TdsType(type == typeof(byte[]) ? VarBinary : NVarChar, -1);
        }
    }

    /// <summary>Collects the tokens of a reply.</summary>
    internal sealed class TokenWriter
    {
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

        private readonly MemoryStream buffer = new MemoryStream();

        public TokenWriter()
        {
            W = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public BinaryWriter W { get; }

        public byte[] ToArray() => buffer.ToArray();

        public void WriteBVarChar(string s)
        {
            s = s ?? string.Empty;
            W.Write((byte)s.Length);
            W.Write(Encoding.Unicode.GetBytes(s));
        }

        public void WriteUsVarChar(string s)
        {
            s = s ?? string.Empty;
            W.Write((ushort)s.Length);
            W.Write(Encoding.Unicode.GetBytes(s));
        }

        public void WriteDone(byte token, ushort status, ushort command, long count)
        {
            W.Write(token);
            W.Write(status);
            W.Write(command);
            W.Write(count);
        }

        /// <summary>ENVCHANGE with string values (database, language, packet size).</summary>
        public void WriteEnvChange(byte type, string newValue, string oldValue)
        {
            var body = new TokenWriter();
            body.W.Write(type);
            body.WriteBVarChar(newValue);
            body.WriteBVarChar(oldValue);
            WriteToken(0xE3, body);
        }

        /// <summary>ENVCHANGE with binary values (collation, transaction begin/commit/rollback).</summary>
        public void WriteEnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            var body = new TokenWriter();
            body.W.Write(type);
            body.W.Write((byte)newValue.Length);
            body.W.Write(newValue);
            body.W.Write((byte)oldValue.Length);
            body.W.Write(oldValue);
            WriteToken(0xE3, body);
        }

        /// <summary>An ERROR (class above 10) or INFO message.</summary>
        public void WriteMessage(int number, byte state, byte severity, string text, string procedure, int line)
        {
            var body = new TokenWriter();
            body.W.Write(number);
            body.W.Write(state);
            body.W.Write(severity);
            body.WriteUsVarChar(text);
            // The server name in every message is this fixed string, whereas SQL Server sends the
            // name of its instance.
            body.WriteBVarChar("SQLSTANDIN");
            body.WriteBVarChar(procedure);
            body.W.Write(line);
            WriteToken(severity > 10 ? (byte)0xAA : (byte)0xAB, body);
        }

        public void WriteLoginAck()
        {
            var body = new TokenWriter();
            body.W.Write((byte)1);
            // The interface, TDS version and program version in LOGINACK are fixed, whereas SQL
            // Server reports the TDS version agreed at login and its own build.
            body.W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            body.WriteBVarChar("Microsoft SQL Server");
            body.W.Write(new byte[] { 16, 0, 0x07, 0xD0 });
            WriteToken(0xAD, body);
        }

        public void WriteColumns(IList<Column> columns)
        {
            W.Write((byte)0x81);
            W.Write((ushort)columns.Count);
            foreach (Column c in columns)
            {
                // Every column goes out with user type zero and the same flags, whatever its data,
                // whereas SQL Server sets the flags per column, for example for nullability and
                // identity.
                W.Write(0);
                W.Write((ushort)0x0009);
                c.Type.WriteInfo(W);
                WriteBVarChar(c.Name);
            }
        }

        public void WriteRow(IList<Column> columns, object[] values)
        {
            W.Write((byte)0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].Type.WriteValue(W, values[i]);
            }
        }

        public void WriteReturnStatus(int status)
        {
            W.Write((byte)0x79);
            W.Write(status);
        }

        public void WriteReturnValue(int ordinal, string name, TdsType type, object value)
        {
            W.Write((byte)0xAC);
            W.Write((ushort)ordinal);
            WriteBVarChar(name);
            W.Write((byte)0x01);
            W.Write(0);
            W.Write((ushort)0x0009);
            type.WriteInfo(W);
            type.WriteValue(W, value);
        }

        private void WriteToken(byte token, TokenWriter body)
        {
            byte[] data = body.ToArray();
            W.Write(token);
            W.Write((ushort)data.Length);
            W.Write(data);
        }
    }

    /// <summary>A column of a result set: its name and the type it is sent in.</summary>
    internal sealed class Column
    {
        public string Name;
        public TdsType Type;
    }
}
