// Stand-in for the SimpleTCP package, which no package registry here serves: a small TCP client
// with only the members that MetaPlanes' APIClient calls, on real sockets.
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SimpleTCP
{
    /// <summary>
    /// One block of bytes received from the server, decoded on demand.
    /// </summary>
    public class Message
    {
        readonly byte[] m_data;
        readonly Encoding m_encoder;
        readonly bool m_autoTrim;

        public Message(byte[] data, Encoding encoder, bool autoTrim)
        {
            m_data = data;
            m_encoder = encoder;
            m_autoTrim = autoTrim;
        }

        /// <summary>
        /// The bytes decoded with the client's StringEncoder, trimmed when AutoTrimStrings is set.
        /// </summary>
        public string MessageString
        {
            get
            {
                string text = m_encoder.GetString(m_data);
                return m_autoTrim ? text.Trim() : text;
            }
        }
    }

    /// <summary>
    /// Connects to a TCP server and raises DataReceived from a background reader for every block
    /// of bytes that arrives.
    /// </summary>
    public class SimpleTcpClient : IDisposable
    {
        TcpClient m_client;
        Thread m_reader;
        Message m_reply;
        readonly AutoResetEvent m_replyArrived = new AutoResetEvent(false);
        readonly object m_replyLock = new object();

        public bool AutoTrimStrings { get; set; }
        public Encoding StringEncoder { get; set; } = Encoding.UTF8;
        public byte Delimiter { get; set; } = 13;

        public event EventHandler<Message> DataReceived;

        /// <summary>
        /// Throws a SocketException when nothing listens at host:port.
        /// </summary>
        public SimpleTcpClient Connect(string host, int port)
        {
            m_client = new TcpClient();
            m_client.Connect(host, port);
            m_reader = new Thread(ReadLoop);
            m_reader.IsBackground = true;
            m_reader.Start();
            return this;
        }

        public void Write(string data)
        {
            byte[] bytes = StringEncoder.GetBytes(data);
            m_client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Sends the text followed by the delimiter and returns the next data received, or null
        /// when nothing arrives within the timeout.
        /// </summary>
        public Message WriteLineAndGetReply(string data, TimeSpan timeout)
        {
            lock (m_replyLock)
            {
                m_reply = null;
                m_replyArrived.Reset();
            }
            Write(data + StringEncoder.GetString(new byte[] { Delimiter }));
            m_replyArrived.WaitOne(timeout);
            lock (m_replyLock)
            {
                return m_reply;
            }
        }

        public void Disconnect()
        {
            if (m_client != null)
            {
                m_client.Close();
            }
        }

        public void Dispose()
        {
            Disconnect();
            m_replyArrived.Dispose();
        }

        void ReadLoop()
        {
            byte[] buffer = new byte[8192];
            try
            {
                NetworkStream stream = m_client.GetStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    byte[] data = new byte[count];
                    Array.Copy(buffer, data, count);
                    Message message = new Message(data, StringEncoder, AutoTrimStrings);
                    lock (m_replyLock)
                    {
                        m_reply = message;
                        m_replyArrived.Set();
                    }
                    DataReceived?.Invoke(this, message);
                }
            }
            catch (Exception)
            {
                // the connection was closed
            }
        }
    }
}
