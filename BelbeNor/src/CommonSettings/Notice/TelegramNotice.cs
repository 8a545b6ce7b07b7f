/*
 * Keeps Telegram settings (token, chat id, user name, the id of the last incoming message, and an
 * optional proxy given by address, port, login and password) as properties whose setters call the
 * base class's OnPropertyChanged only when the value changes. GetObjectData writes nine of these
 * values under their property names. The serialization constructor hands info and context to the
 * base class first and then reads the same names back through the setters.
 */
#region using

using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;

#endregion

namespace BelbeNor.CommonSettings.Notice
{
    /// <summary>
    /// Уведомления Telegram
    /// </summary>
    [Serializable]
    [SecurityCritical]
    public class TelegramNotice : ViewModelBase, ISerializable
    {

        #region Field

        /// <summary>
        /// All fields start at their language defaults: null for strings, 0 for LastId and false
        /// for UseProxy.
        /// </summary>
        private string _token;
        private string _chatId;
        private string _nameUser;
        private int _lastId;
        private bool _useProxy;
        private string _ip;
        /// <summary>
        /// The proxy port is kept as text, so nothing here checks that it is numeric or in range.
        /// </summary>
        private string _port;
        private string _login;
        private string _password;

        #endregion

        #region Properties

        public string Token
        {
            get { return _token; }
            set
            {
                if (value == _token) return;
                _token = value;
                OnPropertyChanged("Token");
            }
        }

        public string ChatId
        {
            get { return _chatId; }
            set
            {
                if (value == _chatId) return;
                _chatId = value;
                OnPropertyChanged("ChatId");
            }
        }

        /// <summary>
        /// Разметка сообщений (parse_mode), например html
        /// </summary>
        public string MessageMarkup { get; set; }

        public string NameUser
        {
            get { return _nameUser; }
            set
            {
                if (value == _nameUser) return;
                _nameUser = value;
                OnPropertyChanged("NameUser");
            }
        }

        /// <summary>
        /// Id последнего входящего сообщения
        /// </summary>
        public int LastId
        {
            get { return _lastId; }
            set
            {
                if (value == _lastId) return;
                _lastId = value;
                OnPropertyChanged("LastId");
            }
        }

        /// <summary>
        /// Использовать прокси
        /// </summary>
        public bool UseProxy
        {
            get { return _useProxy; }
            set
            {
                if (value == _useProxy) return;
                _useProxy = value;
                OnPropertyChanged("UseProxy");
            }
        }

        /// <summary>
        /// Ip
        /// </summary>
        public string Ip
        {
            get { return _ip; }
            set
            {
                // Here the comparison is written field-first, which gives the same result as in
                // the other setters.
                if (_ip == value) return;
                _ip = value;
                OnPropertyChanged("Ip");
            }
        }

        public string Port
        {
            get { return _port; }
            set
            {
                if (_port == value) return;
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public string Login
        {
            get { return _login; }
            set
            {
                if (_login == value) return;
                _login = value;
                OnPropertyChanged("Login");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (_password == value) return;
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        #endregion


        public TelegramNotice()
        {
        }

        /// <summary>
        /// Reads go by name, so their order is free; LastId is read back with GetInt32 and UseProxy
        /// with GetBoolean, the types GetObjectData wrote them as.
        /// </summary>
        public TelegramNotice(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Token = info.GetString("Token");
            ChatId = info.GetString("ChatId");
            NameUser = info.GetString("NameUser");
            LastId = info.GetInt32("LastId");
            UseProxy = info.GetBoolean("UseProxy");
            Ip = info.GetString("Ip");
            Port = info.GetString("Port");
            Login = info.GetString("Login");
            Password = info.GetString("Password");
        }
        /// <summary>
        /// Each name added here must be read back by the serialization constructor; a name the
        /// constructor asks for that is missing from the stream throws SerializationException.
        /// </summary>
        [SecurityCritical]
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Token", Token);
            info.AddValue("ChatId", ChatId);
            info.AddValue("NameUser", NameUser);
            info.AddValue("LastId", LastId);
            info.AddValue("UseProxy", UseProxy);
            info.AddValue("Ip", Ip);
            info.AddValue("Port", Port);
            info.AddValue("Login", Login);
            info.AddValue("Password", Password);
        }
    }
}
