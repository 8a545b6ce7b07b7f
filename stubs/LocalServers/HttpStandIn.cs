// Base of the HTTP stand-ins (SMS gateway, Telegram Bot API, update server): a listener on
// 127.0.0.1 at a free port; each request goes to Answer, which returns the response body.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LocalServers
{
    public abstract class HttpStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        protected HttpStandIn()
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

        /// <summary>Body of the answer to a request for path with its query.</summary>
        protected abstract string Answer(string path, NameValueCollection query);

        /// <summary>Answer as bytes (a file); null - not found.</summary>
        protected virtual byte[] AnswerBytes(string path, NameValueCollection query)
        {
            string answer = Answer(path, query);
            return answer == null ? null : Encoding.UTF8.GetBytes(answer);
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
                byte[] answer;
                lock (this)
                {
                    answer = AnswerBytes(context.Request.Url.AbsolutePath, context.Request.QueryString);
                }
                byte[] bytes = answer ?? new byte[0];
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
