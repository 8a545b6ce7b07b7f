// The licence-server client of the terminal.
using System;
using System.Collections.Generic;
using System.Net;
using cynolor.Controls.Adapters;
using cynolor.Controls.Adapters.Requests;

namespace TerminalZENRAVO.Controller.Csv
{
    /// <summary>
    /// Запросы о лицензии компьютера comp к серверу лицензий (через клиент cynolor.Controls);
    /// отказ сервера - пустой тариф, пустая дата и неудачная активация
    /// </summary>
    public class RemoteServerController
    {
        private readonly string _comp;

        public RemoteServerController(string comp)
        {
            _comp = comp;
        }

        internal static Response Send(string command, Dictionary<string, object> parameters)
        {
            parameters["command"] = command;
            return new GetLicense("Licensing", parameters, command).Execute();
        }

        private Response Send(string command)
        {
            return Send(command, new Dictionary<string, object> { { "comp", _comp ?? "" } });
        }

        public string GetTariffForTerminalTir()
        {
            var response = Send("tariff");
            return response.Error ? "" : Response.GetResponseContent(response);
        }

        /// <summary>
        /// Время сервера (заголовок Date ответа)
        /// </summary>
        public DateTime GetRemoteDateTime()
        {
            var response = Send("time");
            return response.Error ? new DateTime() : DateTime.Parse(((WebResponse)response.ResponseObject).Headers["Date"]);
        }

        public bool AddNewClient(string comp, int userName)
        {
            return !Send("client", new Dictionary<string, object> { { "comp", comp ?? "" }, { "user", userName } }).Error;
        }

        public bool AddActivationNewApp(string[] array, out string message)
        {
            var response = Send("activation", new Dictionary<string, object> { { "comp", _comp ?? "" }, { "data", string.Join(";", array) } });
            message = response.Error ? response.ErrorMessage : "";
            return !response.Error;
        }
    }

    /// <summary>
    /// Регистрация клиента на сервере лицензий: токен и новый клиент; отказ сервера - пустая строка
    /// </summary>
    public class RegistrationLogic
    {
        public string GetTokenClient()
        {
            var response = RemoteServerController.Send("token", new Dictionary<string, object>());
            return response.Error ? "" : Response.GetResponseContent(response);
        }

        public string GetNewClient(string token)
        {
            var response = RemoteServerController.Send("newclient", new Dictionary<string, object> { { "token", token ?? "" } });
            return response.Error ? "" : Response.GetResponseContent(response);
        }
    }

    /// <summary>
    /// Файл лицензии settings.dat: его текст, Base64 и расшифровка
    /// </summary>
    public static class TransferFile
    {
        public static string TransferSettingsToString(string file)
        {
            return System.IO.File.ReadAllText(file);
        }
    }

    public static class RemoteAppService
    {
        public static string Base64DecodeString(string text)
        {
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
