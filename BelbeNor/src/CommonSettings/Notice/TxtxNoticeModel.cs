using System;
using System.Runtime.Serialization;


using System.Xml.Schema;


using System.Xml.Serialization;

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BelbeNor.CommonSettings.Notice
{
    [KnownType(typeof(List<string>))]
    [Serializable()]
    public class TxtxNoticeModel : ViewModelBase, ISerializable
    {
        #region private field 

        private string _pathToSave;
        private bool _isWriteSignalToFile;
        private string _formatSignal;
        private List<string> _tag;
        private List<string> _description;
        private List<string> _testValue;

        #endregion

        #region public prop  
        /// <summary>
        /// Писать сигналы в файл формата TXT
        /// </summary>
        public bool IsWriteSignalToFile
        {
            get
            {
                return _isWriteSignalToFile;
            }
            set
            {
                _isWriteSignalToFile = value;
#if DEBUG
                Debug.WriteLine("IsWriteSignalToFile:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: IsWriteSignalToFile:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Формат сигнала при записи
        /// </summary>
        public string FormatSignal
        {
            get
            {
                return _formatSignal;
            }
            set
            {
                _formatSignal = value;
#if DEBUG
                Debug.WriteLine("FormatSignal:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: FormatSignal:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Путь к файлу сохранения
        /// </summary>
        public string PathToSave
        {
            get
            {
                return _pathToSave;
            }
            set
            {
                _pathToSave = value;
#if DEBUG
                Debug.WriteLine("PathToSave:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: PathToSave:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Теги для записи
        /// </summary>
        public List<string> Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
#if DEBUG
                Debug.WriteLine("Tag:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: Tag:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Описание сигнала
        /// </summary>
        public List<string> Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
#if DEBUG
                Debug.WriteLine("Description:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: Description:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// тест-значение сигнала
        /// </summary>
        public List<string> TestValue
        {
            get
            {
                return _testValue;
            }
            set
            {
                _testValue = value;
#if DEBUG
                Debug.WriteLine("TestValue:{0}, fire PropertyChanged", value);
#else
				Debug.WriteLine("Warning: TestValue:{0}, fire PropertyChanged", value);
#endif
                OnPropertyChanged();
            }
        }
        #endregion

        #region constructor 
        public TxtxNoticeModel()
        {
#if DEBUG
            Debug.WriteLine("Constructor TxtxNoticeModel()");
#else
			Debug.WriteLine("Warning: Constructor TxtxNoticeModel()");
#endif
        }

        #endregion

        #region Для сериализации 

        public TxtxNoticeModel(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor TxtxNoticeModel(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor TxtxNoticeModel(SerializationInfo info, StreamingContext context)");
#endif
            _pathToSave = (string)info.GetValue("PathToSave", typeof(string));
            _isWriteSignalToFile = (bool)info.GetValue("IsWriteSignalToFile", typeof(bool));
            _formatSignal = (string)info.GetValue("FormatSignal", typeof(string));
            _tag = (List<string>)info.GetValue("Tag", typeof(List<string>));
            _description = (List<string>)info.GetValue("Description", typeof(List<string>));
            _testValue = (List<string>)info.GetValue("TestValue", typeof(List<string>));
            if (_tag == null)
                _tag = new List<string>();
            if (_description == null)
                _description = new List<string>();
            if (_testValue == null)
                _testValue = new List<string>();

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
#if DEBUG
            Debug.WriteLine("Constructor TxtxNoticeModel - GetObjectData(SerializationInfo info, StreamingContext context)");
#else
			Debug.WriteLine("Warning: Constructor TxtxNoticeModel - GetObjectData(SerializationInfo info, StreamingContext context)");
#endif
            info.AddValue("PathToSave", _pathToSave, typeof(string));
            info.AddValue("IsWriteSignalToFile", _isWriteSignalToFile, typeof(bool));
            info.AddValue("FormatSignal", _formatSignal, typeof(string));
            info.AddValue("Tag", _tag, typeof(List<string>));
            info.AddValue("Description", _description, typeof(List<string>));
            info.AddValue("TestValue", _testValue, typeof(List<string>));
        }
        #endregion
    }
}
