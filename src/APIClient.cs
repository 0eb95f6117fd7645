/*
 * Talks over TCP to a locally running tool at a fixed loopback address and port, sending UTF-8
 * text framed by a single delimiter byte. ConnectToGameSynth must run first: it creates the shared
 * client, subscribes to incoming data and then fetches the meta parameter names that
 * MetaParameters exposes. Errors are shown to the user rather than thrown.
 */
using Microsoft.Win32;
using SimpleTCP;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows.Forms;

namespace MetaPlanes
{
    public class APIClient
    {
        readonly string IP_ADDRESS = "127.0.0.1";
        readonly int PORT = 28542;
        /// <summary>
        /// This byte is appended to outgoing commands and used to split incoming text, so the tool
        /// must be set to the same value.
        /// </summary>
        readonly byte DELIMITER = 13;

        readonly TimeSpan FIVE_SECONDS_TIMEOUT = TimeSpan.FromSeconds(5);

        /// <summary>
        /// This is null until a fetch succeeds, and after that it starts with the "--- none ---"
        /// entry.
        /// </summary>
        public List<string> MetaParameters
        {
            get { return m_metaParamNames; }
        }
        
        public enum GSAPICommand { None, GetMetaNames }

        SimpleTcpClient m_client;
        List<string> m_metaParamNames;
        GSAPICommand m_currentCommand;

        public bool ConnectToGameSynth()
        {
            try
            {
                m_client = new SimpleTcpClient();
                m_client.AutoTrimStrings = true;
                m_client.StringEncoder = Encoding.UTF8;
                m_client.Delimiter = DELIMITER;
                m_client.DataReceived += client_DataReceived;

                m_client.Connect(IP_ADDRESS, PORT);
            }
            catch(Exception)
            {
                m_client.Dispose();
                MessageBox.Show("Could not connect to GameSynth.\n" +
                        "Make sure that the tool is running and that the API settings are:\n" +
                        "  - IP Address: " + IP_ADDRESS + "\n" +
                        "  - Port: "       + PORT       + "\n" +
                        "  - Encoding: UTF-8\n" +
                        "  - Delimiter: "  + DELIMITER);

                // Returning false here skips the meta name fetch, which needs a live connection.
                return false;
            }

            GetMetaParameters();

            return true;
        }

        /// <summary>
        /// Assumes ConnectToGameSynth has already assigned m_client.
        /// </summary>
        public void Disconnect()
        {
            m_client.Disconnect();
            m_client.Dispose();
        }

        public void SendCommand(string command)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(command);
            // Adds one byte for the delimiter, so "play" becomes 5 bytes with the delimiter last,
            // then decodes back to a string for Write.
            Array.Resize(ref bytes, bytes.Length + 1);
            bytes[bytes.Length - 1] = DELIMITER;
            command = Encoding.UTF8.GetString(bytes);

            try
            {
                m_client.Write(command);
            }
            catch (Exception ex)
            {
                Globals.MainForm.DisplayError("Unable to send message to GameSynth", ex.Message);
            }
        }

        // Get meta parameters from GS
        public void GetMetaParameters()
        {
            try
            {
                var reply = m_client.WriteLineAndGetReply("get_metanames", FIVE_SECONDS_TIMEOUT);
                // The reply is a comma-separated list: "a,b" gives ["a","b"], and the insert below
                // turns it into ["--- none ---","a","b"].
                m_metaParamNames = new List<string>(reply.MessageString.Split(','));

                // There is no meta param assigned
                if (m_metaParamNames[0] == "No data found")
                {
                    m_metaParamNames.Clear();
                }
                m_metaParamNames.Insert(0, "--- none ---");
            }
            catch (Exception ex)
            {
                // An exception while getting or reading the reply leaves the list as it was.
                Globals.MainForm.DisplayError("Unable to send message to GameSynth", ex.Message);
            }
        }

        void client_DataReceived(object sender, SimpleTCP.Message e)
        {
            string[] lines = e.MessageString.Split((char)DELIMITER);
            foreach(var line in lines)
            {
                // Replaces the list only while GetMetaNames is the current command, splitting the
                // whole message on commas.
                if (m_currentCommand == GSAPICommand.GetMetaNames)
                {
                    m_metaParamNames = new List<string>(e.MessageString.Split(','));
                }
            }
        }
    }
}
