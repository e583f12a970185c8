// Stand-in for SQL Server, which does not run here: a small TDS server on 127.0.0.1 for the
// program's System.Data.SqlClient. It speaks the part of TDS 7.4 (MS-TDS) that the client uses:
// PRELOGIN (no encryption), LOGIN7 and SQL batches. A batch runs on SQLite in the given database
// file; its results go back as COLMETADATA, ROW and DONE tokens, a failing batch as an ERROR token.
// Usage: SqlServer <port> <database file> [script.sql ...]; the scripts (batches split by GO) run
// only when the database file is new.
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

int port = int.Parse(args[0]);
string connectionString = new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString();
if (!File.Exists(args[1]))
{
    using var db = new SqliteConnection(connectionString);
    db.Open();
    foreach (string file in args.Skip(2))
        foreach (string batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            if (!string.IsNullOrWhiteSpace(batch))
            {
                using var command = db.CreateCommand();
                command.CommandText = batch;
                command.ExecuteNonQuery();
            }
}

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    TcpClient client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Tds.Serve(client, connectionString));
}

static class Tds
{
    public static void Serve(TcpClient client, string connectionString)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                while (ReadMessage(stream) is (byte type, byte[] data))
                {
                    var reply = new MemoryStream();
                    var w = new BinaryWriter(reply);
                    if (type == 0x12) WritePrelogin(w);
                    else if (type == 0x10) WriteLoginAck(w);
                    else if (type == 0x01) RunBatch(w, Encoding.Unicode.GetString(data, BitConverter.ToInt32(data, 0), data.Length - BitConverter.ToInt32(data, 0)), connectionString);
                    else WriteError(w, $"TDS message type 0x{type:X2} is not supported by the stand-in.");
                    WriteMessage(stream, reply.ToArray());
                }
            }
            catch (IOException) { }
        }
    }

    static (byte, byte[])? ReadMessage(Stream stream)
    {
        var data = new MemoryStream();
        byte type, status;
        do
        {
            byte[] header = new byte[8];
            if (!ReadExactly(stream, header)) return null;
            type = header[0];
            status = header[1];
            byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(stream, body)) return null;
            data.Write(body);
        } while ((status & 0x01) == 0);
        return (type, data.ToArray());
    }

    static bool ReadExactly(Stream stream, byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    static void WriteMessage(Stream stream, byte[] data)
    {
        const int chunk = 4096 - 8;
        byte packetId = 1;
        for (int offset = 0; offset == 0 || offset < data.Length; offset += chunk)
        {
            int length = Math.Min(chunk, data.Length - offset);
            bool last = offset + length >= data.Length;
            stream.Write([0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0x34, packetId++, 0]);
            stream.Write(data, offset, length);
        }
    }

    static void WritePrelogin(BinaryWriter w)
    {
        // VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS, then their data.
        w.Write([0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF]);
        w.Write([16, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00]);
    }

    static void WriteLoginAck(BinaryWriter w)
    {
        byte[] database = Encoding.Unicode.GetBytes("master");
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + database.Length));
        w.Write((byte)1);
        w.Write((byte)(database.Length / 2));
        w.Write(database);
        w.Write((byte)0);

        byte[] name = Encoding.Unicode.GetBytes("SqlServer stand-in");
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + 1 + name.Length + 4));
        w.Write((byte)1);
        w.Write([0x74, 0x00, 0x00, 0x04]);
        w.Write((byte)(name.Length / 2));
        w.Write(name);
        w.Write([16, 0, 0x07, 0xD0]);
        WriteDone(w, 0x00, 0);
    }

    static void WriteDone(BinaryWriter w, ushort status, long rows)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write((ushort)0xC1);
        w.Write(rows);
    }

    static void WriteError(BinaryWriter w, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message), server = Encoding.Unicode.GetBytes("stand-in");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)(text.Length / 2));
        w.Write(text);
        w.Write((byte)(server.Length / 2));
        w.Write(server);
        w.Write((byte)0);
        w.Write(1);
        WriteDone(w, 0x02, 0);
    }

    static void RunBatch(BinaryWriter w, string sql, string connectionString)
    {
        var tokens = new MemoryStream();
        var t = new BinaryWriter(tokens);
        try
        {
            using var db = new SqliteConnection(connectionString);
            db.Open();
            using var command = db.CreateCommand();
            command.CommandText = sql;
            using SqliteDataReader reader = command.ExecuteReader();
            do
            {
                if (reader.FieldCount == 0)
                {
                    WriteDone(t, 0x11, Math.Max(reader.RecordsAffected, 0));
                    continue;
                }
                var schema = reader.GetSchemaTable();
                var columns = Enumerable.Range(0, reader.FieldCount).Select(i => Column.From(reader.GetName(i), DeclaredType(db, schema.Rows[i], reader.GetDataTypeName(i)), reader.GetFieldType(i))).ToList();
                t.Write((byte)0x81);
                t.Write((ushort)columns.Count);
                columns.ForEach(c => c.WriteMetadata(t));
                long rows = 0;
                while (reader.Read())
                {
                    t.Write((byte)0xD1);
                    for (int i = 0; i < columns.Count; i++) columns[i].WriteValue(t, reader.IsDBNull(i) ? null : reader.GetValue(i));
                    rows++;
                }
                WriteDone(t, 0x11, rows);
            } while (reader.NextResult());
            t.Flush();
            byte[] result = tokens.ToArray();
            if (result.Length >= 13) result[^12] &= 0xFE; // the last DONE has no DONE_MORE
            w.Write(result);
        }
        catch (Exception ex) when (ex is SqliteException || ex is FormatException || ex is InvalidCastException)
        {
            WriteError(w, ex.Message);
        }
    }

    /// <summary>The column's type as declared in its table, with its precision and scale.</summary>
    static string DeclaredType(SqliteConnection db, System.Data.DataRow column, string dataTypeName)
    {
        using var command = db.CreateCommand();
        command.CommandText = "SELECT type FROM pragma_table_info($table) WHERE name = $column";
        command.Parameters.AddWithValue("$table", column["BaseTableName"]);
        command.Parameters.AddWithValue("$column", column["BaseColumnName"]);
        return command.ExecuteScalar() as string ?? dataTypeName;
    }
}

/// <summary>A result column typed from its declared SQLite type.</summary>
record Column(string Name, byte Type, byte Length, byte Precision, byte Scale)
{
    public static Column From(string name, string declared, Type fieldType)
    {
        declared = declared.ToLowerInvariant();
        Match m = Regex.Match(declared, @"^(decimal|numeric|money)\s*(\((\d+)\s*(,\s*(\d+))?\))?");
        if (declared.Contains("uniqueidentifier")) return new Column(name, 0x24, 16, 0, 0);
        if (m.Success) return new Column(name, 0x6A, 17, (byte)(m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 18), (byte)(m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0));
        if (declared.Contains("char") || declared.Contains("text")) return new Column(name, 0xE7, 0, 0, 0);
        if (declared == "int" || declared == "smallint" || declared == "tinyint") return new Column(name, 0x26, 4, 0, 0);
        if (declared.Contains("int") || fieldType == typeof(long)) return new Column(name, 0x26, 8, 0, 0);
        if (fieldType == typeof(double)) return new Column(name, 0x6D, 8, 0, 0);
        return new Column(name, 0xE7, 0, 0, 0);
    }

    public void WriteMetadata(BinaryWriter w)
    {
        w.Write(0);
        w.Write((ushort)0x0001);
        w.Write(Type);
        if (Type == 0xE7)
        {
            w.Write((ushort)0xFFFF); // nvarchar(max), sent in chunks
            w.Write([0x09, 0x04, 0xD0, 0x00, 0x34]);
        }
        else w.Write(Length);
        if (Type == 0x6A) w.Write([Precision, Scale]);
        byte[] name = Encoding.Unicode.GetBytes(Name);
        w.Write((byte)(name.Length / 2));
        w.Write(name);
    }

    public void WriteValue(BinaryWriter w, object value)
    {
        if (Type == 0xE7)
        {
            if (value == null) { w.Write(ulong.MaxValue); return; }
            byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            w.Write((ulong)text.Length);
            if (text.Length > 0) { w.Write(text.Length); w.Write(text); }
            w.Write(0);
            return;
        }
        if (value == null) { w.Write((byte)0); return; }
        w.Write(Length);
        switch (Type)
        {
            case 0x24: w.Write(Guid.Parse(value.ToString()).ToByteArray()); break;
            case 0x26 when Length == 4: w.Write(Convert.ToInt32(value)); break;
            case 0x26: w.Write(Convert.ToInt64(value)); break;
            case 0x6D: w.Write(Convert.ToDouble(value)); break;
            default:
                decimal d = Math.Round(Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture), Scale);
                BigInteger unscaled = BigInteger.Abs(new BigInteger(d * (decimal)Math.Pow(10, Scale)));
                byte[] bytes = new byte[16];
                unscaled.ToByteArray(isUnsigned: true).CopyTo(bytes, 0);
                w.Write((byte)(d < 0 ? 0 : 1));
                w.Write(bytes);
                break;
        }
    }
}
