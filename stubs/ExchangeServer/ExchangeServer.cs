// Stand-in for a crypto exchange's REST server (exchanges are servers and are not rebuilt). A local
// HTTP listener on 127.0.0.1: it keeps each request (method, path, headers, body) and answers it
// with the text the test's handler gives for that request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ExchangeServer
{
    public class ExchangeRequest
    {
        public string Method { get; set; }

        /// <summary>
        /// Path with query, e.g. "/v1/ticker"
        /// </summary>
        public string Path { get; set; }

        public NameValueCollection Headers { get; set; }

        public string Body { get; set; }
    }

    public class LocalExchange : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<ExchangeRequest, string> _answer;

        public string Url { get; }

        public List<ExchangeRequest> Received { get; } = new List<ExchangeRequest>();

        public LocalExchange(Func<ExchangeRequest, string> answer)
        {
            _answer = answer;
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var request = new ExchangeRequest
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.RawUrl,
                    Headers = context.Request.Headers
                };
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    request.Body = reader.ReadToEnd();
                }
                lock (Received)
                {
                    Received.Add(request);
                }
                byte[] answer = Encoding.UTF8.GetBytes(_answer(request) ?? "");
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
