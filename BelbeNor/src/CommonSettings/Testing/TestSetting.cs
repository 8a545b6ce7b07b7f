/*
 * Holds five strategy-tester options: two flags, two candle counts and a fee rate. Each is stored
 * in a private field and exposed through a property whose setter writes the field and then passes
 * the property name to OnPropertyChanged. Serialization uses the ISerializable constructor and
 * GetObjectData, both of which defer to ViewModelBase.
 */
namespace BelbeNor.CommonSettings.Testing
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    public class TestSetting : ViewModelBase, ISerializable
    {
        #region private memebers
        /// <summary>
        /// A new instance leaves all five fields at their defaults: false, 0 and 0.0.
        /// </summary>
        private bool _useSaveTimeFrame;       
        private int _startCandleForTest;
        private int _countCandleVisibleOnChart;
        private bool _isVisibleStepTesing;
        private double _riskFeeRate;
        #endregion private members

        #region public properties
        /// <summary>
        /// Если истина,то загружать свечи с сохроненным в файле timeframe,иначе использовать время из окна начала тестирования
        /// </summary>
        public bool UseSaveTimeFrame
        {
            get
            {
                return _useSaveTimeFrame;
            }
            set
            {
                _useSaveTimeFrame = value;
                OnPropertyChanged("UseSaveTimeFrame");
            }
        }

        /// <summary>
        /// Количество свечей иницилизации стратегии (для индикаторов)
        /// </summary>
        public int StartCandleForTest 
        {
            get
            {
                return _startCandleForTest;
            }
            set
            {
                // No range check: a negative or zero count is stored as given.
                _startCandleForTest = value;
                OnPropertyChanged("StartCandleForTest");                    
            }
        }

        /// <summary>
        /// Количество свечек,отображаемых на графике
        /// </summary>
        public int CountCandleVisibleOnChart 
        {
            get
            {
                return _countCandleVisibleOnChart;
            }
            set
            {
                // Also unchecked; nothing here compares it with StartCandleForTest.
                _countCandleVisibleOnChart = value;
                OnPropertyChanged("CountCandleVisibleOnChart");                        
            }
        }
        /// <summary>
        /// Истина,если тестер в состоянии пошагового тестирования
        /// </summary>
        public bool IsVisibleStepTesing
        {
            get
            {
                return _isVisibleStepTesing;
            }
            set
            {
                _isVisibleStepTesing = value;
                OnPropertyChanged("IsVisibleStepTesing");
            }
        }

        /// <summary>
        /// Accepts any double, including negative values or NaN; nothing in this class fixes its
        /// unit or scale.
        /// </summary>
        public double RiskFeeRate
        {
            get
            {
                return _riskFeeRate;
            }
            set
            {
                _riskFeeRate = value;
                OnPropertyChanged("RiskFeeRate");
            }
        }
        #endregion public properties

        #region Конструкторы

        /// <summary>
        /// Создать реэкземпляр.
        /// </summary>
        public TestSetting()
        {
        }

        /// <summary>
        /// Runtime formatters call this during deserialization. The parameterless base constructor
        /// runs implicitly first, and the fields are then filled only by GetSerializable.
        /// </summary>
        public TestSetting(SerializationInfo info, StreamingContext context)
        {
            base.GetSerializable(info, context);
        }

        #endregion Конструкторы

        #region custom serializing
        /// <summary>
        /// Writing is left entirely to ViewModelBase, so this class adds no entries of its own.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion
    }
}
