/*
 * Holds the chart display settings as bindable properties and stores them through .NET custom
 * serialization. The settings are a chart type string, a candle count, volume and right-hand info
 * table visibility, and four integer colours for long/short profit/loss. Each setter writes its
 * field and calls OnPropertyChanged with its own name only when the new value differs from the
 * current one. GetObjectData writes all eight properties under string keys. The serialization
 * constructor reads the same eight keys back through the setters, so the key strings in both
 * methods must stay identical.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace BelbeNor.CommonSettings.Chart
{
    /// <summary>
    /// Настройки графика
    /// </summary>
    [Serializable]
    public class SettingChartModel : ViewModelBase, ISerializable
    {
        #region Поля

        /// <summary>
        /// The parameterless constructor assigns nothing, so these fields keep their type defaults
        /// after it: null for the string, 0 for the ints and false for the bools.
        /// </summary>
        private string _typeChart;
        private int _candelCount;
        private bool _isVisibleVolumeOnChart;

        private bool _isVisibleInfoTableRight;

        /// <summary>
        /// The four colours are plain ints. Nothing in this class limits their range or turns them
        /// into a colour object.
        /// </summary>
        private int _colorLongProfit;
        private int _colorLongLoss;
        private int _colorShortProfit;
        private int _colorShortLoss;
        #endregion

        #region Свойства
        /// <summary>
        /// The chart type is free text, and the setter stores any string, including null.
        /// </summary>
        public string TypeChart
        {
            get
            {
                return this._typeChart;
            }
            set
            {
                // The equality guard returns before the write, so assigning the current value
                // raises no notification. For the string this is value comparison, so an equal
                // string held in a different instance still counts as unchanged.
                if (value == this._typeChart) return;
                this._typeChart = value;
                OnPropertyChanged("TypeChart");
            }
        }
        
        /// <summary>
        /// Количество свечей на графике
        /// </summary>
        public int CandelCount
        {
            get
            {
                return this._candelCount;
            }
            set
            {
                if (value == this._candelCount) return;
                this._candelCount = value;
                OnPropertyChanged("CandelCount");
            }
        }
        
        /// <summary>
        /// Видимость объёма на графике
        /// </summary>
        public bool IsVisibleVolumeOnChart
        {
            get
            {
                return this._isVisibleVolumeOnChart;
            }
            set
            {
                // Bool setters use the same guard, so assigning true twice in a row notifies only
                // on the first assignment.
                if (value == this._isVisibleVolumeOnChart) return;
                this._isVisibleVolumeOnChart = value;
                OnPropertyChanged("IsVisibleVolumeOnChart");
            }
        }
        
        /// <summary>
        /// Видимость информационной таблицы справа на графике
        /// </summary>
        public bool IsVisibleInfoTableRight
        {
            get
            {
                return this._isVisibleInfoTableRight;
            }
            set
            {
                if (value == this._isVisibleInfoTableRight) return;
                this._isVisibleInfoTableRight = value;
                OnPropertyChanged("IsVisibleInfoTableRight");
            }
        }
        
        /// <summary>
        /// Цвет для отображения Информации позиций Лонг и Прибыль
        /// </summary>
        public int ColorLongProfit 
        {
            get
            {
                return this._colorLongProfit;
            }
            set
            {
                // A colour value of 0 equals the field default, so setting 0 on a new instance
                // returns early and raises no notification.
                if (value == this._colorLongProfit) return;
                this._colorLongProfit = value;
                OnPropertyChanged("ColorLongProfit");
            }
        }
        
        /// <summary>
        /// Цвет для отображения Информации позиций Лонг и Убыток 
        /// </summary>
        public int ColorLongLoss
        {
            get
            {
                return this._colorLongLoss;
            }
            set
            {
                if (value == this._colorLongLoss) return;
                this._colorLongLoss = value;
                OnPropertyChanged("ColorLongLoss");
            }
        }
        
        /// <summary>
        /// Цвет для отображения Информации позиций Шорт и Прибыль 
        /// </summary>
        public int ColorShortProfit
        {
            get
            {
                return this._colorShortProfit;
            }
            set
            {
                if (value == this._colorShortProfit) return;
                this._colorShortProfit = value;
                OnPropertyChanged("ColorShortProfit");
            }
        }
        
        /// <summary>
        /// Цвет для отображения Информации позиций Шорт и Убыток 
        /// </summary>
        public int ColorShortLoss
        {
            get
            {
                return this._colorShortLoss;
            }
            set
            {
                if (value == this._colorShortLoss) return;
                this._colorShortLoss = value;
                OnPropertyChanged("ColorShortLoss");
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Общий конструктор
        /// </summary>
        public SettingChartModel()
        {
        }

        /// <summary>
        /// Ctor с сериализацией
        /// </summary>
        public SettingChartModel(SerializationInfo info, StreamingContext context)
        {
            // Values are assigned through the properties rather than the fields, so each value
            // that differs from its default calls OnPropertyChanged during construction. For
            // example, a stored CandelCount of 100 differs from 0 and notifies, while a stored 0
            // is caught by the guard.
            TypeChart = (string)info.GetValue("TypeChart", typeof(string));
            
            // GetValue throws SerializationException when a key is absent, so a stream missing any
            // of these eight keys fails to deserialize here.
            CandelCount = (int) info.GetValue("CandelCount", typeof (int));
            
            IsVisibleVolumeOnChart = (bool) info.GetValue("IsVisibleVolumeOnChart", typeof (bool));
            
            IsVisibleInfoTableRight = (bool) info.GetValue("IsVisibleInfoTableRight", typeof (bool));

            ColorLongProfit = (int)info.GetValue("ColorLongProfit", typeof(int));

            ColorLongLoss = (int)info.GetValue("ColorLongLoss", typeof(int)); ;

            ColorShortProfit = (int)info.GetValue("ColorShortProfit", typeof(int)); ;

            ColorShortLoss = (int)info.GetValue("ColorShortLoss", typeof(int));
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Заполняет SerializationInfo значениями свойств объекта для сериализации.
        /// </summary>
        /// <param name="info">Параметры объекта, который сериализуется</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These key names must match the ones read in the serialization constructor. Renaming
            // one side alone makes later reads fail with a missing-key exception.
            info.AddValue("TypeChart", TypeChart);

            info.AddValue("CandelCount", CandelCount);

            info.AddValue("IsVisibleVolumeOnChart", IsVisibleVolumeOnChart);

            info.AddValue("IsVisibleInfoTableRight", IsVisibleInfoTableRight);

            info.AddValue("ColorLongProfit", ColorLongProfit);

            info.AddValue("ColorLongLoss", ColorLongLoss);

            info.AddValue("ColorShortProfit", ColorShortProfit);

            info.AddValue("ColorShortLoss", ColorShortLoss);
        }
        #endregion

    }
}
