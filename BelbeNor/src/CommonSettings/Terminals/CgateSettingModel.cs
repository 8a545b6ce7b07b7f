/*
 * Holds one terminal type's connection settings: an auto-connect flag, a reconnect time window, a
 * log level and a collection of available instruments. Each property's setter stores the value and
 * then passes the property name to OnPropertyChanged. Serialization goes through the ISerializable
 * pair at the end, which hands both directions to ViewModelBase's GetSerializable and
 * GetObjectData. TerminalSettngModel stores an instance under its CgateSetting entry.
 */
using System;
using System.Collections.ObjectModel;

namespace BelbeNor.CommonSettings.Terminals
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    using BelbeNor.Table;

    /// <summary>
    /// KnownType lets a DataContractSerializer accept the instrument collection type when it meets
    /// it inside this object's data.
    /// </summary>
    [KnownType(typeof(ObservableCollection<AvalibleInstrumentsModel>))]
    [Serializable]
    public class CgateSettingModel : ViewModelBase, ISerializable
    {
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

        #region Конструкторы

        public CgateSettingModel()
            : base()
        {
            // The times go straight into the backing fields, so no change notification is raised
            // for them. The collection is set through its property and does notify.
            _timeStartReconnect = DateTime.Now;
            _timeStopReconnect  = DateTime.Now;
            AvalibleInstruments = new ObservableCollection<AvalibleInstrumentsModel>();
        }

        /// <summary>
        /// Runtime formatters call this during deserialization. Unlike the parameterless
        /// constructor, it creates no collection and sets no times, so those values come only from
        /// GetSerializable.
        /// </summary>
        public CgateSettingModel(SerializationInfo info, StreamingContext context)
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
