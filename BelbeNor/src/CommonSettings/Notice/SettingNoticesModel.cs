using System;
using System.Runtime.Serialization;


using System.Xml.Schema;


using System.Xml.Serialization;


using System;
using System.Diagnostics;

namespace BelbeNor.CommonSettings.Notice
{
    [Serializable()]
    public class SettingNoticesModel : ViewModelBase, ISerializable
    {
        #region private field 
        private string _name;
        private bool _isByMessage;
        private bool _isBySound;
        private bool _isByMail;
        private bool _isBySms;
        private bool _isByTelegram;

        #endregion

        #region public prop  
        /// <summary>
        /// Обозначение что это за уведомление
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
#if DEBUG
                Debug.WriteLine("Name:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: Name:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомлять этим типом уведомлений
        /// </summary>
        public bool IsByMessage
        {
            get
            {
                return _isByMessage;
            }
            set
            {
                _isByMessage = value;
#if DEBUG
                Debug.WriteLine("IsByMessage:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsByMessage:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомлять этим типом уведомлений
        /// </summary>
        public bool IsBySound
        {
            get
            {
                return _isBySound;
            }
            set
            {
                _isBySound = value;
#if DEBUG
                Debug.WriteLine("IsBySound:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsBySound:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомлять этим типом уведомлений
        /// </summary>
        public bool IsByMail
        {
            get
            {
                return _isByMail;
            }
            set
            {
                _isByMail = value;
#if DEBUG
                Debug.WriteLine("IsByMail:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsByMail:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомлять этим типом уведомлений
        /// </summary>
        public bool IsBySms
        {
            get
            {
                return _isBySms;
            }
            set
            {
                _isBySms = value;
#if DEBUG
                Debug.WriteLine("IsBySms:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsBySms:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомлять этим типом уведомлений
        /// </summary>
        public bool IsByTelegram
        {
            get
            {
                return _isByTelegram;
            }
            set
            {
                _isByTelegram = value;
#if DEBUG
                Debug.WriteLine("IsByTelegram:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsByTelegram:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        #endregion

        #region constructor 

        public SettingNoticesModel()
        {
#if DEBUG
            Debug.WriteLine("Constructor SettingNoticesModel()");
#else
			Debug.WriteLine("Warning: Constructor SettingNoticesModel()");
#endif
        }

        #endregion

        #region Для сериализации 

        public SettingNoticesModel(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor SettingNoticesModel(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor SettingNoticesModel(SerializationInfo info, StreamingContext context)");
#endif
            _name = (string)info.GetValue("Name", typeof(string));
            _isByMessage = (bool)info.GetValue("IsByMessage", typeof(bool));
            _isBySound = (bool)info.GetValue("IsBySound", typeof(bool));
            _isByMail = (bool)info.GetValue("IsByMail", typeof(bool));
            _isBySms = (bool)info.GetValue("IsBySms", typeof(bool));
            _isByTelegram = (bool)info.GetValue("IsByTelegram", typeof(bool));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor SettingNoticesModel - GetObjectData(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor SettingNoticesModel - GetObjectData(SerializationInfo info, StreamingContext context)");
#endif
            info.AddValue("Name", _name, typeof(string));
            info.AddValue("IsByMessage", _isByMessage, typeof(bool));
            info.AddValue("IsBySound", _isBySound, typeof(bool));
            info.AddValue("IsByMail", _isByMail, typeof(bool));
            info.AddValue("IsBySms", _isBySms, typeof(bool));
            info.AddValue("IsByTelegram", _isByTelegram, typeof(bool));
        }
        #endregion
    }
}
