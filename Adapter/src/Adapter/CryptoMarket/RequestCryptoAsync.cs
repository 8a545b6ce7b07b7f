/*
 * Holds the shared request plumbing for exchange adapters: a synchronous reader for WebRequest
 * answers and an asynchronous GET fan-out driven by ProxyRequest. ProxyRequest starts one task per
 * CryptoProxySetting whose MessageType matches. Each task runs HTTPS_GET, which caches the
 * response text per MessageType in each matching setting's Foo dictionary and passes cached text
 * to the overridable Update. Failures are written to the setting's Error and log, to the
 * thread-local Error through UpdateMessage, and to the history connection flags.
 */
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeNor.Table.TableClass;
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Adapter.CryptoMarket
{
    public abstract class RequestCryptoAsync
    {
        /// <summary>
        /// Each thread sees its own value, so an Error set on one thread is invisible to another;
        /// it reads null on a thread that has not set it yet.
        /// </summary>
        private readonly System.Threading.ThreadLocal<string> _error = new System.Threading.ThreadLocal<string>();

        /// <summary>
        /// Ошибка последнего запроса этого потока (опрос биржи и заявки роботов идут в разных потоках)
        /// </summary>
        public string Error
        {
            get => _error.Value;
            set => _error.Value = value;
        }

        /// <summary>
        /// Время UTC по секундам Unix
        /// </summary>
        protected static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // The seconds are added to the Unix epoch in UTC, so 86400 gives 1970-01-02 00:00 UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp);
        }

        /// <summary>
        /// Пишет тело (если есть) и читает ответ или текст ответа с ошибкой; null - ответа нет, причина в Error
        /// </summary>
        protected string ReadAnswer(System.Net.WebRequest request, byte[] body = null)
        {
            try
            {
                // The request stream is written and closed before GetResponse is called; passing
                // no body skips it, which suits requests without content.
                if (body != null)
                    using (var stream = request.GetRequestStream())
                        stream.Write(body, 0, body.Length);
                // A non-success HTTP status raises a WebException, which the catch turns into the
                // error body text.
                using (var reader = new System.IO.StreamReader(request.GetResponse().GetResponseStream()))
                    return reader.ReadToEnd();
            }
            catch (System.Net.WebException ex)
            {
                // Error is set only when no response came back at all; an error answer's text is
                // returned like a normal answer, and Error is left unchanged.
                if (ex.Response == null)
                {
                    Error = ex.Message;
                    return null;
                }
                using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                    return reader.ReadToEnd();
            }
        }

        protected static long GetCurrentUnixTimestampMillis()
        {
            return Helpers.GetTimestamp();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateMessage(CryptoProxySetting terminal, string Exception)
        {
            // Error becomes the caller's label, a colon and the setting's Error, for example
            // "HTTPS_GET: " followed by the setting's message; the result is always true.
            Error = Exception + ": " + terminal.Error;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProxyRequest(CryptoProxyExhange exhange, LoadHisrotyTick history, string targetUrl, string typeRequest, string nameExchange)
        {
            // Every setting whose MessageType equals nameExchange gets its own request, so two
            // matching settings send the same URL twice.
            foreach (CryptoProxySetting crypto in exhange.TerminalCrypto)
            {
                if (nameExchange != crypto.MessageType)
                    continue;

                // Error is cleared on the calling thread only, not on the thread where the request
                // later fails.
                this.Error = "";

                // The lambda captures this per-iteration copy, so each task gets the setting of
                // its own iteration.
                CryptoProxySetting tempCrypto = crypto;

                Task task = new Task(() => this.HTTPS_GET(exhange, tempCrypto, targetUrl, typeRequest, history));
                if (task.Status == TaskStatus.RanToCompletion)
                    task.Start(TaskScheduler.Default);
                else
                    task.Start(TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Отправока запроса на криптобиржы и сервера котировок
        /// </summary>
        /// <param name="targetUrl">Адрес на который отправляем запрос</param>
        /// <param name="typeRequest">Применяеться для возможности определить какие данные вернула евент отправки запроса。
        ///                           Очень удобно для перегрузки запроса но отправки различных на один и тотже адрес(удоно для Crypto бирж)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HTTPS_GET(CryptoProxyExhange exhange, CryptoProxySetting crypto, string targetUrl, string typeRequest, LoadHisrotyTick history)
        {
            // As an async void method, it can report failures to no caller, so the catch is the
            // only place errors surface.
            try
            {


                // A new HttpClient is created and disposed for every request.
                using (HttpClient client = new HttpClient())
                    using (HttpResponseMessage response = await client.GetAsync(targetUrl))
                        using (System.IO.Stream stream = response.Content.ReadAsStreamAsync().Result)
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream)) {
                                string lines = reader.ReadToEnd();
                                // An empty body is handled like a connection failure; non-empty
                                // text is applied to every setting sharing the requesting
                                // MessageType.
                                if (lines != "") {
                                    foreach (CryptoProxySetting c in exhange.TerminalCrypto)
                                    {
                                        if (c.MessageType != crypto.MessageType) continue;

                                        DateTime curTime = Transaq.LocalTrans.GetServerTime();
                                        // 0.0009765625 is 1/1024, so a 2048-character answer logs
                                        // as 2kb - 2048b.
                                        c.LogWriteAsync("Ping", curTime.ToString("HH:mm:ss.fff") + " Количество отправленных байт: " +
                                                                      $" Кол-во байт: {float.Parse(lines.Length.ToString()) * 0.0009765625}kb - {lines.Length}b");


                                        c.LogWriteAsync("ProxyRequest", curTime.ToString("HH:mm:ss.fff") + " ProxyRequest " + targetUrl.Replace("https://", "") + " " + typeRequest + " Длинна ответа = " + lines.Length);

                                        // The first answer for a MessageType is only added to the
                                        // cache; Update is not called for it.
                                        if (c.Foo.ContainsKey(c.MessageType))
                                        {
                                            // While the number of cached keys differs from the
                                            // number of settings, the cache is refreshed silently
                                            // without calling Update.
                                            if (exhange.TerminalCrypto.Count != c.Foo.Count) c.Foo[c.MessageType] = lines;
                                            else {
                                                for (int i = 0; i < exhange.TerminalCrypto.Count; i++)
                                                {
                                                    // The last setting's ping is parsed as milliseconds
                                                    // and compared with the seconds since 1970 of
                                                    // curTime; a ping that is not an integer throws and
                                                    // lands in the catch.
                                                    if (TimeSpan.FromMilliseconds(int.Parse(exhange.TerminalCrypto[exhange.TerminalCrypto.Count - 1].ping)) < TimeSpan.FromSeconds(Utils.ToTimeStamp(curTime)))
                                                    {
                                                        c.Foo[c.MessageType] = lines;
                                                        // IndexOf returns i unless an equal setting appears
                                                        // earlier in the list.
                                                        exhange.IndexNew = exhange.TerminalCrypto.IndexOf(exhange.TerminalCrypto[i]);

                                                        this.Update(typeRequest, history, c.Foo[c.MessageType], curTime);
                                                        // The break limits Update to at most one call per
                                                        // matching setting.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else {
                                            c.Foo.Add(c.MessageType, lines);
                                        }
                                    }
                                }
                                else {
                                    foreach (CryptoProxySetting c in exhange.TerminalCrypto)
                                    {

                                        if (c.MessageType != crypto.MessageType) continue;

                                        DateTime curTime = Transaq.LocalTrans.GetServerTime();
                                        // The setting's Error is set before UpdateMessage so the
                                        // message built there includes it.
                                        c.Error = "Ошибка соединения с сервером";
                                        c.LogWriteAsync("updateHistoryGlass", curTime.ToString("HH:mm:ss.fff") + " " + "Ошибка соединения с сервером");

                                        this.UpdateMessage(c, "updateHistoryGlass");
                                        if (history != null)
                                        {
                                            history.IsConnect = false;
                                            history.TimeConnect = curTime;
                                        }
                                        // IndexNew points at the last setting (or an earlier equal
                                        // one); the list cannot be empty here because the loop is
                                        // iterating it.
                                        exhange.IndexNew = exhange.TerminalCrypto.IndexOf(exhange.TerminalCrypto[exhange.TerminalCrypto.Count - 1]);
                                        // Update is called only when a response for this type was
                                        // cached before.
                                        if (c.Foo.ContainsKey(c.MessageType))
                                            this.Update(typeRequest, history, c.Foo[c.MessageType], curTime);
                                    }
                                }
                            }
            }
            catch (Exception ex)
            {
                // The catch also receives exceptions thrown by an Update override or by parsing,
                // not only network errors, and handles them the same way.
                foreach (CryptoProxySetting c in exhange.TerminalCrypto)
                {
                    if (c.MessageType != crypto.MessageType) continue;


                    // When the exception message contains this text, the loop stops and no
                    // matching setting is logged, flagged or updated.
                    if (ex.Message.Contains("Только один способ использования каждого адреса сокета")) break;

                    DateTime curTime = Transaq.LocalTrans.GetServerTime();
                    c.LogWriteAsync("HTTPS_GET", curTime.ToString("HH:mm:ss.fff") + " " + "Ошибка соединения с сервером");

                    c.Error = "Ошибка соединения с сервером";

                    if (history != null)
                    {
                        history.IsConnect = false;
                        history.TimeConnect = curTime;
                    }
                    // As on the empty-body path, IndexNew is set to the last setting, and history
                    // is marked disconnected at curTime when given.
                    exhange.IndexNew = exhange.TerminalCrypto.IndexOf(exhange.TerminalCrypto[exhange.TerminalCrypto.Count - 1]);

                    // Update is called only when a response for this type was cached before.
                    if (c.Foo.ContainsKey(c.MessageType))
                        this.Update(typeRequest, history, c.Foo[c.MessageType], curTime);
                    // Unlike the empty-body path, UpdateMessage runs after Update, so Error is set
                    // on this task's thread once Update returns.
                    this.UpdateMessage(c, "HTTPS_GET");


                }
            }
        }

        /// <summary>
        /// пользователь переопределяет метод для того чтобы узнать когда был получен запрос
        /// </summary>
        /// <param name="typeRequest">Применяеться для возможности определить какие данные вернула евент отправки запроса。
        ///                           Или оперделить по какому пути и каким именно запросом был сделан запрос</param>
        /// <param name="reuslt">Данные которые получили</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Update(string typeRequest, LoadHisrotyTick history, string reuslt, DateTime curTime)
        {

        }
    }
}
