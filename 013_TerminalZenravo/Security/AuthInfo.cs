using System;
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
    }
}
