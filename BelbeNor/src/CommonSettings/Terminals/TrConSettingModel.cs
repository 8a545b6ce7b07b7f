/*
 * Holds one terminal type's connection and history settings: auto-connect, a flag to skip loading
 * history ticks, a reconnect time window, a log level, a history depth and the list of available
 * instruments. Each setter stores its value and then passes the property name to
 * OnPropertyChanged. A second, XmlIgnore collection of AllInstrForTrwModel items sits beside the
 * stored list, and nothing in this class initializes it. Serialization runs through the
 * ISerializable pair at the end, which defers both directions to ViewModelBase.
 * TerminalSettngModel stores an instance under its TrConSetting entry.
 */
using System;
using System.Collections.ObjectModel;

namespace BelbeNor.CommonSettings.Terminals
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Windows.Threading;

    using BelbeNor.Table;


    /// <summary>
    /// KnownType names the instrument collection type for a DataContractSerializer; the
    /// AllInstrForTrwModel collection has no such entry.
    /// </summary>
    [KnownType(typeof(ObservableCollection<AvalibleInstrumentsModel>))]
    [Serializable]
    public class TrConSettingModel : ViewModelBase, ISerializable
    {
        #region private memebers
        private ObservableCollection<AllInstrForTrwModel> _tmpAvalibleInstrumentsModels;
        #endregion private members

        #region public properties

        /// <summary>
        /// XmlIgnore keeps this collection out of XmlSerializer output and input, so an XML round
        /// trip leaves it as the new instance had it.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels
        {
            get { return _tmpAvalibleInstrumentsModels; }
            set 
            { 
                _tmpAvalibleInstrumentsModels = value; 
                OnPropertyChanged("TmpAvalibleInstrumentsModels"); 
            }
        }

        private bool _isAutoConnect;
        public bool IsAutoConnect
        {
            get { return _isAutoConnect; }
            set
            {
                _isAutoConnect = value;
                OnPropertyChanged("IsAutoConnect");
            }
        }

        private bool _isDontLoadHistoryTicks;
        public bool IsDontLoadHistoryTicks
        {
            get { return _isDontLoadHistoryTicks; }
            set
            {
                _isDontLoadHistoryTicks = value;
                OnPropertyChanged("IsDontLoadHistoryTicks");
            }
        }

        private DateTime _timeStartReconnect;
        public DateTime TimeStartReconnect
        {
            get { return _timeStartReconnect; }
            set 
            { 
                _timeStartReconnect = value; 
                OnPropertyChanged("TimeStartReconnect"); 
            }
        }


        private DateTime _timeStopReconnect;
        public DateTime TimeStopReconnect
        {
            get { return _timeStopReconnect; }
            set 
            { 
                _timeStopReconnect = value; 
                OnPropertyChanged("TimeStopReconnect"); 
            }
        }

        private int _levelLogs;
        public int LevelLogs
        {
            get { return _levelLogs; }
            set 
            { 
                _levelLogs = value; 
                OnPropertyChanged("LevelLogs"); 
            }
        }

        /// <summary>
        /// Stored as given; nothing in this class checks the sign or size of the depth.
        /// </summary>
        private int _deepHistory;
        public int DeepHistory
        {
            get { return _deepHistory; }
            set 
            { 
                _deepHistory = value; 
                OnPropertyChanged("DeepHistory"); 
            }
        }

        private ObservableCollection<AvalibleInstrumentsModel> _avalibleInstruments;
        public ObservableCollection<AvalibleInstrumentsModel> AvalibleInstruments
        {
            get { return _avalibleInstruments; }
            set 
            { 
                _avalibleInstruments = value; 
                OnPropertyChanged("AvalibleInstruments"); 
            }
        }

        #endregion public properties

        #region Конструкторы

        /// <summary>
        /// Создать реэкземпляр.
        /// </summary>
        public TrConSettingModel()
            : base()
        {
            // Both reconnect times start at the current local time and are set through the backing
            // fields, without notification. The instrument list is created through its property,
            // which does notify.
            _timeStartReconnect = DateTime.Now;
            _timeStopReconnect  = DateTime.Now;
            AvalibleInstruments = new ObservableCollection<AvalibleInstrumentsModel>();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one creates no collection and sets no times,
        /// leaving them to GetSerializable.
        /// </summary>
        public TrConSettingModel(SerializationInfo info, StreamingContext context)
        {
            base.GetSerializable(info, context);
        }

        #endregion Конструкторы

        #region custom serializing
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
