/*
 * Sends requests to the Telegram Bot API. Each method builds a GET address from the base address
 * in application settings, the bot token given to the constructor and a method name, sends it
 * synchronously with HttpWebRequest and reads the whole response body. No state changes after
 * construction, so one instance can be reused for any number of calls.
 */
using System;
using System.IO;
using System.Net;
using BelbeNor.CommonSettings.Notice;

namespace TerminalZenravo.Logik
{
    public class TelegramMethod
    {
        private string _token;
        /// <summary>
        /// Read from Properties.Settings when the instance is created; the token is appended
        /// directly after it with no separator, so the setting must end exactly where the token
        /// begins.
        /// </summary>
        private string LINK = Properties.Settings.Default.TelegramApiUrl;

        public TelegramMethod(string Token)
        {
            this._token = Token;
        }

        // Метод - Получить информацию о текущем боте.
        public string Getme()
        {
            // Returns the raw JSON reply unparsed; GetResponse throws WebException on a
            // non-success HTTP status, so failures reach the caller as exceptions.
            string url = $"{LINK + this._token}/getMe";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            WebResponse response = request.GetResponse();
            using (Stream s = response.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Отправлка сообщений
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        /// <param name="chatId">Id чата</param>
        public void SendMessage(string message, int chatId)
        {
            // The text is percent-escaped so spaces, ampersands and line breaks survive in the
            // query string; a null message is sent as empty text.
            var url = $"{LINK}{this._token}/sendMessage?chat_id={chatId}&text={Uri.EscapeDataString(message ?? string.Empty)}";
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            WebResponse response = request.GetResponse();
            using (Stream s = response.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    // The reply is read but not used; only an exception from GetResponse tells the
                    // caller the send failed.
                    var json = sr.ReadToEnd();
                }
            }

        }

        public void SendMessage(string message, TelegramNotice setting)
        {
            // Only the "html" markup rewrites the text, turning platform line breaks into "\n",
            // for example "a\r\nb" into "a\nb" on Windows; any other markup value leaves the
            // message unchanged.
            switch (setting.MessageMarkup)
            {
                case "html":
                    message = message.Replace(System.Environment.NewLine, "\n");
                    break;
            }

            // parse_mode is appended exactly as MessageMarkup holds it, without escaping.
            var url = $"{LINK}{this._token}/sendMessage?chat_id={setting.ChatId}&text={Uri.EscapeDataString(message ?? string.Empty)}&parse_mode={setting.MessageMarkup}";
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            WebResponse response = request.GetResponse();
            using (Stream s = response.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    var json = sr.ReadToEnd();
                }
            }

        }

    }
}
