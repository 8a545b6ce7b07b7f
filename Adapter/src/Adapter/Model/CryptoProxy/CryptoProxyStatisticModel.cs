/*
 * Keeps running request statistics for a crypto proxy: total count, successes, a success
 * percentage and a speed, each raising a change notification through ViewModelBase when set. Clear
 * resets only the count and the success tally, while PercentsSucsess and Speed keep their values.
 */
using BelbeNor;

namespace Adapter.Model.CryptoProxy
{
    public class CryptoProxyStatisticModel : ViewModelBase
    {
        private int _count;
        private int _sucsess;
        /// <summary>
        /// Stored as given rather than derived from Count and Sucsess, so it changes only when a
        /// caller assigns it.
        /// </summary>
        private double _percentsSucsess;
        private int _speed;

        #region Поля

        /// <summary>
        /// Всего запросов выполнено
        /// </summary>
        public int Count
        {
            get => _count;
            set
            {
                _count = value;
                OnPropertyChanged("Count");
            }
        }

        /// <summary>
        /// Успешно выполнено запросов
        /// </summary>
        public int Sucsess
        {
            get => _sucsess;
            set
            {
                _sucsess = value;
                OnPropertyChanged("Sucsess");
            }
        }

        /// <summary>
        /// Успешность в процентах
        /// </summary>
        public double PercentsSucsess
        {
            get => _percentsSucsess;
            set
            {
                _percentsSucsess = value;
                OnPropertyChanged("PercentsSucsess");
            }
        }

        /// <summary>
        /// Скорость запросов
        /// </summary>
        public int Speed
        {
            get => _speed;
            set
            {
                _speed = value;
                OnPropertyChanged("Speed");
            }
        }
        #endregion

        /// <summary>
        /// Очистить
        /// </summary>
        public void Clear()
        {
            // The fields are written directly, skipping the setters, so the notifications below
            // are raised by hand after both values are zero.
            _count = 0;
            _sucsess = 0;
            OnPropertyChanged("Count");
            OnPropertyChanged("Sucsess");
            OnPropertyChanged("SucsessPercent");
        }
    }
}
