using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    /// <summary>
    /// Служебный класс, который хранит состояние графика
    /// используется при задании Periodв robot-е  в режиме типа MultipleAdditions
    /// </summary>
    [Serializable]
    public class ChartServiseModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Загружать истинные данные по свечам за установленный временной диапазон в robot-е в контекст
        /// </summary>
        private bool _isUseTimePeriodForDataCandle;

        /// <summary>
        /// Загружать истинные данные по свечам за установленный временной диапазон в robot-е в контекст
        /// </summary>
        public bool IsUseTimePeriodForDataCandle
        {
            get { return _isUseTimePeriodForDataCandle; }
            set
            {
                // When this is false, the start and end times below are still kept and copied but
                // are meant to be ignored by the robot.
                _isUseTimePeriodForDataCandle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Начальное время истинных свечей, которые должны быть загружены robot-у в контекст.
        /// Используется при задании Periodв robot-е  в режиме типа MultipleAdditions
        /// </summary>
        private DateTime _startTimePeriodForDataCandle;

        /// <summary>
        /// Начальное время истинных свечей, которые должны быть загружены robot-у в контекст.
        /// Используется при задании Periodв robot-е  в режиме типа MultipleAdditions
        /// </summary>
        public DateTime StartTimePeriodForDataCandle
        {
            get { return _startTimePeriodForDataCandle; }
            set
            {
                // No range check is made against EndTimePeriodForDataCandle. A start of, say,
                // 10:00 with an end of 09:00 is accepted.
                _startTimePeriodForDataCandle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///  Конечное время истинных свечей, которые должны быть загружены robot-у в контекст
        ///  Используется при задании Periodв robot-е  в режиме типа MultipleAdditions
        /// </summary>
        private DateTime _endTimePeriodForDataCandle;

        /// <summary>
        ///  Конечное время истинных свечей, которые должны быть загружены robot-у в контекст
        ///  Используется при задании Periodв robot-е  в режиме типа MultipleAdditions
        /// </summary>
        public DateTime EndTimePeriodForDataCandle
        {
            get { return _endTimePeriodForDataCandle; }
            set
            {
                // An unset end keeps DateTime.MinValue, because DateTime is a value type and
                // defaults to that.
                _endTimePeriodForDataCandle = value;
                OnPropertyChanged();
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ChartServiseModel() : base()
        {

        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="charts"></param>
        public ChartServiseModel(ChartServiseModel charts)
        {
            // The copy constructor does not call the parameterless base constructor explicitly;
            // all three chart settings come from Copy, so charts must not be null.
            Copy(charts);
        }

        /// <summary>
        /// Копирует в текущий объект свойства из charts
        /// </summary>
        /// <param name="charts">Оригал с свойствами, из которого копируем в текущий объект</param>
        public void Copy(ChartServiseModel charts)
        {
            // The flag is copied first. Each assignment goes through the property setter, so
            // listeners on this object get three notifications, one per property.
            IsUseTimePeriodForDataCandle = charts.IsUseTimePeriodForDataCandle;
            // Start and end are copied as plain values, and no check is made that start precedes
            // end. An inverted window is passed on unchanged.
            StartTimePeriodForDataCandle = charts.StartTimePeriodForDataCandle;
            EndTimePeriodForDataCandle = charts.EndTimePeriodForDataCandle;
        }

         /// <summary>
         /// Конструктор
         /// </summary>
         /// <param name="info"></param>
         /// <param name="context"></param>
        public ChartServiseModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
