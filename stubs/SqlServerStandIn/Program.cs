// SQL Server stand-in: a small TDS 7.4 server in front of a SQLite file, for tests and the example.
// Not SQL Server: it answers PRELOGIN (no encryption) and LOGIN7 (any login is let in), runs each
// SQL batch on the SQLite file through Microsoft.Data.Sqlite, and sends the results back as TDS tokens.
// No RPC, parameters, transactions, TLS or password check.
// Start: dotnet run --project stubs/SqlServerStandIn -- <port> <database file> [<script.sql>]
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

var db = new SqliteConnection("Data Source=" + args[1]);
db.Open();
// Unlike SQL Server's INFORMATION_SCHEMA.COLUMNS view, this table has only TABLE_NAME, COLUMN_NAME
// and COLUMN_DEFAULT, compared without regard to case.
Exec("attach ':memory:' as INFORMATION_SCHEMA; create table INFORMATION_SCHEMA.COLUMNS "
    + "(TABLE_NAME text collate nocase, COLUMN_NAME text collate nocase, COLUMN_DEFAULT text)");
if (args.Length > 2) Exec(File.ReadAllText(args[2]));

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine("SqlServerStandIn listening on 127.0.0.1:" + args[0]);
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client)) { IsBackground = true }.Start();
}

void Exec(string sql)
{
    using var cmd = db.CreateCommand();
    cmd.CommandText = sql;
    cmd.ExecuteNonQuery();
}

void Serve(TcpClient client)
{
    using var stream = client.GetStream();
    try
    {
        while (true)
        {
            var (type, message) = ReadMessage(stream);
            var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
            if (type == 0x12)   // PRELOGIN: VERSION and ENCRYPTION = not supported
                reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
            else if (type == 0x10)   // LOGIN7: LOGINACK, DONE
            {
                reply.Write((byte)0xAD);
                reply.Write((ushort)(1 + 4 + 1 + 2 * 9 + 4));
                reply.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                reply.Write((byte)9);
                reply.Write("SqlServer".ToCharArray());
                reply.Write(new byte[] { 16, 0, 0, 0 });
                Done(reply, 0, 0);
            }
            else if (type == 0x01)   // SQL batch: skip ALL_HEADERS
                lock (db) RunBatch(reply, Encoding.Unicode.GetString(message.AsSpan(BitConverter.ToInt32(message, 0))));
            else if (type == 0x06)   // attention
                Done(reply, 0x20, 0);
            else continue;
            Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
        }
    }
    catch (Exception) { client.Close(); }
}

(int, byte[]) ReadMessage(Stream stream)
{
    var message = new MemoryStream();
    var header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        var data = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(data);
        message.Write(data);
    } while ((header[1] & 1) == 0);
    return (header[0], message.ToArray());
}

void Send(Stream stream, byte[] data)
{
    int offset = 0, id = 1;
    bool last;
    do
    {
        int size = Math.Min(4088, data.Length - offset);
        last = offset + size >= data.Length;
        stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, (byte)id++, 0 });
        stream.Write(data, offset, size);
        offset += size;
    } while (!last);
}

void Done(BinaryWriter w, ushort status, long count)
{
    w.Write((byte)0xFD);
    w.Write(status);
    w.Write((ushort)(status == 0x11 ? 0xC1 : 0));   // a count after SELECT is not rows affected
    w.Write(count);
}

// Runs under a lock on the shared SQLite connection, so batches from all clients run one at a
// time, and it runs the SQL in SQLite's dialect rather than T-SQL.
void RunBatch(BinaryWriter reply, string sql)
{
    var results = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
    try
    {
        // The table is refilled only when a batch names INFORMATION_SCHEMA, and COLUMN_DEFAULT
        // holds SQLite's default text rather than SQL Server's.
        if (sql.Contains("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
            Exec("delete from INFORMATION_SCHEMA.COLUMNS; insert into INFORMATION_SCHEMA.COLUMNS select m.name, p.name, p.dflt_value "
                + "from sqlite_master m join pragma_table_info(m.name) p where m.type = 'table'");
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        using var reader = cmd.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0) continue;
            bool hasRow = reader.Read();
            var types = new byte[reader.FieldCount];
            results.Write((byte)0x81);
            results.Write((ushort)reader.FieldCount);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetDataTypeName(i).ToLowerInvariant();
                types[i] = name.Contains("smallint") ? (byte)2 : name.Contains("bigint") ? (byte)8 : name.Contains("int") ? (byte)4
                    : name.Contains("float") || name.Contains("real") || name.Contains("double") ? (byte)'f'
                    : name.Contains("date") || name.Contains("time") ? (byte)'d' : name.Contains("bit") ? (byte)'b' : (byte)'s';
                results.Write(0);
                results.Write((ushort)1);   // nullable
                if (types[i] == 's')
                    results.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                else
                    results.Write(types[i] switch { (byte)'f' => new byte[] { 0x6D, 8 }, (byte)'d' => new byte[] { 0x6F, 8 },
                        (byte)'b' => new byte[] { 0x68, 1 }, _ => new byte[] { 0x26, types[i] } });
                results.Write((byte)reader.GetName(i).Length);
                results.Write(reader.GetName(i).ToCharArray());
            }
            long rows = 0;
            for (; hasRow; hasRow = reader.Read(), rows++)
            {
                results.Write((byte)0xD1);
                for (int i = 0; i < reader.FieldCount; i++)
                    WriteValue(results, types[i], reader.GetValue(i));
            }
            Done(results, 0x11, rows);
        } while (reader.NextResult());
        Done(results, (ushort)(reader.RecordsAffected >= 0 ? 0x10 : 0), Math.Max(reader.RecordsAffected, 0));
        reply.Write(((MemoryStream)results.BaseStream).ToArray());
    }
    catch (Exception ex)
    {
        reply.Write((byte)0xAA);   // ERROR token, class 16
        reply.Write((ushort)(4 + 1 + 1 + 2 + 2 * ex.Message.Length + 1 + 1 + 4));
        // Every error carries number 50000 and class 16, where SQL Server sends the error's own
        // number and severity.
        reply.Write(50000);
        reply.Write(new byte[] { 1, 16 });
        reply.Write((ushort)ex.Message.Length);
        reply.Write(ex.Message.ToCharArray());
        reply.Write(new byte[] { 0, 0, 1, 0, 0, 0 });
        Done(reply, 0x02, 0);
    }
}

void WriteValue(BinaryWriter w, byte type, object value)
{
    if (value is DBNull)
    {
        if (type == 's') w.Write((ushort)0xFFFF); else w.Write((byte)0);
        return;
    }
    if (type == 's')
    {
        string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        w.Write((ushort)(text.Length * 2));
        w.Write(text.ToCharArray());
    }
    else if (type == 'f') { w.Write((byte)8); w.Write(Convert.ToDouble(value)); }
    else if (type == 'b') { w.Write((byte)1); w.Write((byte)(Convert.ToInt64(value) != 0 ? 1 : 0)); }
    else if (type == 'd')
    {
        var date = DateTime.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        w.Write((byte)8);
        w.Write((date.Date - new DateTime(1900, 1, 1)).Days);
        w.Write((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
    }
    else
    {
        long number = Convert.ToInt64(value);
        w.Write(type);
        if (type == 2) w.Write((short)number); else if (type == 4) w.Write((int)number); else w.Write(number);
    }
}
