// Stand-in for a mail (SMTP) server on 127.0.0.1: takes the messages of each session
// (EHLO/HELO, MAIL FROM, RCPT TO, DATA, QUIT) and keeps sender, recipients and data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LocalServers
{
    public class SmtpServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public int Port { get; }

        /// <summary>Messages received: (from, recipients, data).</summary>
        public List<(string From, List<string> To, string Data)> Received { get; } = new List<(string, List<string>, string)>();

        public SmtpServer()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 localhost");
                    string from = null;
                    var to = new List<string>();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                        switch (command)
                        {
                            case "EHLO":
                            case "HELO":
                                writer.WriteLine("250 localhost");
                                break;
                            case "MAIL":
                                from = Address(line);
                                writer.WriteLine("250 OK");
                                break;
                            case "RCPT":
                                to.Add(Address(line));
                                writer.WriteLine("250 OK");
                                break;
                            // DATA is accepted even with no MAIL or RCPT before it, and from may
                            // then be null. An SMTP server answers that sequence with 503.
                            case "DATA":
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                var data = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    data.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                                lock (Received)
                                    Received.Add((from, to, data.ToString()));
                                to = new List<string>();
                                writer.WriteLine("250 OK");
                                break;
                            case "QUIT":
                                writer.WriteLine("221 Bye");
                                break;
                            // Unknown commands, and also RSET, get 250 with no effect here. An
                            // SMTP server answers unrecognised commands with 500, and RSET clears
                            // the sender and recipients.
                            default:
                                writer.WriteLine("250 OK");
                                break;
                        }
                        if (command == "QUIT")
                            break;
                    }
                }
            }
        }

        private static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>');
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
