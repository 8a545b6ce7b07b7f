using System.Configuration;

namespace TerminalZenravo.Properties
{
    /// <summary>
    /// Настройки программы (user.config): версия сборки и адреса серверов; пустой адрес -
    /// адрес, который знает клиент сервера
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that settings can be read and written from several
        /// threads. Default is the one instance the whole program shares.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("2")]
        public int VersionMajorAssembly
        {
            // ApplicationSettingsBase turns the default text "2" into the property type int, so
            // the cast holds even before user.config has the value.
            get { return (int)this["VersionMajorAssembly"]; }
            set { this["VersionMajorAssembly"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LicenseServerUrl
        {
            get { return (string)this["LicenseServerUrl"]; }
            set { this["LicenseServerUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UpdateServerUrl
        {
            get { return (string)this["UpdateServerUrl"]; }
            set { this["UpdateServerUrl"] = value; }
        }

        /// <summary>
        /// Адреса из настроек, если они заданы, - клиенту сервера лицензий и обновлений (cynolor.Controls)
        /// </summary>
        public void SetServerUrls()
        {
            // An empty or null address leaves the client's own Constants value as it is. Only a
            // set address replaces it.
            if (!string.IsNullOrEmpty(LicenseServerUrl))
                cynolor.Controls.Adapters.Constants.Url = LicenseServerUrl;
            if (!string.IsNullOrEmpty(UpdateServerUrl))
                cynolor.Controls.Adapters.Constants.UpdateUrl = UpdateServerUrl;
        }

        /// <summary>
        /// The bot token is appended directly after this base, so the default must keep its
        /// trailing "bot".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("https://api.telegram.org/bot")]
        public string TelegramApiUrl
        {
            get { return (string)this["TelegramApiUrl"]; }
            set { this["TelegramApiUrl"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("https://smsc.ru/sys/send.php")]
        public string SmsGatewayUrl
        {
            get { return (string)this["SmsGatewayUrl"]; }
            set { this["SmsGatewayUrl"] = value; }
        }
            /// <summary>
        /// Вход в программу (окно входа)
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SaveLoginAndPass
        {
            get { return (bool)this["SaveLoginAndPass"]; }
            set { this["SaveLoginAndPass"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoLogin
        {
            get { return (bool)this["AutoLogin"]; }
            set { this["AutoLogin"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastLogin
        {
            get { return (string)this["LastLogin"]; }
            set { this["LastLogin"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastPassword
        {
            get { return (string)this["LastPassword"]; }
            set { this["LastPassword"] = value; }
        }
    }
}
