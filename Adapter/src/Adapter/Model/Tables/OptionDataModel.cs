/*
 * Holds the figures for one option as a flat record. These are the underlying asset's name, code
 * and settle price, the expiry stored both as a DateTime and as an int, the option type, and
 * pricing inputs and results such as strike, volatility, rate, premium, theoretical price and the
 * coefficients. Each property wraps a private field, and its setter returns early when the new
 * value equals the stored one; otherwise it overwrites the field. Nothing is computed or
 * cross-checked here, so callers may fill and read the values in any order.
 */
namespace Adapter.Model.Tables
{
    using System;
    using System.Dynamic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Derives from BelbeNor.ViewModelBase, but no setter here calls an inherited member, so
    /// assigning a property only updates its own field.
    /// </summary>
    public class OptionDataModel : BelbeNor.ViewModelBase
    {
        private string _baseActiveName;
        
        private string _baseActiveCode;

        private double _settlePrice;

        private DateTime _optionExpiry;

        private int _optionExpirDate;

        private string _optionType;

        private double _volatileValue;

        private double _rateValue;

        private double _premiumValue;

        private double _strike;

        private double _volatility;

        private double _theoreticalPrice;

        private double _deltaCoeff;

        /// <summary>
        /// _gammaCoef is decimal while every other numeric field is double. Code that moves values
        /// between GammaCoef and the double properties needs an explicit cast, and casting a double
        /// that is NaN or outside decimal's range throws OverflowException.
        /// </summary>
        private decimal _gammaCoef;

        private double _thetaCoeff;

        private double _vegaCoef;

        private double _rhoCoef;

        #region Базовый актив
        public string BaseActiveName
        {
            get => _baseActiveName;
            set
            {
                // The check uses ordinal string equality. Names that differ only in case or
                // trailing spaces count as changes and are stored, and null equals null, so
                // assigning null twice leaves the field null.
                if (_baseActiveName == value) return;
                _baseActiveName = value;
            }
        }
        public string BaseActiveCode
        {
            get => _baseActiveCode;
            set
            {
                if (_baseActiveCode == value) return;
                _baseActiveCode = value;
            }
        }
        public double SettlePrice
        {
            get => _settlePrice;
            set
            {
                // The double comparison is exact, so 100.0 followed by 100.0000001 counts as a
                // change. NaN never equals itself, so assigning NaN always passes the check and
                // overwrites the field, the same as in every double setter below.
                if (_settlePrice == value) return;
                _settlePrice = value;
            }
        }
        #endregion
        #region Опцион
        public DateTime OptionExpiry
        {
            get => _optionExpiry;
            set
            {
                // DateTime equality compares ticks only. The same clock time with a different
                // Kind, such as Utc against Local, is treated as unchanged, and the stored Kind is
                // kept.
                if (_optionExpiry == value) return;
                _optionExpiry = value;
            }
        }
        /// <summary>
        /// This is kept apart from OptionExpiry, and nothing here derives one from the other, so a
        /// caller that changes one must update the other itself.
        /// </summary>
        public int OptionExpirDate
        {
            get => _optionExpirDate;
            set
            {
                if (_optionExpirDate == value) return;
                _optionExpirDate = value;
            }
        }
        public string OptionType
        {
            get => _optionType;
            set
            {
                if (_optionType == value) return;
                _optionType = value;
            }
        }
        #endregion

        
        public double VolatileValue
        {
            get => _volatileValue;
            set
            {
                if (_volatileValue == value) return;
                _volatileValue = value;
            }
        }

        
        public double RateValue
        {
            get => _rateValue;
            set
            {
                if (_rateValue == value) return;
                _rateValue = value;
            }
        }
        

        public double PremiumValue
        {
            get => _premiumValue;
            set
            {
                if (_premiumValue == value) return;
                _premiumValue = value;
            }
        }

        public double Strike
        {
            get => _strike;
            set
            {
                if (_strike == value) return;
                _strike = value;
            }
        }

        /// <summary>
        /// Volatility and VolatileValue are separate fields with no link between them, so setting
        /// one leaves the other untouched.
        /// </summary>
        public double Volatility
        {
            get => _volatility;
            set
            {
                if (_volatility == value) return;
                _volatility = value;
            }
        }

        public double TheoreticalPrice
        {
            get => _theoreticalPrice;
            set
            {
                if (_theoreticalPrice == value) return;
                _theoreticalPrice = value;
            }
        }

        public double DeltaCoeff
        {
            get => _deltaCoeff;
            set
            {
                if (_deltaCoeff == value) return;
                _deltaCoeff = value;
            }
        }

        public decimal GammaCoef
        {
            get => _gammaCoef;
            set
            {
                // decimal equality is numeric. With 0.10m stored, assigning 0.1m compares equal
                // and returns early, so the stored value keeps its two-digit scale.
                if (_gammaCoef == value) return;
                _gammaCoef = value;
            }
        }

        public double ThetaCoeff
        {
            get => _thetaCoeff;
            set
            {
                if (_thetaCoeff == value) return;
                _thetaCoeff = value;
            }
        }

        public double VegaCoef
        {
            get => _vegaCoef;
            set
            {
                if (_vegaCoef == value) return;
                _vegaCoef = value;
            }
        }

        public double RhoCoef
        {
            get => _rhoCoef;
            set
            {
                if (_rhoCoef == value) return;
                _rhoCoef = value;
            }
        }
    }
}
