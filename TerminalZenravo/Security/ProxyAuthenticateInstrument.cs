using System;
using System.Net;
using cynolor.Controls.Adapters;
using cynolor.Controls.Adapters.Requests;
using cynolor.Controls.sourse;

namespace Adapter.Service
{
    /// <summary>
    /// Запросы к серверу лицензий через клиент cynolor.Controls
    /// </summary>
    public class ProxyAuthenticateInstrument
    {
        /// <summary>
        /// Лицензия продукта для учетной записи uid/password; true - сервер ее подтвердил,
        /// time - время сервера
        /// </summary>
        public bool GetBalanceSystemData(string product, string uid, string password, out DateTime time)
        {
            var parameter = new RequestParameter(session: uid ?? "") { Header = "Licensing" };
            parameter.license = new License { Product = product, Time = DateTime.Now, Other = password };
            parameter.UpdateValue();

            Response response = new GetLicense(parameter.Header, parameter.Parameters, "licenses").Execute();
            time = response.Error ? default(DateTime) : DateTime.Parse(((WebResponse)response.ResponseObject).Headers["Date"]);
            return !response.Error;
        }
    }
}
