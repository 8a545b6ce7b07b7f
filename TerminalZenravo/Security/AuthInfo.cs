using System;
using System.Linq;
using System.Threading.Tasks;
using Adapter.Service;
using cynolor.Controls.WPF;

namespace TerminalAdapterAndCore.Security
{
    /// <summary>
    /// Вход пользователя: учетная запись лицензии проверяется на сервере лицензий
    /// </summary>
    public class AuthInfo
    {
        public License License { get; set; }

        /// <summary>
        /// Проверка в фоне; сервер подтвердил лицензию - success, иначе - failure
        /// </summary>
        public Task Authorization(Action success, Action failure)
        {
            return Task.Run(() =>
            {
                if (new ProxyAuthenticateInstrument().GetBalanceSystemData("ALF-Client", License.Uid, License.Password, out _))
                {
                    License.LicenseType = "Licence";
                    success();
                }
                else
                    failure();
            });
        }

        /// <summary>
        /// Регистрация учетной записи на сервере лицензий: логин - uid почты (как при входе), ФИО -
        /// фамилия, имя и отчество; отказ сервера - false и текст ошибки
        /// </summary>
        public bool Registration(string fio, string email, string phone, string skype, out string error)
        {
            var names = (fio ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            License.Uid = Encrypt.GetHash(email);
            var response = new cynolor.Controls.Adapters.Requests.Registration(License.Uid, email, names.ElementAtOrDefault(0) ?? "",
                names.ElementAtOrDefault(1) ?? "", string.Join(" ", names.Skip(2)), skype, phone).Execute();
            error = response.Error ? response.ErrorMessage : "";
            return !response.Error;
        }
    }
}
