/*
 * Signs in to an MSNP8 server over a TCP line protocol and fills Linkmans with the contacts it
 * lists. Connect opens a connection, follows XFR redirects by reconnecting to the named host, and
 * sends the password. It then reads the contact list announced by SYN and signs out. Send writes
 * each numbered command and waits for the reply carrying the same number. Both methods share the
 * reader, the writer and the transaction counter.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SollaDor.Common
{
    /// <summary>
    /// MSN Messenger (MSNP8) client: signs in at the server named by appSettings "MSNServer" (host:port)
    /// and downloads the forward contact list. Connect returns 0 signed in, 1 wrong account or password, 401 any other failure.
    /// </summary>
    public class MSNConnection
    {
        /// <summary>
        /// Key is line[1] of a kept LST line and value its unescaped display name; it is never
        /// cleared, so a second Connect adds to or overwrites earlier entries.
        /// </summary>
        private Dictionary<string, string> linkmans = new Dictionary<string, string>();
        /// <summary>
        /// Not reset on redirect, so numbering goes on across connections.
        /// </summary>
        private int trid = 0;
        /// <summary>
        /// Set by Connect for each connection; Send relies on them.
        /// </summary>
        private StreamReader reader;
        private StreamWriter writer;

        public Dictionary<string, string> Linkmans
        {
            get { return linkmans; }
        }

        public int Connect(string name, string password)
        {
            // A missing setting leaves server null, so Split throws and Connect returns 401.
            string server = ConfigurationManager.AppSettings["MSNServer"];
            try
            {
                while (true)
                {
                    string[] hostPort = server.Split(':');
                    using (TcpClient client = new TcpClient(hostPort[0], int.Parse(hostPort[1])))
                    {
                        client.ReceiveTimeout = 15000;
                        NetworkStream stream = client.GetStream();
                        reader = new StreamReader(stream, new UTF8Encoding(false));
                        writer = new StreamWriter(stream, new UTF8Encoding(false));
                        // CRLF ends each command, and AutoFlush sends it at once, before Send
                        // blocks reading the reply.
                        writer.NewLine = "\r\n";
                        writer.AutoFlush = true;

                        Send("VER", "MSNP8 CVR0");
                        Send("CVR", "0x0409 win 4.10 i386 MSNMSGR 6.0.0602 MSMSGS " + name);
                        string[] reply = Send("USR", "TWN I " + name);
                        // XFR redirects to reply[3], a host:port; continue leaves the using block,
                        // closing this socket before the next one opens.
                        if (reply[0] == "XFR")
                        {
                            server = reply[3];
                            continue;
                        }
                        if (reply[0] != "USR") return reply[0] == "911" ? 1 : 401;
                        // Simplified sign-in: the password goes to this server instead of the HTTPS Passport service's ticket.
                        reply = Send("USR", "TWN S " + password);
                        if (reply[0] != "USR" || reply[2] != "OK") return reply[0] == "911" ? 1 : 401;

                        reply = Send("SYN", "0");
                        if (reply[0] != "SYN") return 401;
                        // reply[3] is the number of LST lines to wait for: "SYN 4 12 3 2" gives 3.
                        int count = int.Parse(reply[3]);
                        while (count > 0)
                        {
                            // A closed connection makes ReadLine return null, so Split throws and
                            // Connect returns 401; with no reply, the 15 s timeout ends the same
                            // way.
                            string[] line = reader.ReadLine().Split(' ');
                            if (line[0] != "LST") continue;
                            count--;
                            // Only lines whose line[3] has bit 1 set are kept: 1 and 3 are stored,
                            // 2 and 4 skipped.
                            if ((int.Parse(line[3]) & 1) == 1)
                                linkmans[line[1]] = Uri.UnescapeDataString(line[2]);
                        }
                        writer.WriteLine("OUT");
                        return 0;
                    }
                }
            }
            catch (Exception)
            {
                return 401;
            }
        }

        // Sends one command and returns the reply with the same transaction id.
        private string[] Send(string command, string args)
        {
            trid++;
            writer.WriteLine(command + " " + trid + " " + args);
            while (true)
            {
                // Lines with another id, or with only one field, are skipped: with trid 3, "ABC 0
                // x" is passed over and "USR 3 OK" returned.
                string[] reply = reader.ReadLine().Split(' ');
                if (reply.Length > 1 && reply[1] == trid.ToString()) return reply;
            }
        }
    }
}
