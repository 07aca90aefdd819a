using System;
using System.Net.Sockets;
using Stream = System.IO.Stream;

namespace uk.co.dalledor.android.countermark.comms
{
    /// <summary>
    /// A TCP connection to the validation server. Commands hold socket_lock while they use the
    /// streams, so one request and its reply are never interleaved with another's.
    /// </summary>
    public class Channel
    {
        public const int PORT = 7070;

        public readonly object socket_lock = new object();

        private readonly TcpClient mClient = new TcpClient();

        /// <summary>
        /// Connects to host:port, giving up after timeout milliseconds (0: no limit, as with the
        /// read timeout). Throws when the host cannot be reached.
        /// </summary>
        public Channel(string host, int port, int timeout)
        {
            try
            {
                mClient.ConnectAsync(host, port).WaitAsync(timeout > 0 ? TimeSpan.FromMilliseconds(timeout) : System.Threading.Timeout.InfiniteTimeSpan).GetAwaiter().GetResult();
            }
            catch
            {
                mClient.Close();
                throw;
            }
        }

        public void setReadTimeout(int timeout)
        {
            if (mClient.Connected)
            {
                mClient.ReceiveTimeout = timeout;
            }
        }

        /// <returns>the connection's stream, or null once the channel is closed</returns>
        public Stream getOutputStream()
        {
            return mClient.Connected ? mClient.GetStream() : null;
        }

        /// <returns>the connection's stream, or null once the channel is closed</returns>
        public Stream getInputStream()
        {
            return mClient.Connected ? mClient.GetStream() : null;
        }

        public void close()
        {
            mClient.Close();
        }
    }
}
