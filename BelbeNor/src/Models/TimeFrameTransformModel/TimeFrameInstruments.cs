/*
 * Holds one instrument's settings for time-frame transformation. These are its symbol and class
 * code; its trading parameters, such as step, point cost, lot size, commission and slippage; a
 * list of time-frame items; and the current and next candles of a step-by-step test. XmlIgnore
 * marks the members an XmlSerializer leaves out: the temporary time-frame list, the history
 * storage id, the linked security, the step candles and the history flag. ClearCandleSeries resets
 * the step-test candles so a new run starts with none.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor.Table;
using System.Collections.ObjectModel;


namespace BelbeNor.Models.TimeFrameTransformModel
{
    [Serializable]
    public class TimeFrameInstruments : ViewModelBase, ISerializable, ISymbolDetailModel
    {
        private string _symbol;
        private string _classCode;
        private string _typeFormat;
        private string _namePlaceStorages;
        private string _shortName;
        private string _typeInstrument;
        private string _class;
        private double _minStep;
        private double _pointCost;
        private double _lotSize;
        private int _accuracy;
        private double _goForTest;
        private int _qoutation;
        private double _comission;
        private bool _isPercnetsComission;
        private int _slipping;

        private bool _isLoadHistoryToday;

        private ObservableCollection<TimeFrameItem> _timeFrameItems;
        private ObservableCollection<TimeFrameItem> _tmpTimeFrameItems;

        private int _idHistoryStorage;

        private ISecurity _security;


        #region IShortSecurity
        [XmlIgnore]
        public bool IsLoadHistoryToday
        {
            // The getter returns true in every case and the setter discards what it is given, so
            // callers always see history as loaded for today.
            get { return true; }
            set { }
        }
        [XmlIgnore]
        public ObservableCollection<TimeFrameItem> TmpTimeFrameItems { get; set; }
        public ObservableCollection<TimeFrameItem> TimeFrameItems { get; set; }

        public string Symbol { get; set; }

        public string ClassCode { get; set; }
        
        #endregion

        #region ISecurity
        [XmlIgnore]
        public int IdHistoryStorage { get; set; }

        public bool IsPercnetsComission { get; set; }

        public int Slipping { get; set; }

        public double Comission { get; set; }

        public int Qoutation { get; set; }

        public string TypeFormat { get; set; }

        public string NamePlaceStorages { get; set; }

        public string TypeInstrument { get; set; }

        public string ShortName { get; set; }

        public string Class { get; set; }

        public double MinStep { get; set; }

        public double PointCost { get; set; }

        public double LotSize { get; set; }

        public int Accuracy { get; set; }

        public double GoForTest { get; set; }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Backed by _security, the only declared field that a property here reads and writes; the
        /// other properties keep their own auto-property storage.
        /// </summary>
        [XmlIgnore]
        public ISecurity Security
        {
            get { return _security; }
            set { _security = value; }
        }
        #endregion

        #region Пошаговый тест
        /// <summary>
        /// Текущая и следующая свечи пошагового теста
        /// </summary>
        [XmlIgnore]
        public CandleModel CurStepCandle { get; set; }

        [XmlIgnore]
        public CandleModel NextStepCandle { get; set; }

        /// <summary>
        /// Sets both step candles to null, so the step test has neither a current nor a next candle
        /// until they are assigned again.
        /// </summary>
        public void ClearCandleSeries()
        {
            CurStepCandle = null;
            NextStepCandle = null;
        }
        #endregion
    }
}
