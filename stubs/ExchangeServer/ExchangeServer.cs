// Stand-in for a crypto exchange's REST server (exchanges are servers and are not rebuilt). A local
// HTTP listener on 127.0.0.1: it keeps each request (method, path, headers, body) and answers it
// in the exchange's own format from its Market (quotes, accounts, orders, fills, withdrawals).
// Each exchange the terminal connects to is a subclass that reads its requests and checks their
// keys and signatures; a refused request gets the exchange's error answer.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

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

        /// <summary>
        /// Path without query, unescaped
        /// </summary>
        public string Route => Uri.UnescapeDataString(Path.Split('?')[0]);

        public string Query => Path.Contains("?") ? Path.Substring(Path.IndexOf('?') + 1) : "";

        /// <summary>
        /// Parameters of the query and of the body (JSON or form)
        /// </summary>
        public NameValueCollection Params
        {
            get
            {
                var values = HttpUtility.ParseQueryString(Query);
                var body = Body?.Trim() ?? "";
                if (body.StartsWith("{"))
                    foreach (var property in JObject.Parse(body).Properties())
                        values[property.Name] = property.Value.Type == JTokenType.String ? (string)property.Value : property.Value.ToString();
                else if (body.Length > 0)
                    values.Add(HttpUtility.ParseQueryString(body));
                return values;
            }
        }

        public bool Is(string method, string route)
        {
            return Method == method && Route.TrimEnd('/').EndsWith(route.TrimEnd('/'));
        }
    }

    public abstract class LocalExchange : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Url { get; }

        public Market Market { get; } = new Market();

        public List<ExchangeRequest> Received { get; } = new List<ExchangeRequest>();

        protected LocalExchange()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The exchange's answer to a request (null - no such request: 404)
        /// </summary>
        protected abstract string Answer(ExchangeRequest request);

        /// <summary>
        /// The exchange's answer to a refused request
        /// </summary>
        protected abstract string Error(string message);

        /// <summary>
        /// HTTP status of a refused request
        /// </summary>
        protected virtual int ErrorStatus => 400;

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
                string text;
                try
                {
                    text = Answer(request);
                    if (text == null)
                        context.Response.StatusCode = 404;
                }
                catch (Exception ex) when (ex is ExchangeError || ex is FormatException || ex is ArgumentException)
                {
                    context.Response.StatusCode = ErrorStatus;
                    text = Error(ex.Message);
                }
                byte[] answer = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        #region Helpers of the exchanges

        protected static string Text(decimal value) => value.ToString(CultureInfo.InvariantCulture);

        protected static decimal Number(string value)
        {
            if (value == null)
                throw new ExchangeError("Missing parameter");
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        protected static long Seconds(DateTime time) => (long)(time - new DateTime(1970, 1, 1)).TotalSeconds;

        protected static long Milliseconds(DateTime time) => (long)(time - new DateTime(1970, 1, 1)).TotalMilliseconds;

        protected static string Hex(HMAC hmac, string secret, string text)
        {
            hmac.Key = Encoding.UTF8.GetBytes(secret);
            return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// The account of the key, when the signature is right
        /// </summary>
        protected Account Signed(string key, Func<Account, bool> signatureIsRight)
        {
            var account = Market.Find(key);
            if (!signatureIsRight(account))
                throw new ExchangeError("Invalid signature");
            return account;
        }

        #endregion
    }
}
