/*
 * Describes one download source: its name, time frame type, load window, two instrument
 * collections, save and auto-download flags and a data source setting. Each property setter raises
 * OnPropertyChanged so bound views refresh. No member is marked XmlIgnore, so all public
 * properties take part in XML serialization. DownLoaderModel.UpdateCountSource counts sources
 * whose IsAutoDownLoad is set, and changing that flag here does not refresh the count by itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.CommonSettings.DataSource;

namespace HistoryStorage.Model
{
    [Serializable]
    public class DownLoaderSourceModel : ViewModelBase, ISerializable
    {
        private string _name;
        private string _typeTimeFrame;
        /// <summary>
        /// Both load bounds default to DateTime.MinValue, and nothing in this class checks that
        /// StartTimeLoad comes before EndTimeLoad.
        /// </summary>
        private DateTime _startTimeLoad;
        private DateTime _endTimeLoad;
        private ObservableCollection<AvalibleInstrumentsModel> symbols;
        private ObservableCollection<ForeignInstrumentModel> _symbolsOther;
        private bool _isSaveToEts;
        private bool _isAutoDownLoad;
        private DataSourceSettingModel _dataSourceSetting;
        #region Properties
   
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }

        public DateTime StartTimeLoad
        {
            get { return _startTimeLoad; }
            set { _startTimeLoad = value; OnPropertyChanged(); }
        }

        public DateTime EndTimeLoad
        {
            get { return _endTimeLoad; }
            set { _endTimeLoad = value; OnPropertyChanged(); }
        }


        public string TypeTimeFrame
        {
            get { return _typeTimeFrame; }
            set { _typeTimeFrame = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Kept apart from SymbolsOther, which holds ForeignInstrumentModel items; a new collection
        /// raises PropertyChanged, item changes are reported by the collection.
        /// </summary>
        public ObservableCollection<AvalibleInstrumentsModel> Symbols
        {
            get { return symbols; }
            set { symbols = value; OnPropertyChanged(); }
        }


        public ObservableCollection<ForeignInstrumentModel> SymbolsOther
        {
            get { return _symbolsOther; }
            set { _symbolsOther = value; OnPropertyChanged();}
        }

        public bool IsSaveToEts
        {
            get { return _isSaveToEts; }
            set { _isSaveToEts = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Read by DownLoaderModel.UpdateCountSource; after changing it, that method must be called
        /// again for the owner's CountSource to match.
        /// </summary>
        public bool IsAutoDownLoad
        {
            get { return _isAutoDownLoad; }
            set { _isAutoDownLoad = value; OnPropertyChanged(); }
        }

      

      public DataSourceSettingModel DataSourceSetting
        {
          get { return _dataSourceSetting; }
          set
          {
              _dataSourceSetting = value; OnPropertyChanged();
          }
      }
        #endregion

        public DownLoaderSourceModel()
        {
        }

        public DownLoaderSourceModel(SerializationInfo info, StreamingContext context)
        {
        }

        #region public method

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }


        #endregion
    }

}
