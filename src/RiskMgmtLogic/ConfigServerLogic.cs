using System.Text;

namespace RiskMgmtLogic
{
    /// <summary>
    /// One admin link to a config server. Events carry the link's SocketKey.
    /// </summary>
    public class ConfigServerLogic
    {
        public event TcpClient.CriticalErrorHandler OnCriticalError;
        public event TcpClient.ErrorHandler OnError;
        public event TcpClient.DisconnectHandler OnDisconnect;

        private TcpClient _client;
        private bool _connected;

        public ConfigServerLogic(string host, int port)
        {
            _client = new TcpClient(1024);
            _client.Host = host;
            _client.Port = port;
            _client.OnConnect += delegate(string key)
            {
                _connected = true;
                // Receiving lets a close by the server be noticed.
                _client.BeginReceive();
            };
            _client.OnCriticalError += delegate(string key, string message)
            {
                if (OnCriticalError != null) OnCriticalError(key, message);
            };
            _client.OnError += delegate(string key, string message)
            {
                if (OnError != null) OnError(key, message);
            };
            _client.OnDisconnect += delegate(string key)
            {
                if (OnDisconnect != null) OnDisconnect(key);
            };
        }

        public string SocketKey
        {
            get { return _client.Key; }
        }

        public void Start()
        {
            _client.Connect();
        }

        public void Send(string data)
        {
            _client.Send(Encoding.ASCII.GetBytes(data));
        }

        /// <summary>
        /// Disconnects; true when the caller should start the link again, which is only when it
        /// had been connected and this is not the final stop.
        /// </summary>
        public bool Stop(bool final)
        {
            bool wasConnected = _connected;
            _connected = false;
            _client.Disconnect();
            return wasConnected && !final;
        }
    }
}
