// Stand-in for the sound-design application's TCP API, which is a host program and is not
// rebuilt here: it prints and keeps every command it receives and answers get_metanames with
// the names it was given.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ApiServer
{
    /// <summary>
    /// Listens on 127.0.0.1:28542; every command ends with byte 13.
    /// </summary>
    public class Server
    {
        public const int PORT = 28542;
        const byte DELIMITER = 13;

        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, PORT);
        readonly List<string> m_received = new List<string>();

        /// <summary>
        /// The meta-parameter names that get_metanames answers with.
        /// </summary>
        public List<string> Names { get; set; }

        public Server(IEnumerable<string> names)
        {
            Names = new List<string>(names);
        }

        /// <summary>
        /// A copy of every command received so far, in order.
        /// </summary>
        public List<string> Received
        {
            get { lock (m_received) { return new List<string>(m_received); } }
        }

        public void Clear()
        {
            lock (m_received) { m_received.Clear(); }
        }

        public void Start()
        {
            m_listener.Start();
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    Thread reader = new Thread(() => Serve(client));
                    reader.IsBackground = true;
                    reader.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        void Serve(TcpClient client)
        {
            List<byte> pending = new List<byte>();
            byte[] buffer = new byte[4096];
            try
            {
                NetworkStream stream = client.GetStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (buffer[i] != DELIMITER)
                        {
                            pending.Add(buffer[i]);
                            continue;
                        }
                        string command = Encoding.UTF8.GetString(pending.ToArray());
                        pending.Clear();
                        Handle(command, stream);
                    }
                }
            }
            catch (Exception)
            {
                // the client went away
            }
            client.Close();
        }

        void Handle(string command, NetworkStream stream)
        {
            Console.WriteLine(command);
            lock (m_received) { m_received.Add(command); }

            if (command == "get_metanames")
            {
                string reply = Names.Count == 0 ? "No data found" : string.Join(",", Names);
                byte[] bytes = Encoding.UTF8.GetBytes(reply + (char)DELIMITER);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        static void Main(string[] args)
        {
            Server server = new Server(args);
            server.Start();
            Console.WriteLine("API stand-in listening on 127.0.0.1:" + PORT + " with names: " + string.Join(",", args));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
