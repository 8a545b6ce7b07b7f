using System;
using System.Runtime.Serialization;


using System.Xml.Schema;


using System.Xml.Serialization;

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BelbeNor.CommonSettings.Notice
{
    [KnownType(typeof(EmailNotice))]
    [KnownType(typeof(MessageNotice))]
    [KnownType(typeof(MusicSignalNotice))]
    [KnownType(typeof(SmsSignalNotice))]
    [KnownType(typeof(TelegramNotice))]
    [KnownType(typeof(TxtxNoticeModel))]
    [KnownType(typeof(List<SettingNoticesModel>))]
    [Serializable()]
    public class NoticeSetting : ViewModelBase, ISerializable
    {
        #region private field 

        private EmailNotice _emailNoticeSet;
        private MessageNotice _messageNoticeSet;
        private bool _isOpenMessageNoticeNewWindow;
        private MusicSignalNotice _musicNoticeSet;
        private SmsSignalNotice _smsNoticeSet;
        private TelegramNotice _telegramNoticeSet;
        private TxtxNoticeModel _txtNoticeSet;
        private List<SettingNoticesModel> _settingNoticesModels;

        #endregion

        #region public prop  

        /// <summary>
        /// Открывать уведомление о сообщении в новом окне
        /// </summary>
        public bool IsOpenMessageNoticeNewWindow
        {
            get
            {
                return _isOpenMessageNoticeNewWindow;
            }
            set
            {
                _isOpenMessageNoticeNewWindow = value;
#if DEBUG
                Debug.WriteLine("IsOpenMessageNoticeNewWindow:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsOpenMessageNoticeNewWindow:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомление по почте
        /// </summary>
        public EmailNotice EmailNoticeSet
        {
            get
            {
                return _emailNoticeSet;
            }
            set
            {
                _emailNoticeSet = value;
#if DEBUG
                Debug.WriteLine("EmailNoticeSet:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: EmailNoticeSet:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомления управляющего сообщения
        /// </summary>
        public MessageNotice MessageNoticeSet
        {
            get
            {
                return _messageNoticeSet;
            }
            set
            {
                _messageNoticeSet = value;
#if DEBUG
                Debug.WriteLine("MessageNoticeSet:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: MessageNoticeSet:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомление звуком (как звучит...)
        /// </summary>
        public MusicSignalNotice MusicNoticeSet
        {
            get
            {
                return _musicNoticeSet;
            }
            set
            {
                _musicNoticeSet = value;
#if DEBUG
                Debug.WriteLine("MusicNoticeSet:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: MusicNoticeSet:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомления выводить в смс
        /// </summary>
        public SmsSignalNotice SmsNoticeSet
        {
            get
            {
                return _smsNoticeSet;
            }
            set
            {
                _smsNoticeSet = value;
#if DEBUG
                Debug.WriteLine("SmsNoticeSet:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: SmsNoticeSet:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Какие уведомлять
        /// </summary>
        public List<SettingNoticesModel> SettingNoticesModels
        {
            get
            {
                return _settingNoticesModels;
            }
            set
            {
                _settingNoticesModels = value;
#if DEBUG
                Debug.WriteLine("SettingNoticesModels:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: SettingNoticesModels:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// уведомление через телегу
        /// </summary>
        public TelegramNotice TelegramNoticeSet
        {
            get
            {
                return _telegramNoticeSet;
            }
            set
            {
                _telegramNoticeSet = value;
#if DEBUG
                Debug.WriteLine("TelegramNoticeSet:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: TelegramNoticeSet:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Уведомления выводить в файл с расширением txt
        /// </summary>
        public TxtxNoticeModel TxtNoticeSet
        {
            get
            {
                return _txtNoticeSet;
            }
            set
            {
                _txtNoticeSet = value;
#if DEBUG
                Debug.WriteLine("TxtNoticeSet:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: TxtNoticeSet:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        #endregion

        #region constructor 
        public NoticeSetting()
        {
#if DEBUG
            Debug.WriteLine("Constructor NoticeSetting()");
#else
			Debug.WriteLine("Warning: Constructor NoticeSetting()");
#endif
        }

        #endregion
        #region Для сериализации 

        public NoticeSetting(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor NoticeSetting(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor NoticeSetting(SerializationInfo info, StreamingContext context)");
#endif
            _emailNoticeSet = (EmailNotice)info.GetValue("EmailNoticeSet", typeof(EmailNotice));
            _messageNoticeSet = (MessageNotice)info.GetValue("MessageNoticeSet", typeof(MessageNotice));
            _isOpenMessageNoticeNewWindow = (bool)info.GetValue("IsOpenMessageNoticeNewWindow", typeof(bool));
            _musicNoticeSet = (MusicSignalNotice)info.GetValue("MusicNoticeSet", typeof(MusicSignalNotice));
            _smsNoticeSet = (SmsSignalNotice)info.GetValue("SmsNoticeSet", typeof(SmsSignalNotice));
            _telegramNoticeSet = (TelegramNotice)info.GetValue("TelegramNoticeSet", typeof(TelegramNotice));
            _txtNoticeSet = (TxtxNoticeModel)info.GetValue("TxtNoticeSet", typeof(TxtxNoticeModel));
            _settingNoticesModels = (List<SettingNoticesModel>)info.GetValue("SettingNoticesModels"
                , typeof(List<SettingNoticesModel>));


            if (_emailNoticeSet == null)
                _emailNoticeSet = new EmailNotice();
            if (_messageNoticeSet == null)
                _messageNoticeSet = new MessageNotice();
            if (_musicNoticeSet == null)
                _musicNoticeSet = new MusicSignalNotice();
            if (_smsNoticeSet == null)
                _smsNoticeSet = new SmsSignalNotice();
            if (_telegramNoticeSet == null)
                _telegramNoticeSet = new TelegramNotice();
            if (_txtNoticeSet == null)
                _txtNoticeSet = new TxtxNoticeModel();
            if (_settingNoticesModels == null)
                _settingNoticesModels = new List<SettingNoticesModel>();
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor NoticeSetting - GetObjectData(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor NoticeSetting - GetObjectData(SerializationInfo info, StreamingContext context)");
#endif
            info.AddValue("EmailNoticeSet", _emailNoticeSet, typeof(EmailNotice));
            info.AddValue("MessageNoticeSet", _messageNoticeSet, typeof(MessageNotice));
            info.AddValue("IsOpenMessageNoticeNewWindow", _isOpenMessageNoticeNewWindow, typeof(bool));
            info.AddValue("MusicNoticeSet", _musicNoticeSet, typeof(MusicSignalNotice));
            info.AddValue("SmsNoticeSet", _smsNoticeSet, typeof(SmsSignalNotice));
            info.AddValue("TelegramNoticeSet", _telegramNoticeSet, typeof(TelegramNotice));
            info.AddValue("TxtNoticeSet", _txtNoticeSet, typeof(TxtxNoticeModel));
            info.AddValue("SettingNoticesModels", _settingNoticesModels
                , typeof(List<SettingNoticesModel>));
        }
        #endregion
    }
}
