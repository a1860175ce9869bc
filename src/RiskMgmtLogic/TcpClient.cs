/*
 * Wraps one TCP socket with asynchronous connect, receive and send, and reports each outcome
 * through events tagged with a per-instance GUID key so handlers can tell instances apart. A
 * client either wraps an existing socket or creates its own through Connect using Host and Port.
 * After connecting, the caller must call BeginReceive. Each completed receive then raises
 * OnDataReceived and starts the next one, until the peer closes and the socket is released.
 * Failures of socket calls go to OnCriticalError, while exceptions thrown by event handlers go to
 * OnError.
 */
using System;
using System.Net.Sockets;
using System.Security;
using System.Text;

namespace RiskMgmtLogic
{
    public class TcpClient
    {
        //Events
        public event CriticalErrorHandler OnCriticalError;
        public event ErrorHandler OnError;
        public event DataReceivedHandler OnDataReceived;
        public event ConnectHandler OnConnect;
        public event DisconnectHandler OnDisconnect;

        //Delegates
        public delegate void CriticalErrorHandler(string key, string message);   //warns app user of critical problems, if any (the response will require a re-init)
        public delegate void ErrorHandler(string key, string message);
        public delegate void DataReceivedHandler(string key, string data);
        public delegate void ConnectHandler(string key);
        public delegate void DisconnectHandler(string key);

        private Socket _socket;
        /// <summary>
        /// One buffer reused by every receive; only one receive is pending at a time because the
        /// next starts after the previous chunk is handled.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// Generated per instance and passed as the first argument of every event.
        /// </summary>
        private string _key = Guid.NewGuid().ToString();
        private string _host;
        private int _port;
        private string _remoteEndPoint = string.Empty;

        public string Key
        {
            get
            {
                return this._key;
            }
        }
        public string Host
        {
            get
            {
                return this._host;
            }
            set
            {
                this._host = value;
            }
        }
        public int Port
        {
            get
            {
                return this._port;
            }
            set
            {
                this._port = value;
            }
        }
        public string RemoteEndPoint
        {
            get
            {
                return this._remoteEndPoint;
            }
        }

        /// <summary>
        /// Wraps an existing socket; the remote end point is left empty if the socket cannot report
        /// one.
        /// </summary>
        public TcpClient(Socket toUse, int bufferSize)
        {
            this._buffer = new byte[bufferSize];
            this._socket = toUse;

            try
            {
                this._remoteEndPoint = toUse.RemoteEndPoint.ToString();
            }
            catch (Exception)
            {
                this._remoteEndPoint = string.Empty;
            }
        }
        /// <summary>
        /// Creates a client without a socket; set Host and Port and call Connect before
        /// BeginReceive or Send.
        /// </summary>
        public TcpClient(int bufferSize)
        {
            this._buffer = new byte[bufferSize];
        }

        public void Connect()
        {
            try
            {
                this._socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The connection completes on a callback thread, and OnConnect or OnCriticalError
                // is raised from there, not from this call.
                this._socket.BeginConnect(this._host, this._port, new AsyncCallback(this.ConnectCallback), this._socket);
            }
            catch(Exception error)
            {
                this.TriggerCriticalError(error.Message);
            }
        }
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                ((Socket)ar.AsyncState).EndConnect(ar);

                try
                {
                    // Handler errors are reported separately so a failing OnConnect handler is not
                    // taken for a failed connection.
                    this.TriggerConnected();
                }
                catch (Exception error)
                {
                    this.TriggerError(error.Message);
                }
            }
            catch (Exception error)
            {
                this.TriggerCriticalError(error.Message);
            }
        }
        /// <summary>
        /// Must be called once after connecting; ReceiveCallback keeps the loop going after that.
        /// </summary>
        public void BeginReceive()
        {
            try
            {
                this._socket.BeginReceive(_buffer, 0, this._buffer.Length, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), this._socket);
            }
            catch (Exception error)
            {
                this.TriggerCriticalError(error.Message);
            }
        }
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                Socket current = (Socket)ar.AsyncState;

                int bytesRead = 0;
                try
                {
                    bytesRead = current.EndReceive(ar);
                }
                catch (ObjectDisposedException)
                {
                    // The socket was closed, so the receive loop ends without raising any event.
                    return;
                }

                if (bytesRead > 0)
                {
                    //Trigger data received
                    try
                    {
                        // Each chunk is decoded as ASCII on its own with no framing, so one
                        // message from the peer may arrive split across calls or joined with the
                        // next.
                        this.TriggerDataReceived(Encoding.ASCII.GetString(this._buffer, 0, bytesRead));
                    }
                    catch (Exception error)
                    {
                        // Receiving still resumes below after a handler error.
                        this.TriggerError(error.Message);
                    }

                    //Resume listening
                    current.BeginReceive(_buffer, 0, this._buffer.Length, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), current);
                }
                else
                {
                    try
                    {
                        //Disconnect from other ends initiated
                        this.Disconnect();
                        // Disconnect runs first, so handlers see a released socket and IsConnected
                        // returns false.
                        this.TriggerDisconnected();
                    }
                    catch (Exception error)
                    {
                        this.TriggerError(error.Message);
                    }
                }
            }
            catch (Exception error)
            {
                this.TriggerCriticalError(error.Message);
            }
        }
        /// <summary>
        /// Shuts down and closes the socket, then clears it in every case, so Send does nothing and
        /// IsConnected returns false; calling it again does nothing.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (this._socket != null)
                {
                    this._socket.Shutdown(SocketShutdown.Both);
                    this._socket.Close();
                }
            }
            catch
            {
                // Shutdown throws on a socket that never connected; it is still released.
                this._socket.Close();
            }
            finally
            {
                this._socket = null;
            }
        }

        public void Send(byte[] data)
        {
            try
            {
                // Does nothing once disconnected; completion is checked in SendCallback.
                if (this._socket != null)
                {
                    // Only starts the send; a null data array throws here and is reported as a
                    // critical error.
                    this._socket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(this.SendCallback), this._socket);
                }
            }
            catch (Exception error)
            {
                this.TriggerCriticalError(error.Message);
            }
        }
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket current = (Socket)ar.AsyncState;

                try
                {
                    current.EndSend(ar);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
            catch (Exception error)
            {
                this.TriggerCriticalError(error.Message);
            }
        }

        /// <summary>
        /// Probes the socket with a zero-byte non-blocking send instead of relying on Connected
        /// alone, then restores the original blocking mode.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                if(this._socket == null)
                {
                    return false;
                }

                bool blockingState = this._socket.Blocking;

                try
                {
                    byte[] tmp = new byte[1];
                    
                    this._socket.Blocking = false;
                    this._socket.Send(tmp, 0, SocketFlags.None);
                }
                catch (SocketException e)
                {
                    // This native error code counts as still connected; any other socket error, or
                    // any other exception, means not connected.
                    if(e.NativeErrorCode.Equals(10035))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                finally
                {
                    this._socket.Blocking = blockingState;
                }

                // After a successful probe the answer comes from Connected, which reflects the
                // state after that last operation.
                return this._socket.Connected;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Each Trigger method raises its event only when a handler is attached; the handler runs
        /// on the calling thread, and its exceptions propagate to the caller.
        /// </summary>
        private void TriggerCriticalError(string message)
        {
            if (this.OnCriticalError != null)
            {
                this.OnCriticalError(this._key, message);
            }
        }
        private void TriggerError(string message)
        {
            if (this.OnError != null)
            {
                this.OnError(this._key, message);
            }
        }
        private void TriggerConnected()
        {
            if (this.OnConnect != null)
            {
                this.OnConnect(this._key);
            }
        }
        private void TriggerDisconnected()
        {
            if (this.OnDisconnect != null)
            {
                this.OnDisconnect(this._key);
            }
        }
        private void TriggerDataReceived(string data)
        {
            if (this.OnDataReceived != null)
            {
                this.OnDataReceived(this._key, data);
            }
        }
    }
}
