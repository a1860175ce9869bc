// Stand-in for the config servers, which command the trading machines and are not rebuilt:
// accepts the editor's admin links on 127.0.0.1 at the admin port (Constants.ConfigServerAdminPort)
// and prints every '@'-terminated record it receives on a line of its own.
using System.Net;
using System.Net.Sockets;
using System.Text;

const int AdminPort = 7010;
var listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : AdminPort);
listener.Start();
Console.WriteLine("Config server stand-in listening on " + listener.LocalEndpoint);
var output = new object();
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() =>
    {
        using (client)
        {
            var stream = client.GetStream();
            var record = new StringBuilder();
            var buffer = new byte[1024];
            int read;
            try
            {
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (char c in Encoding.ASCII.GetString(buffer, 0, read))
                    {
                        if (c != '@') { record.Append(c); continue; }
                        lock (output)
                        {
                            Console.WriteLine(record.ToString());
                            Console.Out.Flush();
                        }
                        record.Clear();
                    }
                }
            }
            catch (IOException) { }
        }
    }) { IsBackground = true }.Start();
}
