using BelbeNor;
using BelbeNor.Table;

namespace Adapter.IbTws.Model
{
    /// <inheritdoc />
    /// <summary>
    /// Фьючерсы FORTS - Лимит по деньгам
    /// </summary>
    public class LimitMoneyFuturesModelIbTws : ViewModelBase, IMoneyFutures
    {
        #region Implementation of IMoneyFutures

        private string _company;

        /// <summary>
        /// Company
        /// </summary>
        public string Company
        {
            get => _company;
            set => RaiseAndSetIfChanged(ref _company, value);
        }

        private string _account;

        /// <summary>
        /// Аккаунт
        /// </summary>
        public string Account { get => _account; set => RaiseAndSetIfChanged(ref _account, value); }

        private string _currency;

        /// <summary>
        ///origin currency
        /// </summary>
        public string Currency { get => _currency; set => RaiseAndSetIfChanged(ref _currency, value); }

        private string _typeLimit;

        /// <summary>
        /// type limit
        /// </summary>
        public string TypeLimit { get => _typeLimit; set => RaiseAndSetIfChanged(ref _typeLimit, value); }

        private double _limitOpenPosition;

        /// <summary>
        /// Open limit
        /// </summary>
        public double LimitOpenPosition { get => _limitOpenPosition; set => RaiseAndSetIfChanged(ref _limitOpenPosition, value); }

        private double _currentEmptyPosition;

        /// <summary>
        /// Текущий свободный лимит
        /// </summary>
        public double CurrentEmptyPosition { get => _currentEmptyPosition; set => RaiseAndSetIfChanged(ref _currentEmptyPosition, value); }

        /// <summary>
        /// Текущий свободный лимит по заявкам
        /// </summary>
        public double CurrentEmptyOrder
        {
            // Derived, never stored: free open limit minus free position limit, e.g. 10000 - 7500
            // = 2500 available for orders.
            get { return CurrentEmptyOpen - CurrentEmptyPosition;}
            // Assignments are ignored so the value stays derived; because nothing raises a change
            // notice for it, bound views refresh it only when another notification triggers a
            // re-read.
            set {  }
        }

        private double _currentEmptyOpen;

        /// <summary>
        /// Текущий свободный лимит по открытым позициям
        /// </summary>
        public double CurrentEmptyOpen { get => _currentEmptyOpen; set => RaiseAndSetIfChanged(ref _currentEmptyOpen, value); }

        private double _planEmptyPosition;

        /// <summary>
        /// Плановый свободный лимт
        /// </summary>
        public double PlanEmptyPosition { get => _planEmptyPosition; set => RaiseAndSetIfChanged(ref _planEmptyPosition, value); }

        private double _variableMarga;

        /// <summary>
        /// Вариационная маржа
        /// </summary>
        public double VariableMarga { get => _variableMarga; set => RaiseAndSetIfChanged(ref _variableMarga, value); }

        private double _dohod;

        /// <summary>
        /// Доход из-за учета векселя в лимит Мск_Бирж ММВБ
        /// </summary>
        public double Dohod { get => _dohod; set => RaiseAndSetIfChanged(ref _dohod, value); }

        private double _exchangeFee;
        /// <summary>
        /// ExchangeFee
        /// </summary>
        public double ExchangeFee { get => _exchangeFee; set => RaiseAndSetIfChanged(ref _exchangeFee, value); }

        /// <summary>
        /// Held beside LimitOpenPosition so the previous open limit can be compared with the
        /// current one.
        /// </summary>
        private double _lastLimitOpenPosition;
        /// <summary>
        /// LastLimitOpenPosition
        /// </summary>
        public double LastLimitOpenPosition { get => _lastLimitOpenPosition; set => RaiseAndSetIfChanged(ref _lastLimitOpenPosition, value); }
        #endregion
    }
}
