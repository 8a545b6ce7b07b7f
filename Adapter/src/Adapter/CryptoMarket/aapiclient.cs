using System;
using System.Collections.Specialized;
using System.Net;
using System.Collections.Generic;
using System.Security.Cryptography;
using Adapter.Server.Classes;
using System.Linq;
using Newtonsoft.Json;

namespace Adapter.CryptoMarket
{
    /// <summary>
    /// This is the base REST client. Subclasses override signing, symbol mapping and error
    /// detection, and SendRequest drives a whole request through these hooks.
    /// </summary>
    public abstract class AApiClient : IApiClient
    {
        protected readonly string _apiUrl;
        protected readonly string _apiKey;
        protected readonly string _apiSecret;
        protected readonly bool _needAuth;

        /// <summary>
        /// The key and secret are stored only when needAuth is true; otherwise they stay null,
        /// whatever values are passed.
        /// </summary>
        public AApiClient(string apiUrl, string apiKey = "", string apiSecret = "", bool needAuth = false)
        {
            _apiUrl = apiUrl;

            if (needAuth == true)
            {
                _apiKey = apiKey;
                _apiSecret = apiSecret;
            }
            _needAuth = needAuth;
        }

        /// <summary>
        /// Подписывает запрос
        /// </summary>
        /// <param name="wr">Запрос</param>
        /// <param name="parameters">Параметры запроса в строковом REST-формате</param>
        /// <param name="endpoint">Конечная точка</param>
        public virtual void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint) { }

        /// <summary>
        /// Переводит пару в строчное наименование для обмена с биржей
        /// </summary>
        /// <param name="pair">Пара</param>
        /// <returns>Строчное наименование пары</returns>
        public virtual string ToSymbol(string pair)
        {
            return null;
        }

        /// <summary>
        /// Переводит наименование пары биржи в наименование пары как он принят в системе
        /// </summary>
        /// <param name="symbol">Наименование пары биржи</param>
        /// <returns>Наименование пары как он принят в системе</returns>
        public virtual string ToPair(string symbol)
        {
            return null;
        }

        /// <summary>
        /// Наличие признака ошибки в ответе
        /// </summary>
        /// <param name="res">Ответ сервера</param>
        /// <returns>Признак ошибки</returns>
        public virtual bool ResponseWithError(object res)
        {
            // The base version reports every response as an error, so a subclass that relies on
            // this check must override it.
            return true;
        }

        /// <summary>
        /// Получение сообщения об ошибках в ответе
        /// </summary>
        /// <param name="res">Ответ сервера</param>
        /// <returns>Сообщение об ошибках</returns>
        public virtual string GetError(object res)
        {
            return null;
        }

        /// <summary>
        /// Отправка запроса
        /// </summary>
        /// <typeparam name="T">Тип ответа</typeparam>
        /// <param name="httpMethod">HTTP-метод</param>
        /// <param name="endpoint">Конечная точка</param>
        /// <param name="values">Параметры запроса в виде NameValueCollection</param>
        /// <param name="isJson">Дополнительные параметры запроса в виде JSON</param>
        /// <returns>Ответ сервера</returns>
        public virtual T SendRequest<T>(EnumApiMethod httpMethod, string endpoint, NameValueCollection values = null, bool isJson = false)
        {
            // формируем параметры в строковом REST-формате
            string parameters = (values != null) ? string.Join("&", values.AllKeys.Select(a => a + "=" + values[a]).ToArray()) : "";

            // Создаем запрос
            HttpWebRequest wr;
            // GET puts the parameters into the query string. Other methods send them in the body,
            // after signing.
            if (httpMethod == EnumApiMethod.GET)
            {
                // The "?" is added only when there are parameters, so a bare endpoint has no
                // trailing question mark.
                if (parameters != "") parameters = "?" + parameters;
                wr = (HttpWebRequest)WebRequest.Create(_apiUrl + endpoint + parameters);
            }
            else
            {
                wr = (HttpWebRequest)WebRequest.Create(_apiUrl + endpoint);
                if (isJson)
                {
                    parameters = NvcToDictionary(values, true).ToJsonString();
                    wr.ContentType = "application/json; charset=utf-8";
                }
                else
                {
                    wr.ContentType = "application/x-www-form-urlencoded";
                }
            }

            // The verb comes from the enum member name, so each EnumApiMethod name must match an
            // HTTP method, for example GET or POST.
            wr.Method = httpMethod.ToString();

            // препятствие банам со стороны некоторых бирж - YoBit
            wr.UserAgent = "Mozilla/5.0 (compatible; Cexrbot/1.0;+http://www.solvivik.org/documents/)";
            // Requests go out as HTTP/1.0.
            wr.ProtocolVersion = HttpVersion.Version10;

            // подписываем запрос
            if (_needAuth) DoSign(ref wr, ref parameters, endpoint);

            // отправляем запрос
            if (httpMethod != EnumApiMethod.GET)
            {
                // Signing runs before the body is written, so DoSign can rewrite the parameters by
                // reference and the changed text is what gets sent.
                using (var stream = new System.IO.StreamWriter(wr.GetRequestStream()))
                {
                    stream.Write(parameters);
                    stream.Flush();
                }
            }

            // парсим ответ
            using (var sr = new System.IO.StreamReader(wr.GetResponse().GetResponseStream()))
            {
                string response = sr.ReadToEnd();
                // Null values in the response are skipped during parsing, so the matching fields
                // keep their defaults.
                return JsonConvert.DeserializeObject<T>(response, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
        }

        /// <summary>
        /// Конвертация коллекции пар ключ/значение в словарь
        /// </summary>
        /// <param name="nvc">Коллекция</param>
        /// <param name="handleMultipleValuesPerKey">Обработать несколько значений на один ключ?</param>
        /// <returns>Словарь</returns>
        private static Dictionary<string, object> NvcToDictionary(object nvc, bool handleMultipleValuesPerKey)
        {
            return null;
        }
    }
}
