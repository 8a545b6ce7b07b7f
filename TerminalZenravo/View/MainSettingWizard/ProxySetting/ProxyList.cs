using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Ets.Model.Model
{
    /// <summary>
    /// Списки прокси пользователя и частота их обновления (user.config)
    /// </summary>
    public sealed class ProxyListSetting : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized makes access thread-safe. Default is the single shared instance.
        /// </summary>
        public static ProxyListSetting Default { get; } = (ProxyListSetting)Synchronized(new ProxyListSetting());

        [UserScopedSetting, DefaultSettingValue("01:00:00")]
        public TimeSpan FrequencyUpdate
        {
            get { return (TimeSpan)this["FrequencyUpdate"]; }
            set { this["FrequencyUpdate"] = value; }
        }

        [UserScopedSetting]
        public List<UserProxy> UserProxy
        {
            // There is no DefaultSettingValue, so a fresh user.config yields null. The getter then
            // stores an empty list, so callers can add to it at once. Changes reach the file only
            // when Save is called.
            get { return (List<UserProxy>)(this["UserProxy"] ?? (this["UserProxy"] = new List<UserProxy>())); }
            set { this["UserProxy"] = value; }
        }
    }

    /// <summary>
    /// Прокси пользователя: тип IpAndPort или IpPortAndLoginPassword и разделитель полей его файла
    /// </summary>
    [Serializable]
    public class UserProxy
    {
        /// <summary>
        /// A public parameterless constructor and settable properties are needed so that settings
        /// can serialize the list.
        /// </summary>
        public string Name { get; set; }
        public string TypeIp { get; set; }
        public char SeparatorField { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public UserProxy()
        {
        }

        public UserProxy(string name, string typeIp, char separatorField, string ip, string port, string login, string password)
        {
            Name = name;
            TypeIp = typeIp;
            SeparatorField = separatorField;
            Ip = ip;
            Port = port;
            Login = login;
            Password = password;
        }
    }

    /// <summary>
    /// Читает файл со списком прокси (строка "ip:port" или "ip:port:login:password") в прокси пользователя
    /// </summary>
    public class ProtocolProxyManager
    {
        public List<UserProxy> Proxies { get; } = new List<UserProxy>();

        public List<UserProxy> ReadProtocol(string path)
        {
            // Proxies is cleared on every call, but the setting list below only grows. Reading the
            // same file twice adds its proxies twice.
            Proxies.Clear();
            // A missing file returns an empty list and leaves the settings unchanged.
            if (!File.Exists(path))
                return Proxies;
            foreach (var fields in File.ReadAllLines(path).Where(l => l.Trim() != "").Select(l => l.Trim().Split(':')))
            {
                // "h:8080" gives IpAndPort with Ip "h" and Port "8080". "h:8080:u:p" adds login
                // "u" and password "p". With three fields the third is dropped, and fields past
                // the fourth are ignored.
                var withLogin = fields.Length >= 4;
                // Every proxy from one file gets the file name without extension as its Name. The
                // separator is always ':'.
                Proxies.Add(new UserProxy(Path.GetFileNameWithoutExtension(path), withLogin ? "IpPortAndLoginPassword" : "IpAndPort", ':',
                    fields[0], fields.Length > 1 ? fields[1] : "", withLogin ? fields[2] : "", withLogin ? fields[3] : ""));
            }
            ProxyListSetting.Default.UserProxy.AddRange(Proxies);
            return Proxies;
        }
    }
}
