/*
 * Holds one client portfolio's money and limit figures as a flat record. It covers firm, client
 * and account identifiers, risk and client type codes, balances, leverage, limits, long and short
 * amounts, blocked-order amounts, margin figures, and a dictionary of extra parameters. Setters
 * come in three styles: an exact equality guard, a tolerance guard that drops changes smaller than
 * 0.01, and plain assignment. No property reads another, so keeping related figures consistent is
 * up to whoever fills the object.
 */
namespace Adapter.Model.Tables
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Runtime.CompilerServices;

    using BelbeNor.Table;

    /// <summary>
    /// There is no constructor, so every string field and DicValue start null and every double
    /// starts at 0 until a caller assigns them.
    /// </summary>
    public class PortfelModel : IMoneyShares
    {
        private string _firm;
        
        private string _clientCode;
        
        private string _account;
        
        //Трехсимвольный код. Необходим для того, чтобы определять наиболее рисковый портфель (BF – максимальный риск, BP – минимальный риск)
        private string _bigestLevelRisk;

        private string _typeClient;

        private string _srochAccount;
        
        private double _openBalance;
        // Плечо, = 1 для денежных рынков
        private double _laverage;

        // Входящий лимит, разрешается только вывод операций
        private double _enterLimite;

        private double _short;

        private double _long;

        private double _longMo;

        private double _longO;

        // Остаток
        private double _balance;
        
        // Текущее плечо
        private double _currentLaverage;
        
        // Уровень маржи
        private double _levelMarga;
        
        // Текущий лимит
        private double _currentLimite;
        
        // Доступный лимит
        private double _dostCurrentLimite;
        
        //заявки
        private double _blockBuy;

        private double _blockBuyMo;

        private double _blockBuyO;

        private double _blockBuyNoMarge;

        private double _blockSell;


        // Входящие средства
        private double _enterSredstva;

        // Текущие средства
        private double _currentSredstva;

        // ВМ, вариационная маржа
        private double _profitLoss;

        // Изменение в %
        private double _persentChange;

        // На покупку
        private double _onBuy;

        // На продажу
        private double _onSell;

        // На покупку NoMarge
        private double _onBuyNoMarge;

        // На покупку Obesp
        private double _onBuyObesp;

        // ГО позиции
        private double _goPositions;

        // ГО заявки
        private double _goOrders;

        
        // переменная маржа (возможно использоваться вместо variational_margin)
        private double _variableMarg;

        //Начисленная вариационная маржа на ГО
        private double _activedOnGo;

        //Денежные средства (остаток)
        private double _summMoneyOstatoc;

        //Деньги в заявках
        private double _summBlock;

        //Параметры расчета
        private string _parametersRaschet;




        private string _currency;

        //Дополнительные параметры портфеля
        private Dictionary<string, object> _dicValue;

        /// <summary>
        /// Plain properties with no guard, so assigning the same value rewrites the field.
        /// </summary>
        public string Currency { get => _currency; set => _currency = value; }

        /// <summary>
        /// DicValue starts null, so a caller must assign a dictionary before adding entries. The
        /// setter replaces the reference, so any other holder of the old dictionary keeps seeing
        /// the old contents.
        /// </summary>
        public Dictionary<string, object> DicValue { get => _dicValue; set => _dicValue = value; }

        public string Firm
        {
            get => _firm;
            set
            {
                if (_firm == value) return;
                _firm = value;
            }
        }

        public string ClientCode
        {
            get => _clientCode;
            set
            {
                if (_clientCode == value) return;
                _clientCode = value;
            }
        }

        public string Account
        {
            get => _account;
            set
            {
                if (_account == value) return;
                _account = value;
            }
        }

        /// <summary>
        /// Трехсимвольный код. Необходим для того, чтобы определять наиболее рисковый портфель (BF – максимальный риск, BP – минимальный риск) 
        /// </summary>
        public string BigestLevelRisk
        {
            get => _bigestLevelRisk;
            set
            {
                // The static string.Equals compares ordinally and accepts null on either side, so
                // this behaves like the == checks in the other string setters.
                if (string.Equals(_bigestLevelRisk, value)) return;
                _bigestLevelRisk = value;
            }
        }

        public string TypeClient
        {
            get { return _typeClient; }
            set
            {
                if (_typeClient == value) return;
                _typeClient = value;
            }
        }

        public string SrochAccount
        {
            get { return _srochAccount; }
            set
            {
                if (_srochAccount == value) return;
                _srochAccount = value;
            }
        }

        public double OpenBalance
        {
            get => _openBalance;
            set
            {
                // OpenBalance and Balance use exact comparison, unlike the tolerance guard used
                // below, so even a change of 0.000001 is stored.
                if (_openBalance == value) return;
                _openBalance = value;
            }
        }

        /// <summary>
        /// Плечо, = 1 для денежных рынков
        /// </summary>
        public double Laverage
        {
            get => _laverage;
            set
            {
                // Tolerance guard: a change of less than 0.01 from the stored value is dropped.
                // With 1.0 stored, setting 1.005 leaves 1.0, while setting 1.02 stores 1.02. Each
                // new value is compared with the stored one, not with the last value assigned, so
                // a series of small steps such as 1.005 and then 1.009 never moves the field. NaN
                // fails the < test and is stored, and once NaN is stored, any next value is stored
                // too.
                if (Math.Abs(_laverage - value) < 0.01) return;
                _laverage = value;
            }
        }

        public double EnterLimite
        {
            get => _enterLimite;
            set
            {
                // The 0.01 threshold is absolute, not relative. For a limit of 1,000,000 a change
                // of 0.005 is ignored, just as it would be for a limit of 1.
                if (Math.Abs(_enterLimite - value) < 0.01) return;
                _enterLimite = value;
            }
        }

        public double Short 
        {
            get => _short;
            set
            {
                // Short and Long use the 0.01 guard, whereas LongMO and LongO below assign
                // directly.
                if (Math.Abs(_short - value) < 0.01) return;
                _short = value;
            }
        }

        public double Long 
        {
            get => _long;
            set
            {
                if (Math.Abs(_long - value) < 0.01) return;
                _long = value;
            }
        }

        public double LongMO
        {
            get { return _longMo; }
            // No guard here, so every assignment writes the field, whether the value is equal or
            // not.
            set { _longMo = value; }
        }

        public double LongO
        {
            get { return _longO; }
            set { _longO = value; }
        }
        

        public double Balance
        {
            get { return _balance; }
            set
            {
                if (_balance == value) return;
                _balance = value;
            }
        }

        /// <summary>
        /// Текущее плечо
        /// </summary>
        public double CurrentLaverage
        {
            get => _currentLaverage;
            set
            {
                if (Math.Abs(_currentLaverage - value) < 0.01) return;
                _currentLaverage = value;
            }
        }

        /// <summary>
        ///  Уровень маржи
        /// </summary>
        public double LevelMarga
        {
            get => _levelMarga;
            set
            {
                if (Math.Abs(_levelMarga - value) < 0.01) return;
                _levelMarga = value;
            }
        }
        
        public double CurrentLimite
        {
            get => _currentLimite;
            set
            {
                if (Math.Abs(_currentLimite - value) < 0.01) return;
                _currentLimite = value;
            }
        }
        
        public double DostCurrentLimite
        {
            get => _dostCurrentLimite;
            set
            {
                if (Math.Abs(_dostCurrentLimite - value) < 0.01) return;
                _dostCurrentLimite = value;
            }
        } 


        /// <summary>
        /// The blocked-order amounts are plain fields. None is summed into SummBlock or subtracted
        /// from any limit here, so a caller that updates them must also update any totals derived
        /// from them.
        /// </summary>
        public double BlockBuy
        {
            get { return _blockBuy; }
            set { _blockBuy = value; }
        }

        public double BlockBuyMo
        {
            get { return _blockBuyMo; }
            set { _blockBuyMo = value; }
        }

        public double BlockBuyO
        {
            get { return _blockBuyO; }
            set { _blockBuyO = value; }
        }

        public double BlockBuyNoMarge
        {
            get { return _blockBuyNoMarge; }
            set { _blockBuyNoMarge = value; }
        }

        public double BlockSell
        {
            get { return _blockSell; }
            set { _blockSell = value; }
        }

        /// <summary>
        /// Uses the 0.01 guard: with 5000.00 stored, 5000.009 is ignored while 5000.02 is stored.
        /// </summary>
        public double EnterSredstva
        {
            get { return _enterSredstva; }
            set
            {
                if (Math.Abs(_enterSredstva - value) < 0.01) return;
                _enterSredstva = value;
            }
        }

        public double CurrentSredstva
        {
            get { return _currentSredstva; }
            set
            {
                if (Math.Abs(_currentSredstva - value) < 0.01) return;
                _currentSredstva = value;
            }
        }

        /// <summary>
        /// Вариационная маржа
        /// </summary>
        public double ProfitLoss
        {
            // The sign is kept as given, but the guard uses the absolute difference. A move from
            // 0.004 to -0.004 is a difference of 0.008, so it is ignored and the stored value
            // stays positive.
            get => _profitLoss;
            set
            {
                if (Math.Abs(_profitLoss - value) < 0.01) return;
                _profitLoss = value;
            }
        }

        /// <summary>
        /// PersentChange has no guard and is not computed from any other property, so it shows
        /// whatever was last assigned.
        /// </summary>
        public double PersentChange
        {
            get { return _persentChange; }
            set { _persentChange = value; }
        }


        //На покупку
        public double OnBuy
        {
            get { return _onBuy; }
            set { _onBuy = value; }
        }

        //На продажу
        public double OnSell
        {
            get { return _onSell; }
            set { _onSell = value; }
        }

        public double OnBuyNoMarge
        {
            get { return _onBuyNoMarge; }
            set { _onBuyNoMarge = value; }
        }

        public double OnBuyObesp

        {
            get { return _onBuyObesp; }
            set { _onBuyObesp = value; }
        }

        /// <summary>
        /// ГО позиции
        /// </summary>
        public double GOPositions
        {
            get => _goPositions;
            set
            {
                // Uses the 0.01 guard, so a position margin that changes by less than one
                // hundredth keeps its previous value.
                if (Math.Abs(_goPositions - value) < 0.01) return;
                _goPositions = value;
            }
        }

        /// <summary>
        /// ГО заявки
        /// </summary>
        public double GOOrders
        {
            get { return _goOrders; }
            set
            {
                // Same 0.01 guard as GOPositions. The two figures are stored separately, and
                // nothing here adds them together.
                if (Math.Abs(_goOrders - value) < 0.01) return;
                _goOrders = value;
            }
        }


        /// <summary>
        /// переменная маржа (возможно использоваться вместо variational_margin)
        /// </summary>
        public double VariableMarg
        {
            // VariableMarg is a plain field apart from ProfitLoss. Nothing copies one into the
            // other, so both must be set if both are read.
            get { return _variableMarg; }
            set { _variableMarg = value; }
        }

        public double ActivedOnGO
        {
            get { return _activedOnGo; }
            set { _activedOnGo = value; }
        }

        /// <summary>
        /// SummMoneyOstatoc is stored independently of Balance, and neither is derived from the
        /// other here.
        /// </summary>
        public double SummMoneyOstatoc
        {
            get { return _summMoneyOstatoc; }
            set { _summMoneyOstatoc = value; }
        }

        public double SummBlock
        {
            get { return _summBlock; }
            set { _summBlock = value; }
        }

        /// <summary>
        /// A plain string with no guard, so any assignment, including null, replaces the stored
        /// text.
        /// </summary>
        public string ParametersRaschet
        {
            get { return _parametersRaschet; }
            set { _parametersRaschet = value; }
        }

        /// <summary>
        /// The setters are private, so only code inside this class can assign LimitKind and Group;
        /// outside code can only read them.
        /// </summary>
        public string LimitKind { get; private set; }

        public string Group { get; private set; }
    }
}
