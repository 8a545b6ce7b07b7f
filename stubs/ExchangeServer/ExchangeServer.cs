// Stand-in for a crypto exchange's REST server (exchanges are servers and are not rebuilt). A local
// HTTP server on 127.0.0.1: it keeps each request (method, path, headers, body) and answers it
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
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public string Url { get; }

        public Market Market { get; } = new Market();

        private readonly List<ExchangeRequest> _received = new List<ExchangeRequest>();

        /// <summary>
        /// Requests received so far (a copy)
        /// </summary>
        public List<ExchangeRequest> Received
        {
            get
            {
                lock (_received)
                    return _received.ToList();
            }
        }

        protected LocalExchange()
        {
            _listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;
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
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// One request on one connection (HTTP/1.1, the connection closes after the answer)
        /// </summary>
        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var line = ReadLine(stream).Split(' ');
                    var request = new ExchangeRequest { Method = line[0], Path = line[1], Headers = new NameValueCollection() };
                    for (var header = ReadLine(stream); header != ""; header = ReadLine(stream))
                        request.Headers.Add(header.Substring(0, header.IndexOf(':')), header.Substring(header.IndexOf(':') + 1).Trim());
                    if (string.Equals(request.Headers["Expect"], "100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    var body = new byte[int.Parse(request.Headers["Content-Length"] ?? "0")];
                    for (var read = 0; read < body.Length;)
                        read += stream.Read(body, read, body.Length - read);
                    request.Body = Encoding.UTF8.GetString(body);
                    lock (_received)
                        _received.Add(request);

                    var status = 200;
                    string text;
                    try
                    {
                        text = Answer(request);
                        if (text == null)
                            status = 404;
                    }
                    catch (Exception ex) when (ex is ExchangeError || ex is FormatException || ex is ArgumentException)
                    {
                        status = ErrorStatus;
                        text = Error(ex.Message);
                    }
                    var answer = Encoding.UTF8.GetBytes(text ?? "");
                    Write(stream, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: application/json\r\nContent-Length: " +
                                  answer.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            for (var b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0)
                    throw new IOException("Connection closed");
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            _listener.Stop();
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
