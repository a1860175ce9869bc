// The TDS 7.4 pieces the SQL Server stand-in needs: packets, requests and response tokens.
using System.Data.Common;
using System.Text;
using Npgsql;
using NpgsqlTypes;

class TdsConnection
{
    readonly Stream stream;
    byte packetId;

    public TdsConnection(Stream stream) { this.stream = stream; }

    /// <summary>One whole request message (all its packets); a null message at end of stream.</summary>
    public (byte type, byte[] message) ReadMessage()
    {
        var message = new MemoryStream();
        byte type = 0;
        while (true)
        {
            byte[] header = ReadExactly(8);
            if (header == null) return (0, null);
            type = header[0];
            int length = (header[2] << 8) | header[3];
            message.Write(ReadExactly(length - 8) ?? throw new IOException());
            if ((header[1] & 0x01) != 0) return (type, message.ToArray());
        }
    }

    byte[] ReadExactly(int count)
    {
        var buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n == 0) return null;
            read += n;
        }
        return buffer;
    }

    public void Send(byte[] payload)
    {
        // Replies are cut into packets of at most 4008 bytes, whatever packet size the client
        // asked for at login. The SPID bytes stay zero, whereas SQL Server follows the negotiated
        // size and fills in the SPID.
        const int chunk = 4000;
        int offset = 0;
        do
        {
            int size = Math.Min(chunk, payload.Length - offset);
            bool last = offset + size >= payload.Length;
            var packet = new byte[size + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((size + 8) >> 8);
            packet[3] = (byte)(size + 8);
            packet[6] = packetId++;
            Array.Copy(payload, offset, packet, 8, size);
            stream.Write(packet);
            offset += size;
        } while (offset < payload.Length);
        stream.Flush();
    }
}

static class Requests
{
    public static NpgsqlCommand Batch(byte[] m)
    {
        int pos = BitConverter.ToInt32(m, 0);
        return new NpgsqlCommand(Encoding.Unicode.GetString(m, pos, m.Length - pos));
    }

    public static NpgsqlCommand Rpc(byte[] m)
    {
        int pos = BitConverter.ToInt32(m, 0);
        ushort nameLength = BitConverter.ToUInt16(m, pos); pos += 2;
        string procedure = null;
        if (nameLength == 0xFFFF)
        {
            ushort procId = BitConverter.ToUInt16(m, pos); pos += 2;
            // Any procedure id other than 10 throws here, whereas SQL Server would run that
            // procedure.
            if (procId != 10) throw new NotSupportedException("procedure id " + procId);
        }
        else
        {
            procedure = Encoding.Unicode.GetString(m, pos, nameLength * 2); pos += nameLength * 2;
        }
        pos += 2; // option flags

        var parameters = new List<(string name, object value, NpgsqlDbType type)>();
        while (pos < m.Length)
        {
            int length = m[pos++];
            string name = Encoding.Unicode.GetString(m, pos, length * 2).TrimStart('@'); pos += length * 2;
            pos++; // status
            parameters.Add((name, ReadValue(m, ref pos, out NpgsqlDbType type), type));
        }

        var command = new NpgsqlCommand();
        if (procedure == null)
        {
            // sp_executesql: @stmt, @params, then the statement's own parameters.
            command.CommandText = (string)parameters[0].value;
            foreach (var p in parameters.Skip(2))
                command.Parameters.Add(new NpgsqlParameter(p.name, p.type) { Value = p.value });
        }
        else
        {
            var arguments = parameters.Select((p, i) => "\"" + p.name.ToLowerInvariant() + "\" => $" + (i + 1));
            command.CommandText = "SELECT * FROM " + procedure + "(" + string.Join(", ", arguments) + ")";
            foreach (var p in parameters)
                command.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = p.type, Value = p.value });
        }
        return command;
    }

    /// <summary>
    /// The parameter types the program sends: strings (NVARCHAR), ints (INTN) and DateTime
    /// (DATETIMN).
    /// </summary>
    static object ReadValue(byte[] m, ref int pos, out NpgsqlDbType type)
    {
        byte typeId = m[pos++];
        switch (typeId)
        {
            case 0xE7: // NVARCHAR
            {
                type = NpgsqlDbType.Text;
                pos += 2 + 5; // max length, collation
                ushort length = BitConverter.ToUInt16(m, pos); pos += 2;
                if (length == 0xFFFF) return DBNull.Value;
                string s = Encoding.Unicode.GetString(m, pos, length); pos += length;
                return s;
            }
            case 0x26: // INTN
            {
                pos++;
                int length = m[pos++];
                type = length == 8 ? NpgsqlDbType.Bigint : length == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
                object v = length switch
                {
                    0 => DBNull.Value,
                    1 => (short)m[pos],
                    2 => BitConverter.ToInt16(m, pos),
                    4 => BitConverter.ToInt32(m, pos),
                    _ => (object)BitConverter.ToInt64(m, pos),
                };
                pos += length;
                return v;
            }
            case 0x6F: // DATETIMN
            {
                type = NpgsqlDbType.Timestamp;
                pos++;
                int length = m[pos++];
                if (length == 0) return DBNull.Value;
                int days = BitConverter.ToInt32(m, pos);
                uint ticks = BitConverter.ToUInt32(m, pos + 4);
                pos += length;
                return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
            }
            // Only these three parameter types are read, and any other type throws here; SQL
            // Server accepts every TDS type.
            default:
                throw new NotSupportedException("TDS type 0x" + typeId.ToString("X2"));
        }
    }
}

static class Tokens
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public static byte[] LoginReply()
    {
        var o = new BinaryWriter(new MemoryStream());
        o.Write(new byte[] { 0xE3, 0x08, 0x00, 0x07, 0x05 }); o.Write(Collation); o.Write((byte)0);
        byte[] program = Encoding.Unicode.GetBytes("RiskMgmt SQL stand-in");
        o.Write((byte)0xAD); o.Write((ushort)(1 + 4 + 1 + program.Length + 4));
        o.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
        o.Write((byte)(program.Length / 2)); o.Write(program);
        o.Write(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
        o.Write(Done(0xFD, 0, 0, 0));
        return ((MemoryStream)o.BaseStream).ToArray();
    }

    public static byte[] Done(byte token, ushort status, ushort command, long rows)
    {
        var o = new BinaryWriter(new MemoryStream());
        o.Write(token); o.Write(status); o.Write(command); o.Write(rows);
        return ((MemoryStream)o.BaseStream).ToArray();
    }

    public static byte[] ReturnStatus(int status)
    {
        var o = new byte[5];
        o[0] = 0x79;
        BitConverter.GetBytes(status).CopyTo(o, 1);
        return o;
    }

    public static byte[] Error(string message)
    {
        var body = new BinaryWriter(new MemoryStream());
        // Every error carries the same fixed number, state and severity, with no server, procedure
        // name or line number, unlike SQL Server's errors.
        body.Write(50000); body.Write((byte)1); body.Write((byte)16);
        body.Write((ushort)message.Length); body.Write(Encoding.Unicode.GetBytes(message));
        body.Write((byte)0); body.Write((byte)0); body.Write(0);
        byte[] b = ((MemoryStream)body.BaseStream).ToArray();
        var o = new BinaryWriter(new MemoryStream());
        o.Write((byte)0xAA); o.Write((ushort)b.Length); o.Write(b);
        return ((MemoryStream)o.BaseStream).ToArray();
    }

    enum Kind { Text, Int, Float, DateTime }

    /// <summary>
    /// Only int and short map to integers, and decimal is sent as a double; long, bool and every
    /// other type go out as text. SQL Server keeps each column's own type.
    /// </summary>
    static Kind KindOf(Type t) =>
        t == typeof(int) || t == typeof(short) ? Kind.Int :
        t == typeof(double) || t == typeof(float) || t == typeof(decimal) ? Kind.Float :
        t == typeof(DateTime) ? Kind.DateTime : Kind.Text;

    /// <summary>COLMETADATA and a ROW token per row of the reader's current result.</summary>
    public static byte[] ResultSet(DbDataReader reader, out long rows)
    {
        var o = new BinaryWriter(new MemoryStream());
        var kinds = new Kind[reader.FieldCount];
        o.Write((byte)0x81); o.Write((ushort)reader.FieldCount);
        for (int i = 0; i < reader.FieldCount; i++)
        {
            kinds[i] = KindOf(reader.GetFieldType(i));
            o.Write(0); o.Write((ushort)0x0001);
            switch (kinds[i])
            {
                case Kind.Text: o.Write(new byte[] { 0xE7, 0x40, 0x1F }); o.Write(Collation); break;
                case Kind.Int: o.Write(new byte[] { 0x26, 0x04 }); break;
                case Kind.Float: o.Write(new byte[] { 0x6D, 0x08 }); break;
                case Kind.DateTime: o.Write(new byte[] { 0x6F, 0x08 }); break;
            }
            string name = reader.GetName(i);
            o.Write((byte)name.Length); o.Write(Encoding.Unicode.GetBytes(name));
        }
        rows = 0;
        while (reader.Read())
        {
            rows++;
            o.Write((byte)0xD1);
            for (int i = 0; i < kinds.Length; i++)
            {
                bool isNull = reader.IsDBNull(i);
                object v = isNull ? null : reader.GetValue(i);
                switch (kinds[i])
                {
                    case Kind.Text:
                        if (isNull) { o.Write((ushort)0xFFFF); break; }
                        string s = Convert.ToString(v);
                        // Text longer than 4000 characters is cut, whereas SQL Server returns the
                        // whole value.
                        if (s.Length > 4000) s = s.Substring(0, 4000);
                        o.Write((ushort)(s.Length * 2)); o.Write(Encoding.Unicode.GetBytes(s));
                        break;
                    case Kind.Int:
                        if (isNull) o.Write((byte)0); else { o.Write((byte)4); o.Write(Convert.ToInt32(v)); }
                        break;
                    case Kind.Float:
                        if (isNull) o.Write((byte)0); else { o.Write((byte)8); o.Write(Convert.ToDouble(v)); }
                        break;
                    case Kind.DateTime:
                        if (isNull) { o.Write((byte)0); break; }
                        DateTime d = (DateTime)v;
                        o.Write((byte)8);
                        o.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays);
                        o.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 3 / 10));
                        break;
                }
            }
        }
        return ((MemoryStream)o.BaseStream).ToArray();
    }
}
