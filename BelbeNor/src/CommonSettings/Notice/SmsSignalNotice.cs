using System;
using System.Runtime.Serialization;


using System.Xml.Schema;


using System.Xml.Serialization;

using System;
using System.Diagnostics;

namespace BelbeNor.CommonSettings.Notice
{
    [Serializable()]
    public class SmsSignalNotice : ViewModelBase, ISerializable
    {
        #region private field 
        private string _login;
        private string _password;
        private string _numberPhone;
        private string _nameSender;

        #endregion

        #region public prop  
        /// <summary>
        /// Логин для онлайн сообщений, на авторизованный телефон
        /// </summary>
        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
#if DEBUG
                Debug.WriteLine("Login:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: Login:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Пароль для онлайн сообщений, на авторизованный телефон
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
#if DEBUG
                Debug.WriteLine("Password changed, fire PropertyChanged");
#else
				Debug.WriteLine("Warning: Password changed, fire PropertyChanged");
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Номер телефона куда будут посылаться уведомления, на авторизованный телефон
        /// </summary>
        public string NumberPhone
        {
            get
            {
                return _numberPhone;
            }
            set
            {
                _numberPhone = value;
#if DEBUG
                Debug.WriteLine("NumberPhone:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: NumberPhone:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Отправитель, на авторизованный телефон
        /// </summary>
        public string NameSender
        {
            get
            {
                return _nameSender;
            }
            set
            {
                _nameSender = value;
#if DEBUG
                Debug.WriteLine("NameSender:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: NameSender:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        #endregion

        #region constructor 
        public SmsSignalNotice()
        {
#if DEBUG
            Debug.WriteLine("Constructor SmsSignalNotice()");
#else
			Debug.WriteLine("Warning: Constructor SmsSignalNotice()");
#endif
        }

        #endregion
        #region Для сериализации 

        public SmsSignalNotice(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor SmsSignalNotice(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor SmsSignalNotice(SerializationInfo info, StreamingContext context)");
#endif
            _login = (string)info.GetValue("Login", typeof(string));
            _password = (string)info.GetValue("Password", typeof(string));
            _numberPhone = (string)info.GetValue("NumberPhone", typeof(string));
            _nameSender = (string)info.GetValue("NameSender", typeof(string));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor SmsSignalNotice - GetObjectData(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor SmsSignalNotice - GetObjectData(SerializationInfo info, StreamingContext context)");
#endif
            info.AddValue("Login", _login, typeof(string));
            info.AddValue("Password", _password, typeof(string));
            info.AddValue("NumberPhone", _numberPhone, typeof(string));
            info.AddValue("NameSender", _nameSender, typeof(string));
        }
        #endregion
    }
}
