using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.IbTws.Model
{
    /// <inheritdoc />
    /// <summary>
    /// Лимит по деньгам - Фондовый рынок
    /// </summary>
    public class LimitMoneySharesModelIbTws : ViewModelBase, IMoneyShares
    {
        /// <summary>
        /// Loose key/value bag; replacing the dictionary notifies, but adding or changing entries
        /// inside it does not.
        /// </summary>
        public Dictionary<string, object> DicValue { get => _dicValue; set => RaiseAndSetIfChanged(ref _dicValue, value); }
        private Dictionary<string, object> _dicValue;

        /// <summary>
        /// Фирма
        /// </summary>
        public string Firm { get => _firm; set => RaiseAndSetIfChanged(ref _firm, value); }
        private string _firm;

        /// <summary>
        /// Валюта
        /// </summary>
        public string Currency { get => _currency; set => RaiseAndSetIfChanged(ref _currency, value); }
        private string _currency;

        /// <summary>
        /// Группа
        /// </summary>
        public string Group { get => _group; set => RaiseAndSetIfChanged(ref _group, value); }
        private string _group;

        /// <summary>
        /// Код клиента
        /// </summary>
        public string ClientCode { get => _clientCode; set => RaiseAndSetIfChanged(ref _clientCode, value); }
        private string _clientCode;

        /// <summary>
        /// Счет
        /// </summary>
        public string Account { get => _account; set => RaiseAndSetIfChanged(ref _account, value); }
        private string _account;

        /// <summary>
        /// Лимит была в начале торгов
        /// </summary>
        public double OpenBalance
        {
            get => _openBalance;
            set => RaiseAndSetIfChanged(ref _openBalance, value);
        }
        private double _openBalance;

        /// <summary>
        /// Текущее значение
        /// </summary>
        public double CurrentBalance
        {
            get => _currentBalance;
            set => RaiseAndSetIfChanged(ref _currentBalance, value);
        }
        private double _currentBalance;

        /// <summary>
        /// Текущий лимит по деньгам
        /// </summary>
        public double Balance
        {
            get => _balance;
            set => RaiseAndSetIfChanged(ref _balance, value);
        }
        private double _balance;

        /// <summary>
        /// Вид лимита
        /// </summary>
        public string LimitKind { get => _limitKind; set => RaiseAndSetIfChanged(ref _limitKind, value); }
        private string _limitKind;
    }
}
