using System;

namespace BelbeNor.Models.Model
{
    /// <summary>
    /// Model that represent one data candle.
    /// </summary>
    class FileDataCandleModel : ViewModelBase
    {
        /// <summary>
        /// Stored as object but read by a cast to string, so only strings or null may be set.
        /// </summary>
        private object _symbol;

        private DateTime _dateTimeCandle;
        private double _high;
        private double _low;
        private double _open;
        private double _close;
        private double _volume;
        /// <summary>
        /// Open interest is an int, so values above int.MaxValue cannot be held.
        /// </summary>
        private int _openInterest;

        /// <summary>
        /// Position of the candle in its sequence; this class never assigns it.
        /// </summary>
        private int _numberCandle;

        public int NumberCandle
        {
            get => _numberCandle;
            // Set takes care of change notification for data binding, as with every other property
            // here.
            set => Set(ref _numberCandle, value);
        }

        /// <summary>
        /// Gets symbol name.
        /// </summary>
        public string Symbol
        {
            get => (string)_symbol;
            set => Set(ref _symbol, value);
        }

        /// <summary>
        /// Gets date of candle.
        /// </summary>
        public DateTime DateTimeCandle
        {
            get => _dateTimeCandle;
            // Date and time together identify the candle within a symbol's sequence.
            set => Set(ref _dateTimeCandle, value);
        }

        /// <summary>
        /// Gets high price.
        /// </summary>
        public double High
        {
            get => _high;
            set => Set(ref _high, value);
        }

        /// <summary>
        /// Gets low price.
        /// </summary>
        public double Low
        {
            get => _low;
            set => Set(ref _low, value);
        }

        /// <summary>
        /// Gets open price.
        /// </summary>
        public double Open
        {
            get => _open;
            set => Set(ref _open, value);
        }

        /// <summary>
        /// Gets close price.
        /// </summary>
        public double Close
        {
            get => _close;
            set => Set(ref _close, value);
        }

        /// <summary>
        /// Gets volume of candle.
        /// </summary>
        public double Volume
        {
            get => _volume;
            // Volume is a double, unlike open interest, so fractional volumes are kept.
            set => Set(ref _volume, value);
        }

        /// <summary>
        /// Gets value of openInterest candle.
        /// </summary>
        public int OpenInterest
        {
            get => _openInterest;
            set => Set(ref _openInterest, value);
        }
    }
}
