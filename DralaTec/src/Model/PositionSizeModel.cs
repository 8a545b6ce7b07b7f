/*
 * Turns a deposit and PriceSecurity into quantity text in QuantityTradeText through SetPosition,
 * which picks one sizing mode from several boolean flags and formats the result. Every setter
 * stores its field and calls the inherited OnPropertyChanged, so SetPosition's writes go through
 * the same notification. The copy constructor, Copy, GetObjectData and the deserialization
 * constructor handle the same seventeen properties, and PriceSecurity is not among them. A model
 * rebuilt from saved data or copied from another one therefore keeps its own price, and
 * SetPosition has to run again to refresh the text.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ColorConverter = System.Windows.Media.ColorConverter;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Security.Policy;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model
{
    [Serializable]
    public partial class PositionSizeModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Nothing keeps the Is… flags exclusive; when several are true, the order of checks in
        /// SetPosition decides which mode is used.
        /// </summary>
        private double _deposit;
        private bool _isFixContract;
        private double _fixContract;
        private bool _isUseFractionalContract;
        private double _fractionalContract;
        private bool _isFixSumm;
        private double _fixSumm;
        private bool _isPercentsOfDeposit;
        private double _percentsOfDeposit;
        private bool _isFromScript;
        private double _leverageLong;
        private bool _isUseLeverage;
        private double _leverageShort;
        private bool _isCalcFromGo;
        private double _koefGo;
        private string _typeSourceDeposit;
        private string _quantityTradeText;
        public double Deposit
        {
            get { return _deposit; }
            set
            {
                _deposit = value;
                OnPropertyChanged();
            }
        }
        public bool IsFixContract
        {
            get { return _isFixContract; }
            set
            {
                _isFixContract = value;
                OnPropertyChanged();
            }
        }
        public double FixContract
        {
            get { return _fixContract; }
            set
            {
                _fixContract = value;
                OnPropertyChanged();
            }
        }
        public bool IsUseFractionalContract
        {
            get { return _isUseFractionalContract; }
            set
            {
                _isUseFractionalContract = value;
                OnPropertyChanged();
            }
        }
        public double FractionalContract
        {
            get { return _fractionalContract; }
            set
            {
                _fractionalContract = value;
                OnPropertyChanged();
            }
        }
        public bool IsFixSumm
        {
            get { return _isFixSumm; }
            set
            {
                _isFixSumm = value;
                OnPropertyChanged();
            }
        }
        public double FixSumm
        {
            get { return _fixSumm; }
            set
            {
                _fixSumm = value;
                OnPropertyChanged();
            }
        }
        public bool IsPercentsOfDeposit
        {
            get { return _isPercentsOfDeposit; }
            set
            {
                _isPercentsOfDeposit = value;
                OnPropertyChanged();
            }
        }
        public double PercentsOfDeposit
        {
            get { return _percentsOfDeposit; }
            set
            {
                _percentsOfDeposit = value;
                OnPropertyChanged();
            }
        }
        public bool IsFromScript
        {
            get { return _isFromScript; }
            set
            {
                _isFromScript = value;
                OnPropertyChanged();
            }
        }

        public double LeverageLong
        {
            get { return _leverageLong; }
            set
            {
                _leverageLong = value;
                OnPropertyChanged();
            }
        }

        public bool IsUseLeverage
        {
            get { return _isUseLeverage; }
            set
            {
                _isUseLeverage = value;
                OnPropertyChanged();
            }
        }

        public double LeverageShort
        {
            get { return _leverageShort; }
            set
            {
                _leverageShort = value;
                OnPropertyChanged();
            }
        }


        public bool IsCalcFromGo
        {
            get { return _isCalcFromGo; }
            set
            {
                _isCalcFromGo = value;
                OnPropertyChanged();
            }
        }


        public double KoefGo
        {
            get { return _koefGo; }
            set
            {
                _koefGo = value;
                OnPropertyChanged();
            }
        }


        public string TypeSourceDeposit
        {
            get { return _typeSourceDeposit; }
            set
            {
                _typeSourceDeposit = value;
                OnPropertyChanged();
            }
        }


        public string QuantityTradeText
        {
            get { return _quantityTradeText; }
            set
            {
                _quantityTradeText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Checks the modes in a fixed order (IsCalcFromGo, IsFromScript, IsFixContract,
        /// IsUseFractionalContract, IsFixSumm, IsPercentsOfDeposit); the first true flag sets the
        /// text and returns. If none is true, QuantityTradeText keeps its previous value.
        /// </summary>
        public void SetPosition()
        {
            // A non-positive deposit or price replaces both, and the new values are written back
            // to the properties, so the call can overwrite user input. Example: Deposit 0 and
            // price 50 become Deposit 100000 and price 1.
            if (Deposit <= 0 || PriceSecurity <= 0)
            {
                Deposit = 100000.0;
                PriceSecurity = 1;
            }

            if (IsCalcFromGo)
            {

                // A zero KoefGo is replaced by the price and stored, which keeps the divisor
                // non-zero. Example: Deposit 100000, price 50 and KoefGo 0 give KoefGo 50, then
                // Round(100000 / 2500) = 40.
                if (KoefGo == 0)
                    KoefGo = PriceSecurity;

                // Math.Round without a mode rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
                double volumeKoef = Math.Round(Deposit / (PriceSecurity * KoefGo));

                QuantityTradeText = Convert.ToString(volumeKoef);
                return;
            }


            if (IsFromScript)
            {
                // Example: Deposit 100000, LeverageLong 1, LeverageShort 0.5 and price 50 give
                // 2000 and 1000, shown as "2000   -   1000". Convert.ToString formats with the
                // current culture.
                double volumePlus = Math.Round(Deposit * LeverageLong / PriceSecurity);
                double volumeMinus = Math.Round(Deposit * LeverageShort / PriceSecurity);

                QuantityTradeText = Convert.ToString(volumePlus) + "   -   " + Convert.ToString(volumeMinus);
                return;
            }

            if (IsFixContract)
            {
                // The fixed contract count is shown as entered, without rounding, so 1.5 appears
                // as "1.5" with the culture's decimal separator.
                QuantityTradeText = Convert.ToString(FixContract);
                return;
            }

            if (IsUseFractionalContract)
            {
                // FractionalContract is used as a percentage of the deposit's unit count. Example:
                // Deposit 100000, price 50 and 10 give 2000 × 0.1 = 200.
                double qty = Math.Round((Deposit / PriceSecurity) * (FractionalContract / 100));
                QuantityTradeText = Convert.ToString(qty);
                return;
            }

            if (IsFixSumm)
            {
                // FixSumm acts as a multiplier on the price in the divisor. Example: Deposit
                // 100000, price 50 and FixSumm 20 give Round(100000 / 1000) = 100. A negative
                // result is shown as "0".
                double volume = Math.Round(Deposit / (PriceSecurity * FixSumm));
                QuantityTradeText = volume <= 0 ? "0" : Convert.ToString(volume);
                return;
            }

            if (IsPercentsOfDeposit)
            {
                // Example: Deposit 100000 and 5 percent give 5000, divided by price 50 = 100. The
                // sign check runs before rounding, so a positive value below 0.5 still rounds to
                // "0".
                double lotQty = (Deposit / 100 * PercentsOfDeposit) / PriceSecurity;
                if (lotQty <= 0)
                    QuantityTradeText = "0";
                else
                    QuantityTradeText = Convert.ToString(Math.Round(lotQty));

                return;
            }
        }

        /// <summary>
        /// Writes seventeen keys named after the properties; the deserialization constructor reads
        /// the same names, so the two lists must be kept in step.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Deposit", Deposit);
            info.AddValue("IsFixContract", IsFixContract);
            info.AddValue("FixContract", FixContract);
            info.AddValue("IsUseFractionalContract", IsUseFractionalContract);
            info.AddValue("FractionalContract", FractionalContract);
            info.AddValue("IsFixSumm", IsFixSumm);
            info.AddValue("FixSumm", FixSumm);
            info.AddValue("IsPercentsOfDeposit", IsPercentsOfDeposit);
            info.AddValue("PercentsOfDeposit", PercentsOfDeposit);
            info.AddValue("IsFromScript", IsFromScript);
            info.AddValue("LeverageLong", LeverageLong);
            info.AddValue("IsUseLeverage", IsUseLeverage);
            info.AddValue("LeverageShort", LeverageShort);
            info.AddValue("IsCalcFromGo", IsCalcFromGo);
            info.AddValue("KoefGo", KoefGo);
            info.AddValue("TypeSourceDeposit", TypeSourceDeposit);
            info.AddValue("QuantityTradeText", QuantityTradeText);
        }

        public PositionSizeModel()
        {
        }
        /// <summary>
        /// Builds a new instance from the same seventeen properties as Copy. Each assignment runs
        /// the setter and its OnPropertyChanged call.
        /// </summary>
        public PositionSizeModel(PositionSizeModel pos)
        {
            Deposit = pos.Deposit;
            IsFixContract = pos.IsFixContract;
            FixContract = pos.FixContract;
            IsUseFractionalContract = pos.IsUseFractionalContract;
            FractionalContract = pos.FractionalContract;
            IsFixSumm = pos.IsFixSumm;
            FixSumm = pos.FixSumm;
            IsPercentsOfDeposit = pos.IsPercentsOfDeposit;
            PercentsOfDeposit = pos.PercentsOfDeposit;
            IsFromScript = pos.IsFromScript;
            LeverageLong = pos.LeverageLong;
            IsUseLeverage = pos.IsUseLeverage;
            LeverageShort = pos.LeverageShort;
            IsCalcFromGo = pos.IsCalcFromGo;
            KoefGo = pos.KoefGo;
            TypeSourceDeposit = pos.TypeSourceDeposit;
            QuantityTradeText = pos.QuantityTradeText;
        }

        /// <summary>
        /// Overwrites this existing instance in place instead of creating one, so anything holding
        /// this reference sees the new values, each raised through its setter. PriceSecurity is
        /// left as it was.
        /// </summary>
        public void Copy(PositionSizeModel pos)
        {
            Deposit = pos.Deposit;
            IsFixContract = pos.IsFixContract;
            FixContract = pos.FixContract;
            IsUseFractionalContract = pos.IsUseFractionalContract;
            FractionalContract = pos.FractionalContract;
            IsFixSumm = pos.IsFixSumm;
            FixSumm = pos.FixSumm;
            IsPercentsOfDeposit = pos.IsPercentsOfDeposit;
            PercentsOfDeposit = pos.PercentsOfDeposit;
            IsFromScript = pos.IsFromScript;
            LeverageLong = pos.LeverageLong;
            IsUseLeverage = pos.IsUseLeverage;
            LeverageShort = pos.LeverageShort;
            IsCalcFromGo = pos.IsCalcFromGo;
            KoefGo = pos.KoefGo;
            TypeSourceDeposit = pos.TypeSourceDeposit;
            QuantityTradeText = pos.QuantityTradeText;
        }

        /// <summary>
        /// GetValue throws SerializationException for any missing key, so saved data lacking one of
        /// the seventeen names fails to load.
        /// </summary>
        public PositionSizeModel(SerializationInfo info, StreamingContext context)
        {
            Deposit = (double)info.GetValue("Deposit", typeof(double));
            IsFixContract = (bool)info.GetValue("IsFixContract", typeof(bool));
            FixContract = (double)info.GetValue("FixContract", typeof(double));
            IsUseFractionalContract = (bool)info.GetValue("IsUseFractionalContract", typeof(bool));
            FractionalContract = (double)info.GetValue("FractionalContract", typeof(double));
            IsFixSumm = (bool)info.GetValue("IsFixSumm", typeof(bool));
            FixSumm = (double)info.GetValue("FixSumm", typeof(double));
            IsPercentsOfDeposit = (bool)info.GetValue("IsPercentsOfDeposit", typeof(bool));
            PercentsOfDeposit = (double)info.GetValue("PercentsOfDeposit", typeof(double));
            IsFromScript = (bool)info.GetValue("IsFromScript", typeof(bool));
            LeverageLong = (double)info.GetValue("LeverageLong", typeof(double));
            IsUseLeverage = (bool)info.GetValue("IsUseLeverage", typeof(bool));
            LeverageShort = (double)info.GetValue("LeverageShort", typeof(double));
            IsCalcFromGo = (bool)info.GetValue("IsCalcFromGo", typeof(bool));
            KoefGo = (double)info.GetValue("KoefGo", typeof(double));
            TypeSourceDeposit = (string)info.GetValue("TypeSourceDeposit", typeof(string));
            QuantityTradeText = (string)info.GetValue("QuantityTradeText", typeof(string));
        }
    }
}
