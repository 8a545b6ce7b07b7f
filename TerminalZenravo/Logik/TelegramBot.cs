using System;
using System.Net;

namespace BelbeNor.CommonSettings.TelegramBot
{
    /// <summary>
    /// Сообщение пользователю через бота Telegram (адрес Bot API - из настроек программы)
    /// </summary>
    public static class SendingMessage
    {
        public static void SendMessageTelegrammBot(bool html, string token, string chatId, string message, string caption,
            bool useProxy, string ip, string port, string login, string password)
        {
            var text = Uri.EscapeDataString(caption + Environment.NewLine + message);
            var url = $"{TerminalZenravo.Properties.Settings.Default.TelegramApiUrl}{token}/sendMessage?chat_id={Uri.EscapeDataString(chatId)}&text={text}";
            if (html)
                url += "&parse_mode=html";
            var request = WebRequest.Create(url);
            if (useProxy)
                request.Proxy = new WebProxy(new Uri(ip + ":" + port), false, null,
                    login == "" && password == "" ? new NetworkCredential() : new NetworkCredential(login, password));
            request.GetResponse().Close();
        }
    }

    /// <summary>
    /// Команда, полученная ботом: команда и ее параметр
    /// </summary>
    public class WorkingWithTelegramCommand
    {
        public WorkingWithTelegramCommand(string token)
        {
            Token = token;
        }

        public string Token { get; }
        public string Command { get; set; }
        public string ParameterCommand { get; set; }
    }
}
