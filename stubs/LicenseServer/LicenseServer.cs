// Stand-in for the licence, registration and update server that cynolor.Controls talks to (its
// address is hidden in the program). A local HTTP listener on 127.0.0.1: it reads each request,
// keeps it as "METHOD /path?query Content-Type body", and always refuses it (403).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicenseServer
{
    public class RefusingServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public List<string> Received { get; } = new List<string>();

        public RefusingServer()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                lock (Received)
                {
                    Received.Add(context.Request.HttpMethod + " " + context.Request.RawUrl + " " + context.Request.ContentType + " " + body);
                }
                byte[] answer = Encoding.UTF8.GetBytes("refused");
                context.Response.StatusCode = 403;
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
