// Stand-in for SQL Server: a small TDS 7.4 server (no TLS) on 127.0.0.1:1433 that answers the
// program's System.Data.SqlClient and hands every call to PostgreSQL, which does the real work.
//   RPC name @a, @b        -> SELECT * FROM name("a" => @a, "b" => @b)
//   RPC sp_executesql      -> its @stmt text with its own parameters
//   SQL batch              -> its text as is
// A result whose one column is RETURN_VALUE becomes the return status; a void result sends no
// result set; a PostgreSQL error becomes an ERROR token.
// The PostgreSQL connection string comes from the first argument or RISKMGMT_PG.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

class Program
{
    static string pgConnection;

    static void Main(string[] args)
    {
        pgConnection = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RISKMGMT_PG")
            ?? "Host=127.0.0.1;Username=riskmgmt;Password=riskmgmt;Database=riskmgmt";
        var listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var pg = new NpgsqlConnection(pgConnection))
        {
            var stream = client.GetStream();
            var tds = new TdsConnection(stream);
            try
            {
                while (true)
                {
                    var (type, message) = tds.ReadMessage();
                    if (message == null) return;
                    switch (type)
                    {
                        case 0x12: tds.Send(new byte[] { 0x01, 0x00, 0x06, 0x00, 0x01, 0xFF, 0x02 }); break;
                        case 0x10: tds.Send(Tokens.LoginReply()); break;
                        case 0x01: tds.Send(Execute(pg, Requests.Batch(message), true)); break;
                        case 0x03: tds.Send(Execute(pg, Requests.Rpc(message), false)); break;
                        case 0x06: tds.Send(Tokens.Done(0xFD, 0x20, 0, 0)); break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }

    static byte[] Execute(NpgsqlConnection pg, NpgsqlCommand command, bool batch)
    {
        var output = new MemoryStream();
        int returnStatus = 0;
        try
        {
            if (pg.State != System.Data.ConnectionState.Open) pg.Open();
            command.Connection = pg;
            var sets = new List<(byte[] tokens, long rows)>();
            long affected;
            using (var reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0) continue;
                    if (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "void") { while (reader.Read()) { } continue; }
                    if (reader.FieldCount == 1 && reader.GetName(0) == "RETURN_VALUE")
                    {
                        if (reader.Read() && !reader.IsDBNull(0)) returnStatus = Convert.ToInt32(reader.GetValue(0));
                        while (reader.Read()) { }
                        continue;
                    }
                    byte[] tokens = Tokens.ResultSet(reader, out long rows);
                    sets.Add((tokens, rows));
                } while (reader.NextResult());
                affected = Math.Max(reader.RecordsAffected, 0);
            }

            for (int i = 0; i < sets.Count; i++)
            {
                output.Write(sets[i].tokens);
                bool last = i == sets.Count - 1;
                if (batch) output.Write(Tokens.Done(0xFD, (ushort)(last ? 0x10 : 0x11), 0xC1, sets[i].rows));
                else output.Write(Tokens.Done(0xFF, 0x11, 0xC1, sets[i].rows));
            }
            if (batch && sets.Count == 0) output.Write(Tokens.Done(0xFD, 0x10, 0xC5, affected));
            if (!batch)
            {
                output.Write(Tokens.ReturnStatus(returnStatus));
                output.Write(Tokens.Done(0xFE, 0x00, 0xE0, 0));
            }
        }
        catch (PostgresException e)
        {
            output.SetLength(0);
            output.Write(Tokens.Error(e.MessageText));
            output.Write(Tokens.Done(batch ? (byte)0xFD : (byte)0xFE, 0x02, 0, 0));
        }
        return output.ToArray();
    }
}
