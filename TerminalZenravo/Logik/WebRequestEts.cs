using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace BelbeNor.CommonSettings
{
    /// <summary>
    /// HTTP-запросы к SMS-шлюзу
    /// </summary>
    public static class WebRequestEts
    {
        /// <summary>
        /// Отправка SMS через шлюз url (login, psw, phones, mes); ответ шлюза (или текст ошибки)
        /// приходит в callback из фонового потока
        /// </summary>
        public static Task SendRequest(string url, string login, string password, string phones, string message, Action<string> callback)
        {
            string query = $"{url}?login={Uri.EscapeDataString(login ?? "")}&psw={Uri.EscapeDataString(password ?? "")}" +
                           $"&phones={Uri.EscapeDataString(phones ?? "")}&mes={Uri.EscapeDataString(message ?? "")}";
            return Task.Run(() =>
            {
                string response;
                try
                {
                    using (var reader = new StreamReader(WebRequest.Create(query).GetResponse().GetResponseStream()))
                        response = reader.ReadToEnd();
                }
                catch (Exception ex)
                {
                    response = ex.Message;
                }
                callback(response);
            });
        }
    }
}
